/*
 * Describes one waypoint of a unit's path, in the order its labels suggest: what happens on
 * entering the point, how the unit moves there, how long it stays and what lets it continue, which
 * emitters run, which animations play, and what happens on exit. Animation queues come in three
 * parallel sets, Enter, unprefixed and Exit, each with its own list, SpineAnimQueueMode and loop
 * count.
 */
using System.Collections.Generic;
using UnityEngine;
namespace MyGame
{
    [System.Serializable]
    public struct PointData
    {
        [FieldName("关闭上一个点位的发射器")]
        public bool StopLast;
        [FieldName("进入点位事件")]
        public string EnterEvent;

        [FieldName("进入点位就播放的Anim动画")]
        public string EnterAnimName;
        [FieldName("Spine动画期间朝向")]
        public int EnterDir;

        [Header("进入点位就播放的队列")]
        public List<string> EnterSpineAnims;
        [FieldName("动画播放模式")]
        public SpineAnimQueueMode EnterMode;
        [FieldName("动画队列循环次数")]
        public int EnterLoopTimes;

        [FieldName("点位停留期间自动朝向主角")]
        public bool AutoAdjustDirInStayTime;
        [FieldName("是否不受技能追踪配置影响")]
        public bool CantFollow;

        [FieldName("相对之前坐标")]
        public Vector2 Offset;

        /// <summary>
        /// Per its label, 9999 here means keep the current value, and WorldPos takes precedence
        /// over ViewPos.
        /// </summary>
        [FieldName("世界坐标点位，优先使用，9999代表使用当前值")]
        public Vector2 WorldPos;

        [FieldName("屏幕坐标点位")]
        public Vector2 ViewPos;

        [FieldName("仅移动X")]
        public bool OnlyX;
        [FieldName("仅移动Y")]
        public bool OnlyY;
        [FieldName("移动结束后方向")]
        public int Dir1;

        /// <summary>
        /// The label gives MoveTime precedence over MoveSpeed.
        /// </summary>
        [FieldName("移动用时，优先使用")]
        public float MoveTime;

        [FieldName("移动速度")]
        public float MoveSpeed;

        [FieldName("移动动画曲线")]
        public DG.Tweening.Ease Curve;

        [EnumName("移动模式")]
        public MoveMode MoveMode;

        [FieldName("停留时间")]
        public float StayTime;

        [FieldName("进入下一点的条件")]
        public string NextConditionStr;

        /// <summary>
        /// Emitters and Emitters1 are separate lists, labelled as related emitters and as emitters
        /// started actively.
        /// </summary>
        [FieldName("相关发射器")]
        public List<Emitter> Emitters;
        [FieldName("主动开启的发射器")]
        public List<Emitter> Emitters1;

        [FieldName("事件字符串")]
        public string EventStr;

        [Header("Spine动画队列")]
        public List<string> SpineAnims;
        [FieldName("动画播放模式")]
        public SpineAnimQueueMode Mode;

        [FieldName("动画队列循环次数")]
        public int LoopTimes;

        [FieldName("Spine动画队列延时")]
        public float SpineAnimsDelay;

        /// <summary>
        /// EnterDir, Dir and ExitDir carry the same label; Dir1, the facing after moving, is a
        /// separate field.
        /// </summary>
        [FieldName("Spine动画期间朝向")]
        public int Dir;

        [Header("主动设置时长的Spine动画队列")]
        public List<string> SpineAnimsNew;

        [FieldName("Anim动画")]
        public string AnimName;

        [FieldName("代码动画")]
        public string AnimNameCo;

        [FieldName("Flux动画")]
        public string AnimFlux;
        [FieldName("Spine动画期间朝向")]
        public int ExitDir;

        [Header("退出点位就播放的队列")]
        public List<string> ExitSpineAnims;
        [FieldName("动画播放模式")]
        public SpineAnimQueueMode ExitMode;
        [FieldName("动画队列循环次数")]
        public int ExitLoopTimes;

        [FieldName("动画总用时")]
        public float UsedTimes;

        [FieldName("退出点位事件")]
        public string ExitEvent;
    }
}
