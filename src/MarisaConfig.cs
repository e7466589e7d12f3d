/*
 * Inspector-tuned values for jumping, falling and flying moves, reached through a static instance
 * that Awake sets.
 */
using DG.Tweening;
using UnityEngine;

public class MarisaConfig : MonoBehaviour
{
    public static MarisaConfig Instance;

    /// <summary>
    /// A later Awake replaces the reference, so readers get whichever instance woke last.
    /// </summary>
    private void Awake()
    {
        Instance = this;
    }


    [Header("技能起跳相关")] [FieldName("跳跃速度")] public float JumpSpeed = 10;

    [FieldName("先上跳几米")] public float JumpUpDistance = 2;

    [FieldName("下落动画")] public string FallAnimName;

    [FieldName("落地动画")] public string FallGroundAnimName;

    [FieldName("起飞动画")] public string StartFlyAnimName;

    [FieldName("开始上移延时")] public float StartMoveDelay;

    [FieldName("上移高度")] public float MoveUpDistance;

    [FieldName("跳到最高点的时间点")] public float MaxYTimePoint = 0.318f;

    [FieldName("上移总时长")] public float MoveUpTotalTime;

    [FieldName("起飞总时长")] public float FlyTotalTime;

    [FieldName("跳跃用时范围")] public Vector2 JumpTimeRange;

    [FieldName("起跳位移延迟，播放动画后多久开始位移")] public float JumpDelay;

    /// <summary>
    /// All three eases default to Linear, giving constant speed unless changed in the inspector.
    /// </summary>
    public Ease JumpEaseX = Ease.Linear;
    public Ease JumpUpEaseY = Ease.Linear;
    public Ease JumpDownEaseY = Ease.Linear;
}
