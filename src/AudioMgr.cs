/*
 * Manages the AudioSources the game plays through. PlaySound takes a source from the idle queue or
 * adds a new one to the manager's GameObject. It sets the source's volume from the global and
 * per-type volumes times the clip's table volume, files it in one of four per-type lists, and
 * loads and plays the clip asynchronously. Clips that carry a cooldown in DataMgr.AudioClipPathDic
 * go through PlaySoundGP, whose per-clip timers Update counts down. The static volume setters
 * rescale the sources already in those lists, and Pause and Resume act on them; Awake must run
 * before PlaySound, because it sets the GameObject that new sources are added to.
 */
using DG.Tweening;
using Rewired;
using Spine;
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

/// <summary>
/// 音频管理器
/// </summary>
public class AudioMgr : MonoSingleton<AudioMgr>
{
    #region 变量定义

    [EnumName("点击音效")]
    public EnumAudioClip ClickClip;
    [EnumName("返回音效")]
    public EnumAudioClip BackClip;
    [EnumName("选中音效")]
    public EnumAudioClip SelectClip;
    [EnumName("页面关闭音效")]
    public EnumAudioClip HideClip;
    [EnumName("失败音效")]
    public EnumAudioClip FailClip;
    [EnumName("成功音效")]
    public EnumAudioClip SucceedClip;

    public static GameObject AudioMgrGo;

    public List<int> JGIDs = new List<int>();
    /// <summary> 闲置的音源 </summary>
    static Queue<AudioSource> m_IdleAudios = new Queue<AudioSource>();
    /// <summary> 音效列表 </summary>
    static List<AudioSource> m_SoundAudios = new List<AudioSource>();
    /// <summary> 语音列表 </summary>
    static List<AudioSource> m_VoiceAudios = new List<AudioSource>();
    /// <summary> 背景音乐列表 </summary>
    static List<AudioSource> m_MusicAudios = new List<AudioSource>();
  
    /// <summary>
    /// Public, but treated like the other type lists: the global and sound volume setters rescale
    /// it, and Pause and Resume act on it.
    /// </summary>
    public static List<AudioSource> m_EnemyAttackAudios = new List<AudioSource>();

    static float m_GlobalVolume = 1.0f;
    /// <summary>
    /// Starts at the clamp floor of 0.001 rather than 0, so its range matches what the setter
    /// allows.
    /// </summary>
    static float m_BGMVolume1 = 0.001f;
    public static float BGMVolume1
    {
        get => m_BGMVolume1;
        // Only clamps, stores and raises EventName.BGMVolume with the new value, the old value and
        // channel index 0; no AudioSource is touched here. The event is skipped when the clamped
        // value is exactly 0.999.
        set
        {
            value = Mathf.Clamp(value, 0.001f, 1f);

            if (value != 0.999f)
            {
                EventMgr.ExecuteEvent(EventName.BGMVolume, new object[] { value, m_BGMVolume1, 0 }, 0);
            }

            m_BGMVolume1 = value;
        }
    }

    static float m_BGMVolume2 = 1f;
    public static float BGMVolume2
    {
        get => m_BGMVolume2;
        // Same as BGMVolume1, but for the second stored value, and the event carries channel index
        // 1.
        set
        {
            value = Mathf.Clamp(value, 0.001f, 1f);

            if (value != 0.999f)
            {
                EventMgr.ExecuteEvent(EventName.BGMVolume, new object[] { value, m_BGMVolume2, 1 }, 0);
            }

            m_BGMVolume2 = value;
        }
    }

    /// <summary> 背景音乐 </summary>
    static float m_MusicVolume = 1f;
    static float m_MusicVolumeRate = 1f;
    static float m_SoundVolume = 1.0f;
    static float m_VoiceVolume = 1.0f;

    [HideInInspector]
    public GameObject BGM;
    [HideInInspector]
    public string CurBgmName;

    private Coroutine m_MusicPlayCo;
    private float m_Offset;
    private int m_PlayMusicTimeTaskId;
    private int m_PlayMusicUnscaledTimeTaskId;
    /// <summary>
    /// Holds the running rate tween so the next BGMVolumeRate event can kill it before starting
    /// another.
    /// </summary>
    public Tween BGMVolumeRateTween;
    #endregion

