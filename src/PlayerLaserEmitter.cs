/*
 * Drives a player laser in one of two modes. With AllShow off, one laser is instantiated from
 * Prefab and reused. Each Shoot call keeps it alive for HideDelay seconds while LateUpdate aims it
 * at the PlayerShoot angle. FZCX grows it and JGXS shrinks it, and the m_FangDa and m_ShouXiao
 * flags keep only one of those tweens running. With AllShow on, Shoot schedules the Start,
 * Duration and End parts of BigLaserData through TimeManager timer tasks. A looping shot sound
 * follows the small laser, and Update sets its volume from the laser's Y scale.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class PlayerLaserEmitter : EmitterA
{
    /// <summary>
    /// Timings are in seconds; Shoot multiplies each by 1000 for millisecond timer tasks.
    /// </summary>
    [System.Serializable]
    public struct BigLaser
    {
        public Transform Parent;//配置时，生成一个用于存储激光的父物体。拥有PlayerJG的父节点！

        public GameObject Start;
        public GameObject Duration;
        public GameObject End;/*启动、运行、结束要的激光，不需要的直接设置为空即可*/
        public float StartDelay;
        public float StartDuration;/*激光启动相关时间*/
        public float DurationDelay;
        [HideInInspector]
        public float DurationDuration;/*运行时间*/
        public float EndDelay;
        public float EndDuration;/*激光结束相关时间*/
    }

    [FieldName("跟随缓动")]
    public float Smooth;

    public int CD;

    public float Distance;		//距玩家中心的距离

    int _cd;

    /// <summary>
    /// Prefab scale at instantiation; FZCX tweens back to it and Update divides by its Y to set the
    /// sound volume.
    /// </summary>
    public Vector3 m_OldScale;
    Vector3 m_Scale;	//目标缩放值

    [FieldName("角度偏移")]
    public float Offset;			//角度偏移

    [FieldName("激光预制体")]
    public GameObject Prefab;

    [FieldName("多久不射击消失")]
    public float HideDelay;		//多久不发射激光消失

    [FieldName("一直显示")]
    public bool AllShow;

    /// <summary>
    /// Countdown set by Shoot to HideDelay, or to 99 for the big laser, and reduced each
    /// LateUpdate; while it is positive the laser keeps aiming.
    /// </summary>
    public float _time;

    GameObject Laser;

    public AudioSource m_Audio;

    [Header("大激光配置")]
    public BigLaser BigLaserData;

    [EnumName("射击音效")]
    public EnumAudioClip ShootClip;

    private float m_Volume;

    /// <summary>
    /// True while grown or growing; m_ShouXiao is true while shrunk or shrinking, and FZCX and JGXS
    /// flip both.
    /// </summary>
    bool m_FangDa;

    bool m_ShouXiao;

    DG.Tweening.Tween m_FZShowTween;
    DG.Tweening.Tween m_FZHideTween;

    #region 重写方法
    public override void OnSpawn()
    {
        base.OnSpawn();
        _cd = 0;
        print(_cd);
    }

    protected override void InitData()
    {
        base.InitData();
        // A zero CD becomes 1, so CD is never zero after init.
        CD = CD == 0 ? 1 : CD;
    }

    protected override void Start()
    {
        base.Start();
        _cd = 0;
    }

    private void LateUpdate()
    {
        // Any player state other than Normal hides the small laser at once, with no tween.
        if (Player.Instance != null && Player.CurrentState.State != State.Normal)
        {
            JGXS(0);
        }

        if(transform.localScale == Vector3.zero)
        {
            JGXS();
        }

        if (!AllShow)
        {
            _time -= Time.deltaTime;
            // The small laser follows input only when level shooting is allowed and no FukaEmitter
            // is active; otherwise it shrinks.
            if (Player.CanLevelShoot && (Player.StateDic[State.Shoot] as PlayerShoot).FukaEmitter.Count <= 0)
            {
                // Releasing fire shrinks the laser even while _time is still positive.
                if (!InputMgr.PlayerIsShoot1 && Laser != null)
                {
                    if (!m_ShouXiao)
                        JGXS();
                    return;
                }

                if (_time > 0)
                {
                    SetPosAndRotate();
                    return;
                }
                else if (Laser != null)
                {


                    // Once _time runs out, JGXS first resets the flags and ShowEffectSelf, and
                    // then the laser is deactivated in the same frame.
                    if(!m_ShouXiao)
                        JGXS();

                    Laser.SetActive(false);
                    return;
                }
            }
            else
            {
                JGXS();
                return;
            }
        }
        else
        {
            _time -= Time.deltaTime;
            if (_time > 0)
            {
                // While _time is positive the big laser parent turns to the shoot angle minus 180
                // every frame.
                BigLaserData.Parent.eulerAngles = new Vector3(0, 0, (Player.StateDic[State.Shoot] as PlayerShoot).m_ShootAngle - 180);
                return;
            }
            else if (BigLaserData.Parent != null)
            {
                BigLaserData.Parent.gameObject.SetActive(false);
            }
        }

    }

    protected override IEnumerator Shoot(float angle = 0)
    {
        if (!AllShow)
        {
            // Each call refreshes the hide countdown, so holding fire keeps the laser alive.
            _time = HideDelay;
            if (Laser == null)
            {
                Laser = Instantiate(Prefab, transform);
                // Captured before any tween changes it, so FZCX always has the full-size target.
                m_OldScale = Laser.transform.localScale;
                m_Scale = Laser.transform.lossyScale;
                Laser.GetComponentInChildren<PlayerJG>().Smooth = Smooth;
                SetPosAndRotate();
            }
        }
        else
        {
            BigLaserData.Duration.GetComponentInChildren<PlayerJG>().Smooth = Smooth;
            // A non-positive _time means no sequence is running; setting it to 99 blocks restarts
            // until LateUpdate counts it down.
            if (_time <= 0)
            {
                _time = 99;
                // Index 4 matches none of 1 to 3, so all three parts start hidden.
                SetActive(4);
                BigLaserData.Parent.gameObject.SetActive(true);
                // Start appears after StartDelay and hides StartDuration later, e.g. 0.2 and 0.5
                // give 200 ms and 500 ms.
                _delayTasks.Add(TimeManager.Timer.AddTimeTask(a => {
                    BigLaserData.Start.SetActive(true);
                    _delayTasks.Add(TimeManager.Timer.AddTimeTask(b => {
                        BigLaserData.Start.SetActive(false);
                    }, BigLaserData.StartDuration * 1000, TimeUnit.Millisecond));
                }, BigLaserData.StartDelay * 1000, TimeUnit.Millisecond));
                _delayTasks.Add(TimeManager.Timer.AddTimeTask(a => {
                    BigLaserData.Duration.SetActive(true);
                    _delayTasks.Add(TimeManager.Timer.AddTimeTask(b => {
                        BigLaserData.Duration.SetActive(false);
                    }, BigLaserData.DurationDuration * 1000, TimeUnit.Millisecond));
                    // End is timed from when Duration appears: DurationDuration 3 and EndDelay 0.5
                    // show it 2.5 s later, EndDelay before Duration hides.
                    _delayTasks.Add(TimeManager.Timer.AddTimeTask(c =>
                    {
                        BigLaserData.End.SetActive(true);
                        _delayTasks.Add(TimeManager.Timer.AddTimeTask(d =>
                        {
                            BigLaserData.End.SetActive(false);
                        }, BigLaserData.EndDuration * 1000, TimeUnit.Millisecond));
                    }, (BigLaserData.DurationDuration - BigLaserData.EndDelay) * 1000, TimeUnit.Millisecond));
                }, BigLaserData.DurationDelay * 1000, TimeUnit.Millisecond));
                // Waits the run time plus two seconds, then hides the parent and clears
                // Player.IsShooting.
                yield return new WaitForSeconds(BigLaserData.DurationDuration + 2);
                BigLaserData.Parent.gameObject.SetActive(false);
                Player.IsShooting = 0;
            }
        }

    }

    public override void StopShoot()
    {
        if (BigLaserData.Parent != null && BigLaserData.Parent.gameObject != null)
        {
            BigLaserData.Parent.gameObject.SetActive(false);
        }
        Player.IsShooting = 0;
        base.StopShoot();
    }
    #endregion

    /// <summary>
    /// Shows only the part matching the index: 1 Start, 2 Duration, 3 End; any other value hides
    /// all three.
    /// </summary>
    void SetActive(int index)
    {
        BigLaserData.Start.SetActive(index == 1);
        BigLaserData.Duration.SetActive(index == 2);
        BigLaserData.End.SetActive(index == 3);
    }

    void FZCX()
    {
        if(Laser == null)
        {
            return;
        }

        if(m_FangDa)
        {
            return;
        }

        // The looping sound is requested once per show, and its clip's configured volume is cached
        // for Update.
        if(m_Audio == null)
        {
            m_Audio = AudioMgr.PlaySound(ShootClip, AudioMgr.AudioType.EnemyAttack, false, false);
            m_Volume = DataMgr.AudioClipPathDic[ShootClip].volume;
        }

        Laser.GetComponentInChildren<PlayerJG>().AdjustScale();

        m_ShouXiao = false;
        // Killing the hide tween first lets a shrinking laser grow back from its current scale.
        m_FZHideTween.Kill();
        if (!m_FangDa)
        {
            m_FangDa = true;
            Laser.SetActive(true);

            m_FZShowTween.Kill();
            // Grows to m_OldScale in 0.1 s; the child effect is enabled only when the tween
            // completes.
            m_FZShowTween = Laser.transform.DOScale(m_OldScale, 0.1f);
            m_FZShowTween.onComplete += () =>
            {
                Laser.GetComponentInChildren<PlayerJG>().ShowEffectSelf = true;
            };
        }
    }

    private void JGXS(float time = 0.1f)
    {
        if (Laser == null)
        {
            return;
        }

        if (m_ShouXiao)
        {
            return;
        }

        Laser.GetComponentInChildren<PlayerJG>().ShowEffectSelf = false;

        m_FangDa = false;
        m_FZShowTween.Kill();
        m_ShouXiao = true;
        // A time of 0 hides the laser instantly; any other value tweens the Y scale to 0 over that
        // many seconds and deactivates it on completion.
        if (time == 0)
        {
            Laser.transform.position = new Vector3(Laser.transform.position.x, 0, 1);
            Laser.SetActive(false);
        }
        else
        {
            {
                m_FZHideTween.Kill();
                m_FZHideTween = Laser.transform.DOScaleY(0, time); ;
                m_FZHideTween.onComplete += () =>
                {
                    Laser.SetActive(false);
                };
            }

        }
    }

    void SetPosAndRotate()
    {
        // The laser is not moved while the player is sprinting.
        if (Player.Sprinting > 0)
        {
            return;
        }

        float angle = (Player.StateDic[State.Shoot] as PlayerShoot).m_ShootAngle;
        // When the angle equals DefaultDef.Float, the laser shrinks instead of aiming.
        if (angle != DefaultDef.Float)
        {
            if(!m_FangDa)
                FZCX();

            // Placed Distance units along the shoot angle; with angle 90 and Offset 0, the Z
            // rotation is -90.
            Laser.transform.position = transform.position + new Vector3(Mathf.Cos(angle * Mathf.PI / 180), Mathf.Sin(angle * Mathf.PI / 180), 0) * Distance;
            Laser.transform.eulerAngles = new Vector3(0, 0, angle - 180 + Offset);
        }
        else
        {
            if (!m_ShouXiao)
                JGXS();
        }

    }

    void OnDisable()
    {
        if(m_Audio != null)
        {
            AudioMgr.RecyleAudio(m_Audio);
            m_Audio = null;
        }
    }

    protected override void OnDestroy()
    {
        // Killing the tweens keeps their completion callbacks from running after destruction.
        m_FZShowTween.Kill();
        m_FZHideTween.Kill();

        if (m_Audio != null)
        {
            AudioMgr.RecyleAudio(m_Audio);
            m_Audio = null;
        }

        base.OnDestroy();
    }

    protected override void Update()
    {
        base.Update();
        // The sound is recycled whenever the laser is missing or inactive, so FZCX requests a
        // fresh one on the next show.
        if(Laser == null || !Laser.gameObject.activeInHierarchy)
        {
            if(m_Audio != null)
            {
                AudioMgr.RecyleAudio(m_Audio);
                m_Audio = null;
            }
        }
        if(m_Audio != null)
        {
            if(m_Audio.clip != null)
            {
                m_Audio.loop = true;
            }
            // Volume follows the laser's height: at half of m_OldScale.y it is half the clip
            // volume times the global and sound volumes.
            m_Audio.volume = AudioMgr.GlobalVolume * AudioMgr.SoundVolume * m_Volume * (Laser.transform.localScale.y / m_OldScale.y);
        }
    }
}
