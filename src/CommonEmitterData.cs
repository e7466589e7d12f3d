/*
 * Serializable shared emitter settings: sub shoot point count, tracking clamp, angular shooting
 * range, and whether the emitter's own angle applies.
 */
using System;
using UnityEngine;

[Serializable]
public struct CommonEmitterData
{
    [FieldName("子发射点数量"), Tooltip("按扇形范围分配 每个子发射点独立进行波次->点位->弹夹数攻击")]
    public int subShootPointCount;
    [FieldName("跟踪范围")]
    public Vector2 Clamp;
    [FieldName("射击范围"), Tooltip("射击范围，以水平线为0度，比如（45,135）代表正上方90度的范围")]
    public Vector2 shootRange;
    [FieldName("受发射器物体角度影响")]
    public bool ParentAngle;
    public bool map;
}
