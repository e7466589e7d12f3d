/*
 * Overwrites the object's world rotation every frame from TargetRotate: only the Y angle when
 * Only_Y is set, else only the X angle when Only_X is set, otherwise all three angles.
 */
using UnityEngine;

/// <summary>
/// 锁定旋转，Tools用，只用来调整，不正式使用
/// </summary>
public class AdjustRotate : MonoBehaviour
{
    /// <summary>
    /// 目标旋转
    /// </summary>
    [FieldName("目标旋转")]
    public Vector3 TargetRotate;
    /// <summary>
    /// 仅旋转Y
    /// </summary>
    [FieldName("仅旋转Y")]
    public bool Only_Y = false;
    public bool Only_X = false;
    private void Update()
    {
        // Only_Y wins when both flags are set, so Only_X has effect only while Only_Y is false.
        if (Only_Y)
        {
            transform.eulerAngles = new Vector3(transform.eulerAngles.x, TargetRotate.y, transform.eulerAngles.z);
        }
        else if (Only_X)
        {
            transform.eulerAngles = new Vector3(TargetRotate.x, transform.eulerAngles.y, transform.eulerAngles.z);
        }
        else
        {
            transform.eulerAngles = TargetRotate;
        }
    }
}
