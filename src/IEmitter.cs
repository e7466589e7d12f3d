/*
 * Serializable emitter timelines nested three levels deep: emitter data holds a loop flag, a loop
 * interval and a list of waves; each wave holds a repeat count, an interval and a list of point
 * settings; and each point sets bullet count, spacing, skipped shots and angles. The types ending
 * in 1 mirror this tree, with points carrying a distance instead of the launch flags and bullet
 * data.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

[Serializable]
public struct CustomEmitterData
{
    [FieldName("循环"), Tooltip("发射与旋转是否循环")]
    public bool isLoop;
    [FieldName("循环间隔"),Tooltip("循环的间隔，上次结束之后等待多久开启下一次")]
    public float loopInterval;

    [Header("每波子弹的数据")]
    public List<CustomEmitterWaveData> customEmitterWaveDataList;
}
/// <summary>
/// Differs from CustomEmitterData only in the element type of its wave list.
/// </summary>
[Serializable]
public struct CustomEmitterData1
{
    [FieldName("循环"), Tooltip("发射与旋转是否循环")]
    public bool isLoop;
    [FieldName("循环间隔"), Tooltip("循环的间隔，上次结束之后等待多久开启下一次")]
    public float loopInterval;

    [Header("每波子弹的数据")]
    public List<CustomEmitterWaveData1> customEmitterWaveDataList;
}
[Serializable]
public struct CustomEmitterPointData
{
    [FieldName("直排发射点内子弹"), Tooltip("同一波里，同一点位的子弹，是否不论发射器如何位移旋转，都保持第一颗子弹的位置与旋转，勾选之后可以让旋转的发射器也能发射出一连串直排的子弹")]
    public bool isStraightLaunch;

    [FieldName("同时发射点内子弹"), Tooltip("同一波子弹，是否同时生成，如果勾选，那么子弹的间隔将当作子弹开始加速的时间的间隔，可以实现让具有加速效果的子弹从一点扩散成一片子弹的效果")]
    public bool parallelLaunch;

    [FieldName("点内子弹数"),Tooltip("每次射击，同时发射几颗子弹")]
    public int bulletCountEachTime;

    [FieldName("点内间隔"),Tooltip("点内生成每发子弹的时间间隔")]
    public float pointInterval;

    [FieldName("空子弹数"),Tooltip("这个点第几发开始真正发射子弹。这个变量可以让一波子弹的尾部能对齐")]
    public int emptyBulletCount;

    [FieldName("生成角度"),Tooltip("子弹生成角度")]
    public float generationAngle;

    /// <summary>
    /// A default-constructed point has bulletDir 0, so it takes generationAngle as its rotation
    /// until this is set.
    /// </summary>
    [FieldName("子弹朝向"), Tooltip("这波弹幕子弹的旋转角度，默认0代表不设置，使用生成角度作为旋转角度，如果想要将角度设置为0，可以用0.001等值")]
    public float bulletDir;//这波弹幕子弹的旋转角度，默认0代表不设置，使用生成角度作为旋转角度，如果想要将角度设置为0，可以用0.001等值

    /// <summary>
    /// The only per-bullet data in this tree; CustomEmitterPointData1 has no such field.
    /// </summary>
    [Header("子弹数据")]
    public EmitterBulletData1 emitterBulletData;
}
[Serializable]
public struct CustomEmitterPointData1
{
    /// <summary>
    /// The only field here without a counterpart in CustomEmitterPointData.
    /// </summary>
    [FieldName("距离")]
    public float distance;
    [FieldName("点内子弹数"), Tooltip("每次射击，同时发射几颗子弹")]
    public int bulletCountEachTime;

    [FieldName("点内间隔"), Tooltip("点内生成每发子弹的时间间隔")]
    public float pointInterval;

    [FieldName("空子弹数"), Tooltip("这个点第几发开始真正发射子弹。这个变量可以让一波子弹的尾部能对齐")]
    public int emptyBulletCount;

    [FieldName("生成角度"), Tooltip("子弹生成角度")]
    public float generationAngle;

    [FieldName("子弹朝向"), Tooltip("这波弹幕子弹的旋转角度，默认0代表不设置，使用生成角度作为旋转角度，如果想要将角度设置为0，可以用0.001等值")]
    public float bulletDir;//这波弹幕子弹的旋转角度，默认0代表不设置，使用生成角度作为旋转角度，如果想要将角度设置为0，可以用0.001等值
}
[Serializable]
public struct CustomEmitterWaveData
{
    /// <summary>
    /// Under the tooltip's rule, repeatCount 2 plays the wave three times: once, then two repeats.
    /// </summary>
    [FieldName("重复次数"), Tooltip("这波重复次数，默认0不重复，1重复一次")]
    public int repeatCount;
    [FieldName("每波间隔"), Tooltip("每波间隔")]
    public float waveInterval;
    [Header("每个点位的数据")]
    public List<CustomEmitterPointData> customEmitterPointDatas;
}
[Serializable]
public struct CustomEmitterWaveData1
{
    [FieldName("重复次数"), Tooltip("这波重复次数，默认0不重复，1重复一次")]
    public int repeatCount;

    [FieldName("每波间隔"), Tooltip("每波间隔")]
    public float waveInterval;

    [Header("每个点位的数据")]
    public List<CustomEmitterPointData1> customEmitterPointDatas;
}
