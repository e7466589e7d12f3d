/*
 * Adds a string trigger condition and property-removal options to the damage-multiplier range, and
 * Reset copies each field into its runtime property.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
[Serializable]
public class BulletPropertyLuckData_1 : BaseBulletPropertyData
{
    [FieldName("伤害倍率波动范围")]
    [SerializeField]
    private Vector2 range;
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
    public Vector2 Range { get; set; }
    public string Condition { get; set; }
    public bool RemoveAll { get; set; }
    public bool RemoveNormalAll { get; set; }
    public List<BulletPropertyId> Removes { get; set; }
    /// <summary>
    /// Range is a struct and is copied by value, while Removes points at the same list object as
    /// the serialized field.
    /// </summary>
    public override void Reset()
    {
        Range = range;
        Condition = condition;
        RemoveAll = removeAll;
        RemoveNormalAll = removeNormalAll;
        Removes = removes;
    }
}
