/*
 * Holds rotation direction and speed plus a string trigger condition and removal options. Reset
 * copies each from its serialized field into a runtime property.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BulletPropertySelfRotationShowData_1 : BaseBulletPropertyData
{
    [FieldName("旋转方向")]
    [SerializeField] private int dir;
    [FieldName("旋转速度")]
    [SerializeField] private float rotateVelocity;

    [FieldName("触发条件")]
    [SerializeField] string condition;

    [FieldName("触发后移除全部特性")]
    [SerializeField] bool removeAll;
    [FieldName("触发后移除全部普通特性")]
    [SerializeField] bool removeNormalAll;
    [Header("触发后移除的特性")]
    [SerializeField] List<BulletPropertyId> removes;


    public int Dir { get; set; }
    public float RotateVelocity { get; set; }
    public string Condition { get; set; }
    public bool RemoveAll { get; set; }
    public bool RemoveNormalAll { get; set; }
    public List<BulletPropertyId> Removes { get; set; }

    public override void Reset()
    {
        Dir = dir;
        RotateVelocity = rotateVelocity;

        Condition = condition;
        RemoveAll = removeAll;
        RemoveNormalAll = removeNormalAll;
        // This shares the serialized list reference rather than copying it, so changes made
        // through Removes alter the authored list.
        Removes = removes;
    }
}
