/*
 * Holds tracking strength and offset plus a string trigger condition and removal options. Reset
 * restores each runtime property from its serialized field.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BulletPropertyTrackingData_1 : BaseBulletPropertyData
{
    [FieldName("追踪强度")]
    [SerializeField] private float trackLevel;
    [FieldName("追踪偏移")]
    [SerializeField] private Vector3 trackOffset;

    [FieldName("触发条件")]
    [SerializeField] string condition;

    [FieldName("触发后移除全部特性")]
    [SerializeField] bool removeAll;
    [FieldName("触发后移除全部普通特性")]
    [SerializeField] bool removeNormalAll;
    [Header("触发后移除的特性")]
    [SerializeField] List<BulletPropertyId> removes;


    public float TrackLevel { get; set; }
    public Vector3 TrackOffset { get; set; }

    public string Condition { get; set; }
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
        // Removes takes the serialized list reference, so a later Reset does not undo runtime
        // edits to it.
        Removes = removes;
    }
}
