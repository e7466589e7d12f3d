/*
 * Drives a boss summon's dash-slash skill and the ground slam that can end it, on top of
 * SummonPerformanceBase, choosing Spine animation names from Summon.IsGround and the Double flag.
 * The numbered DashSlash wrappers start DashSlash with an index into DashSlashes and keep the
 * coroutine in mSlash, so a later dash, Close or DashClashClear can stop it. DashSlash plays a
 * charge phase and optional warning lines, then tweens the summon through each configured point
 * while spawning bullets and effects, with m_DashClashing set throughout. Update checks that flag
 * every frame: leaving the allowed ranges, or touching ground while TargetPlayer is set, aborts
 * the dash through DashClashClear(true) into a FallHit slam, and timers later clear the flag and
 * restore CanContinue. Timer ids are kept in XuliTask, GravityBulletDelayTask and DashClashTasks
 * so each can be cancelled.
 */
using UnityEngine;
using System.Collections;
using System;
using Spine;
using System.Collections.Generic;
using System.Linq;
using Event = Spine.Event;
using DG.Tweening;

public class SummonPerformanceYoumu : SummonPerformanceBase
{
    [FieldName("半灵预制体")]
    public GameObject BanLing;

    [FieldName("半灵跟随点")]
    public Transform BanLingParent;

    /// <summary>
    /// Object carrying the BanLing component that StageBefore and the show/hide handlers toggle;
    /// OnDestroy destroys it along with this component.
    /// </summary>
    [HideInInspector]
    public GameObject BanLingGo;

    /// <summary>
    /// Ground height: every slam branch in Update snaps the summon's y to this value.
    /// </summary>
    [FieldName("地面Y值")]
    public float Y;

    /// <summary>
    /// Height at which the dust effect spawns for a player-targeted ground slam.
    /// </summary>
    [FieldName("特效Y值")]
    public float EffectY;

    /// <summary>
    /// Selects the double-blade variant in Breath, Move and FallAnim.
    /// </summary>
    [FieldName("是否双刀")]
    public bool Double;

    /// <summary>
    /// Read by Update as x = top, y = bottom, z = left, w = right; the summon is clamped into this
    /// box each frame, and being outside it mid-dash triggers a slam.
    /// </summary>
    [Header("Boss活动范围")]
    public Vector4 Range;

    [FieldName("普通落地烟尘")]
    public GameObject FallEffect1;

    [FieldName("击破砸地烟尘")]
    public GameObject FallEffect2;

    [FieldName("起跳气流")]
    public GameObject JumpEffect;

    [FieldName("跳跃用时范围")]
    public Vector2 TimeRange;

    [FieldName("起跳位移延迟")]
    public float JumpDelay;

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
    public EnumAudioClip SlashClip;

    [EnumName("砸地音效")]
    public EnumAudioClip ZhaDiClip;

    [EnumName("蓄力音效")]
    public EnumAudioClip XuliClip;

    [EnumName("蓄力完成音效")]
    public EnumAudioClip XuliFinishClip;

    /// <summary>
    /// Timer id of the delayed charge-finished sound; DashClashClear deletes it so an interrupted
    /// charge stays silent.
    /// </summary>
    int XuliTask;

    [Header("落地相关")]
    [FieldName("落地重力")]
    public float Gravity = 10;

    [FieldName("击破推力")]
    public float m_JiTuiPower = 20;

    [FieldName("击破推力_向上")]
    public float m_JiTuiPower1 = 10;

    /// <summary>
    /// Seconds the warning line shows before a dash: the first warning is scheduled at
    /// StartAnimTotalTime minus this, later ones pause the loop for this long.
    /// </summary>
    [FieldName("预警时长")]
    public float WarningTime;

    [FieldName("预警线特效")]
    public GameObject WarningPrefab;

    /// <summary>
    /// Toggled off and then on at each charge so the effect restarts; DashClashClear turns it off.
    /// </summary>
    [FieldName("冲刺斩动画蓄力特效")]
    public GameObject DashClashXuLi;

    [FieldName("冲刺曝气特效")]
    public GameObject BaoQi;

    /// <summary>
    /// The burst effect is placed this far from the center point along the dash tilt angle, on the
    /// first segment only.
    /// </summary>
    [FieldName("曝气特效距中心点距离")]
    public float BaoQiDistance;

    [FieldName("撞地尘土特效预制体")]
    public GameObject DustEffect;

    /// <summary>
    /// Added unconverted to the millisecond total of the FallHit duration, so it counts as
    /// milliseconds, while Delay below is in seconds and multiplied by 1000.
    /// </summary>
    [FieldName("砸地跪地停留")]
    public float GuiDiStayTime;

    [FieldName("砸地停留")]
    public float Delay;

    /// <summary>
    /// Lower clamp on the length of a player-aimed dash; a player 4 units away with DashDistance 2
    /// and MinDistance 8 gives a dash of 8 instead of 6.
    /// </summary>
    [FieldName("冲刺斩最小距离")]
    public float MinDistance;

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

    /// <summary>
    /// Indexed from 0 by DashSlash; entry 0 is also read by AnimMixSetting at Start, so the list
    /// must not be empty.
    /// </summary>
    [Header("冲刺斩配置")]
    public List<DashSlashCfg> DashSlashes;//冲刺斩蓄力用时，冲刺斩总用时，冲刺斩所用动画名，最中期要播放的特效，停留时长
    /// <summary>
    /// Set when the current segment aims at the player with z of 0 or more, or when its point's z
    /// is at least 10; while it is set during a dash, touching ground makes Update perform the slam
    /// with dust and emitter.
    /// </summary>
    [HideInInspector]
    public bool TargetPlayer;
    /// <summary>
    /// Timer ids for the warning line and bullet spawns of the current dash; DashClashClear deletes
    /// them all and empties the list.
    /// </summary>
    List<int> DashClashTasks = new List<int>();