    #region 获取或设置

    /// <summary> 全局音量 </summary>
    public static float GlobalVolume
    {
        get => m_GlobalVolume;
        // Each listed source is scaled by new/old, so a clip's own scale and type volume survive;
        // e.g. global 1 to 0.5 turns a 0.8 source into 0.4. The 0.001 floor keeps the old value,
        // used as the divisor next time, from being zero.
        set
        {
            value = Mathf.Clamp(value, 0.001f, 999f);

            // 重新设置所有音源的音量
            foreach (var audio in m_SoundAudios)
            {
                audio.volume = value * audio.volume / m_GlobalVolume;
            }
            foreach (var audio in m_VoiceAudios)
            {
                audio.volume = value * audio.volume / m_GlobalVolume;
            }
            foreach (var audio in m_MusicAudios)
            {
                audio.volume = value * audio.volume / m_GlobalVolume;
            }
            foreach (var audio in m_EnemyAttackAudios)
            {
                audio.volume = value * audio.volume / m_GlobalVolume;
            }

            m_GlobalVolume = value;
        }
    }

    /// <summary> 背景音乐音量 </summary>
    public static float MusicVolumeRate
    {
        get => m_MusicVolumeRate;
        // Fires BGMVolume with the new and old rate unless the value is exactly 0.999, then
        // rescales only the music sources by new/old; e.g. rate 1 to 0.5 halves each music source.
        set
        {
            value = Mathf.Clamp(value, 0.001f, 1f);

            if (value != 0.999f)
            {
                EventMgr.ExecuteEvent(EventName.BGMVolume, new object[] { value, m_MusicVolumeRate }, 0);
            }

            // 重新设置所有音源的音量
            foreach (var audio in m_MusicAudios)
            {
                audio.volume = value * audio.volume / m_MusicVolumeRate;
            }

            m_MusicVolumeRate = value;
        }
    }


    public static float MusicVolume
    {
        get => m_MusicVolume;
        // Unlike the rate setter, this always raises BGMVolume before rescaling the music sources
        // by new/old.
        set
        {
            value = Mathf.Clamp(value, 0.001f, 999f);

            EventMgr.ExecuteEvent(EventName.BGMVolume, new object[] { value, m_MusicVolume }, 0);
            // 重新设置所有音源的音量
            foreach (var audio in m_MusicAudios)
            {
                audio.volume = value * audio.volume / m_MusicVolume;
            }

            m_MusicVolume = value;
        }
    }

    /// <summary> 音效音量 </summary>
    public static float SoundVolume
    {
        get => m_SoundVolume;
        // Sound volume also governs the enemy-attack sources, matching how PlaySound sets their
        // starting volume.
        set
        {
            value = Mathf.Clamp(value, 0.001f, 999f); ;
         
            // 重新设置所有音源的音量
            foreach (var audio in m_SoundAudios)
            {
                audio.volume = value * audio.volume / m_SoundVolume;
            }
            foreach (var audio in m_EnemyAttackAudios)
            {
                audio.volume = value * audio.volume / m_SoundVolume;
            }
            m_SoundVolume = value;
        }
    }

    /// <summary> 语音音量 </summary>
    public static float VoiceVolume
    {
        get => m_VoiceVolume;
        set
        {
            value = Mathf.Clamp(value, 0.001f, 999f);
            // 重新设置所有音源的音量
            foreach (var audio in m_VoiceAudios)
            {
                audio.volume = value * audio.volume / m_VoiceVolume;
            }

            m_VoiceVolume = value;
        }
    }

    #endregion

    #region 生命周期函数

    /// <summary>
    /// AudioMgrGo must be set here, because PlaySound adds new AudioSource components to it.
    /// </summary>
    void Awake()
    {
        AudioMgrGo = gameObject;

        EventMgr.RegisterEvent(EventName.PlayMusic, PlayMusic);
        EventMgr.RegisterEvent(EventName.BGMVolumeRate, BGMVolumeRateEvent);

     
    }

