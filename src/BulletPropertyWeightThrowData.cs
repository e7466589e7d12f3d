/*
 * Holds Vector2 ranges for movable time, movable distance, stay time and return speed, plus a
 * fixed tracking strength used on return.
 */
using UnityEngine;

[System.Serializable]
public class BulletPropertyWeightThrowData : BaseBulletPropertyData
{

    [FieldName("可移动时长范围")]
    [SerializeField]
    private Vector2 canMoveTimeRange;

    [FieldName("可移动距离范围")]
    [SerializeField]
    private Vector2 canMoveDistanceRange;

    [FieldName("停留时长范围")]
    [SerializeField]
    private Vector2 stayTimeRange;

    [FieldName("回收速度范围")]
    [SerializeField]
    private Vector2 returnSpeedRange;

    [FieldName("回收时追踪强度")]
    [SerializeField]
    private float trackLevel;

    public float CanMoveTime { get; set; }
    public float CanMoveDistance { get; set; }
    public float StayTime { get; set; }
    public float ReturnSpeed { get; set; }
    public float TrackLevel { get; set; }

    public override void Reset()
    {
        // Each range goes through ToolFun.GetRandomFormV2, so these four values are recomputed on
        // every Reset. Only TrackLevel is a plain copy.
        CanMoveTime = ToolFun.GetRandomFormV2(canMoveTimeRange);
        CanMoveDistance = ToolFun.GetRandomFormV2(canMoveDistanceRange);
        StayTime = ToolFun.GetRandomFormV2(stayTimeRange);
        ReturnSpeed = ToolFun.GetRandomFormV2(returnSpeedRange);
        TrackLevel = trackLevel;
    }
}
