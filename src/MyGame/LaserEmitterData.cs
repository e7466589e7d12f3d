/*
 * Holds the Inspector-edited settings for a laser emitter: sound timing, effect prefabs and their
 * durations, a start and end angle with a DOTween easing curve, several beams spread over a range,
 * an aiming clamp and tracking. It is a plain serializable struct with no logic, so every field
 * left unset stays 0, false or null.
 */
using DG.Tweening;
using UnityEngine;

namespace MyGame
{
    [System.Serializable]
    public struct LaserEmitterData
    {
        [FieldName("独立音效")]
        public bool UniqueEmitterSoundId;
        [FieldName("音效延时")]
        public float EmitterSoundDelay;
        [FieldName("音效不循环")]
        public bool NotLoop;

        [FieldName("开始特效")]
        [Tooltip("开始特效预制体")]
        public GameObject startEffect;
        [FieldName("持续特效")]
        [Tooltip("持续特效预制体")]
        public GameObject durationEffect;
        [FieldName("结束特效")]
        [Tooltip("结束特效预制体")]
        public GameObject endEffect;
        [FieldName("受击特效")]
        [Tooltip("受击特效预制体")]
        public GameObject hitEffect;
        [FieldName("开始特效时长")]
        [Tooltip("开始特效播放时长")]
        public float startEffectDuration;
        [FieldName("持续特效时长")]
        [Tooltip("持续特效播放时长")]
        public float middleEffectDuration;
        [FieldName("结束特效时长")]
        [Tooltip("结束特效播放时长")]
        public float endEffectDuration;
        [FieldName("激光起始角度")]
        [Tooltip("初始角度")]
        public float laserStartAngle;
        [FieldName("激光结束角度")]
        [Tooltip("结束角度")]
        public float laserEndAngle;
        /// <summary>
        /// Ease is DOTween's easing type; it shapes how the angle moves from laserStartAngle to
        /// laserEndAngle over time.
        /// </summary>
        [FieldName("旋转曲线")]
        [Tooltip("从初始角度到结束角度的旋转动画的曲线")]
        public Ease rorationEase;

        [FieldName("激光结束销毁子物体")]
        [Tooltip("(可选)是否在激光结束时，删除这个子物体")]
        public bool needDestoryAfterShooting;

        /// <summary>
        /// Header only draws a heading in the Inspector above count; count stays 0 unless it is
        /// set.
        /// </summary>
        [Header("复数激光")]
        [FieldName("激光条数")]
        public int count;

        [FieldName("激光扩散范围")]
        public Vector2 range;

        [FieldName("随机范围")]
        public Vector2 RandomRange;

        [Header("激光瞄准与跟踪范围")]
        [Tooltip("高优先级，影响激光范围中轴线的移动范围，影响瞄准与跟踪效果。")]
        public Vector2 Clamp;

        /// <summary>
        /// The tracking fields below are grouped under this heading; trakingOffset is a Vector3,
        /// while the range fields above are Vector2.
        /// </summary>
        [Header("跟踪")]
        [FieldName("跟踪目标")]
        public bool needTrackTarget;
        [FieldName("跟踪偏移")]
        public Vector3 trakingOffset;
        [FieldName("跟踪加速度")]
        public float trakingAcce;
        [FieldName("跟踪强度")]
        public float trakingLevel;
    }
}
