/*
 * Holds midway gravity settings without a delay, extended with a string trigger condition and
 * property-removal options, and Reset copies every serialized field to its runtime property.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
[Serializable]
public class BulletPropertyGravityMidwayData_1 : BaseBulletPropertyData
{
    [FieldName("重力大小")]
    [SerializeField]
    private float gravity;
    [FieldName("子弹朝向移动方向")]
    [SerializeField]
    private bool setDir = true;
    [FieldName("只有重力效果")]
    [SerializeField]
    private bool onlyGravity;
    [FieldName("触发条件")]
    [SerializeField]
    private string condition;
    [FieldName("触发后移除全部特性")]
    [SerializeField]
    private bool removeAll;
    [FieldName("触发后移除全部普通特性")]
    [SerializeField]
    private bool removeNormalAll;
    [Header("触发后移除的特性")]
    [SerializeField]
    private List<BulletPropertyId> removes;
    public float Gravity { get; set; }
    public bool SetDir { get; set; }
    public bool OnlyGravity { get; set; }
    public string Condition { get; set; }
    public bool RemoveAll { get; set; }
    public bool RemoveNormalAll { get; set; }
    public List<BulletPropertyId> Removes { get; set; }
    /// <summary>
    /// The assignments don't depend on each other, so their order, with RemoveAll set last here,
    /// does not affect the result. Removes shares the serialized list instance rather than a copy
    /// of it.
    /// </summary>
    public override void Reset()
    {
        Gravity = gravity;
        SetDir = setDir;
        OnlyGravity = onlyGravity;
        Condition = condition;
        RemoveNormalAll = removeNormalAll;
        Removes = removes;
        RemoveAll = removeAll;
    }
}
