/*
 * Holds the same child-spawn settings as the _1 variant, except the trigger condition is a
 * TriggerLevel enum instead of a string. Reset copies each serialized field into its runtime
 * property, restoring every authored value.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BulletPropertySubData_2 : BaseBulletPropertyData
{
    [FieldName("子物体预制体")]
    [SerializeField] GameObject subObjAsset;
    [FieldName("子物体生成偏移")]
    [SerializeField] Vector3 offset;


    [FieldName("子物体同步父物体旋转")]
    [SerializeField] bool isFollowParentRotate;
    [FieldName("生成到撞击点")]
    [SerializeField] bool isGenerateOnHitPoint;
    [FieldName("自毁也创建子物体")]
    [SerializeField] bool autoDesCreateChild;

    [Header("与哪些标签交互可创建子物体")]
    [SerializeField] List<TagEnum> tags;

    [EnumName("触发难度")]
    [SerializeField] TriggerLevel condition;

    [FieldName("触发后移除全部特性")]
    [SerializeField] bool removeAll;
    [FieldName("触发后移除全部普通特性")]
    [SerializeField] bool removeNormalAll;
    [Header("触发后移除的特性")]
    [SerializeField] List<BulletPropertyId> removes;


    public GameObject SubObjAsset { get; set; }
    public Vector3 Offset { get; set; }
    public bool IsFollowParentRotate { get; set; }
    public bool IsGenerateOnHitPoint { get; set; }
    public bool AutoDesCreateChild { get; set; }
    public List<TagEnum> Tags { get; set; }

    public TriggerLevel Condition { get; set; }
    public bool RemoveAll { get; set; }
    public bool RemoveNormalAll { get; set; }
    public List<BulletPropertyId> Removes { get; set; }

    public override void Reset()
    {
        // SubObjAsset receives the same GameObject reference, not a new instance.
        SubObjAsset = subObjAsset;
        Offset = offset;
        IsFollowParentRotate = isFollowParentRotate;
        IsGenerateOnHitPoint = isGenerateOnHitPoint;
        AutoDesCreateChild = autoDesCreateChild;

        // This assigns the list reference itself, so runtime edits to Tags or Removes change the
        // serialized lists and survive Reset.
        Tags = tags;

        Condition = condition;
        RemoveAll = removeAll;
        RemoveNormalAll = removeNormalAll;
        Removes = removes;
    }
}
