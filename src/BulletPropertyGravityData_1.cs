/*
 * Holds gravity settings for a bullet, plus a string trigger condition and the options for which
 * bullet properties are removed once it fires. Reset copies each serialized field into the public
 * property of the same name, which is what runtime code reads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
[Serializable]
public class BulletPropertyGravityData_1 : BaseBulletPropertyData
{
    [FieldName("重力大小")]
    [SerializeField]
    private float gravity;
    [FieldName("启用延时")]
    [SerializeField]
    private float delay;
    [FieldName("子弹朝向移动方向")]
    [SerializeField]
    //子弹朝向移动方向
    private bool setDir=true;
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
    public float Delay { get; set; }
    public bool SetDir { get; set; }
    public bool OnlyGravity { get; set; }
    public string Condition { get; set; }
    public bool RemoveAll { get; set; }
    public bool RemoveNormalAll { get; set; }
    public List<BulletPropertyId> Removes { get; set; }
    /// <summary>
    /// Each value is copied one by one. Removes receives the same List instance as removes, so
    /// adding or deleting entries through Removes also changes the serialized list, while the other
    /// members are independent copies.
    /// </summary>
    public override void Reset()
    {
        Gravity = gravity;
        Delay = delay;
        SetDir = setDir;
        OnlyGravity = onlyGravity;
        Condition = condition;
        RemoveAll = removeAll;
        RemoveNormalAll = removeNormalAll;
        Removes = removes;
    }
}
