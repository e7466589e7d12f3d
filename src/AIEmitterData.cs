/*
 * Serializable settings that add per-wave and per-shot timing, events and launch modes to the
 * shared emitter settings in AIEmitterDataBase; emitters read them inside their wave loops.
 */
using UnityEngine;

[System.Serializable]
public class AIEmitterData : AIEmitterDataBase
{
    [FieldName("直排发射点内子弹", "#EE82EE")]
    [Tooltip("同一波里，同一点位的子弹，是否不论发射器如何位移旋转，都保持第一颗子弹的位置与旋转，勾选之后可以让旋转的发射器也能发射出一连串直排的子弹")]
    public bool isStraightLaunch;

    [FieldName("同时发射点内子弹", "#EE82EE")]
    [Tooltip("同一波子弹，是否同时生成，如果勾选，那么子弹的间隔将当作子弹开始加速的时间的间隔，可以实现让具有加速效果的子弹从一点扩散成一片子弹的效果")]
    public bool togetherLaunch;

    [FieldName("事件不过滤")]
    public bool eventAll;

    [FieldName("每波间隔", "#FA7299")]
    [Tooltip("每波间隔")]
    public float waveInterval;// 每波间隔

    [FieldName("每波事件")]
    public string waveEvent;

    [FieldName("每波间隔范围", "#FA7299")]
    public Vector2 waveIntervalRange;// 每波间隔范围

    [FieldName("每波间隔加速度")]
    public float waveAcce;//每波间隔加速度

    [FieldName("每波最小间隔")]
    public float minWaveInterval;//每波的最小间隔

    [FieldName("点内子弹数", "#FA7299")]
    [Tooltip("每次射击，同时发射几颗子弹")]
    public int bulletCountEachTime;

    [FieldName("每发事件")]
    public string pointEvent;

    [FieldName("点内间隔", "#FA7299")]
    [Tooltip("点内生成每发子弹的时间间隔")]
    public float pointInterval;

    [FieldName("每发间隔加速度")]
    public float pointAcce;

    [FieldName("每发最小间隔")]
    public float minPointInterval;
}
