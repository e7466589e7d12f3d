/*
 * Serializable settings for a line-shaped emitter: a range and an angle, a point count and
 * spacing, start and end points, a target, and the prefab to fire.
 */
using System;
using UnityEngine;

namespace MyGame
{
    /// <summary>
    /// 横线发射器数据
    /// </summary>
    [System.Serializable]
    public struct LineEmitterData
    {
        [FieldName("是否随机")]
        public bool Random;
        [FieldName("范围")]
        public Vector2 Range;
        [FieldName("射击角度")]
        public float Angle;
        [FieldName("点位数量")]
        public int PointCount;
        [FieldName("最小间隔")]
        public float MinDistance;
        [FieldName("记录点数")]
        public float RecordPointCount;
        [FieldName("起点")]
        public Vector2 StartPoint;
        [FieldName("终点")]
        public Vector2 EndPoint;
        /// <summary>
        /// Target defaults to None, value 0, when it is left unset.
        /// </summary>
        [EnumName("瞄准目标")]
        public EnumTargetId Target;
        [FieldName("发射预制体")]
        public GameObject Prefab;
    }
}