    /// <summary>
    /// Idle animation for the current state: ground or air from Summon.IsGround, then single or
    /// double blade from Double.
    /// </summary>
    public string Breath
    {
        get
        {
            if (Summon.IsGround)
            {
                if (!Double) return IdleGroud1;
                return IdleGroud2;
            }
            else
            {
                if (!Double) return IdleFly1;
                return IdleFly2;
            }
        }
    }

    /// <summary>
    /// Movement animation, picked the same way as Breath.
    /// </summary>
    public string Move
    {
        get
        {
            if (Summon.IsGround)
            {
                if (!Double) return MoveGroud1;
                return MoveGroud2;
            }
            else
            {
                if (!Double) return MoveFly1;
                return MoveFly2;
            }
        }
    }

    /// <summary>
    /// Charge start animation; only ground versus air matters here, not Double.
    /// </summary>
    public string StartAnimA
    {
        get
        {
            if (Summon.IsGround)
            {
                return StartAGroud;
            }
            else
            {
                return StartAFly;
            }
        }
    }
    /// <summary>
    /// Charge hold shown after StartAnimA for the rest of StartAnimTotalTime; the dash loop also
    /// switches to the air version during warnings and stays.
    /// </summary>
    public string StartAnimB
    {
        get
        {
            if (Summon.IsGround)
            {
                return StartBGroud;
            }
            else
            {
                return StartBFly;
            }
        }
    }

    /// <summary>
    /// Vanish animation chosen by ground or air only.
    /// </summary>
    public string Vanish
    {
        get
        {
            if (Summon.IsGround)
            {
                return VanishGroud;
            }
            else
            {
                return VanishFly;
            }
        }
    }

    /// <summary>
    /// Falling animation chosen by Double only, whatever the ground state.
    /// </summary>
    public string FallAnim
    {
        get
        {
            if (!Double)
            {
                return FallSingle;
            }
            else
            {
                return FallDouble;
            }
        }
    }

    /// <summary>
    /// Timer id of the pending switch of OpenGravity to 1; each reschedule deletes it first so only
    /// the newest delay applies.
    /// </summary>
    int GravityBulletDelayTask;

    /// <summary>
    /// 重力弹开关
    /// </summary>
    [HideInInspector]
    public int OpenGravity;
    /// <summary>
    /// Handler for the gravity-bullet event: passes the current OpenGravity to
    /// ToolFun.EventTemplate together with a setter that writes back into the field, so the event
    /// can read and change the switch.
    /// </summary>
    object YoumuGravityBulletEvent(object[] arg)
    {
        return ToolFun.EventTemplate<int>(OpenGravity, arg, x => OpenGravity = x);
    }

    /// <summary>
    /// 冲刺斩是否在自动移动
    /// </summary>
    public bool m_DashClashing;
    /// <summary>
    /// Copy of the active DashSlashes entry; being a struct it is copied on assignment, but its
    /// lists and GameObjects still refer to the same objects as the config.
    /// </summary>
    DashSlashCfg m_CurDashSlashData;
    /// <summary>
    /// Movement tween of the current segment, killed by DashClashClear to stop travel at once.
    /// </summary>
    Tween m_CurDashClashTween;
    /// <summary>
    /// Blocks the CurMoveRange branch of Update from firing again until its delayed task clears it.
    /// </summary>
    bool m_MoveRangeSlam;

    /// <summary>
    /// Each numbered wrapper runs DashSlash with its number minus one as the index. Unity runs the
    /// new coroutine up to its first yield inside StartCoroutine, before mSlash is assigned, so the
    /// DashClashClear at the start of DashSlash still stops the previous dash rather than this one.
    /// A number above the count of DashSlashes throws on the list index.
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

    /// <summary>
    /// Lets the spirit show again before the base stage logic; the base enumerator is returned
    /// unchanged rather than wrapped.
    /// </summary>
    public override IEnumerator StageBefore()
    {
        BanLingGo.GetComponent<BanLing>().CanShow = true;
        BanLingGo.GetComponent<BanLing>().Show();
        return base.StageBefore();
    }

    /// <summary>
    /// The registrations here are undone in OnDestroy; AnimMixSetting needs the animation name
    /// fields and DashSlashes[0] to be set by this point.
    /// </summary>
    void Start()
    {
        EventMgr.RegisterEvent("妖梦重力弹", YoumuGravityBulletEvent);
        EventMgr.RegisterEvent("冲刺斩结束1", SlashFinish);
        AnimMixSetting();
    }

    /// <summary>
    /// Runs Fall to completion first, which ends at once, then the base stage-after routine.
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
    /// Reports 0 while a dash is running and 1 otherwise; the setter only changes the local copy,
    /// so writing through the event does not change m_DashClashing.
    /// </summary>
    object SlashFinish(object[] arg)
    {
        int a = m_DashClashing ? 0 : 1;
        return ToolFun.EventTemplate<int>(a, arg, x => a = x);
    }


