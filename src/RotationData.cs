/*
 * Serializable settings for one rotation step, either velocity-driven with optional acceleration
 * or angle-driven, where velocity becomes total degrees over the duration.
 */
using System;
using UnityEngine;

[Serializable]
public struct RotationData
{
    [FieldName("此点位是否循环使用")]
    public bool Loop;
    [FieldName("速度模式"),Tooltip("是否是速度导向的模式(给定时长内按照速度来旋转)，另一种是角度导向模式(给定时长内旋转完给定的度数)")]
    public bool isVelocityMode;
    [FieldName("旋转到目标角度")]
    public bool TargetAngle;
    [FieldName("时长"),Tooltip("旋转时长")]
    public float rorationDuration;
    [FieldName("旋转角度或速度"),Tooltip("速度导向模式下代表速度，角度导向模式下代表时间内总共要转的度数，正负皆可")]
    public float velocity;
    [FieldName("加速度"),Tooltip("加速度，速度导向模式下才生效，不填时代表匀速")]
    public float accelerate;
    /// <summary>
    /// Per the tooltip, a value of 2 runs once and then twice more, for three runs in all.
    /// </summary>
    [FieldName("重复次数"),Tooltip("重复次数，0代表不重复,-1代表循环，其他数字代表执行一次之后继续执行的次数")]
    public int repeatTime;
}
