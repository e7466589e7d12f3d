/*
 * Configures the hit-spawning components: which prefab to spawn and where, and whether it copies
 * the bullet's rotation. It also sets whether an untagged hit spawns and which tags allow
 * spawning. Reset copies the serialized fields into the public properties, which stay at their
 * defaults until it runs.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BulletPropertySubData : BaseBulletPropertyData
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

    /// <summary>
    /// When this list is empty or missing, OnHit lets every non-empty tag spawn a child.
    /// </summary>
    [Header("与哪些标签交互可创建子物体")]
    [SerializeField] List<TagEnum> tags;



    public GameObject SubObjAsset { get; set; }
    public Vector3 Offset { get; set; }
    public bool IsFollowParentRotate { get; set; }
    public bool IsGenerateOnHitPoint { get; set; }
    public bool AutoDesCreateChild { get; set; }
    public List<TagEnum> Tags { get; set; }

    public override void Reset()
    {
        SubObjAsset = subObjAsset;
        Offset = offset;
        IsFollowParentRotate = isFollowParentRotate;
        IsGenerateOnHitPoint = isGenerateOnHitPoint;
        AutoDesCreateChild = autoDesCreateChild;

        // Tags is given the serialized list itself rather than a copy.
        Tags = tags;
    }
}
