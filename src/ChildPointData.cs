/*
 * Serializable waypoint for a moving object: a target position, travel time or speed with a
 * DOTween ease, a pause, and emitter triggers, each Vector2 pairing an emitter ID with a delay.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
[System.Serializable]
public struct ChildPointData
{
    [FieldName("世界坐标点位，高优先级")]
    public Vector2 WorldPos;
    [FieldName("屏幕坐标点位")]
    public Vector2 ViewPos;
    [FieldName("移动用时，高优先级")]
    public float MoveTime;
    [FieldName("移动速度")]
    public float MoveSpeed;
    [FieldName("移动动画曲线")]
    public Ease Curve;
    [FieldName("停留时间")]
    public float StayTime;
    [FieldName("发射器ID和延时")]
    public List<Vector2> EmitterIDAndDelay;
}
