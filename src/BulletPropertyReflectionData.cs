/*
 * Configures how bullets rebound, including separate rebound factors for gravity and non-gravity
 * bullets and an optional prefab spawned as a child object. Reset copies each serialized field
 * into the member that runtime code reads.
 */
using System;
using UnityEngine;
[Serializable]
public class BulletPropertyReflectionData : BaseBulletPropertyData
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
    [FieldName("重力弹反弹系数")]
    [SerializeField]
    private Vector2 gravityReflectFactor = Vector2.one;
    [FieldName("非重力弹反弹系数")]
    [SerializeField]
    private float reflectFactor = 1;
    [FieldName("反弹创建的子物体的预制体")]
    [SerializeField]
    private GameObject subObjAsset;
    [FieldName("反射墙也创建")]
    [SerializeField]
    private bool createToRefWall;
    [FieldName("子物体生成偏移")]
    [SerializeField]
    private Vector3 offset;
    [FieldName("子物体同步父物体旋转")]
    [SerializeField]
    private bool isFollowParentRotate;

    /// <summary>
    /// CreateToRefWall is a public field rather than a property, but Reset still overwrites it from
    /// createToRefWall like the others.
    /// </summary>
    public bool CreateToRefWall;
    public bool CanReflectionWall { get; set; }
    public bool CanReflectionViewEdge { get; set; }
    public EnumAudioClip ClipId { get; set; }
    public int ReflectCount { get; set; }
    public Vector2 GravityReflectFactor { get; set; }
    public float ReflectFactor { get; set; }
    public GameObject SubObjAsset { get; set; }
    public Vector3 Offset { get; set; }
    public bool IsFollowParentRotate { get; set; }
    /// <summary>
    /// SubObjAsset receives the same prefab reference as subObjAsset, while Offset and
    /// GravityReflectFactor are structs and so are copied.
    /// </summary>
    public override void Reset()
    {
        CanReflectionWall = canReflectionWall;
        CanReflectionViewEdge= canReflectionViewEdge;
        ClipId = clipId;
        ReflectCount = reflectCount;
        GravityReflectFactor = gravityReflectFactor;
        ReflectFactor= reflectFactor;
        SubObjAsset = subObjAsset;
        CreateToRefWall= createToRefWall;
        Offset = offset;
        IsFollowParentRotate= isFollowParentRotate;
    }
}
