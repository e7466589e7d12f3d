/*
 * Serializable DOTween animation settings, one struct per target type: float, Vector2, Vector3,
 * Vector4, int, Color and Color32. Every struct carries the same five fields: the value to reach,
 * a transition duration, a hold duration, a DOTween Ease curve and a DOTween UpdateType. Only the
 * type of TargetValue differs between them, so code handling one struct can mirror another by
 * swapping that type.
 */
using System;
using DG.Tweening;
using UnityEngine;

//Float类型动画（目前没有使用，和Vector差不多，测试后可用）
[Serializable]
public struct TweenAnimDataFloat
{
    /// <summary>
    /// The end value of the tween; whether tweens start from it or end at it depends on the code
    /// that reads it.
    /// </summary>
    [FieldName("目标值")]
    public float TargetValue;    //目标值
    [FieldName("过度时长")]
    public float UsedTime;    //过度时长
    /// <summary>
    /// The hold after the transition, separate from UsedTime, so the full cycle lasts UsedTime plus
    /// StayTime.
    /// </summary>
    [FieldName("停留时长")]
    public float StayTime;//停留时长
    /// <summary>
    /// Picks the easing curve from DOTween's Ease enum, shaping how the value moves between start
    /// and target.
    /// </summary>
    [FieldName("曲线")]
    public Ease Ease;  //曲线
    /// <summary>
    /// Selects which DOTween update loop drives the tween, such as Normal, Late, Fixed or Manual.
    /// </summary>
    [FieldName("Update类型")]
    public UpdateType UpdateType;    //Update类型
}

//Vector2类型动画（new改为to、from）
[Serializable]
public struct TweenAnimDataV2
{
    [FieldName("目标值")]
    public Vector2 TargetValue;    //目标值
    [FieldName("过度时长")]
    public float UsedTime;    //过度时长
    [FieldName("停留时长")]
    public float StayTime;//停留时长
    [FieldName("曲线")]
    public Ease Ease;  //曲线
    [FieldName("Update类型")]
    public UpdateType UpdateType;    //Update类型
}

//Vector3类型动画（new改为to、from）
[System.Serializable]
public struct TweenAnimDataV3
{
    [FieldName("目标值")]
    public Vector3 TargetValue;    //目标值
    [FieldName("过度时长")]
    public float UsedTime;    //过度时长
    [FieldName("停留时长")]
    public float StayTime;//停留时长
    [FieldName("曲线")]
    public Ease Ease;  //曲线
    [FieldName("Update类型")]
    public UpdateType UpdateType;    //Update类型
}

//Vector4类型动画（new改为to、from）
[System.Serializable]
public struct TweenAnimDataV4
{
    [FieldName("目标值")]
    public Vector4 TargetValue;    //目标值
    [FieldName("过度时长")]
    public float UsedTime;    //过度时长
    [FieldName("停留时长")]
    public float StayTime;//停留时长
    [FieldName("曲线")]
    public Ease Ease;  //曲线
    [FieldName("Update类型")]
    public UpdateType UpdateType;    //Update类型
}

//Int类型动画
[System.Serializable]
public struct TweenAnimDataInt
{
    /// <summary>
    /// An integer target, so intermediate values are whole numbers rather than fractions.
    /// </summary>
    [FieldName("目标值")]
    public int TargetValue;    //目标值
    [FieldName("过度时长")]
    public float UsedTime;    //过度时长
    [FieldName("停留时长")]
    public float StayTime;//停留时长
    [FieldName("曲线")]
    public Ease Ease;  //曲线
    [FieldName("Update类型")]
    public UpdateType UpdateType;    //Update类型
}

/// <summary>
/// Color channels are floats, normally between 0 and 1.
/// </summary>
[System.Serializable]
public struct TweenAnimDataColor
{
    [FieldName("目标值")]
    public Color TargetValue;    //目标值
    [FieldName("过度时长")]
    public float UsedTime;    //过度时长
    [FieldName("停留时长")]
    public float StayTime;//停留时长
    [FieldName("曲线")]
    public Ease Ease;  //曲线
    [FieldName("Update类型")]
    public UpdateType UpdateType;    //Update类型
}

[System.Serializable]
public struct TweenAnimDataColor32
{
    /// <summary>
    /// Color32 stores each channel as a byte from 0 to 255, unlike the float channels of Color.
    /// </summary>
    [FieldName("目标值")]
    public Color32 TargetValue;    //目标值
    [FieldName("过度时长")]
    public float UsedTime;    //过度时长
    [FieldName("停留时长")]
    public float StayTime;//停留时长
    [FieldName("曲线")]
    public Ease Ease;  //曲线
    [FieldName("Update类型")]
    public UpdateType UpdateType;    //Update类型
}
