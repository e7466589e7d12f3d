/*
 * Holds the same gravity settings as the string-condition variant, but with no delay and with a
 * TriggerLevel value picked in the inspector as the trigger. The field initializers make a new
 * instance start with gravity 1 and with OnlyGravity, RemoveAll and SetDir switched on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
[Serializable]
public class BulletPropertyGravityData_2 : BaseBulletPropertyData
{
    [FieldName("重力大小")]
    [SerializeField]
    private float gravity=1;
    [FieldName("子弹朝向移动方向")]
    [SerializeField]
    //子弹朝向移动方向
    private bool setDir=true;
    [FieldName("只有重力效果")]
    [SerializeField]
    private bool onlyGravity=true;
    [EnumName("触发难度")]
    [SerializeField]
    [Tooltip("难度越低越容易触发，难度为6时相当于禁用")]
    private TriggerLevel condition;
    [FieldName("触发后移除除自己外全部特性")]
    [SerializeField]
    private bool removeAll=true;
    [FieldName("触发后移除全部普通特性")]
    [SerializeField]
    private bool removeNormalAll;
    [Header("触发后移除的特性")]
    [SerializeField]
    private List<BulletPropertyId> removes;


    public float Gravity { get; set; }
    public bool SetDir { get; set; }
    public bool OnlyGravity { get; set; }
    public TriggerLevel Condition { get; set; }
    public bool RemoveAll { get; set; }
    public bool RemoveNormalAll { get; set; }
    public List<BulletPropertyId> Removes { get; set; }
    /// <summary>
    /// The initializers above reach the properties only through this copy. Before Reset, Gravity is
    /// 0 and OnlyGravity, RemoveAll and SetDir are false.
    /// </summary>
    public override void Reset()
    {
        Gravity = gravity;
        SetDir = setDir;
        OnlyGravity = onlyGravity;
        Condition = condition;
        RemoveAll = removeAll;
        RemoveNormalAll = removeNormalAll;
        Removes = removes;
    }
}
