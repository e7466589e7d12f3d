/*
 * Holds authored self-rotation settings. Reset copies them into runtime properties, which can then
 * change without touching the serialized values.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BulletPropertySelfRotationLogicData : BaseBulletPropertyData
{
    [FieldName("启用延时")]
    [SerializeField] private float delay;
    [FieldName("循环")]
    [SerializeField] private bool isLoop;
    [Header("旋转设置")]
    [SerializeField] private List<RotationData> rotationDataList;
    public float Delay { get; set; }
    public bool IsLoop { get; set; }
    public List<RotationData> RotationDataList { get; set; }

    public override void Reset()
    {
        Delay = delay;
        IsLoop = isLoop;

        // An existing runtime list is reused by clearing and refilling it. In either branch the
        // serialized list must be non-null, or the copy throws.
        if (RotationDataList != null)
        {
            RotationDataList.Clear();
            RotationDataList.AddRange(rotationDataList);
        }
        else
        {
            RotationDataList = new List<RotationData>(rotationDataList);
        }
    }
}