    /// <summary>
    /// Kills any running rate tween first, so two events cannot drive MusicVolumeRate at once. The
    /// callback given to ToolFun.EventTemplate tweens the rate to v over 0.75 seconds, and each
    /// step goes through the MusicVolumeRate setter.
    /// </summary>
    object BGMVolumeRateEvent(object[] arg)
    {
        BGMVolumeRateTween.Kill();
        return ToolFun.EventTemplate(MusicVolumeRate, arg, v =>
        {
            BGMVolumeRateTween = DOTween.To(() => MusicVolumeRate, value => MusicVolumeRate = value, v, 0.75f);
        }, OwnerType.None);
    }

    public object PlayMusic(object[] param)
    {
        print("播放音乐事件");

        // A one-element argument array supplies the name directly; otherwise the second element is
        // used.
        string bgmName =param.Length == 1? param[0].ToString(): param[1].ToString();

        // Set before the asynchronous load, so CurBgmName names the new music while BGM may still
        // hold the previous instance.
        CurBgmName = bgmName;
        //用路径， 加载背景音乐预制体实例化在首页管理器下


        BaseSingleTon<AssetManager>.Instance
        .LoadAssetAsync<GameObject>(DataMgr.AssetPathDic[bgmName], (GameObject a) => {
             // The loaded prefab is instantiated under GameManager's transform, and the instance
             // replaces the BGM reference.
             BGM = Instantiate(a, GameManager.Instance.transform);
        },AssetLoadType.Permanent);
    

        return null;
    }

    void Update()
    {
        GPCountDown();
    }

    #endregion
    #region CD 机制
    /// <summary>
    /// A reference type, so the dictionary entry and the list entry are the same object, and the
    /// countdown loop updates what the lookup reads.
    /// </summary>
    class RemainCD
    {
        public float CD;
    }
    /// <summary>
    /// Keyed by clip for lookup, while RemainCDList holds the same objects for the per-frame
    /// countdown. Entries are created on first use and never removed.
    /// </summary>
    static Dictionary<EnumAudioClip, RemainCD> CurrentRemainCDDic = new Dictionary<EnumAudioClip, RemainCD>();

    static List<RemainCD> RemainCDList = new List<RemainCD>();

    /// <summary>
    /// Timers keep falling below zero; PlaySoundGP only checks for values at or below zero.
    /// </summary>
    void GPCountDown()
    {
        for (int i = 0; i < RemainCDList.Count; i++)
        {
            RemainCDList[i].CD -= TimeManager.DeltaTime;
        }
    }
    /// <summary>
    /// Plays a clip at most once per cooldown: a fresh entry starts at 0, so the first call plays.
    /// With cd 0.5, a call at 0 s plays, one at 0.2 s returns null, and one at 0.6 s plays again.
    /// </summary>
    public static AudioSource PlaySoundGP(EnumAudioClip name, float cd = 0, AudioType type = AudioType.Sound, bool autoRecycle = true, bool loop = false, bool isStopOther = false)
    {
        if (name == EnumAudioClip.None || !DataMgr.AudioClipPathDic.ContainsKey(name) || string.IsNullOrEmpty(DataMgr.AudioClipPathDic[name].path) || DataMgr.AudioClipPathDic[name].path == "None") return null;
        if (!CurrentRemainCDDic.ContainsKey(name))
        {
            RemainCD remainCD = new RemainCD();
            RemainCDList.Add(remainCD);
            CurrentRemainCDDic.Add(name, remainCD);
        }

        if (CurrentRemainCDDic[name].CD <= 0)
        {
            // A cd of 0 falls back to the clip's table cooldown.
            cd = (cd == 0) ? DataMgr.AudioClipPathDic[name].cD : cd;
            CurrentRemainCDDic[name].CD = cd;   //赋值cd
            // Passes gp = true, so PlaySound does not route the call back here.
            return PlaySound(name, type, autoRecycle, true, loop, isStopOther);
        }
        return null;
    }

  
    #endregion


