/*
 * Holds rebound settings identical to the string-condition variant, except that the trigger is a
 * TriggerLevel enum picked in the inspector. Reset is the only code here that moves the authored
 * values into the public properties read at runtime.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
[Serializable]
public class BulletPropertyReflectionData_2 : BaseBulletPropertyData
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
    /// The gravity and non-gravity factors start at (1, 1) and 1 only in these fields; the
    /// properties read as zero until Reset copies them across.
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
    [EnumName("触发难度")]
    [SerializeField]
    [Tooltip("难度越低越容易触发，难度为6时相当于禁用")]
    private TriggerLevel condition;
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
    public TriggerLevel Condition { get; set; }
    public bool RemoveAll { get; set; }
    public bool RemoveNormalAll { get; set; }
    public List<BulletPropertyId> Removes { get; set; }
    /// <summary>
    /// Copies all thirteen fields. Condition is an enum, so it is copied by value with no range
    /// check, and Removes aliases the serialized list, so mutating it at runtime also alters the
    /// serialized field.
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
