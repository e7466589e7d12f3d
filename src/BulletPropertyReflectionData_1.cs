/*
 * Holds rebound settings like the base variant, minus the reflect-wall creation switch, plus a
 * string trigger condition and a choice of which bullet properties are removed once it fires.
 * Reset copies each serialized field into its public property.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
[Serializable]
public class BulletPropertyReflectionData_1 : BaseBulletPropertyData
{
    [FieldName("可以被反弹墙反弹")]
    [SerializeField]
    private bool canReflectionWall;
    [FieldName("只会被屏幕边缘反弹")]
    [SerializeField]
    private bool canReflectionViewEdge;
    [EnumName("反弹音效")]
    [SerializeField]
    private EnumAudioClip clipId;
    [FieldName("反弹次数")]
    [SerializeField]
    private int reflectCount;
    /// <summary>
    /// The gravity and non-gravity factors start at (1, 1) and 1 only in the serialized fields; the
    /// matching properties stay zero until Reset copies them.
    /// </summary>
    [FieldName("重力弹反弹系数")]
    [SerializeField]
    private Vector2 gravityReflectFactor = Vector2.one;
    [FieldName("非重力弹反弹系数")]
    [SerializeField]
    private float reflectFactor = 1;
    [FieldName("反弹创建的子物体的预制体")]
    [SerializeField]
    private GameObject subObjAsset;
    [FieldName("子物体生成偏移")]
    [SerializeField]
    private Vector3 offset;
    [FieldName("子物体同步父物体旋转")]
    [SerializeField]
    private bool isFollowParentRotate;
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

    public bool CanReflectionWall { get; set; }
    public bool CanReflectionViewEdge { get; set; }
    public EnumAudioClip ClipId { get; set; }
    public int ReflectCount { get; set; }
    public Vector2 GravityReflectFactor { get; set; }
    public float ReflectFactor { get; set; }
    public GameObject SubObjAsset { get; set; }
    public Vector3 Offset { get; set; }
    public bool IsFollowParentRotate { get; set; }
    public string Condition { get; set; }
    public bool RemoveAll { get; set; }
    public bool RemoveNormalAll { get; set; }
    public List<BulletPropertyId> Removes { get; set; }
    /// <summary>
    /// Thirteen values are copied with no checks. ReflectCount may be zero or negative as authored,
    /// SubObjAsset may be null when no prefab is set, and Removes shares its list instance with
    /// removes, so runtime edits to it change the authored data.
    /// </summary>
    public override void Reset()
    {
        CanReflectionWall = canReflectionWall;
        CanReflectionViewEdge = canReflectionViewEdge;
        ClipId = clipId;
        ReflectCount = reflectCount;
        GravityReflectFactor = gravityReflectFactor;
        ReflectFactor = reflectFactor;
        SubObjAsset = subObjAsset;
        Offset = offset;
        IsFollowParentRotate = isFollowParentRotate;
        Condition = condition;
        RemoveAll = removeAll;
        RemoveNormalAll = removeNormalAll;
        Removes = removes;
    }
}