    #region 音效、语音
    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="name">音效名</param>
    /// <param name="type">类型：音效，语音，背景音乐</param>
    /// <param name="autoRecycle">是否自动管理生命周期，默认为是</param>
    /// <param name="loop">是否循环播放(背景音乐总是循环)</param>
    /// <param name="isStopOther">是否停止同类型的其他音频</param>
    /// <returns></returns>
    public static AudioSource PlaySound(EnumAudioClip name, AudioType type = AudioType.Sound, bool autoRecycle = true, bool gp = false, bool loop = false, bool isStopOther = false)
    {
        if (name == EnumAudioClip.A30)
        {
            print(88888);
        }
        if (name == EnumAudioClip.A50009)
        {
            print("调用了警报声:" + autoRecycle);
        }
       
        if (name == EnumAudioClip.None || !DataMgr.AudioClipPathDic.ContainsKey(name) || string.IsNullOrEmpty(DataMgr.AudioClipPathDic[name].path) || DataMgr.AudioClipPathDic[name].path == "None") return null;

        // A clip with a table cooldown is sent through the cooldown gate unless the gate itself is
        // calling.
        if (DataMgr.AudioClipPathDic[name].cD!=0&&!gp)
        {
            return PlaySoundGP(name, DataMgr.AudioClipPathDic[name].cD,type,autoRecycle, loop, isStopOther);
        }
        // A new source is attached to AudioMgrGo when no idle one is available.
        AudioSource audio = m_IdleAudios.Count > 0 ? m_IdleAudios.Dequeue() : AudioMgrGo.AddComponent<AudioSource>();

        // AA mutes sources as it queues them, so reused ones must be unmuted.
        audio.mute = false;

        // A table volume of 0 means full scale; e.g. global 1, sound 0.8 and table 0.5 give 0.4.
        var volumeScale = DataMgr.AudioClipPathDic[name].volume != 0 ? DataMgr.AudioClipPathDic[name].volume : 1f;

        // The others are only stopped; each stays in its list until its own recycle.
        if (isStopOther)
        {
            (type == AudioType.Voice ? m_VoiceAudios : type == AudioType.Music ? m_MusicAudios : type == AudioType.EnemyAttack ? m_EnemyAttackAudios : m_SoundAudios).ForEach(a => a.Stop());
        }

        switch (type)
        {
            case AudioType.Sound:
                // 单独设置
                audio.volume = GlobalVolume * SoundVolume * volumeScale;
                m_SoundAudios.Add(audio);
                audio.loop = false;

                break;
            case AudioType.EnemyAttack:
                // 单独设置
                audio.volume = GlobalVolume * SoundVolume * volumeScale;
                m_EnemyAttackAudios.Add(audio);
                audio.loop = false;
                break;
            case AudioType.Voice:
                // 单独设置
                audio.volume = GlobalVolume * VoiceVolume * volumeScale;
                m_VoiceAudios.Add(audio);
                audio.loop = false;


                break;
            case AudioType.Music:
                // 单独设置
                audio.volume = GlobalVolume * MusicVolume * volumeScale;
                m_MusicAudios.Add(audio);
                // Music always loops, whatever the loop argument. The check below can only turn
                // looping on.
                audio.loop = true;
                break;
        }
        if (loop)
        {
            audio.loop = true;
        }

        // The clip arrives asynchronously, so the returned source may not have a clip or be
        // playing yet.
        BaseSingleTon<AssetManager>.Instance
    .LoadAssetAsync<AudioClip>(DataMgr.AudioClipPathDic[name].path, (AudioClip clip) => {
        audio.clip = clip;

        // While the pause panel is shown, enemy-attack sources are started and paused at once, so
        // a later Resume continues them.
        if (PausePanel.Instance.gameObject.activeInHierarchy && type == AudioType.EnemyAttack )
        {
            audio.Play();
            audio.Pause();
        }
        else
        {
            audio.Play();

        }
        if (autoRecycle)
        {
            // The recycle delay is five times the clip length in milliseconds, clamped to
            // 500–999999. For example, a 2 s clip is recycled after 10000 ms, and a 0.05 s clip
            // after 500 ms. Looping sources are recycled on the same schedule.
            TimeManager.Timer.AddTimeTask((int taskId) => {
                AA(type, audio);
            }, Mathf.Clamp(audio.clip.length*5000, 500, 999999), TimeUnit.Millisecond);
        }
            }, AssetLoadType.Permanent);

        

        return audio;
    }

