/*
 * Holds the same tracking settings as the string-condition variant, except the trigger condition
 * is a TriggerLevel enum chosen in the inspector. Reset restores every runtime property from its
 * serialized field.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BulletPropertyTrackingData_2 : BaseBulletPropertyData
{
    [FieldName("追踪强度")]
    [SerializeField] private float trackLevel;
    [FieldName("追踪偏移")]
    [SerializeField] private Vector3 trackOffset;

    [EnumName("触发难度")]
    [Tooltip("难度越低越容易触发，难度为6时相当于禁用")]
    [SerializeField] TriggerLevel condition;

    [FieldName("触发后移除全部特性")]
    [SerializeField] bool removeAll;
    [FieldName("触发后移除全部普通特性")]
    [SerializeField] bool removeNormalAll;
    [Header("触发后移除的特性")]
    [SerializeField] List<BulletPropertyId> removes;


    public float TrackLevel { get; set; }
    public Vector3 TrackOffset { get; set; }

    public TriggerLevel Condition { get; set; }
    public bool RemoveAll { get; set; }
    public bool RemoveNormalAll { get; set; }
    public List<BulletPropertyId> Removes { get; set; }

    public override void Reset()
    {
        TrackLevel = trackLevel;
        TrackOffset = trackOffset;

        Condition = condition;
        RemoveAll = removeAll;
        RemoveNormalAll = removeNormalAll;
        // The list reference is shared, not copied, so Reset cannot undo runtime edits made
        // through Removes.
        Removes = removes;
    }
}