    /// <summary>
    /// Stops the spirit from reappearing and hides it; ShowBanLingEvent below reverses both.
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
    /// 动画混合
    /// </summary>
    public void AnimMixSetting()
    {
        // Zero mix durations make these transitions switch instantly instead of blending; the 0.05
        // s and 0.1 s mixes keep a short blend.
        this.Summon.Spine.StateData.SetMix("妖梦B/空中架势单刀", "妖梦B/左右挥砍", 0.05f);

        this.Summon.Spine.StateData.SetMix("妖梦B/后撤消失", "妖梦B/空中架势单刀", 0);
        this.Summon.Spine.StateData.SetMix("妖梦B/后撤消失", "妖梦B/空中架势双刀", 0);
        this.Summon.Spine.StateData.SetMix("妖梦B/后撤消失", "妖梦B/跳大神单刀", 0);
        this.Summon.Spine.StateData.SetMix("妖梦B/后撤消失", "妖梦B/跳大神双刀", 0);
        this.Summon.Spine.StateData.SetMix("妖梦B/后撤消失", "妖梦B/纳刀", 0);
        this.Summon.Spine.StateData.SetMix("妖梦B/后撤消失", "妖梦B/纳刀空中", 0);

        this.Summon.Spine.StateData.SetMix("妖梦B/后撤消失空中", "妖梦B/纳刀", 0);
        this.Summon.Spine.StateData.SetMix("妖梦B/后撤消失空中", "妖梦B/纳刀空中", 0);
        this.Summon.Spine.StateData.SetMix("妖梦B/后撤消失空中", "妖梦B/空中架势单刀", 0);
        this.Summon.Spine.StateData.SetMix("妖梦B/后撤消失空中", "妖梦B/空中架势双刀", 0);
        this.Summon.Spine.StateData.SetMix("妖梦B/后撤消失空中", "妖梦B/跳大神单刀", 0);
        this.Summon.Spine.StateData.SetMix("妖梦B/后撤消失空中", "妖梦B/跳大神双刀", 0);

        this.Summon.Spine.StateData.SetMix("妖梦B/架势", "妖梦B/大范围斩落地", 0.1f);

        // Idle poses cut straight into FallHit with no blend.
        this.Summon.Spine.StateData.SetMix(IdleFly1, FallHit, 0);
        this.Summon.Spine.StateData.SetMix(IdleFly2, FallHit, 0);
        this.Summon.Spine.StateData.SetMix(IdleGroud1, FallHit, 0);
        this.Summon.Spine.StateData.SetMix(IdleGroud2, FallHit, 0);

        this.Summon.Spine.StateData.SetMix(IdleGroud2, FallHit, 0);

        // Charge poses cut directly into the slash animation of entry 0; slash animations of other
        // entries get no mix here.
        this.Summon.Spine.StateData.SetMix(StartAFly, DashSlashes[0].SlashAnimName, 0);
        this.Summon.Spine.StateData.SetMix(StartBFly, DashSlashes[0].SlashAnimName, 0);
        this.Summon.Spine.StateData.SetMix(StartAGroud, DashSlashes[0].SlashAnimName, 0);
        this.Summon.Spine.StateData.SetMix(StartBGroud, DashSlashes[0].SlashAnimName, 0);
    }

    /// <summary>
    /// Empty routine; StageAfter waits on it and it finishes immediately.
    /// </summary>
    public IEnumerator Fall()
    {
        yield break;
    }

    /// <summary>
    /// Coroutine of the running DashSlash, stopped by DashClashClear and Close.
    /// </summary>
    Coroutine mSlash;

    /// <summary>
    /// Enabled only while a segment's tween moves the summon; turned off after each segment and in
    /// DashClashClear.
    /// </summary>
    [FieldName("冲刺斩碰撞器")]
    public Collider2D SlashColllider;

