/*
 * Each time the object is enabled, it schedules ClipId to play through AudioMgr after Delay, on
 * either the unscaled or the scaled timer, and keeps the task in the matching inherited list.
 */
using UnityEngine;

/// <summary>
/// 播放音效
/// </summary>
public class SoundTool : TortabexMono
{
    [EnumName("音效")]
    public EnumAudioClip ClipId;

    [EnumName("音效类型")]
    public AudioMgr.AudioType AudioType = AudioMgr.AudioType.Sound;

    [FieldName("延时")]
    public float Delay;

    [FieldName("不受时间缩放影响")]
    public bool UnScaled;

    void OnEnable()
    {
        if (UnScaled)
        {
            // Delay is in seconds and the timer takes milliseconds, so 0.5 becomes 500.
            DelayUnscaledTasks.Add(TimeManager.Timer.AddUnscaledTimeTask((a) => AudioMgr.PlaySound(ClipId, AudioType), Delay * 1000, TimeUnit.Millisecond, 1));
        }
        else
        {
            DelayTasks.Add(TimeManager.Timer.AddTimeTask((a) => AudioMgr.PlaySound(ClipId, AudioType), Delay * 1000, TimeUnit.Millisecond, 1));
        }
    }
}
