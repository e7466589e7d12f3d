/*
 * Plays background music on two groups of AudioSources that it adds to its own game object: track
 * 0 sources are created by PlayClip and track 1 sources by PlayClip1, each loading its clip
 * asynchronously. Start subscribes handlers for play, pause, resume, close, volume and
 * track-change events, and OnDestroy unsubscribes them. Track changes crossfade the two groups
 * with DOTween, muting the outgoing group when its fade ends and restoring its volume. When AA is
 * set, Update drives track 1 volume from the distance between Source and the player. Fade and
 * BGMClose fade everything out and destroy the object.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class BGM : TortabexMono
{
    /// <summary>
    /// Set in Awake, so the most recently awakened BGM is the one BGMTrackTool reads.
    /// </summary>
    public static BGM Instance;

	[FieldName("切换轨道的时候，不关闭轨道0的声音")]
    public bool DontCloseTrack0;
    [FieldName("切换轨道淡入淡出用时")]
    public float TrackChangeFadeTime;

    [FieldName("所需的音频资源")]
	public List<string> Clips;
    /// <summary>
    /// Track 0 sources; m_Audios1 holds track 1 sources.
    /// </summary>
    private List<AudioSource> m_Audios = new List<AudioSource>();
    private List<AudioSource> m_Audios1 = new List<AudioSource>();
    [HideInInspector]
    public float m_CurTrack;
    /// <summary>
    /// Parallel to m_Audios1: entry i is the clip id of source i, which Update uses to look up
    /// per-clip volume.
    /// </summary>
    private List<string> m_Audio1ClipName = new List<string>();

    /// <summary>
    /// Every tween started here; only OnDestroy kills and clears it.
    /// </summary>
    private List<Tween> m_Tweens = new List<Tween>();
    /// <summary>
    /// Tweens started by the latest track change; a new change completes them before starting its
    /// own.
    /// </summary>
    private List<Tween> m_TrackTweens = new List<Tween>();

	[FieldName("轨道1音量跟与主角的距离挂钩")]
	public bool AA;
	[FieldName("音量上下限")]
	public Vector2 Range;
	[FieldName("不衰减半径")]
	public float DontMinusRadius;
	[FieldName("距离系数")]
	public float DistanceRate;
	[FieldName("轨道1音源位置")]
	public Transform Source;
	[FieldName("偏移")]
	public Vector3 Offset;
    /// <summary>
    /// Stays 0 until Update computes it, so PlayClip1 with AA set plays silent until then.
    /// </summary>
    private float m_CurTrack1Rate = 0;

    private void Awake()
	{
		Instance = this;
    }
	
	void Start()
	{
        EventMgr.RegisterEvent(EventName.PlayMusic, Fade);
		EventMgr.RegisterEvent(EventName.Pause, Pause);
		EventMgr.RegisterEvent(EventName.Resume, Resume);
        EventMgr.RegisterEvent(EventName.BGMClose, BGMClose);
        EventMgr.RegisterEvent(EventName.BGMVolume, BGMVolume);
        EventMgr.RegisterEvent(EventName.ChangeBgmTrack, ChangeTrack);
    }

	private void Update()
	{
		if (AA && Source != null && Player.Instance != null && Player.Instance.transform != null)
		{
			// Vector2.Distance drops z. Example: distance 5, DontMinusRadius 2, DistanceRate 0.1
			// gives 1 - 3 * 0.1 = 0.7, then clamped to Range.x..Range.y.
			m_CurTrack1Rate = Mathf.Clamp(1 - (Vector2.Distance(Offset + Source.transform.position,
			Player.Instance.transform.position) - DontMinusRadius) * DistanceRate,
			Range.x,
			Range.y);
            int index = 0;
			m_Audios1.ForEach(a => {
				// Overwrites volume each frame, so a track fade or BGMVolume scaling on track 1 is
				// replaced on the next frame while this branch runs.
				a.volume = AudioMgr.MusicVolume * AudioMgr.MusicVolumeRate *
				AudioMgr.GlobalVolume * DataMgr.AudioClipPathDic1[m_Audio1ClipName[index]].volume
				* m_CurTrack1Rate;
                index++;
                }
				);
				}
				}

    private object ChangeTrack(object[] arg)
    {
        // Completing the previous change's tweens runs their mute-and-restore callbacks, so the
        // volumes captured below are final values rather than mid-fade ones.
        m_TrackTweens.ForEach(t => { if (t.IsActive()) t.Complete(); });
        // Marks where this call's tweens begin in m_Tweens.
        int firstTween = m_Tweens.Count;
        m_CurTrack = int.Parse(arg[1].ToString());
        // A fade time of 0 falls back to 0.5 seconds.
        float songTime = TrackChangeFadeTime != 0 ? TrackChangeFadeTime : 0.5f;
        if (m_CurTrack == 0) 
        {
            if (!DontCloseTrack0)
            {
                m_Audios.ForEach( ((AudioSource a) =>
                {
                    // Fade in: remember the current volume as target, drop to 0, unmute, then
                    // tween back up.
                    float temp = a.volume;
                    a.volume = 0;
                    a.mute = false;
                    var tween = DOTween.To(() => a.volume, x => a.volume = x, temp, songTime);
                    m_Tweens.Add(tween);
                }
                ));
                } 
            m_Audios1.ForEach((a) =>
            {
                    float temp = a.volume;
                    var tween = DOTween.To(() => a.volume, x => a.volume = x, 0, songTime);
                    // Restoring the volume after muting lets a later fade in use the original
                    // level as its target.
                    tween.onComplete += ()=>{ a.mute = true; a.volume = temp;};
                    m_Tweens.Add(tween);
            });
        }
        else
        {
            m_Audios1.ForEach((a) =>
            {
                float temp = a.volume;
                a.volume = 0;
                a.mute = false;
                var tween = DOTween.To(() => a.volume, x => a.volume = x, temp, songTime);
                m_Tweens.Add(tween);
            });
            if (!DontCloseTrack0)
            {
                m_Audios.ForEach((a) =>
                {
                    float temp = a.volume;
                    var tween = DOTween.To(() => a.volume, x => a.volume = x, 0, songTime);
                    tween.onComplete += () => { a.mute = true; a.volume = temp; };
                    m_Tweens.Add(tween);
                });
            }
        }
        // Keeps only the tweens added by this call.
        m_TrackTweens = m_Tweens.GetRange(firstTween, m_Tweens.Count - firstTween);
        return null;
    }

    private object BGMVolume(object[] arg)
    {
        // arg[0] and arg[1] must be boxed floats and arg[2] a boxed int; each volume is rescaled
        // by arg[0]/arg[1], e.g. 0.5 with 0.8 and 1 becomes 0.4. Fewer than three args scales both
        // groups, arg[2] == 0 only track 0, any other value only track 1.
        if (arg.Length < 3)
        {
            m_Audios.ForEach((a) =>
            {
                a.volume = (float)arg[0] * a.volume / (float)arg[1];
            });
            m_Audios1.ForEach((a) =>
            {
                a.volume = (float)arg[0] * a.volume / (float)arg[1];
            });
        }
        else if ((int)arg[2] == 0)
        {
            m_Audios.ForEach((a) =>
            {
                a.volume = (float)arg[0] * a.volume / (float)arg[1];
            });
        }
        else
        {
            m_Audios1.ForEach((a) =>
            {
                a.volume = (float)arg[0] * a.volume / (float)arg[1];
            });
        }
        return null;
    }

    private object BGMClose(object[] arg)
    {
        Fade(null);
        return null;
    }

    /// <summary>
    /// Once set, PlayClip and PlayClip1 add no new sources; the flag is never cleared because the
    /// object is destroyed.
    /// </summary>
    private bool m_Fading = false;
    private object Fade(object[] arg)
    {
        m_Fading = true;
        foreach (AudioSource item in m_Audios)
        {
            AudioSource audio = item;
            // Fades every source to 0 over 0.5 seconds and stops it when the fade completes.
            var tween = DOTween.To(() => item.volume, (a) => { item.volume = a; }, 0, 0.5f);
            tween.onComplete += () =>
            {
                audio.Stop();
            };
            m_Tweens.Add(tween);
        }

        foreach (AudioSource item in m_Audios1)
        {
            AudioSource audio = item;
            var tween = DOTween.To(() => item.volume, (a) => { item.volume = a; }, 0, 0.5f);
            tween.onComplete += () =>
            {
                audio.Stop();
            };
            m_Tweens.Add(tween);
        }
        // The 1.2 second delay lets the 0.5 second fades finish before OnDestroy runs.
        Destroy(gameObject, 1.2f);
        return null;
    }

    private object Pause(object[] arg)
    {
        // Expects an Animator on the same game object.
        GetComponent<Animator>().speed = 0;
        m_Audios.ForEach((a) => { a.Pause(); });
        m_Audios1.ForEach((a) => { a.Pause(); });
        return null;
    }

    private object Resume(object[] arg)
    {
        GetComponent<Animator>().speed = 1;
        m_Audios.ForEach((a) => { a.UnPause(); });
        m_Audios1.ForEach((a) => { a.UnPause(); });
        return null;
    }

    public override void OnDestroy()
    {
        // Tweens are killed before the sources are destroyed, so no setter writes to a destroyed
        // source.
        m_Tweens.ForEach(a => a.Kill());
        m_Tweens.Clear();
        m_Audios.ForEach(a => a.Stop());
        m_Audios.ForEach(a => Destroy(a));
        m_Audios1.ForEach(a => a.Stop());
        m_Audios1.ForEach(a => Destroy(a));
        EventMgr.UnRegisterEvent(EventName.PlayMusic, Fade);
        EventMgr.UnRegisterEvent(EventName.Pause, Pause);
        EventMgr.UnRegisterEvent(EventName.Resume, Resume);
        EventMgr.UnRegisterEvent(EventName.BGMClose, BGMClose);
        EventMgr.UnRegisterEvent(EventName.BGMVolume, BGMVolume);
        EventMgr.UnRegisterEvent(EventName.ChangeBgmTrack, ChangeTrack);
        AudioMgr.MusicVolumeRate = 0.999f;
        //BGM快速关闭时，危险
        MonoSingleton<AudioMgr>.Instance.BGMVolumeRateTween.Kill();
        base.OnDestroy();
    }

    public void PlayClip1(string id)
    {
        if (m_Fading)
        {
            return;
        }
        // The source is registered immediately, so tweens and volume changes reach it before its
        // clip has loaded.
        AudioSource audio = gameObject.AddComponent<AudioSource>();
        m_Audios1.Add(audio);
        m_Audio1ClipName.Add(id);
        BaseSingleTon<AssetManager>.Instance.LoadAssetAsync<AudioClip>(DataMgr.AssetPathDic[id], (clip) => {
            audio.clip = clip;
            // Starts muted while track 0 is current.
            audio.mute = m_CurTrack == 0;
            if (AA)
            {
                audio.volume = AudioMgr.MusicVolume * AudioMgr.MusicVolumeRate *
                    AudioMgr.GlobalVolume * DataMgr.AudioClipPathDic1[id].volume
                    * m_CurTrack1Rate;
            }
            else
            {
                audio.volume = AudioMgr.MusicVolume * AudioMgr.MusicVolumeRate *
                    AudioMgr.GlobalVolume * DataMgr.AudioClipPathDic1[id].volume;
            }
            audio.Play();
        }, AssetLoadType.Permanent);
    }


    public void PlayClip(string id)
    {
        if (m_Fading)
        {
            return;
        }
        AudioSource audio = gameObject.AddComponent<AudioSource>();
		m_Audios.Add(audio);
        BaseSingleTon<AssetManager>.Instance.LoadAssetAsync<AudioClip>(DataMgr.AssetPathDic[id], (clip) => {
            audio.clip = clip;
            audio.volume = AudioMgr.MusicVolume * AudioMgr.MusicVolumeRate *
                AudioMgr.GlobalVolume * DataMgr.AudioClipPathDic1[id].volume;
			// Muted only when track 1 is current and track 0 is not kept playing.
			audio.mute = m_CurTrack == 1 && !DontCloseTrack0;
			audio.Play();
        }, AssetLoadType.Permanent);
	}
}