    /// <summary>
    /// Charge phase, then one dash per entry in Points with a wait after each. StayTime needs at
    /// least as many entries as Points, since StayTime[curIndex] throws otherwise.
    /// </summary>
    public IEnumerator DashSlash(int index)
    {
        // Stops any earlier dash, its timers and tween before the shared fields are overwritten.
        DashClashClear();
        m_CurDashSlashData = DashSlashes[index];
        m_DashClashing = true;
        Vector3 playerPos = Vector3.zero;
        AudioMgr.PlaySound(XuliClip);
        // Charge-finished sound after XuliClipDelay seconds, converted to milliseconds for the
        // timer.
        XuliTask = TimeManager.Timer.AddTimeTask((a) =>
        {
            AudioMgr.PlaySound(XuliFinishClip);
        }, DashSlashes[index].XuliClipDelay * 1000, TimeUnit.Millisecond, 1);//播放蓄力音效
        // Point z encoding: a z whose absolute value leaves 1 after dividing by 10 (1, 11, -1,
        // -11) shows a warning line before that segment; for the first segment the warning is
        // timed to fire WarningTime before the charge ends.
        if (Mathf.Abs(m_CurDashSlashData.Points[0].z) % 10 == 1)
        {
            DashClashTasks.Add(TimeManager.Timer.AddTimeTask((a) =>
            {
                this.Summon.transform.eulerAngles = new Vector3(0, this.Summon.transform.eulerAngles.y, 0);
                float angle = 0;
                // Point (0,0) means aim at the player: the Heart position is captured here and
                // reused by the first segment, so the dash follows the direction the warning
                // showed.
                if (m_CurDashSlashData.Points[0].x == 0 && m_CurDashSlashData.Points[0].y == 0)
                {
                    playerPos = Player.Heart.position;
                    if (m_CurDashSlashData.AngleRange == Vector2.zero)
                    {
                        // Direction to the player wrapped into [0,360), then shifted by 180; with
                        // the player straight above, 90 becomes -90.
                        angle = (Vector2.SignedAngle(Vector2.right, playerPos - this.Summon.中心点.position) + 360) % 360 - 180;
                    }
                    else
                    {
                        angle = (Vector2.SignedAngle(Vector2.right, playerPos - this.Summon.中心点.position) + 360) % 360;
                        // Both limits are wrapped into [0,360); a direction outside them is
                        // replaced by ToolFun.GetNearestAngle's result before the 180 shift.
                        Vector2 values = new Vector2((m_CurDashSlashData.AngleRange.x + 360) % 360, (m_CurDashSlashData.AngleRange.y + 360) % 360);
                        if (angle > Mathf.Max(values.x, values.y) || angle < Mathf.Min(values.x, values.y))
                        {
                            angle = ToolFun.GetNearestAngle(angle, m_CurDashSlashData.AngleRange.x, m_CurDashSlashData.AngleRange.y);
                        }
                        angle -= 180;
                    }
                }
                else
                {
                    // Fixed point: angle from the center point to the point, shifted by 180 like
                    // the player case.
                    angle = Vector2.SignedAngle(Vector2.right, m_CurDashSlashData.Points[0] - this.Summon.中心点.position) - 180;
                }

                GameObject Warning = Instantiate(WarningPrefab);
                Warning.transform.position = this.Summon.中心点.position;
                Warning.transform.eulerAngles = new Vector3(Warning.transform.eulerAngles.x, Warning.transform.eulerAngles.y, angle);
                // A remapped direction below 90 or above 270 gives y rotation 180, otherwise 0,
                // matching the facing rule used for the dash itself.
                this.Summon.transform.eulerAngles = new Vector3(this.Summon.transform.eulerAngles.x, ToolFun.RemapAngle(angle + 180) < 90 || ToolFun.RemapAngle(angle + 180) > 270 ? 180 : 0, this.Summon.transform.eulerAngles.z);
                this.Summon.Spine.Trans.localEulerAngles = Vector3.zero;
            }, (m_CurDashSlashData.StartAnimTotalTime - WarningTime) * 1000, TimeUnit.Millisecond, 1));
        }
        else
        {
            // Without a warning only the Spine child's local rotation is reset.
            this.Summon.Spine.Trans.localEulerAngles = Vector3.zero;
        }
        // A nonzero FallDelay1 drops OpenGravity to 0 for the dash and raises it to 1 after that
        // many seconds, replacing any pending switch.
        if (m_CurDashSlashData.FallDelay1 != 0)
        {
            TimeManager.Timer.DeleteTimeTask(GravityBulletDelayTask);
            OpenGravity = 0;
            GravityBulletDelayTask = TimeManager.Timer.AddTimeTask((a) =>
            {
                OpenGravity = 1;
            }, m_CurDashSlashData.FallDelay1 * 1000, TimeUnit.Millisecond, 1);
        }
        // With a charge time of 0 the dash starts right away, with no charge animation or effect.
        if (m_CurDashSlashData.StartAnimTotalTime != 0)
        {
            if (DashClashXuLi != null)
            {
                DashClashXuLi.SetActive(false);
                DashClashXuLi.SetActive(true);
            }
            this.Summon.Spine.SetAnimForce(StartAnimA);
            // StartAnimA plays for its own length, then StartAnimB fills the rest; for
            // StartAnimTotalTime 1.5 and a 0.4 s StartAnimA, StartAnimB holds for 1.1 s.
            float delay = this.Summon.Spine.Anim.AnimationState.GetCurrent(0).Animation.Duration;
            yield return new WaitForSeconds(delay);
            this.Summon.Spine.SetAnimForce(StartAnimB, true);
            yield return new WaitForSeconds(m_CurDashSlashData.StartAnimTotalTime - delay);
        }
        // curIndex pairs each point with its StayTime entry; first marks the opening segment,
        // which alone gets the burst effect and may keep the position captured by the warning
        // timer.
        int curIndex = 0;
        bool first = true;
        foreach (var item in m_CurDashSlashData.Points)
        {
            TargetPlayer = false;
            this.Summon.Ghost = true;
            // Later segments drop the captured position so they aim at a fresh one.
            playerPos = first ? playerPos : Vector3.zero;
            // A warning on a later segment is done inline: the summon takes the StartBFly pose,
            // the line is shown, and the loop waits WarningTime before dashing.
            if (Mathf.Abs(item.z) % 10 == 1 && !first)
            {
                this.Summon.Spine.StateData.SetMix(m_CurDashSlashData.SlashAnimName, StartBFly, 0);
                this.Summon.Spine.SetAnimForce(StartBFly, true);
                this.Summon.transform.eulerAngles = new Vector3(0, this.Summon.transform.eulerAngles.y, 0);
                float angle = 0;
                if (item.x == 0 && item.y == 0)
                {
                    playerPos = Player.Heart.position;
                    if (m_CurDashSlashData.AngleRange == Vector2.zero)
                    {
                        // Unlike the timer version this angle is not wrapped first, so it lies in
                        // [-360,0]; the resulting rotation is the same.
                        angle = Vector2.SignedAngle(Vector2.right, playerPos - this.Summon.中心点.position) - 180;
                    }
                    else
                    {
                        angle = (Vector2.SignedAngle(Vector2.right, playerPos - this.Summon.中心点.position) + 360) % 360;
                        Vector2 values = new Vector2((m_CurDashSlashData.AngleRange.x + 360) % 360, (m_CurDashSlashData.AngleRange.y + 360) % 360);
                        if (angle > Mathf.Max(values.x, values.y) || angle < Mathf.Min(values.x, values.y))
                        {
                            angle = ToolFun.GetNearestAngle(angle, m_CurDashSlashData.AngleRange.x, m_CurDashSlashData.AngleRange.y);
                        }
                        angle -= 180;
                    }
                }
                else
                {
                    angle = Vector2.SignedAngle(Vector2.right, item - this.Summon.中心点.position) - 180;
                }

                GameObject Warning = Instantiate(WarningPrefab);
                Warning.transform.position = this.Summon.中心点.position;
                Warning.transform.eulerAngles = new Vector3(Warning.transform.eulerAngles.x, Warning.transform.eulerAngles.y, angle);
                this.Summon.Spine.Trans.localEulerAngles = Vector3.zero;
                this.Summon.transform.eulerAngles = new Vector3(this.Summon.transform.eulerAngles.x, ToolFun.RemapAngle(angle + 180) < 90 || ToolFun.RemapAngle(angle + 180) > 270 ? 180 : 0, this.Summon.transform.eulerAngles.z);
                yield return new WaitForSeconds(WarningTime);
            }
            else if (!(item.x == 0 && item.y == 0 && Mathf.Abs(item.z) % 10 == 1 && first))
            {
                playerPos = Player.Instance.transform.position;
            }

            this.Summon.Spine.SetAnimForce(m_CurDashSlashData.SlashAnimName, true);
            // Toggling off and then on restarts the dash effect for each segment.
            m_CurDashSlashData.Effect?.SetActive(false);
            m_CurDashSlashData.Effect?.SetActive(true);
            AudioMgr.PlaySound(SlashClip);
            Vector2 targetPos = Vector2.zero;
            // A player-aimed dash overshoots the player by DashDistance along the aim direction,
            // with its length clamped to [MinDistance, 9999].
            if (item.x == 0 && item.y == 0)
            {
                if (item.z >= 0)
                {
                    TargetPlayer = true;
                }
                if (m_CurDashSlashData.AngleRange == Vector2.zero)
                {
                    Vector3 directon = (playerPos - this.Summon.中心点.position).normalized;
                    targetPos = (Vector2)this.Summon.中心点.position + Mathf.Clamp((Vector2.Distance(this.Summon.中心点.position, playerPos) + m_CurDashSlashData.DashDistance), MinDistance, 9999) * (Vector2)directon;
                }
                else
                {
                    // With AngleRange set, a direction outside the range is replaced by
                    // ToolFun.GetNearestAngle's angle and rebuilt as a unit vector; the length
                    // still uses the distance to the player.
                    Vector3 directon = (playerPos - this.Summon.中心点.position).normalized;
                    float angle = (Vector2.SignedAngle(Vector2.right, directon) + 360) % 360;
                    Vector2 values = new Vector2((m_CurDashSlashData.AngleRange.x + 360) % 360, (m_CurDashSlashData.AngleRange.y + 360) % 360);
                    if (angle > Mathf.Max(values.x, values.y) || angle < Mathf.Min(values.x, values.y))
                    {
                        angle = ToolFun.GetNearestAngle(angle, m_CurDashSlashData.AngleRange.x, m_CurDashSlashData.AngleRange.y);
                    }
                    directon = new Vector3(Mathf.Cos(angle * Mathf.PI / 180), Mathf.Sin(angle * Mathf.PI / 180));
                    targetPos = (Vector2)this.Summon.中心点.position + Mathf.Clamp((Vector2.Distance(this.Summon.中心点.position, playerPos) + m_CurDashSlashData.DashDistance), MinDistance, 9999) * (Vector2)directon;
                }
            }
            else
            {
                // Any other point is an absolute world target; its z only carries flags.
                targetPos = (Vector2)item;
            }

            // A z of 10 or more targets the player even for a fixed point, so touching ground
            // mid-dash triggers the slam.
            if (item.z >= 10)
            {
                TargetPlayer = true;
            }

            float time = 0;
            // Speed takes priority over Time: 10 units at Speed 20 takes 0.5 s.
            if (m_CurDashSlashData.Speed != 0)
            {
                time = Vector2.Distance(targetPos, this.Summon.中心点.position) / m_CurDashSlashData.Speed;
            }
            else
            {
                time = m_CurDashSlashData.Time;
            }
            // Bullets are spawned along the path unless the type is None or A999.
            if (m_CurDashSlashData.Bullet != EnumBullet.None && m_CurDashSlashData.Bullet != EnumBullet.A999)
            {
                float interval = m_CurDashSlashData.TimeInterval;
                // DistanceInterval takes priority and is turned into seconds by dividing by the
                // dash speed: DistanceInterval 1 at Speed 20 gives one bullet every 0.05 s.
                if (m_CurDashSlashData.DistanceInterval != 0)
                {
                    interval = (m_CurDashSlashData.DistanceInterval / (m_CurDashSlashData.Speed != 0 ? m_CurDashSlashData.Speed : Vector2.Distance(targetPos, this.Summon.中心点.position) / time));
                }
                List<Vector2> point = new List<Vector2>();
                Vector2 StartPos = this.Summon.中心点.position;
                Vector2 direction = (targetPos - (Vector2)this.Summon.中心点.position).normalized;
                // Positions are precomputed DistanceInterval apart from the start, with 10 spare
                // entries beyond the expected count.
                for (int i = 0; i < (time / interval) + 10; i++)
                {
                    point.Add(StartPos + i * direction * m_CurDashSlashData.DistanceInterval);
                }
                // index1 is shared by every spawn closure, so each firing takes the next position
                // in order, whichever timer fires.
                int index1 = 0;
                // Spawns at 0, interval, 2 intervals and so on while i is below time/interval; 0.5
                // s at 0.05 s gives about 10 spawns, depending on float rounding.
                for (int i = 0; i < time / interval; i++)
                {
                    DashClashTasks.Add(TimeManager.Timer.AddTimeTask((a) =>
                    {
                        AssetUtil.SpawnBulletSync(m_CurDashSlashData.Bullet).transform.position = point[index1++];
                    }, interval * i * 1000, TimeUnit.Millisecond, 1));
                }
            }

            // The body faces right (y 180) when the target is right of this transform; angleZ
            // tilts it along the path, negated when mirrored. A target up and to the left at 45
            // degrees gives y 0 and angleZ -45.
            float facing = targetPos.x > this.transform.position.x ? 180 : 0;
            float angleZ = 0;
            if (facing == 0)
            {
                angleZ = Vector2.SignedAngle(Vector2.left, ((Vector2)targetPos - (Vector2)this.Summon.中心点.position).normalized);
            }
            else
            {
                angleZ = -Vector2.SignedAngle(Vector2.right, ((Vector2)targetPos - (Vector2)this.Summon.中心点.position).normalized);
            }
            // Burst effect on the first segment only, BaoQiDistance from the center along angleZ.
            if (first)
            {
                GameObject EffectA = ToolFun.ShowEffect(BaoQi, this.Summon.中心点.position + new Vector3(Mathf.Cos(angleZ * Mathf.PI / 180), Mathf.Sin(angleZ * Mathf.PI / 180)) * BaoQiDistance, true);
                EffectA.transform.eulerAngles = new Vector3(EffectA.transform.eulerAngles.x, this.Summon.中心点.eulerAngles.y, angleZ);
            }
            SlashColllider.enabled = true;
            this.Summon.transform.eulerAngles = new Vector3(0, facing, angleZ);
            // The entry emitter spawns on every segment, or on the first only when
            // CreateEmitterOnlyFirst is set.
            if (DashSlashes[index].EnterEmitter != null && (!DashSlashes[index].CreateEmitterOnlyFirst || first))
            {
                GameObject EnterEmitter = Instantiate(DashSlashes[index].EnterEmitter);
                EnterEmitter.transform.position = this.Summon.中心点.position;
            }
            first = false;
            // The movement tween runs in the fixed update, and the loop waits its duration before
            // ending the segment.
            m_CurDashClashTween = this.Summon.transform.DOMove(targetPos, time).SetEase(m_CurDashSlashData.Ease).SetUpdate(UpdateType.Fixed);
            yield return new WaitForSeconds(time);
            SlashColllider.enabled = false;
            if (!string.IsNullOrEmpty(m_CurDashSlashData.SlashFinishAnimName))
            {
                this.Summon.Spine.SetAnimForce(m_CurDashSlashData.SlashFinishAnimName, true);
            }
            this.Summon.Ghost = false;
            // A nonzero stay levels the body and holds the StartBFly pose during the wait; a zero
            // stay moves straight on to the next point.
            if (m_CurDashSlashData.StayTime[curIndex] != 0)
            {
                this.Summon.transform.eulerAngles = new Vector3(0, this.Summon.transform.eulerAngles.y, 0);
                this.Summon.Spine.StateData.SetMix(m_CurDashSlashData.SlashAnimName, StartBFly, 0);
                this.Summon.Spine.SetAnimForce(StartBFly, true);
            }
            m_CurDashSlashData.Effect?.SetActive(false);
            yield return new WaitForSeconds(m_CurDashSlashData.StayTime[curIndex]);
            curIndex++;
        }
        // After the last point the body is leveled, the dashing flag cleared and the idle
        // animation restored.
        this.Summon.transform.eulerAngles = new Vector3(0, this.Summon.transform.eulerAngles.y, 0);
        m_DashClashing = false;
        m_CurDashSlashData.Effect?.SetActive(false);
        this.Summon.Spine.SetAnimForce(Breath, true);
    }

