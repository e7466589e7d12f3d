/*
 * Two serializable settings blocks for player emitters. PlayerEmitterData covers one firing mode.
 * PlayerEmitterData1 repeats its fields and adds a second attack range, a second bullet count and
 * a charge time, labelled for normal and charged shots.
 */
using UnityEngine;
namespace MyGame
{
    [System.Serializable]
    public struct PlayerEmitterData
    {
        /// <summary>
        /// Left unset, this int is 0, not the 1 its label names.
        /// </summary>
        [FieldName("冷却时间(不填为1)")]
        [Tooltip("比如某个发射器，希望他3次射击才调用一次，这里填写一个3即可")]
        public int cd;

        [FieldName("子弹离发射器距离")]
        public float distance;

        /// <summary>
        /// The tooltip ties the parallel effect to a nonzero distance, so this flag depends on the
        /// distance field above it.
        /// </summary>
        [FieldName("平行")]
        [Tooltip("填true，一波子弹的朝向会保持一致，填false，子弹大概率会呈现扇形,与发射器距离不为零才能有平行效果")]
        public bool isParallel;

        [FieldName("随机")]
        public bool random;

        [FieldName("攻击范围")]
        [Tooltip("让子弹在给定大小的范围内随机角度发射子弹，如果为零则不随机")]
        public Vector2 attackRange;

        [Tooltip("每次射击，同时发射几颗子弹")]
        [FieldName("点内子弹数")]
        public int bulletCountEachTime;

        [Tooltip("开启发射后，等待多久执行发射与旋转,以上两种自动共用此参数")]
        [FieldName("开启延时")]
        public float lauchDelay;
    }

    [System.Serializable]
    public struct PlayerEmitterData1
    {
        [FieldName("冷却时间(不填为1)")]
        [Tooltip("比如某个发射器，希望他3次射击才调用一次，这里填写一个3即可")]
        public int cd;

        [FieldName("子弹离发射器距离")]
        public float distance;

        [FieldName("平行")]
        [Tooltip("填true，一波子弹的朝向会保持一致，填false，子弹大概率会呈现扇形,与发射器距离不为零才能有平行效果")]
        public bool isParallel;

        [FieldName("随机")]
        public bool random;

        [FieldName("普通攻击范围")]
        [Tooltip("让子弹在给定大小的范围内随机角度发射子弹，如果为零则不随机")]
        public Vector2 attackRange;

        /// <summary>
        /// attackRange1 and bulletCountEachTime1 are the charged counterparts of attackRange and
        /// bulletCountEachTime.
        /// </summary>
        [FieldName("蓄力哦攻击范围")]
        public Vector2 attackRange1;

        [Tooltip("每次射击，同时发射几颗子弹")]
        [FieldName("普通点内子弹数")]
        public int bulletCountEachTime;

        [Tooltip("每次射击，同时发射几颗子弹")]
        [FieldName("蓄力点内子弹数")]
        public int bulletCountEachTime1;

        [FieldName("蓄力所需时长")]
        public float xuliTime;

        [Tooltip("开启发射后，等待多久执行发射与旋转,以上两种自动共用此参数")]
        [FieldName("开启延时")]
        public float lauchDelay;
    }
}