    /// <summary>
    /// Returns a source to the idle queue after removing it from the list for the given type. The
    /// mute it sets is undone by the next PlaySound that reuses the source.
    /// </summary>
    public static void AA(AudioType type,AudioSource audio)
    {
        // 全部回收
        switch (type)
        {
            case AudioType.Sound:
                m_SoundAudios.Remove(audio);
                break;
            case AudioType.Voice:
                m_VoiceAudios.Remove(audio);
                break;
            case AudioType.Music:
                m_MusicAudios.Remove(audio);
                break;
            case AudioType.EnemyAttack:
                m_EnemyAttackAudios.Remove(audio);
                break;
        }
        audio.clip = null;
        audio.mute = true;
        audio.loop = false;
        m_IdleAudios.Enqueue(audio);
    }
  
    /// <summary>
    /// 回收一个音源
    /// </summary>
    /// <param name="audio"> 音源 </param>
    public static void RecyleAudio(AudioSource audio)
    {
        // Removes the source from the first list that contains it, then destroys the component
        // instead of queuing it for reuse.
        if (audio == null)
            return;

        // 从对应的列表里移除
        if (m_SoundAudios.Contains(audio))
        {
            m_SoundAudios.Remove(audio);
        }
        else if (m_VoiceAudios.Contains(audio))
        {
            m_VoiceAudios.Remove(audio);
        }
        else if (m_MusicAudios.Contains(audio))
        {
            m_MusicAudios.Remove(audio);
        }
        else if (m_EnemyAttackAudios.Contains(audio))
        {
            m_EnemyAttackAudios.Remove(audio);
        }
        if (audio != null)
        {
            Destroy(audio);
        }
    }

    #endregion


    #region 音频暂停
    /// <summary>
    /// 暂停对应类型的所有音效
    /// </summary>
    /// <param name="sound"> 是否暂停音效？ </param>
    /// <param name="voice"> 是否暂停语音？ </param>
    /// <param name="music"> 是否暂停音乐？ </param>
    public static void Pause(bool sound = true, bool voice = true, bool music = true, bool enemyAttack = true)
    {
        // Schedules five unscaled-time passes at 0, 20, 80, 180 and 320 ms (i*i*20). Each pass
        // pauses whatever the lists hold at that moment, so sources added soon after the call are
        // paused as well.
        for (int i = 0; i < 5; i++)
        {
            TimeManager.Timer.AddUnscaledTimeTask((int taskId) => {
                if (sound)
                    m_SoundAudios.ForEach(a => a.Pause());
                if (voice)
                    m_VoiceAudios.ForEach(a => a.Pause());
                if (music)
                    m_MusicAudios.ForEach(a => a.Pause());
                if (enemyAttack)
                    m_EnemyAttackAudios.ForEach(a => a.Pause());
            }, i * i * 20, TimeUnit.Millisecond);
        }
    }

    /// <summary>
    /// 恢复对应类型所有暂停的音频
    /// </summary>
    /// <param name="sound"> 是否恢复暂停的音效 </param>
    /// <param name="voice"> 是否恢复暂停的语音 </param>
    /// <param name="music"> 是否恢复暂停的音乐 </param>
    public static void Resume(bool sound = true, bool voice = true, bool music = true, bool enemyAttack = true)
    {
        if (sound)
            m_SoundAudios.ForEach(a => { if(a.clip != null && a.clip.name.Contains("警报")){a.loop = false; } a.UnPause(); });
        if (voice)
            m_VoiceAudios.ForEach(a => a.UnPause());
        if (music)
            m_MusicAudios.ForEach(a => a.UnPause());
        if (enemyAttack)
            m_EnemyAttackAudios.ForEach(a => a.UnPause());
    }

    #endregion

    List<int> m_MusicTasksID = new List<int>();

    #region 创建音频播放源
    /// <summary>
    /// Values are spaced by ten. PlaySound's switch handles every member except None, so a None
    /// source goes into no list.
    /// </summary>
    public enum AudioType
    {
        None = 0,
        Sound = 10,
        Voice = 20,
        Music = 30,
        EnemyAttack=40,
    }

    #endregion
}