    /// <summary>
    /// Checks each frame in this order: leaving Boss.Instance.CurMoveRange, leaving Range, then
    /// touching ground while TargetPlayer is set; each of these aborts the dash into the FallHit
    /// slam.
    /// </summary>
    private void Update()
    {
        // A zero CurMoveRange turns this check off; otherwise x must stay within CurMoveRange.x to
        // CurMoveRange.y.
        if (Boss.Instance.CurMoveRange != Vector2.zero && m_DashClashing && !m_MoveRangeSlam)
        {
            if (this.transform.position.x > Boss.Instance.CurMoveRange.y || this.transform.position.x < Boss.Instance.CurMoveRange.x)
            {
                m_MoveRangeSlam = true;
                TargetPlayer = false;
                // Cuts the slash animation straight into FallHit.
                this.Summon.Spine.StateData.SetMix(m_CurDashSlashData.SlashAnimName, FallHit, 0);
                // A nonzero FallDelay2 reschedules OpenGravity to become 1 after that delay; 0
                // leaves any earlier schedule in place.
                if (m_CurDashSlashData.FallDelay2 != 0)
                {
                    TimeManager.Timer.DeleteTimeTask(GravityBulletDelayTask);
                    GravityBulletDelayTask = TimeManager.Timer.AddTimeTask((a) =>
                    {
                        OpenGravity = 1;
                    }, m_CurDashSlashData.FallDelay2 * 1000, TimeUnit.Millisecond, 1);
                }
                // Clearing with true stops the coroutine, timers and tween but leaves
                // m_DashClashing set, so Performancing stays on until the task below clears it.
                DashClashClear(true);
                m_CurDashSlashData.Effect?.SetActive(false);
                this.Summon.Spine.SetAnimForce(FallHit);
                // Slam length in milliseconds: a 0.6 s FallHit with GuiDiStayTime 200 gives 800;
                // the idle returns at 800 ms and, with Delay 0.5, control returns at 1300 ms.
                float time = this.Summon.Spine.Anim.AnimationState.GetCurrent(0).Animation.Duration * 1000;
                time += GuiDiStayTime;
                this.Summon.Rigidbody2.velocity = Vector2.zero;
                this.Summon.CanContinue = false;
                TimeManager.Timer.AddTimeTask((a) =>
                {
                    m_MoveRangeSlam = false;
                    m_DashClashing = false;
                    this.Summon.CanContinue = true;
                }, time + Delay * 1000, TimeUnit.Millisecond, 1);
                this.Summon.transform.eulerAngles = new Vector3(0, this.Summon.transform.eulerAngles.y, 0);
                // Snaps onto the ground height Y and zeroes z.
                this.Summon.transform.position = new Vector3(this.Summon.transform.position.x, Y, 0);
                SummonSkillBase.TimeTasks.Add(TimeManager.Timer.AddTimeTask((a) =>
                {
                    this.Summon.Spine.SetAnimForce(Breath, true);
                }, time, TimeUnit.Millisecond, 1));
            }
        }

        // Same slam for leaving the Range box. No guard flag is used here: the clamp below puts
        // the position back on the boundary, where the strict comparisons no longer match, as long
        // as Y lies inside the vertical range.
        if ((this.Summon.transform.position.x > Range.w || this.Summon.transform.position.x < Range.z || this.Summon.transform.position.y > Range.x || this.Summon.transform.position.y < Range.y) && m_DashClashing)
        {
            TargetPlayer = false;
            this.Summon.Spine.StateData.SetMix(m_CurDashSlashData.SlashAnimName, FallHit, 0);
            if (m_CurDashSlashData.FallDelay2 != 0)
            {
                TimeManager.Timer.DeleteTimeTask(GravityBulletDelayTask);
                GravityBulletDelayTask = TimeManager.Timer.AddTimeTask((a) =>
                {
                    OpenGravity = 1;
                }, m_CurDashSlashData.FallDelay2 * 1000, TimeUnit.Millisecond, 1);
            }
            DashClashClear(true);
            m_CurDashSlashData.Effect?.SetActive(false);
            this.Summon.Spine.SetAnimForce(FallHit);
            float time = this.Summon.Spine.Anim.AnimationState.GetCurrent(0).Animation.Duration * 1000;
            time += GuiDiStayTime;
            this.Summon.Rigidbody2.velocity = Vector2.zero;
            this.Summon.CanContinue = false;
            TimeManager.Timer.AddTimeTask((a) =>
            {
                m_DashClashing = false;
                this.Summon.CanContinue = true;
            }, time + Delay * 1000, TimeUnit.Millisecond, 1);
            this.Summon.transform.eulerAngles = new Vector3(0, this.Summon.transform.eulerAngles.y, 0);
            this.Summon.transform.position = new Vector3(this.Summon.transform.position.x, Y, 0);
            SummonSkillBase.TimeTasks.Add(TimeManager.Timer.AddTimeTask((a) =>
            {
                this.Summon.Spine.SetAnimForce(Breath, true);
            }, time, TimeUnit.Millisecond, 1));
        }
        // The base class sees the summon as performing for the whole dash and any slam.
        Summon.Performancing = m_DashClashing;
        Summon.transform.position = new Vector3(Mathf.Clamp(Summon.transform.position.x, Range.z, Range.w), Mathf.Clamp(Summon.transform.position.y, Range.y, Range.x), 0); //强制范围

        // Player-targeted ground hit: clearing TargetPlayer first keeps this branch from firing
        // again next frame, and this slam adds the sound, the dust and an optional emitter.
        if (m_DashClashing && Summon.IsGround && TargetPlayer)
        {
            TargetPlayer = false;
            this.Summon.Spine.StateData.SetMix(m_CurDashSlashData.SlashAnimName, FallHit, 0);
            if (m_CurDashSlashData.FallDelay2 != 0)
            {
                TimeManager.Timer.DeleteTimeTask(GravityBulletDelayTask);
                GravityBulletDelayTask = TimeManager.Timer.AddTimeTask((a) =>
                {
                    OpenGravity = 1;
                }, m_CurDashSlashData.FallDelay2 * 1000, TimeUnit.Millisecond, 1);
            }
            DashClashClear(true);
            AudioMgr.PlaySound(ZhaDiClip);
            ToolFun.ShowEffect(DustEffect, new Vector3(this.Summon.中心点.position.x, EffectY, 0));
            if (m_CurDashSlashData.EmitterPrefab != null)
            {
                var emitter = Instantiate(m_CurDashSlashData.EmitterPrefab);
                // The emitter's x follows the center point plus the offset, while its y is the
                // offset's y used as an absolute height.
                emitter.transform.position = new Vector3(this.Summon.中心点.position.x + m_CurDashSlashData.EmitterOffset.x, m_CurDashSlashData.EmitterOffset.y);
            }
            m_CurDashSlashData.Effect?.SetActive(false);
            this.Summon.Spine.SetAnimForce(FallHit);
            float time = this.Summon.Spine.Anim.AnimationState.GetCurrent(0).Animation.Duration * 1000;
            time += GuiDiStayTime;
            this.Summon.Rigidbody2.velocity = Vector2.zero;
            this.Summon.CanContinue = false;
            TimeManager.Timer.AddTimeTask((a) =>
            {
                m_DashClashing = false;
                this.Summon.CanContinue = true;
            }, time + Delay * 1000, TimeUnit.Millisecond, 1);
            this.Summon.transform.eulerAngles = new Vector3(0, this.Summon.transform.eulerAngles.y, 0);
            this.Summon.transform.position = new Vector3(this.Summon.transform.position.x, Y, 0);
            SummonSkillBase.TimeTasks.Add(TimeManager.Timer.AddTimeTask((a) =>
            {
                this.Summon.Spine.SetAnimForce(Breath, true);
            }, time, TimeUnit.Millisecond, 1));
        }
        else if (Summon.IsGround)
        {
            this.Summon.Rigidbody2.velocity = Vector2.zero;
        }
    }

