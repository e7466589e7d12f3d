/*
 * Stores a delay, a gravity amount, and the direction and gravity-only flags for a bullet
 * property, and Reset copies each serialized field into its runtime property.
 */
using System;
using UnityEngine;
[Serializable]
public class BulletPropertyGravityMidwayData : BaseBulletPropertyData
{
    [FieldName("启用延时")]
    [SerializeField]
    private float delay;
    [FieldName("重力大小")]
    [SerializeField]
    private float gravity;
    [FieldName("子弹朝向移动方向")]
    [SerializeField]
    private bool setDir = true;
    [FieldName("只有重力效果")]
    [SerializeField]
    private bool onlyGravity;
    public float Delay { get; set; }
    public float Gravity { get; set; }
    public bool SetDir { get; set; }
    public bool OnlyGravity { get; set; }
    /// <summary>
    /// Calling Reset again discards runtime edits to the properties and restores the serialized
    /// values.
    /// </summary>
    public override void Reset()
    {
        Delay = delay;
        Gravity = gravity;
        SetDir = setDir;
        OnlyGravity = onlyGravity;
    }
}
