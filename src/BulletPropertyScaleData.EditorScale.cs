/*
 * Adds serialized upScale and downScale Vector3 fields to partial BulletPropertyScaleData.
 */
using UnityEngine;

public partial class BulletPropertyScaleData : BaseBulletPropertyData
{
    [FieldName("弹射物缩小")]
    [SerializeField] Vector3 upScale;
    [FieldName("弹射物放大")]
    [SerializeField] Vector3 downScale;
}
