/*
 * Holds one global conveyor speed, CurSpeed, and changes it on event-bus commands. A speed request
 * either ramps at once when its acceleration equals StopAcce, or plays a warning sound, raises
 * indicator events and ramps only after Time1 (from rest) or Time2 (while moving). Each ramp is a
 * DOTween tween lasting the speed gap divided by the acceleration, and it replaces the running
 * one. Turn re-requests the negated speed with the last acceleration; Close cancels pending ramps
 * and requests speed 0 with StopAcce.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class ConveyorManager : MonoBehaviour
{
    public static ConveyorManager Instance;
    
    [FieldName("启动预警时长")] public float Time1 = 1;
    [FieldName("转向预警时长")] public float Time2 = 1;
    [EnumName("预警音效")] public EnumAudioClip Warning;
    [FieldName("停止传送带时的加速弹")] public float StopAcce;
    [FieldName("默认的加速度")] public float DefaultAcce;

    [HideInInspector]
    public float CurSpeed;

    /// <summary>
    /// Handles of pending delayed ramps, kept so Close can cancel them; entries are removed only by
    /// Close.
    /// </summary>
    [HideInInspector]
    public System.Collections.Generic.List<int> Tasks = new System.Collections.Generic.List<int>();

    private Tween m_SpeedTween = null;
    private float m_Delya;
    public AudioSource           audio;
    public List<AudioSource> audios = new List<AudioSource>();

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        EventMgr.RegisterEvent("传送带速度", Speed);
        EventMgr.RegisterEvent("传送带反转", Turn);
        EventMgr.RegisterEvent("停止传送带",Close);
        EventMgr.RegisterEvent("当前传送带速度",CurSpeedEvent);
    }

    private object CurSpeedEvent(object[] arg)
    {
        return ToolFun.EventTemplate(CurSpeed, arg, x => CurSpeed = x, OwnerType.None);
    }

    private void Update()
    {
        // Drops sources Unity has destroyed, walking backwards so RemoveAt doesn't skip entries.
        if (audios.Count > 0)
        {
            for (var i = audios.Count - 1; i >= 0; i--)
            {
                if (audios[i] == null)
                {
                    audios.RemoveAt(i);
                }
            }
        }

        if (audios.Count > 0)
        {
            // m_Delya resets only when the list empties; once it passes 2 seconds, the remaining
            // sources go to AudioMgr.RecyleAudio on each frame.
            m_Delya += Time.deltaTime;
            if (m_Delya > 2)
            {
                    audios.ForEach(a=> AudioMgr.RecyleAudio(a));
            }
        }
        else
        {
            m_Delya = 0;
        }
    }

    private object Speed(object[] arg)
    {
        // arg[1] is the target speed; arg[2], if given, is the acceleration, else DefaultAcce is
        // used.
        var targetSpeed = ((object)this).ParseFloat(arg[1]);
        var acce        = DefaultAcce;
        if (arg.Length > 2) acce = ((object)this).ParseFloat(arg[2]);

        // Kept for Turn, which reverses with the same acceleration.
        oldAcce = acce;

        // Immediate ramp; for example, CurSpeed 5 to 0 with acce 2.5 tweens over 2 seconds.
        if (acce == StopAcce)
            {
            EventMgr.ExecuteEvent("传送带关闭");
            
            if(audio != null)
            {
                audio.loop = false;
                AudioMgr.RecyleAudio(audio);
                audio = null;
            }

            m_SpeedTween.Kill();
            m_SpeedTween = DOTween.To(() => CurSpeed,
                x => { CurSpeed = x; }, targetSpeed, Mathf.Abs(targetSpeed - CurSpeed) / acce);
            }
        else if (CurSpeed == 0)
        {
            // From rest, the direction event and then 传送带静止 leave only the still indicator for the
            // new side visible until the delayed ramp.
            EventMgr.ExecuteEvent(targetSpeed > 0 ? "传送带右移" : "传送带左移");
            EventMgr.ExecuteEvent("传送带静止");


            if (audio == null)
            {
                audio = AudioMgr.PlaySound(Warning, AudioMgr.AudioType.Sound, true);
                audios.Add(audio);
            }

            if (audio != null)
            {
                audio.loop = false;
            }
            
            
            // CurSpeed is read when the task fires, so the ramp length uses the speed at that
            // moment; targetSpeed and acce are captured now.
            Tasks.Add(TimeManager.Timer.AddTimeTask(a =>
            {
                if (audio != null)
                {
                    audio.loop = false;
                    AudioMgr.RecyleAudio(audio);
                    audio = null;
                }
                
                EventMgr.ExecuteEvent(targetSpeed > 0 ? "传送带右移" : "传送带左移");
                EventMgr.ExecuteEvent("传送带不静止");


                m_SpeedTween.Kill();
                m_SpeedTween = DOTween.To(() => CurSpeed,
                    x => { CurSpeed = x; }, targetSpeed, Mathf.Abs(targetSpeed - CurSpeed) / acce);
            }, Time1 * 1000));
        }
        else
        {
            // Already moving: the indicators flash for Time2 before the new ramp replaces the
            // running one.
            if (audio == null)
            {
                audio = AudioMgr.PlaySound(Warning, AudioMgr.AudioType.Sound, true);
                audios.Add(audio);
            }

            if (audio != null)
            {
                audio.loop = false;
            }
            
            EventMgr.ExecuteEvent("传送带闪烁");


            Tasks.Add(TimeManager.Timer.AddTimeTask(a =>
            {
                if (audio != null)
                {
                    audio.loop = false;
                    AudioMgr.RecyleAudio(audio);
                    audio = null;
                }
                
                EventMgr.ExecuteEvent(targetSpeed > 0 ? "传送带右移" : "传送带左移");
                EventMgr.ExecuteEvent("传送带不静止");

                EventMgr.ExecuteEvent("传送带不闪烁");

                m_SpeedTween.Kill();
                m_SpeedTween = DOTween.To(() => CurSpeed,
                    x => { CurSpeed = x; }, targetSpeed, Mathf.Abs(targetSpeed - CurSpeed) / acce);
            }, Time2 * 1000));
        }

        return null;
    }

    private object Turn(object[] arg)
    {
        // Builds a request under the event name Speed is registered with; for example, CurSpeed 3
        // with oldAcce 2 gives 【传送带速度，-3，2】.
        if (CurSpeed != 0)
        {
            ToolFun.ExecuteEvents($"【传送带速度，{-CurSpeed}，{oldAcce}】");
        }
        return null;
    }

    float oldAcce;

    public object Close(object[] obj = null)
    {
        if (audio != null)
        {
            audio.loop = false;
            AudioMgr.RecyleAudio(audio);
            audio = null;
        }

        // Cancelling first keeps a pending ramp from restarting the conveyor after this stop.
        Tasks.ForEach(a =>TimeManager.Timer.DeleteTimeTask(a) );
        Tasks.Clear();

        ToolFun.ExecuteEvents($"【传送带速度，0，{StopAcce}】");

      
        return null;
    }
}