    /// <summary>
    /// Stops the dash coroutines and fully clears dash state, including m_DashClashing, before the
    /// base close.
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
        base.Close(false);
    }

    /// <summary>
    /// Stops the running dash and undoes its side effects on timers, effects, collider, tilt, flags
    /// and tween; with groud true, m_DashClashing is left set so the slam's own delayed task resets
    /// it.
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
        this.Summon.transform.eulerAngles = new Vector3(0, this.Summon.transform.eulerAngles.y, 0);
        TargetPlayer = false;
        if (!groud)
        {
            m_DashClashing = false;
        }
        this.Summon.Ghost = false;
        m_CurDashSlashData.Effect?.SetActive(false);
        DashClashTasks.ForEach((a) =>
        {
            TimeManager.Timer.DeleteTimeTask(a);
        });
        DashClashTasks.Clear();
        m_CurDashClashTween.Kill();
    }

    /// <summary>
    /// Unregisters the handlers added in Start and destroys the spirit object.
    /// </summary>
    void OnDestroy()
    {
        EventMgr.UnRegisterEvent("妖梦重力弹", YoumuGravityBulletEvent);
        EventMgr.UnRegisterEvent("冲刺斩结束1", SlashFinish);
        this.DestroySafe(BanLingGo);//半灵摧毁
    }

    /// <summary>
    /// One dash-slash sequence as edited in the inspector; DashSlash reads it through the copy in
    /// m_CurDashSlashData.
    /// </summary>
    [System.Serializable]
    public struct DashSlashCfg
    {
        /// <summary>
        /// Zero skips the charge phase; otherwise it is the total charge time in seconds and also
        /// sets when the first warning fires.
        /// </summary>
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
        /// <summary>
        /// Each point is one dash segment: x and y give the world target, or (0,0) to aim at the
        /// player. z carries flags: an absolute value leaving 1 after dividing by 10 adds a
        /// warning, 0 or more on a player point sets TargetPlayer, and 10 or more sets it for any
        /// point.
        /// </summary>
        [Header("点位数据，XY都为0视作是朝主角冲刺")]
        public List<Vector3> Points;
        [FieldName("冲刺瞬间发射器")]
        public GameObject EnterEmitter;
        [FieldName("仅第一段冲刺需要创建发射器")]
        public bool CreateEmitterOnlyFirst;
        /// <summary>
        /// Limits on the player-aim direction in degrees; (0,0) means no limit. Both limits are
        /// wrapped into [0,360) before comparing.
        /// </summary>
        [FieldName("冲刺斩角度范围限制")]
        public Vector2 AngleRange;
        [FieldName("朝主角冲刺时的额外冲刺距离")]
        public float DashDistance;
        public Ease Ease;
        /// <summary>
        /// A nonzero speed sets each segment's time from its length; otherwise Time is used.
        /// </summary>
        [FieldName("冲刺速度，优先使用速度")]
        public float Speed;
        [FieldName("冲刺用时")]
        public float Time;
        /// <summary>
        /// Needs one entry per point, in the same order.
        /// </summary>
        [FieldName("每次结束停留时长，停留时会规整Boss角度")]
        public List<float> StayTime;
        [EnumName("子弹类型，可为空")]
        public EnumBullet Bullet;
        /// <summary>
        /// When nonzero, also sets the spacing of the precomputed bullet positions along the path.
        /// </summary>
        [FieldName("创建子弹的距离间隔，优先使用")]
        public float DistanceInterval;
        [FieldName("创建子弹的时间间隔")]
        public float TimeInterval;
        /// <summary>
        /// Seconds after the dash starts before OpenGravity becomes 1; 0 leaves the switch
        /// untouched.
        /// </summary>
        [FieldName("普通重力延时")]
        public float FallDelay1;
        /// <summary>
        /// Delay for the same switch after a slam; 0 leaves the earlier schedule in place.
        /// </summary>
        [FieldName("砸地重力延时")]
        public float FallDelay2;
        [FieldName("撞地发射器预制体")]
        public GameObject EmitterPrefab;
        [FieldName("发射器偏移，发射器的Y值直接使用偏移的Y值")]
        public Vector3 EmitterOffset;
    }

}
