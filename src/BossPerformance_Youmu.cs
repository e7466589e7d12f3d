/*
 * Runs the scripted behaviour of a boss: a pre-battle intro, a companion object (BanLingGo) that
 * follows a point on the boss, landing at the end of a stage, and a multi-segment dash slash
 * chosen by index from DashSlashes. DashSlash runs as a coroutine stored in mSlash. It sets
 * m_DashClashing and m_CurDashSlashData, queues timer tasks into DashClashTasks and moves the boss
 * with a DOTween tween. Update checks every frame and can cancel a running dash into a hit
 * landing. DashClashClear is the shared teardown, called before each dash, by those cancels and by
 * Close. Event handlers registered in Start and removed in OnDestroy let other code toggle the
 * companion, read the gravity flag and poll whether a dash is running.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

public class BossPerformance_Youmu : BossPerformanceBase
{
    #region 失平调整汇总
    [Header("落地相关")]
    [FieldName("落地重力")]
    public float Gravity = 10;
    [FieldName("击破推力")]
    public float m_JiTuiPower = 20;
    [FieldName("击破推力_向上")]
    public float m_JiTuiPower1 = 10;
    [Header("技能起跳相关")]
    [FieldName("跳跃速度")]
    public float m_JumpSpeed = 10;
    public Ease m_JumpEaseX = Ease.Linear;
    public Ease m_JumpEaseY = Ease.Linear;
    public Ease m_JumpEaseY1 = Ease.Linear;
    [FieldName("上跳Y最高点倍率")]
    public float RateY = 1.25f;
    [FieldName("上跳Y最高点位置")]
    public float Point = 0.618f;
    [FieldName("平跳Y增加高度")]
    public float RateY1 = 1.25f;
    [FieldName("平跳Y最高点位置")]
    public float Point1 = 0.618f;
    [FieldName("下跳Y增加高度")]
    public float RateY2 = 1.25f;
    [FieldName("下跳Y最高点位置")]
    public float Point2 = 0.618f;
    [FieldName("隐身默认时长")]
    public float m_VanishTime = 0.8f;
    #endregion
    [FieldName("半灵预制体")]
    public GameObject BanLing = null;
    [FieldName("半灵跟随点")]
    public Transform BanLingParent = null;
    /// <summary>
    /// Spawned from BanLing in BossEnter or ReopenBattleBeforePerformance. StageBefore, the
    /// show/hide handlers and BattleAfter all dereference it, so one of those two must run first.
    /// OnDestroy destroys it.
    /// </summary>
    [HideInInspector] public GameObject BanLingGo = null;
    [FieldName("地面Y值")]
    public float Y = 0;
    [FieldName("特效Y值")]
    public float EffectY = 0;
    [FieldName("是否双刀")]
    public bool Double;
    [Header("Boss活动范围")]
    public Vector4 Range;
    [FieldName("普通落地烟尘")]
    public GameObject FallEffect1 = null;
    [FieldName("击破砸地烟尘")]
    public GameObject FallEffect2 = null;
    [FieldName("起跳气流")]
    public GameObject JumpEffect = null;
    [FieldName("跳跃用时范围")]
    public Vector2 TimeRange;
    [FieldName("起跳位移延迟")]
    public float JumpDelay = 0;
    [Header("动画名设置")]
    [FieldName("空中待机1")]
    public string IdleFly1;
    [FieldName("空中待机2")]
    public string IdleFly2;
    [FieldName("地面待机1")]
    public string IdleGroud1;
    [FieldName("地面待机2")]
    public string IdleGroud2;

    [FieldName("空中移动1")]
    public string MoveFly1;
    [FieldName("空中移动2")]
    public string MoveFly2;
    [FieldName("地面移动1")]
    public string MoveGroud1;
    [FieldName("地面移动2")]
    public string MoveGroud2;

    [FieldName("冲刺斩起手动画1空中")]
    public string StartAFly;
    [FieldName("冲刺斩起手动画1地面")]
    public string StartAGroud;
    [FieldName("冲刺斩起手动画2空中")]
    public string StartBFly;
    [FieldName("冲刺斩起手动画2地面")]
    public string StartBGroud;

    [FieldName("空中隐身")]
    public string VanishFly;
    [FieldName("地面隐身")]
    public string VanishGroud;

    [FieldName("下落单刀")]
    public string FallSingle;
    [FieldName("下落双刀")]
    public string FallDouble;
    [FieldName("普通落地")]
    public string FallNoral;
    [FieldName("击破落地")]
    public string FallHit;
    [FieldName("跳跃动画")]
    public string JumpAnim;
    [FieldName("隐身出现动画")]
    public string ShowAnimName;
    [FieldName("插地持续")]
    public string ChaDiChiXu;

    [EnumName("冲刺音效")]
    public EnumAudioClip SlashClip = EnumAudioClip.None;
    [EnumName("砸地音效")]
    public EnumAudioClip ZhaDiClip = EnumAudioClip.None;
    [EnumName("蓄力音效")]
    public EnumAudioClip XuliClip = EnumAudioClip.None;
    [EnumName("蓄力完成音效")]
    public EnumAudioClip XuliFinishClip = EnumAudioClip.None;

    /// <summary>
    /// Id of the timer that plays XuliFinishClip; DashClashClear deletes it so the sound does not
    /// play after an interrupted dash.
    /// </summary>
    private int XuliTask;
    [FieldName("预警时长")]
    public float WarningTime = 0;
    [FieldName("预警线特效")]
    public GameObject WarningPrefab = null;
    [FieldName("冲刺斩动画蓄力特效")]
    public GameObject DashClashXuLi = null;
    [FieldName("冲刺曝气特效")]
    public GameObject BaoQi = null;
    [FieldName("曝气特效距中心点距离")]
    public float BaoQiDistance = 0;
    [FieldName("撞地尘土特效预制体")]
    public GameObject DustEffect = null;
    [FieldName("砸地跪地停留")]
    public float GuiDiStayTime = 0;
    [FieldName("砸地停留")]
    public float Delay = 0;
    [FieldName("冲刺斩最小距离")]
    public float MinDistance = 0;
    [Header("冲刺斩配置")]
    public List<DashSlashCfg> DashSlashes;
    [Serializable]
    public struct DashSlashCfg
    {
        [FieldName("选填，起手动画用时")]
        public float StartAnimTotalTime;
        [FieldName("蓄力完成音效延时")]
        public float XuliClipDelay;

        [FieldName("冲刺过程中的动画名")]
        public string SlashAnimName;

        [FieldName("冲刺结束的动画名，可为空")]
        public string SlashFinishAnimName;
        [FieldName("冲刺过程要显示的特效")]
        public GameObject Effect;

        [Header("点位数据，XY都为0视作是朝主角冲刺")]
        public List<Vector3> Points;
        [FieldName("冲刺瞬间发射器")]
        public GameObject EnterEmitter;
        [FieldName("仅第一段冲刺需要创建发射器")]
        public bool CreateEmitterOnlyFirst;
        [FieldName("冲刺斩角度范围限制")]
        public Vector2 AngleRange;
        [FieldName("朝主角冲刺时的额外冲刺距离")]
        public float DashDistance;
        public Ease Ease;
        [FieldName("冲刺速度，优先使用速度")]
        public float Speed;
        [FieldName("冲刺用时")]
        public float Time;
        [FieldName("每次结束停留时长，停留时会规整Boss角度")]
        public List<float> StayTime;
        [EnumName("子弹类型，可为空")]
        public EnumBullet Bullet;
        [FieldName("创建子弹的距离间隔，优先使用")]
        public float DistanceInterval;
        [FieldName("创建子弹的时间间隔")]
        public float TimeInterval;
        [FieldName("普通重力延时")]
        public float FallDelay1;
        [FieldName("砸地重力延时")]
        public float FallDelay2;
        [FieldName("撞地发射器预制体")]
        public GameObject EmitterPrefab;
        [FieldName("发射器偏移，发射器的Y值直接使用偏移的Y值")]
        public Vector3 EmitterOffset;
    }
    [HideInInspector]
    public bool TargetPlayer;
    /// <summary>
    /// Idle animation name, chosen from the boss's ground state and Double.
    /// </summary>
    public string Breath {
        get {
            if (Boss.Instance.IsGround)
            {
                return Double ? IdleGroud2 : IdleGroud1;
            }
            return Double ? IdleFly2 : IdleFly1;
        }
    }
    public string Move
    {
        get
        {
            if (Boss.Instance.IsGround)
            {
                return Double ? MoveGroud2 : MoveGroud1;
            }
            return Double ? MoveFly2 : MoveFly1;
        }
    }
    public string StartAnimA
    {
        get
        {
            return Boss.Instance.IsGround ? StartAGroud : StartAFly;
        }
    }
    public string StartAnimB
    {
        get
        {
            return Boss.Instance.IsGround ? StartBGroud : StartBFly;
        }
    }
    public string Vanish
    {
        get
        {
            return Boss.Instance.IsGround ? VanishGroud : VanishFly;
        }
    }
    public string FallAnim
    {
        get
        {
            return Double ? FallDouble : FallSingle;
        }
    }
    #region 事件
    /// <summary>
    /// Passes OpenGravity and a setter for it to ToolFun.EventTemplate, giving event callers access
    /// to the flag that the FallDelay timers raise.
    /// </summary>
    object YoumuGravityBulletEvent(object[] arg)
    {
        return ToolFun.EventTemplate<int>(OpenGravity, arg, (x) => { OpenGravity = x; }); ;
    }
    /// <summary>
    /// True from the start of DashSlash until it ends, or until the timer queued by a cancel in
    /// Update clears it. Update copies it into Boss.Instance.Performancing every frame.
    /// </summary>
    public bool m_DashClashing = false;
    /// <summary>
    /// Copy of the running DashSlashes entry; Update and DashClashClear read it after the coroutine
    /// has moved on.
    /// </summary>
    private DashSlashCfg m_CurDashSlashData;
    /// <summary>
    /// Movement tween of the current segment; DashClashClear kills it.
    /// </summary>
    private Tween m_CurDashClashTween;
    /// <summary>
    /// Id of the pending timer that raises OpenGravity; it is deleted before a new one is queued,
    /// so only the newest one can fire.
    /// </summary>
    private int GravityBulletDelayTask = 0;
    [HideInInspector]
    public int OpenGravity = 0;
    /// <summary>
    /// Coroutine started by the DashSlashN wrappers; DashClashClear and Close stop it.
    /// </summary>
    private Coroutine mSlash;
    /// <summary>
    /// Picks which intro animation sequence BattleBefore plays.
    /// </summary>
    public bool YoumuA;
    #region 冲刺斩
    /// <summary>
    /// Each DashSlashN wrapper starts DashSlash with index N-1 and waits for it. The handle is kept
    /// in mSlash so a later dash or Close can stop it.
    /// </summary>
    public IEnumerator DashSlash1()
    {
        mSlash = StartCoroutine(DashSlash(0));
        yield return mSlash;
    }
    public IEnumerator DashSlash2()
    {
        mSlash = StartCoroutine(DashSlash(1));
        yield return mSlash;
    }
    public IEnumerator DashSlash3()
    {
        mSlash = StartCoroutine(DashSlash(2));
        yield return mSlash;
    }
    public IEnumerator DashSlash4()
    {
        mSlash = StartCoroutine(DashSlash(3));
        yield return mSlash;
    }
    public IEnumerator DashSlash5()
    {
        mSlash = StartCoroutine(DashSlash(4));
        yield return mSlash;
    }
    public IEnumerator DashSlash6()
    {
        mSlash = StartCoroutine(DashSlash(5));
        yield return mSlash;
    }
    public IEnumerator DashSlash7()
    {
        mSlash = StartCoroutine(DashSlash(6));
        yield return mSlash;
    }
    public IEnumerator DashSlash8()
    {
        mSlash = StartCoroutine(DashSlash(7));
        yield return mSlash;
    }
    public IEnumerator DashSlash9()
    {
        mSlash = StartCoroutine(DashSlash(8));
        yield return mSlash;
    }
    public IEnumerator DashSlash10()
    {
        mSlash = StartCoroutine(DashSlash(9));
        yield return mSlash;
    }
    public IEnumerator DashSlash11()
    {
        mSlash = StartCoroutine(DashSlash(10));
        yield return mSlash;
    }
    public IEnumerator DashSlash12()
    {
        mSlash = StartCoroutine(DashSlash(11));
        yield return mSlash;
    }
    public IEnumerator DashSlash13()
    {
        mSlash = StartCoroutine(DashSlash(12));
        yield return mSlash;
    }
    public IEnumerator DashSlash14()
    {
        mSlash = StartCoroutine(DashSlash(13));
        yield return mSlash;
    }
    public IEnumerator DashSlash15()
    {
        mSlash = StartCoroutine(DashSlash(14));
        yield return mSlash;
    }
    public IEnumerator DashSlash16()
    {
        mSlash = StartCoroutine(DashSlash(15));
        yield return mSlash;
    }
    public IEnumerator DashSlash17()
    {
        mSlash = StartCoroutine(DashSlash(16));
        yield return mSlash;
    }
    public IEnumerator DashSlash18()
    {
        mSlash = StartCoroutine(DashSlash(17));
        yield return mSlash;
    }
    public IEnumerator DashSlash19()
    {
        mSlash = StartCoroutine(DashSlash(18));
        yield return mSlash;
    }
    public IEnumerator DashSlash20()
    {
        mSlash = StartCoroutine(DashSlash(19));
        yield return mSlash;
    }
    public IEnumerator DashSlash21()
    {
        mSlash = StartCoroutine(DashSlash(20));
        yield return mSlash;
    }
    public IEnumerator DashSlash22()
    {
        mSlash = StartCoroutine(DashSlash(21));
        yield return mSlash;
    }
    public IEnumerator DashSlash23()
    {
        mSlash = StartCoroutine(DashSlash(22));
        yield return mSlash;
    }
    public IEnumerator DashSlash24()
    {
        mSlash = StartCoroutine(DashSlash(23));
        yield return mSlash;
    }
    public IEnumerator DashSlash25()
    {
        mSlash = StartCoroutine(DashSlash(24));
        yield return mSlash;
    }
    public IEnumerator DashSlash26()
    {
        mSlash = StartCoroutine(DashSlash(25));
        yield return mSlash;
    }
    public IEnumerator DashSlash27()
    {
        mSlash = StartCoroutine(DashSlash(26));
        yield return mSlash;
    }
    public IEnumerator DashSlash28()
    {
        mSlash = StartCoroutine(DashSlash(27));
        yield return mSlash;
    }
    public IEnumerator DashSlash29()
    {
        mSlash = StartCoroutine(DashSlash(28));
        yield return mSlash;
    }
    public IEnumerator DashSlash30()
    {
        mSlash = StartCoroutine(DashSlash(29));
        yield return mSlash;
    }
    #endregion
    #endregion
    /// <summary>
    /// Plays the intro animations, then slows time to 0.16 over 0.4 s and schedules the rest on
    /// unscaled timers. The coroutine ends as soon as the timers are queued, so anything waiting on
    /// it resumes before the base BattleBefore runs.
    /// </summary>
    public override IEnumerator BattleBefore()
    {
        Player.CanOpenPause = false;
        CameraFollow.Instance.Focus(new Vector3(4.08f, 0.3f, 0), 3.5f, 0.3f, -1, -1);
        yield return new WaitForSeconds(0.5f);
        if (YoumuA)
        {
            Boss.Instance.Spine.SetAnimForce("妖梦A/立脱披风拿刀", false, true);
            yield return new WaitForSeconds(0.5f);
        }
        else
        {
            Boss.Instance.Spine.SetAnimForce("妖梦B/立脱披风", false, true);
            // Waits the full length of the cloak animation before playing the draw animation.
            yield return new WaitForSeconds(Boss.Instance.Spine.GetDuration());
            Boss.Instance.Spine.SetAnimForce("妖梦B/立地拔刀", false, true);
            yield return new WaitForSeconds(0.5f);
        }
        // SetUpdate(true) makes the tween run on unscaled time, so it is not slowed by the time
        // scale it is changing.
        DOTween.To(() => Time.timeScale, (a) =>
        {
            Time.timeScale = a;
        }, 0.16f, 0.4f).SetUpdate(true);
        // Timeline on unscaled time: at 300 ms the UI spine appears for 3 s. 2000 ms after that,
        // the time scale tweens back to 1 over 0.25 s. 1900 + 600 ms after that first task, the
        // boss rotation is reset and the base BattleBefore starts, 2.8 s after this call.
        TimeManager.Timer.AddUnscaledTimeTask((a) =>
        {
            GameObject timeStart = GameObject.Instantiate(Boss.Instance.StartSpine, UIMgr.Instance.transform);
            timeStart.GetComponent<RectTransform>().anchoredPosition = Boss.Instance.StartSpinePos;
            GameObject.Destroy(timeStart, 3);
            TimeManager.Timer.AddUnscaledTimeTask((b) =>
            {
                DOTween.To(() => Time.timeScale, (c) =>
                {
                    Time.timeScale = c;
                }, 1, 0.25f).SetUpdate(true);
            }, 2000, TimeUnit.Millisecond);
            TimeManager.Timer.AddUnscaledTimeTask((b) =>
            {
                TimeManager.Timer.AddUnscaledTimeTask((c) =>
                {
                    Boss.Instance.Spine.Trans.localEulerAngles = Vector3.zero;
                    StartCoroutine(base.BattleBefore());
                }, 600, TimeUnit.Millisecond);
            }, 1900, TimeUnit.Millisecond);
        }, 300, TimeUnit.Millisecond);
    }
    /// <summary>
    /// Re-enables and shows the companion before the base stage intro. It returns the base
    /// enumerator instead of yielding it.
    /// </summary>
    public override IEnumerator StageBefore()
    {
        BanLingGo.GetComponent<BanLing>().CanShow = true;
        BanLingGo.GetComponent<BanLing>().Show();
        return base.StageBefore();
    }
    /// <summary>
    /// The companion is spawned only after the base entrance finishes. It is placed at
    /// BanLingParent and follows it through TransformFollow; the mix times are set afterwards.
    /// </summary>
    public override IEnumerator BossEnter()
    {
        yield return base.BossEnter();
        BanLingGo = GameObject.Instantiate(BanLing, BanLingParent.position, Quaternion.identity);
        BanLingGo.GetComponent<TransformFollow>().Target = BanLingParent;
        AnimMixSetting();
    }
    /// <summary>
    /// On reopen, the companion and mix times are set up before the base performance, not after it
    /// as in BossEnter.
    /// </summary>
    public override IEnumerator ReopenBattleBeforePerformance()
    {
        BanLingGo = GameObject.Instantiate(BanLing);
        BanLingGo.transform.position = BanLingParent.position;
        BanLingGo.GetComponent<TransformFollow>().Target = BanLingParent;
        AnimMixSetting();
        yield return base.ReopenBattleBeforePerformance();
    }
    /// <summary>
    /// Lands the boss through Fall before the base stage-end sequence runs.
    /// </summary>
    public override IEnumerator StageAfter()
    {
        yield return StartCoroutine(Fall());
        yield return base.StageAfter();
    }
    public override IEnumerator StageBetween()
    {
        yield return base.StageBetween();
    }
    /// <summary>
    /// The four handlers registered here are removed in OnDestroy with the same delegates.
    /// </summary>
    private void Start()
    {
        EventMgr.RegisterEvent("妖梦重力弹", YoumuGravityBulletEvent);
        EventMgr.RegisterEvent(EventName.ShowBanLing, ShowBanLingEvent);
        EventMgr.RegisterEvent(EventName.HideBanLing, HideBanLingEvent);
        EventMgr.RegisterEvent("冲刺斩结束", SlashFinish);
    }
    /// <summary>
    /// Reports 0 while a dash is running and 1 otherwise. The setter only writes the local copy i,
    /// so callers cannot change m_DashClashing through it.
    /// </summary>
    object SlashFinish(object[] arg)
    {
        int i = m_DashClashing ? 0 : 1;
        return ToolFun.EventTemplate<int>(i,arg, (x) => { i = x; });
    }
    /// <summary>
    /// Sets CanShow to false and hides the companion; BanLingGo must already exist.
    /// </summary>
    object HideBanLingEvent(object[] arg)
    {
        BanLingGo.GetComponent<BanLing>().CanShow = false;
        BanLingGo.GetComponent<BanLing>().Hide();
        return null;
    }
    object ShowBanLingEvent(object[] arg)
    {
        BanLingGo.GetComponent<BanLing>().CanShow = true;
        BanLingGo.GetComponent<BanLing>().Show();
        return null;
    }
    /// <summary>
    /// Sets crossfade times between Spine animation pairs, mostly 0, so vanish, idle-to-FallHit and
    /// wind-up-to-dash switches cut at once. It reads DashSlashes[0].SlashAnimName and the
    /// animation name fields, so these must be filled in before it runs.
    /// </summary>
    public void AnimMixSetting()
    {
        Boss.Instance.Spine.StateData.SetMix("妖梦B/空中架势单刀", "妖梦B/左右挥砍", 0.05f);
        Boss.Instance.Spine.StateData.SetMix("妖梦B/后撤消失", "妖梦B/空中架势单刀", 0);
        Boss.Instance.Spine.StateData.SetMix("妖梦B/后撤消失", "妖梦B/空中架势双刀", 0);
        Boss.Instance.Spine.StateData.SetMix("妖梦B/后撤消失", "妖梦B/跳大神单刀", 0);
        Boss.Instance.Spine.StateData.SetMix("妖梦B/后撤消失", "妖梦B/跳大神双刀", 0);
        Boss.Instance.Spine.StateData.SetMix("妖梦B/后撤消失", "妖梦B/纳刀", 0);
        Boss.Instance.Spine.StateData.SetMix("妖梦B/后撤消失", "妖梦B/纳刀空中", 0);
        Boss.Instance.Spine.StateData.SetMix("妖梦B/后撤消失空中", "妖梦B/纳刀", 0);
        Boss.Instance.Spine.StateData.SetMix("妖梦B/后撤消失空中", "妖梦B/纳刀空中", 0);
        Boss.Instance.Spine.StateData.SetMix("妖梦B/后撤消失空中", "妖梦B/空中架势单刀", 0);
        Boss.Instance.Spine.StateData.SetMix("妖梦B/后撤消失空中", "妖梦B/空中架势双刀", 0);
        Boss.Instance.Spine.StateData.SetMix("妖梦B/后撤消失空中", "妖梦B/跳大神单刀", 0);
        Boss.Instance.Spine.StateData.SetMix("妖梦B/后撤消失空中", "妖梦B/跳大神双刀", 0);
        Boss.Instance.Spine.StateData.SetMix("妖梦B/架势", "妖梦B/大范围斩落地", 0.1f);


        Boss.Instance.Spine.StateData.SetMix(IdleFly1, FallHit, 0);
        Boss.Instance.Spine.StateData.SetMix(IdleFly2, FallHit, 0);
        Boss.Instance.Spine.StateData.SetMix(IdleGroud1, FallHit, 0);
        Boss.Instance.Spine.StateData.SetMix(IdleGroud2, FallHit, 0);
        Boss.Instance.Spine.StateData.SetMix(IdleGroud2, FallHit, 0);

        Boss.Instance.Spine.StateData.SetMix(StartAFly, DashSlashes[0].SlashAnimName, 0);
        Boss.Instance.Spine.StateData.SetMix(StartBFly, DashSlashes[0].SlashAnimName, 0);
        Boss.Instance.Spine.StateData.SetMix(StartAGroud, DashSlashes[0].SlashAnimName, 0);
        Boss.Instance.Spine.StateData.SetMix(StartBGroud, DashSlashes[0].SlashAnimName, 0);
    }
    /// <summary>
    /// Drops the boss under Gravity until IsGround, then sets gravity and velocity to zero and
    /// snaps y to Y (1.45 on the last stage). In a JiPo stage the boss is first knocked away from
    /// the player, lands with FallEffect2 and holds ChaDiChiXu. Otherwise it lands with FallEffect1
    /// and plays FallNoral. Landing sound and effect play only if it was airborne when Fall began.
    /// </summary>
    public IEnumerator Fall()
    {
        Boss.Instance.Move = true;
        Boss.Instance.Spine.SetAnimForce(FallAnim);
        Boss.Instance.Rigidbody2.gravityScale = Gravity;
        if (Boss.Instance.JiPoStage)
        {
            if (Boss.Instance.JiPoStage)
            {
                // The force points from the player toward the boss, plus an upward part. For
                // example, with the player straight left, power 20 and upward 10, the force is
                // (20, 10).
                Boss.Instance.Rigidbody2.AddForce(((Boss.Instance.中心点.position - Player.Heart.position).normalized).normalized * m_JiTuiPower + Vector3.up * m_JiTuiPower1);
            }
            if (!Boss.Instance.IsGround)
            {
                // Polls once per frame with no timeout, so the coroutine waits here until IsGround
                // becomes true.
                while (!Boss.Instance.IsGround)
                {
                    yield return null;
                }
                AudioMgr.PlaySound(ZhaDiClip);
                ToolFun.ShowEffect(FallEffect2, new Vector3(Boss.Instance.中心点.position.x, EffectY, 0));
            }
            Boss.Instance.Rigidbody2.gravityScale = 0;
            Boss.Instance.Rigidbody2.velocity = Vector2.zero;
            Boss.Instance.Trans.position = new Vector3(Boss.Instance.Trans.position.x, Boss.Instance.CurrentStageIndex == Boss.Instance.Stages.Count - 1 ? 1.45f : Y, 0);
            // A zero mix from whatever is playing makes ChaDiChiXu cut in at once.
            Boss.Instance.Spine.StateData.SetMix(Boss.Instance.Spine.Anim.AnimationName, ChaDiChiXu, 0);
            Boss.Instance.Spine.SetAnimForce(ChaDiChiXu);
            // On the last stage the boss stays in ChaDiChiXu and does not return to Breath here.
            if (Boss.Instance.CurrentStageIndex != Boss.Instance.Stages.Count - 1)
            {
                // Holds the ChaDiChiXu pose for its full length plus 0.5 s before idling.
                yield return new WaitForSeconds(Boss.Instance.Spine.Anim.AnimationState.GetCurrent(0).Animation.Duration);
                yield return new WaitForSeconds(0.5f);
                Boss.Instance.Spine.SetAnimForce(Breath);
            }
        }
        else
        {
            if (!Boss.Instance.IsGround)
            {
                while (!Boss.Instance.IsGround)
                {
                    yield return null;
                }
                AudioMgr.PlaySound(ZhaDiClip);
                ToolFun.ShowEffect(FallEffect1, new Vector3(Boss.Instance.中心点.position.x, EffectY, 0));
            }
            Boss.Instance.Rigidbody2.gravityScale = 0;
            Boss.Instance.Rigidbody2.velocity = Vector2.zero;
            Boss.Instance.Trans.position = new Vector3(Boss.Instance.Trans.position.x, Boss.Instance.CurrentStageIndex == Boss.Instance.Stages.Count - 1 ? 1.45f : Y, 0);
            // Breath is requested from the callback passed with FallNoral, and again skipped on
            // the last stage.
            Boss.Instance.Spine.SetAnimForce(FallNoral, false, true, (a) => {
                if (Boss.Instance.CurrentStageIndex != Boss.Instance.Stages.Count - 1)
                {
                    Boss.Instance.Spine.SetAnimForce(Breath);
                }
            });
        }
        // Movement and velocity are reset only after both branches finish, including the waits in
        // the JiPo branch.
        Boss.Instance.Move = false;
        Boss.Instance.Rigidbody2.velocity = Vector2.zero;
    }
    /// <summary>
    /// Runs one DashSlashes entry. It clears any previous dash, starts the charge sounds, aims and
    /// warns, plays the wind-up, then dashes through each point in order, pausing StayTime after
    /// each. m_DashClashing stays true throughout so Update can cancel the dash; the closing lines
    /// level the boss and return to Breath.
    /// </summary>
    public IEnumerator DashSlash(int index)
    {
        // StartCoroutine runs this method up to its first yield before the wrapper stores the new
        // handle, so mSlash still refers to the previous dash here. The clear must also come
        // before m_CurDashSlashData is replaced, because it hides the old entry's Effect.
        DashClashClear();
        m_CurDashSlashData = DashSlashes[index];
        m_DashClashing = true;

        // Filled by the first-warning timer and used for the first segment; later segments reset
        // it.
        Vector3 playerPos = Vector3.zero;

        AudioMgr.PlaySound(XuliClip);
        // XuliFinishClip plays XuliClipDelay seconds after the charge sound; the id is kept in
        // XuliTask so a cancel can delete it.
        XuliTask = TimeManager.Timer.AddTimeTask((a) => {
            AudioMgr.PlaySound(XuliFinishClip);
        }, DashSlashes[index].XuliClipDelay * 1000, TimeUnit.Millisecond, 1);
        // If the first point has the re-aim flag, its aim and warning are done by a timer at
        // StartAnimTotalTime - WarningTime; for example, 1.2 and 0.4 give 0.8 s. It is added to
        // DashClashTasks so a cancel removes it.
        if (Mathf.Abs(m_CurDashSlashData.Points[0].z) % 10 == 1)
        {
            DashClashTasks.Add(TimeManager.Timer.AddTimeTask((a) =>
            {
                Boss.Instance.Trans.eulerAngles = new Vector3(0, Boss.Instance.Trans.eulerAngles.y, 0);
                float rotate = 0;
                if (m_CurDashSlashData.Points[0].x == 0 && m_CurDashSlashData.Points[0].y == 0)
                {
                    playerPos = Player.Heart.position;
                    if (m_CurDashSlashData.AngleRange == Vector2.zero)
                    {
                        // The warning is rotated by the aim angle minus 180, and the facing check
                        // below adds the 180 back. For example, a player straight above gives 90,
                        // then -90.
                        rotate = (Vector2.SignedAngle(Vector2.right, (playerPos - Boss.Instance.中心点.position)) + 360) % 360 - 180;
                    }
                    else
                    {
                        rotate = (Vector2.SignedAngle(Vector2.right, (playerPos - Boss.Instance.中心点.position)) + 360) % 360;
                        Vector2 vec = new Vector2((m_CurDashSlashData.AngleRange.x + 360) % 360, (m_CurDashSlashData.AngleRange.y + 360) % 360);
                        // Only an angle outside the normalized span is replaced. The raw
                        // AngleRange values are passed to GetNearestAngle, and 180 is then
                        // subtracted as in the unlimited case.
                        if (rotate > Mathf.Max(vec.x, vec.y) || rotate < Mathf.Min(vec.x, vec.y))
                        {
                            rotate = ToolFun.GetNearestAngle(rotate, m_CurDashSlashData.AngleRange.x, m_CurDashSlashData.AngleRange.y);
                        }
                        rotate -= 180;
                    }
                }
                else
                {
                    // For a fixed point, the aim runs from 中心点 straight to that world position.
                    rotate = Vector2.SignedAngle(Vector2.right, (m_CurDashSlashData.Points[0] - Boss.Instance.中心点.position)) - 180;
                }
                GameObject warning = GameObject.Instantiate(WarningPrefab);
                warning.transform.position = Boss.Instance.中心点.position;
                warning.transform.eulerAngles = new Vector3(warning.transform.eulerAngles.x, warning.transform.eulerAngles.y, rotate);

                // Faces the boss right (y 180) when the aim angle is below 90 or above 270, and
                // left (y 0) otherwise. For example, a player straight to the right gives angle 0,
                // so y is 180.
                Boss.Instance.Trans.eulerAngles = new Vector3(Boss.Instance.Trans.eulerAngles.x, ToolFun.RemapAngle(rotate + 180) < 90 || ToolFun.RemapAngle(rotate + 180) > 270 ? 180 : 0, Boss.Instance.Trans.eulerAngles.z);
                Boss.Instance.Spine.Trans.localEulerAngles = Vector3.zero;
            }, (m_CurDashSlashData.StartAnimTotalTime - WarningTime) * 1000, TimeUnit.Millisecond, 1));
        }
        else
        {
            Boss.Instance.Spine.Trans.localEulerAngles = Vector3.zero;
        }

        // Any pending gravity timer is deleted first, so only this dash's timer can raise
        // OpenGravity.
        if (m_CurDashSlashData.FallDelay1 != 0)
        {
            TimeManager.Timer.DeleteTimeTask(GravityBulletDelayTask);
            OpenGravity = 0;
            GravityBulletDelayTask = TimeManager.Timer.AddTimeTask((a) => {
                OpenGravity = 1;
            }, m_CurDashSlashData.FallDelay1 * 1000, TimeUnit.Millisecond, 1);
        }

        if (m_CurDashSlashData.StartAnimTotalTime != 0)
        {
            // Turning the charge effect off then on re-enables it even when it is already active.
            if (DashClashXuLi != null)
            {
                DashClashXuLi.SetActive(false);
                DashClashXuLi.SetActive(true);
            }

            Boss.Instance.Spine.SetAnimForce(StartAnimA, false);
            // StartAnimA runs for its own length and StartAnimB fills the rest of the total. For
            // example, a total of 1.5 with a 0.6 s StartAnimA leaves 0.9 s of StartAnimB.
            float delay = Boss.Instance.Spine.Anim.AnimationState.GetCurrent(0).Animation.Duration;
            yield return new WaitForSeconds(delay);
            Boss.Instance.Spine.SetAnimForce(StartAnimB);
            yield return new WaitForSeconds(m_CurDashSlashData.StartAnimTotalTime - delay);
        }
        // Segment counter, used to read StayTime in step with Points.
        int index1 = 0;
        bool first = true;
        foreach (Vector3 item in m_CurDashSlashData.Points)
        {
            TargetPlayer = false;
            Boss.Instance.Ghost = true;
            // Only the first segment keeps the position stored by the warning timer; later ones
            // start from zero and are filled in below.
            playerPos = first ? playerPos : Vector3.zero;
            // Later segments with the re-aim flag stop in StartBFly, aim, spawn a warning and wait
            // WarningTime before dashing. The first segment's flag is handled by the timer
            // instead.
            if (Mathf.Abs(item.z) % 10 == 1 && !first)
            {
                Boss.Instance.Spine.StateData.SetMix(m_CurDashSlashData.SlashAnimName, StartBFly, 0);
                Boss.Instance.Spine.SetAnimForce(StartBFly);
                Boss.Instance.Trans.eulerAngles = new Vector3(0, Boss.Instance.Trans.eulerAngles.y, 0);
                float rotate = 0;
                if (item.x == 0 && item.y == 0)
                {
                    playerPos = Player.Heart.position;
                    if (m_CurDashSlashData.AngleRange == Vector2.zero)
                    {
                        rotate = Vector2.SignedAngle(Vector2.right, (playerPos - Boss.Instance.中心点.position)) - 180;
                    }
                    else
                    {
                        rotate = (Vector2.SignedAngle(Vector2.right, (playerPos - Boss.Instance.中心点.position)) + 360) % 360;
                        Vector2 vec = new Vector2((m_CurDashSlashData.AngleRange.x + 360) % 360, (m_CurDashSlashData.AngleRange.y + 360) % 360);
                        if (rotate > Mathf.Max(vec.x, vec.y) || rotate < Mathf.Min(vec.x, vec.y))
                        {
                            rotate = ToolFun.GetNearestAngle(rotate, m_CurDashSlashData.AngleRange.x, m_CurDashSlashData.AngleRange.y);
                        }
                        rotate -= 180;
                    }
                }
                else
                {
                    rotate = Vector2.SignedAngle(Vector2.right, (item - Boss.Instance.中心点.position)) - 180;
                }
                GameObject warning = GameObject.Instantiate(WarningPrefab);
                warning.transform.position = Boss.Instance.中心点.position;
                warning.transform.eulerAngles = new Vector3(warning.transform.eulerAngles.x, warning.transform.eulerAngles.y, rotate);
                Boss.Instance.Spine.Trans.localEulerAngles = Vector3.zero;

                Boss.Instance.Trans.eulerAngles = new Vector3(Boss.Instance.Trans.eulerAngles.x, ToolFun.RemapAngle(rotate + 180) < 90 || ToolFun.RemapAngle(rotate + 180) > 270 ? 180 : 0, Boss.Instance.Trans.eulerAngles.z);
                yield return new WaitForSeconds(WarningTime);
            }
            else if (!(first && item.x == 0 && item.y == 0 && Mathf.Abs(item.z) % 10 == 1))
            {
                playerPos = Player.Instance.transform.position;
            }

            Boss.Instance.Spine.SetAnimForce(m_CurDashSlashData.SlashAnimName);
            // Switching off then on re-enables the segment effect for every segment.
            m_CurDashSlashData.Effect?.SetActive(false);
            m_CurDashSlashData.Effect?.SetActive(true);
            AudioMgr.PlaySound(SlashClip);
            Vector2 targetPo = Vector2.zero;
            // Player-aimed target: 中心点 plus the clamped length along the aim. For example, a
            // player 4 units away with DashDistance 2 and MinDistance 8 gives a length of Clamp(6,
            // 8, 9999) = 8.
            if (item.x == 0 && item.y == 0)
            {
                if (item.z >= 0)
                {
                    TargetPlayer = true;
                }
                if (m_CurDashSlashData.AngleRange == Vector2.zero)
                {
                    Vector2 dir = (playerPos - Boss.Instance.中心点.position).normalized;
                    targetPo = (Vector2)Boss.Instance.中心点.position + Mathf.Clamp(Vector2.Distance(Boss.Instance.中心点.position, playerPos) + m_CurDashSlashData.DashDistance, MinDistance, 9999) * dir;
                }
                else
                {
                    Vector2 dir = (playerPos - Boss.Instance.中心点.position).normalized;
                    float angle = (Vector2.SignedAngle(Vector2.right, dir) + 360) % 360;
                    Vector2 vec = new Vector2((m_CurDashSlashData.AngleRange.x + 360) % 360, (m_CurDashSlashData.AngleRange.y + 360) % 360);
                    if (angle > Mathf.Max(vec.x, vec.y) || angle < Mathf.Min(vec.x, vec.y))
                    {
                        angle = ToolFun.GetNearestAngle(angle, m_CurDashSlashData.AngleRange.x, m_CurDashSlashData.AngleRange.y);
                    }
                    // The direction is rebuilt from the possibly replaced angle, so the dash
                    // follows the limited angle rather than the player.
                    dir = new Vector3(Mathf.Cos(angle * Mathf.PI / 180), Mathf.Sin(angle * Mathf.PI / 180));
                    targetPo = (Vector2)Boss.Instance.中心点.position + Mathf.Clamp(Vector2.Distance(Boss.Instance.中心点.position, playerPos) + m_CurDashSlashData.DashDistance, MinDistance, 9999) * dir;
                }
            }
            else
            {
                // Fixed points are world positions; the conversion to Vector2 drops the z flag.
                targetPo = item;
            }
            if (item.z >= 10)
            {
                TargetPlayer = true;
            }
            float time = 0;
            if (m_CurDashSlashData.Speed != 0)
            {
                time = Vector2.Distance(targetPo, Boss.Instance.中心点.position) / m_CurDashSlashData.Speed;
            }
            else
            {
                time = m_CurDashSlashData.Time;
            }
            // Bullets are spawned along the dash unless Bullet is None or A999. divide is the time
            // between spawns: DistanceInterval 1 at Speed 10 gives 0.1 s, so a 0.5 s dash queues
            // spawns at 0, 0.1, 0.2, 0.3 and 0.4 s.
            if (m_CurDashSlashData.Bullet != EnumBullet.None && m_CurDashSlashData.Bullet != EnumBullet.A999)
            {
                float divide = m_CurDashSlashData.TimeInterval;
                if (m_CurDashSlashData.DistanceInterval != 0)
                {
                    // When Speed is 0, the speed is worked out as the dash distance divided by
                    // Time.
                    divide = m_CurDashSlashData.DistanceInterval / (m_CurDashSlashData.Speed != 0 ? m_CurDashSlashData.Speed : Vector2.Distance(targetPo, Boss.Instance.中心点.position) / time);
                }
                // Spawn positions are fixed now, from the start position. The shared index2 moves
                // forward on each timer, so each spawn takes the next position in order.
                List<Vector2> point = new List<Vector2>();
                Vector2 start = Boss.Instance.中心点.position;
                Vector2 dir = (targetPo - (Vector2)Boss.Instance.中心点.position).normalized;
                for (int i = 0; i < time / divide + 10; i++)
                {
                    point.Add(start + i * dir * m_CurDashSlashData.DistanceInterval);
                }
                int index2 = 0;
                for (int i = 0; i < time / divide; i++)
                {
                    DashClashTasks.Add(TimeManager.Timer.AddTimeTask((a) =>
                    {
                        AssetUtil.SpawnBulletSync(m_CurDashSlashData.Bullet).transform.position = point[index2++];
                    }, divide * i * 1000, TimeUnit.Millisecond, 1));
                }
            }
            // Facing comes from this transform's x: a target to the right gives y 180. angle1 is
            // the tilt measured from the side the boss faces, with its sign flipped when facing
            // right.
            float selfRotate = targetPo.x > transform.position.x ? 180 : 0;
            float angle1 = 0;
            if (selfRotate == 0)
            {
                angle1 = Vector2.SignedAngle(Vector2.left, (targetPo - (Vector2)Boss.Instance.中心点.position).normalized);
            }
            else
            {
                angle1 = -Vector2.SignedAngle(Vector2.right, (targetPo - (Vector2)Boss.Instance.中心点.position).normalized);
            }

            // The flag is saved before first is cleared, so the EnterEmitter check below still
            // sees whether this is the first segment.
            bool isFirst = first;
            if (first)
            {
                // BaoQi spawns BaoQiDistance along angle1 from 中心点 and takes the same tilt, only
                // on the first segment.
                Vector3 offset = new Vector3(Mathf.Cos(angle1 * Mathf.PI / 180), Mathf.Sin(angle1 * Mathf.PI / 180)) * BaoQiDistance;
                GameObject effect = ToolFun.ShowEffect(BaoQi, Boss.Instance.中心点.position + offset);
                first = false;
                effect.transform.eulerAngles = new Vector3(effect.transform.eulerAngles.x, Boss.Instance.transform.eulerAngles.y, angle1);
            }
            // The hit collider is on only during the move; it is turned off after the wait and in
            // DashClashClear.
            SlashColllider.enabled = true;
            Boss.Instance.Trans.eulerAngles = new Vector3(0, selfRotate, angle1);
            // EnterEmitter spawns on every segment, or only on the first when
            // CreateEmitterOnlyFirst is set.
            if (DashSlashes[index].EnterEmitter != null && (!DashSlashes[index].CreateEmitterOnlyFirst || isFirst))
            {
                GameObject.Instantiate(DashSlashes[index].EnterEmitter).transform.position = Boss.Instance.中心点.position;
            }
            // The tween moves Boss.Instance.Trans during fixed updates. The coroutine waits the
            // same length in scaled seconds instead of waiting on the tween.
            m_CurDashClashTween = Boss.Instance.Trans.DOMove(targetPo, time).SetUpdate(UpdateType.Fixed).SetEase(m_CurDashSlashData.Ease);
            yield return new WaitForSeconds(time);
            SlashColllider.enabled = false;
            if (!string.IsNullOrEmpty(m_CurDashSlashData.SlashFinishAnimName))
            {
                Boss.Instance.Spine.SetAnimForce(m_CurDashSlashData.SlashFinishAnimName);
            }
            Boss.Instance.Ghost = false;
            // A non-zero stay levels the boss and shows StartBFly during the pause. StayTime is
            // read per segment, so it needs an entry for every point.
            if (m_CurDashSlashData.StayTime[index1] != 0)
            {
                Boss.Instance.Trans.eulerAngles = new Vector3(0, Boss.Instance.Trans.eulerAngles.y, 0);
                Boss.Instance.Spine.StateData.SetMix(m_CurDashSlashData.SlashAnimName, StartBFly, 0);
                Boss.Instance.Spine.SetAnimForce(StartBFly);
            }
            m_CurDashSlashData.Effect?.SetActive(false);
            yield return new WaitForSeconds(m_CurDashSlashData.StayTime[index1++]);
        }
        // Reached only when every segment finishes without a cancel; a cancel stops this coroutine
        // through DashClashClear.
        Boss.Instance.Trans.eulerAngles = new Vector3(0, Boss.Instance.Trans.eulerAngles.y, 0);
        m_DashClashing = false;
        m_CurDashSlashData.Effect?.SetActive(false);
        Boss.Instance.Spine.SetAnimForce(Breath);
    }
    /// <summary>
    /// Checks three cancel conditions during a dash, then copies m_DashClashing to Performancing
    /// and clamps the boss into Range. Each cancel plays FallHit and zeroes velocity. After
    /// FallHit's length plus GuiDiStayTime in ms the boss returns to Breath, and after a further
    /// Delay seconds the dash ends. For example, 0.8 s, 200 and 0.5 give Breath at 1000 ms and the
    /// end at 1500 ms.
    /// </summary>
    private void Update()
    {
        // A zero CurMoveRange turns this check off; its x and y are the min and max x.
        if (Boss.Instance.CurMoveRange != Vector2.zero)
        {
            // Leaving the stage's horizontal move range during a dash cancels it into a hit
            // landing. m_DashClashing stays true (DashClashClear(true)) until the timed task
            // clears it, and the boss is put back inside the range, so Update cannot trigger
            // again meanwhile.
            if (m_DashClashing && (transform.position.x > Boss.Instance.CurMoveRange.y || transform.position.x < Boss.Instance.CurMoveRange.x))
            {
                TargetPlayer = false;
                Boss.Instance.Spine.StateData.SetMix(m_CurDashSlashData.SlashAnimName, FallHit, 0);
                if (m_CurDashSlashData.FallDelay2 != 0)
                {
                    TimeManager.Timer.DeleteTimeTask(GravityBulletDelayTask);
                    GravityBulletDelayTask = TimeManager.Timer.AddTimeTask((a) => {
                        OpenGravity = 1;
                    }, m_CurDashSlashData.FallDelay2 * 1000, TimeUnit.Millisecond, 1);
                }
                DashClashClear(true);
                m_CurDashSlashData.Effect?.SetActive(false);
                Boss.Instance.Spine.SetAnimForce(FallHit, false);
                // Converted to milliseconds to match GuiDiStayTime and the timer unit.
                float delay = Boss.Instance.Spine.Anim.AnimationState.GetCurrent(0).Animation.Duration * 1000;
                delay += GuiDiStayTime;
                Boss.Instance.Rigidbody2.velocity = Vector2.zero;
                Boss.Instance.CanContinue = false;
                print("妖梦冲刺");
                TimeManager.Timer.AddTimeTask((a) => {
                    m_DashClashing = false;
                    Boss.Instance.CanContinue = true;
                }, delay + Delay * 1000, TimeUnit.Millisecond, 1);
                Boss.Instance.Trans.eulerAngles = new Vector3(0, Boss.Instance.Trans.eulerAngles.y, 0);
                // This cancel also pulls x back inside CurMoveRange; the other two keep x and only
                // snap y.
                Boss.Instance.Trans.position = new Vector3(Mathf.Clamp(Boss.Instance.Trans.position.x, Boss.Instance.CurMoveRange.x, Boss.Instance.CurMoveRange.y), Y, 0);
                // The Breath timer goes into BossSkillBase.TimeTasks, not DashClashTasks, so a
                // later DashClashClear does not delete it.
                BossSkillBase.TimeTasks.Add(TimeManager.Timer.AddTimeTask((a) =>
                {
                    Boss.Instance.Spine.SetAnimForce(Breath);
                }, delay, TimeUnit.Millisecond, 1));
            }
        }
        // Second cancel: the dash has carried the boss outside Range since the last frame, since
        // the clamp below brings it back each frame.
        if ((Boss.Instance.Trans.position.x > Range.w || Boss.Instance.Trans.position.x < Range.z
            || Boss.Instance.Trans.position.y > Range.x || Boss.Instance.Trans.position.y < Range.y)
            && m_DashClashing)
        {
            TargetPlayer = false;
            Boss.Instance.Spine.StateData.SetMix(m_CurDashSlashData.SlashAnimName, FallHit, 0);
            if (m_CurDashSlashData.FallDelay2 != 0)
            {
                TimeManager.Timer.DeleteTimeTask(GravityBulletDelayTask);
                GravityBulletDelayTask = TimeManager.Timer.AddTimeTask((a) => {
                    OpenGravity = 1;
                }, m_CurDashSlashData.FallDelay2 * 1000, TimeUnit.Millisecond, 1);
            }
            DashClashClear(true);
            m_CurDashSlashData.Effect?.SetActive(false);
            Boss.Instance.Spine.SetAnimForce(FallHit, false);
            float delay = Boss.Instance.Spine.Anim.AnimationState.GetCurrent(0).Animation.Duration * 1000;
            delay += GuiDiStayTime;
            Boss.Instance.Rigidbody2.velocity = Vector2.zero;
            Boss.Instance.CanContinue = false;
            print("妖梦冲刺");
            TimeManager.Timer.AddTimeTask((a) => {
                m_DashClashing = false;
                Boss.Instance.CanContinue = true;
            }, delay + Delay * 1000, TimeUnit.Millisecond, 1);
            Boss.Instance.Trans.eulerAngles = new Vector3(0, Boss.Instance.Trans.eulerAngles.y, 0);
            Boss.Instance.Trans.position = new Vector3(Boss.Instance.Trans.position.x, Y, 0);
            BossSkillBase.TimeTasks.Add(TimeManager.Timer.AddTimeTask((a) =>
            {
                Boss.Instance.Spine.SetAnimForce(Breath);
            }, delay, TimeUnit.Millisecond, 1));
        }
        // Performancing follows m_DashClashing, so it stays true through the landing pause after a
        // cancel.
        Boss.Instance.Performancing = m_DashClashing;
        // The clamp runs every frame whether or not a dash is active.
        Boss.Instance.Trans.position = new Vector3(Mathf.Clamp(Boss.Instance.Trans.position.x, Range.z, Range.w),
            Mathf.Clamp(Boss.Instance.Trans.position.y, Range.y, Range.x), 0);
        // Third cancel: touching ground on a TargetPlayer segment counts as a slam. It plays
        // ZhaDiClip, spawns DustEffect and the optional EmitterPrefab, then runs the same landing
        // sequence. TargetPlayer is cleared first, so it fires only once.
        if (m_DashClashing && Boss.Instance.IsGround && TargetPlayer)
        {
            TargetPlayer = false;
            Boss.Instance.Spine.StateData.SetMix(m_CurDashSlashData.SlashAnimName, FallHit, 0);
            if (m_CurDashSlashData.FallDelay2 != 0)
            {
                TimeManager.Timer.DeleteTimeTask(GravityBulletDelayTask);
                GravityBulletDelayTask = TimeManager.Timer.AddTimeTask((a) => {
                    OpenGravity = 1;
                }, m_CurDashSlashData.FallDelay2 * 1000, TimeUnit.Millisecond, 1);
            }
            DashClashClear(true);
            AudioMgr.PlaySound(ZhaDiClip);
            ToolFun.ShowEffect(DustEffect, new Vector3(Boss.Instance.中心点.position.x, EffectY, 0));
            if (m_CurDashSlashData.EmitterPrefab != null)
            {
                GameObject.Instantiate(m_CurDashSlashData.EmitterPrefab).transform.position = new Vector3(Boss.Instance.中心点.position.x + m_CurDashSlashData.EmitterOffset.x, m_CurDashSlashData.EmitterOffset.y);
            }
            m_CurDashSlashData.Effect?.SetActive(false);
            Boss.Instance.Spine.SetAnimForce(FallHit, false);
            float delay = Boss.Instance.Spine.Anim.AnimationState.GetCurrent(0).Animation.Duration * 1000;
            delay += GuiDiStayTime;
            Boss.Instance.Rigidbody2.velocity = Vector2.zero;
            Boss.Instance.CanContinue = false;
            print("妖梦冲刺");
            TimeManager.Timer.AddTimeTask((a) => {
                m_DashClashing = false;
                Boss.Instance.CanContinue = true;
            }, delay + Delay * 1000, TimeUnit.Millisecond, 1);
            Boss.Instance.Trans.eulerAngles = new Vector3(0, Boss.Instance.Trans.eulerAngles.y, 0);
            Boss.Instance.Trans.position = new Vector3(Boss.Instance.Trans.position.x, Y, 0);
            BossSkillBase.TimeTasks.Add(TimeManager.Timer.AddTimeTask((a) =>
            {
                Boss.Instance.Spine.SetAnimForce(Breath);
            }, delay, TimeUnit.Millisecond, 1));
        }
        else if (Boss.Instance.IsGround)
        {
            Boss.Instance.Rigidbody2.velocity = Vector2.zero;
        }
    }
    /// <summary>
    /// Shrinks the companion to zero over 0.3 s before the base end sequence; the tween is kept in
    /// Tweens.
    /// </summary>
    public override IEnumerator BattleAfter()
    {
        Tweens.Add(BanLingGo.transform.DOScale(Vector3.zero, 0.3f));
        return base.BattleAfter();
    }
    /// <summary>
    /// Stops the dash coroutine, and CurCo when CurCoStr names a DashSlash, then clears the dash
    /// with m_DashClashing set to false before the base Close.
    /// </summary>
    public override void Close(bool closeAllCoroutine = false)
    {
        if (mSlash != null)
        {
            StopCoroutine(mSlash);
        }
        if (!string.IsNullOrEmpty(CurCoStr) && CurCoStr.Contains("DashSlash") && CurCo != null)
        {
            StopCoroutine(CurCo);
        }


        DashClashClear();
        base.Close(closeAllCoroutine);
    }
    /// <summary>
    /// Shared teardown: stops the dash coroutines, deletes the charge-sound timer and every id in
    /// DashClashTasks, turns off the collider, levels rotation, clears TargetPlayer and Ghost,
    /// hides the effect and kills the tween. With groud true, m_DashClashing stays set so the
    /// landing timer in Update decides when the dash ends. GravityBulletDelayTask is left alone.
    /// </summary>
    void DashClashClear(bool groud = false)
    {
        if (mSlash != null)
        {
            StopCoroutine(mSlash);
        }
        if (!string.IsNullOrEmpty(CurCoStr) && CurCoStr.Contains("DashSlash") && CurCo != null)
        {
            StopCoroutine(CurCo);
        }
        TimeManager.Timer.DeleteTimeTask(XuliTask);
        if (DashClashXuLi != null)
        {
            DashClashXuLi.SetActive(false);
        }
        SlashColllider.enabled = false;
        Boss.Instance.Trans.eulerAngles = new Vector3(0, Boss.Instance.Trans.eulerAngles.y, 0);
        TargetPlayer = false;
        if (!groud)
        {
            m_DashClashing = false;
        }
        Boss.Instance.Ghost = false;
        m_CurDashSlashData.Effect?.SetActive(false);
        DashClashTasks.ForEach((a) =>
        {
            TimeManager.Timer.DeleteTimeTask(a);
        });
        DashClashTasks.Clear();
        m_CurDashClashTween.Kill();
    }
    /// <summary>
    /// Unregisters the same delegates added in Start and destroys the companion before the base
    /// cleanup.
    /// </summary>
    public override void OnDestroy()
    {
        EventMgr.UnRegisterEvent("妖梦重力弹", YoumuGravityBulletEvent);
        EventMgr.UnRegisterEvent(EventName.ShowBanLing, ShowBanLingEvent);
        EventMgr.UnRegisterEvent(EventName.HideBanLing, HideBanLingEvent);
        EventMgr.UnRegisterEvent("冲刺斩结束", SlashFinish);
        this.DestroySafe(BanLingGo);
        base.OnDestroy();
    }
    /// <summary>
    /// Ids of timers tied to the current dash: the first warning and the bullet spawns.
    /// DashClashClear deletes them all and empties the list.
    /// </summary>
    private List<int> DashClashTasks = new List<int>();

    /// <summary>
    /// Turned on only while a segment's move tween runs.
    /// </summary>
    [FieldName("冲刺斩碰撞器")]
    public Collider2D SlashColllider;
}
