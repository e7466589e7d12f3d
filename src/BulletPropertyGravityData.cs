/*
 * Holds the inspector settings for a delayed gravity effect on a bullet, including launch force
 * and speed. Each serialized private field is paired with a public property, and Reset fills the
 * properties, so runtime writes to them leave the authored values untouched.
 */
using System;
using UnityEngine;
[Serializable]
public class BulletPropertyGravityData : BaseBulletPropertyData
{
    [FieldName("启用延时")]
    [SerializeField]
    private float delay;
    public float Delay { get; set; }

    [FieldName("重力大小")]
    [SerializeField]
    private float gravity;
    [FieldName("子弹朝向移动方向")]
    [SerializeField]
    private bool setDir=true;
    public float Gravity { get; set; }
    public bool SetDir { get; set; }
    [FieldName("发射力度")]
    [SerializeField]
    private float startForce;
    public float StartForce { get; set; }
    [FieldName("发射速度")]
    [SerializeField]
    private float startV;
    public float StartV { get; set; }
    /// <summary>
    /// Until Reset runs, every property keeps its C# default, so SetDir reads false even though the
    /// setDir field starts true.
    /// </summary>
    public override void Reset()
    {
        Delay = delay;
        Gravity= gravity;
        StartForce= startForce;
        StartV= startV;
        SetDir= setDir;
    }


}
