/*
 * Holds authored self-rotation loop settings plus a string trigger condition and removal options.
 * Reset copies all of them into runtime properties.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BulletPropertySelfRotationLogicData_1 : BaseBulletPropertyData
{
    [FieldName("循环")]
    [SerializeField] private bool isLoop;

    [Header("旋转设置")]
    [SerializeField] private List<RotationData> rotationDataList;

    [FieldName("触发条件")]
    [SerializeField] string condition;

    [FieldName("触发后移除全部特性")]
    [SerializeField] bool removeAll;
    [FieldName("触发后移除全部普通特性")]
    [SerializeField] bool removeNormalAll;
    [Header("触发后移除的特性")]
    [SerializeField] List<BulletPropertyId> removes;


    public bool IsLoop { get; set; }

    public List<RotationData> RotationDataList { get; set; }

    public string Condition { get; set; }
    public bool RemoveAll { get; set; }
    public bool RemoveNormalAll { get; set; }
    public List<BulletPropertyId> Removes { get; set; }

    public override void Reset()
    {
        Condition = condition;
        RemoveAll = removeAll;
        RemoveNormalAll = removeNormalAll;
        // This assigns the same list reference, so edits through Removes also change the
        // serialized list, unlike RotationDataList below.
        Removes = removes;

        IsLoop = isLoop;

        // An existing list is cleared and refilled instead of a new one being allocated. The
        // serialized list must be non-null for either branch.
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
