/*
 * Serializable settings for spreading sub-shoot points across an angular range measured from the
 * horizontal, with a fixed angle between neighbouring points.
 */
using System;
using UnityEngine;

//射击：弧形、扇形
[Serializable]
public struct RangeEmitterData   //006需求：修改播放模式
{
    [FieldName("子发射点数量"),Tooltip("按扇形范围分配 每个子发射点独立进行波次->点位->弹夹数攻击")]
    public int subShootPointCount;          //子发射点数量
    [FieldName("两两角度间隔")]
    public float waveAngleInterval;        //两两角度间隔
    [FieldName("射击范围"),Tooltip("射击范围，以水平线为0度，比如（45,135）代表正上方90度的范围")]
    public Vector2 shootRange;                // 射击范围
    public bool map;    //是否需要进行映射
}
