/*
 * Drives a Spine-animated boss summon: its properties pick animation names by whether the summon
 * is grounded and whether Double is set, and DashSlash plays a configured dash-slash sequence as a
 * coroutine. Each DashSlashN wrapper runs DashSlash with one entry of DashSlashes, which is copied
 * into m_CurDashSlashData and read by the dash loop, Update and DashClashClear. Every frame Update
 * clamps the summon into Range and, when a dash that targets the player reaches the ground, stops
 * the coroutine, clears timers and tween, and plays the impact. Event handlers registered in Start
 * and removed in OnDestroy toggle BanLingGo and set OpenGravity.
 */
using DG.Tweening;
using Spine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class PatrolPerformanceYoumu : SummonPerformanceBase
{
    public BossPatrol Summon;
    [FieldName("半灵预制体")]
    public GameObject BanLing;
    [FieldName("半灵跟随点")]
    public Transform BanLingParent;
    [FieldName("地面Y值")]
    public float Y;
    [FieldName("特效Y值")]
    public float EffectY;
    [FieldName("是否双刀")]
    public bool Double;
    [Header("落地相关")]
    [FieldName("落地重力")]
    public float Gravity = 10f;
    [FieldName("击破推力")]
    public float m_JiTuiPower = 20f;
    [FieldName("击破推力_向上")]
    public float m_JiTuiPower1 = 10f;
    [FieldName("普通落地烟尘")]
    public GameObject FallEffect1;
    [FieldName("击破砸地烟尘")]
    public GameObject FallEffect2;
    [Header("技能起跳相关")]
    [FieldName("跳跃速度")]
    public float m_JumpSpeed = 10f;
    public Ease m_JumpEaseX = Ease.Linear;
    public Ease m_JumpEaseY = Ease.Linear;
    public Ease m_JumpEaseY1 = Ease.Linear;
    [FieldName("上跳Y最高点倍率")]
    public float RateY=1.25f;
    [FieldName("上跳Y最高点位置")]
    public float Point=0.618f;
    [FieldName("平跳Y增加高度")]
    public float RateY1 = 1.25f;
    [FieldName("平跳Y最高点位置")]
    public float Point1 = 0.618f;
    [FieldName("下跳Y增加高度")]
    public float RateY2 = 1.25f;
    [FieldName("下跳Y最高点位置")]
    public float Point2 = 0.618f;
    [FieldName("起跳气流")]
    public GameObject JumpEffect;
    [FieldName("跳跃用时范围")]
    public Vector2 TimeRange;
    [FieldName("隐身默认时长")]
    public float m_VanishTime = 0.8f;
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
    //冲刺斩起手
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
    [FieldName("预警时长")]
    public float WarningTime;
    [FieldName("预警线特效")]
    public GameObject WarningPrefab;
    [FieldName("冲刺斩动画蓄力特效")]
    public GameObject DashClashXuLi;
    [FieldName("冲刺曝气特效")]
    public GameObject BaoQi;
    [FieldName("曝气特效距中心点距离")]
    public float BaoQiDistance;
    [FieldName("撞地尘土特效预制体")]
    public GameObject DustEffect;
    [FieldName("砸地跪地停留")]
    public float GuiDiStayTime;
    [FieldName("砸地停留")]
    public float Delay;
    [FieldName("冲刺斩最小距离")]
    public float MinDistance;

    [Header("冲刺斩配置")]
    public List<DashSlashCfg> DashSlashes;

    /// <summary>
    /// Update clamps the summon's x between Range.z and Range.w and its y between Range.y and
    /// Range.x, so Range.x is the upper and Range.y the lower y bound.
    /// </summary>
    [Header("Boss活动范围")]
    public Vector4 Range;
    /// <summary>
    /// Set while a dash step may end in a ground impact, either because it aims at the player or
    /// because its point z is 10 or more; Update reads it together with m_DashClashing and
    /// IsGround.
    /// </summary>
    [HideInInspector]
    public bool TargetPlayer;
    /// <summary>
    /// Picks one of four idle names: ground or flight by Summon.IsGround, then the first or second
    /// variant by Double; Move follows the same pattern for movement names.
    /// </summary>
    public string Breath
    {
        get
        {
            if (Summon.IsGround)
            {
                if (!Double)
                {
                    return IdleGroud1;
                }
                return IdleGroud2;
            }
            if (!Double)
            {
                return IdleFly1;
            }
            return IdleFly2;
        }
    }
    public string Move
    {
        get
        {
            if (Summon.IsGround)
            {
                if (!Double)
                {
                    return MoveGroud1;
                }
                return MoveGroud2;
            }
            if (!Double)
            {
                return MoveFly1;
            }
            return MoveFly2;
        }
    }
    /// <summary>
    /// Start, vanish and fall names are chosen by one flag each: the first three by
    /// Summon.IsGround, FallAnim by Double.
    /// </summary>
    public string StartAnimA
    {
        get
        {
            if (!Summon.IsGround)
            {
                return StartAFly;
            }
            return StartAGroud;
        }
    }
    public string StartAnimB
    {
        get
        {
            if (!Summon.IsGround)
            {
                return StartBFly;
            }
            return StartBGroud;
        }
    }
    public string Vanish
    {
        get
        {
            if (!Summon.IsGround)
            {
                return VanishFly;
            }
            return VanishGroud;
        }
    }
    public string FallAnim
    {
        get
        {
            if (!Double)
            {
                return FallSingle;
            }
            return FallDouble;
        }
    }

    /// <summary>
    /// Hands ToolFun.EventTemplate the current OpenGravity and a setter that writes an int back
    /// into OpenGravity, so the event can read or change it.
    /// </summary>
    private object YoumuGravityBulletEvent(object[] arg)
    {
        return ToolFun.EventTemplate(OpenGravity, arg, new Action<int>(x => OpenGravity = x));
    }

    /// <summary>
    /// Each wrapper maps its 1-based name to the 0-based DashSlashes index and yields until the
    /// nested DashSlash coroutine finishes; DashSlashes must hold at least that many entries.
    /// </summary>
    public IEnumerator DashSlash1(){yield return StartCoroutine(DashSlash(0));}
    public IEnumerator DashSlash2(){yield return StartCoroutine(DashSlash(1));}
    public IEnumerator DashSlash3(){yield return StartCoroutine(DashSlash(2));}
    public IEnumerator DashSlash4(){yield return StartCoroutine(DashSlash(3));}
    public IEnumerator DashSlash5(){yield return StartCoroutine(DashSlash(4));}
    public IEnumerator DashSlash6(){yield return StartCoroutine(DashSlash(5));}
    public IEnumerator DashSlash7(){yield return StartCoroutine(DashSlash(6));}
    public IEnumerator DashSlash8(){yield return StartCoroutine(DashSlash(7));}
    public IEnumerator DashSlash9(){yield return StartCoroutine(DashSlash(8));}
    public IEnumerator DashSlash10(){yield return StartCoroutine(DashSlash(9));}
    public IEnumerator DashSlash11(){yield return StartCoroutine(DashSlash(10));}
    public IEnumerator DashSlash12(){yield return StartCoroutine(DashSlash(11));}
    public IEnumerator DashSlash13(){yield return StartCoroutine(DashSlash(12));}
    public IEnumerator DashSlash14(){yield return StartCoroutine(DashSlash(13));}
    public IEnumerator DashSlash15(){yield return StartCoroutine(DashSlash(14));}
    public IEnumerator DashSlash16(){yield return StartCoroutine(DashSlash(15));}
    public IEnumerator DashSlash17(){yield return StartCoroutine(DashSlash(16));}
    public IEnumerator DashSlash18(){yield return StartCoroutine(DashSlash(17));}
    public IEnumerator DashSlash19(){yield return StartCoroutine(DashSlash(18));}
    public IEnumerator DashSlash20(){yield return StartCoroutine(DashSlash(19));}
    public IEnumerator DashSlash21(){yield return StartCoroutine(DashSlash(20));}
    public IEnumerator DashSlash22(){yield return StartCoroutine(DashSlash(21));}
    public IEnumerator DashSlash23(){yield return StartCoroutine(DashSlash(22));}
    public IEnumerator DashSlash24(){yield return StartCoroutine(DashSlash(23));}
    public IEnumerator DashSlash25(){yield return StartCoroutine(DashSlash(24));}
    public IEnumerator DashSlash26(){yield return StartCoroutine(DashSlash(25));}
    public IEnumerator DashSlash27(){yield return StartCoroutine(DashSlash(26));}
    public IEnumerator DashSlash28(){yield return StartCoroutine(DashSlash(27));}
    public IEnumerator DashSlash29(){yield return StartCoroutine(DashSlash(28));}
    public IEnumerator DashSlash30(){yield return StartCoroutine(DashSlash(29));}

    /// <summary>
    /// Marks BanLingGo as allowed to show and shows it before the base stage logic runs.
    /// </summary>
    public override IEnumerator StageBefore()
    {
        BanLingGo.GetComponent<BanLing>().CanShow = true;
        BanLingGo.GetComponent<BanLing>().Show();
        return base.StageBefore();
    }

    /// <summary>
    /// Each registration here is paired with an unregistration in OnDestroy using the same handler.
    /// </summary>
    void Start()
    {
        EventMgr.RegisterEvent("妖梦重力弹", YoumuGravityBulletEvent);
        EventMgr.RegisterEvent(EventName.ShowBanLing, ShowBanLingEvent);
        EventMgr.RegisterEvent(EventName.HideBanLing, HideBanLingEvent);
    }

    /// <summary>
    /// Sets CanShow before Hide or Show, so the BanLing component sees the new permission when the
    /// call runs.
    /// </summary>
    private object HideBanLingEvent(object[] arg)
    {
        BanLingGo.GetComponent<BanLing>().CanShow = false;
        BanLingGo.GetComponent<BanLing>().Hide();
        return null;
    }

    private object ShowBanLingEvent(object[] arg)
    {
        BanLingGo.GetComponent<BanLing>().CanShow = true;
        BanLingGo.GetComponent<BanLing>().Show();
        return null;
    }

    [HideInInspector]
    public GameObject BanLingGo;
    /// <summary>
    /// Sets zero or short crossfades between listed animation pairs so those transitions snap; it
    /// reads DashSlashes[0], so the list must not be empty when this is called.
    /// </summary>
    public void AnimMixSetting() 
    {
        Summon.Spine.StateData.SetMix("妖梦B/空中架势单刀", "妖梦B/左右挥砍", 0.05f);
        Summon.Spine.StateData.SetMix("妖梦B/后撤消失", "妖梦B/空中架势单刀", 0);
        Summon.Spine.StateData.SetMix("妖梦B/后撤消失", "妖梦B/空中架势双刀", 0);
        Summon.Spine.StateData.SetMix("妖梦B/后撤消失", "妖梦B/跳大神单刀", 0);
        Summon.Spine.StateData.SetMix("妖梦B/后撤消失", "妖梦B/跳大神双刀", 0);
        Summon.Spine.StateData.SetMix("妖梦B/后撤消失", "妖梦B/纳刀", 0);
        Summon.Spine.StateData.SetMix("妖梦B/后撤消失", "妖梦B/纳刀空中", 0);
        Summon.Spine.StateData.SetMix("妖梦B/后撤消失空中", "妖梦B/纳刀", 0);
        Summon.Spine.StateData.SetMix("妖梦B/后撤消失空中", "妖梦B/纳刀空中", 0);
        Summon.Spine.StateData.SetMix("妖梦B/后撤消失空中", "妖梦B/空中架势单刀", 0);
        Summon.Spine.StateData.SetMix("妖梦B/后撤消失空中", "妖梦B/空中架势双刀", 0);
        Summon.Spine.StateData.SetMix("妖梦B/后撤消失空中", "妖梦B/跳大神单刀", 0);
        Summon.Spine.StateData.SetMix("妖梦B/后撤消失空中", "妖梦B/跳大神双刀", 0);
        Summon.Spine.StateData.SetMix("妖梦B/架势", "妖梦B/大范围斩落地", 0.1f);
        Summon.Spine.StateData.SetMix(IdleFly1, FallHit, 0);
        Summon.Spine.StateData.SetMix(IdleFly2, FallHit, 0);
        Summon.Spine.StateData.SetMix(IdleGroud1, FallHit, 0);
        Summon.Spine.StateData.SetMix(IdleGroud2, FallHit, 0);
        Summon.Spine.StateData.SetMix(IdleGroud2, FallHit, 0);
        Summon.Spine.StateData.SetMix(StartAFly, DashSlashes[0].SlashAnimName, 0);
        Summon.Spine.StateData.SetMix(StartBFly, DashSlashes[0].SlashAnimName, 0);
        Summon.Spine.StateData.SetMix(StartAGroud, DashSlashes[0].SlashAnimName, 0);
        Summon.Spine.StateData.SetMix(StartBGroud, DashSlashes[0].SlashAnimName, 0);
    }

    /// <summary>
    /// 执行完注意恢复animmix
    /// </summary>
    public IEnumerator DashSlash(int index)
    {
        // Clears any earlier dash's timers, tween, effect and flags before the new config replaces
        // m_CurDashSlashData.
        DashClashClear();
        m_CurDashSlashData = DashSlashes[index];
        m_DashClashing = true;
        Vector3 playerPos = Vector3.zero;
        // A first point whose z ends in 1 (z % 10 == 1, e.g. 1 or 11) gets a warning line,
        // scheduled WarningTime before the start animations end: StartAnimTotalTime 1.2 and
        // WarningTime 0.5 fire it after 700 ms.
        if (m_CurDashSlashData.Points[0].z % 10 == 1)
        {
            DashClashTasks.Add(TimeManager.Timer.AddTimeTask(a => 
            {
                Summon.Trans.eulerAngles = new Vector3(0, Summon.Trans.eulerAngles.y, 0);
                float angle = 0;
                // With x and y both 0 the dash aims at the player; the heart position is stored in
                // the captured playerPos so the first dash step uses where the player was when the
                // warning appeared.
                if (m_CurDashSlashData.Points[0].x == 0 && m_CurDashSlashData.Points[0].y == 0)
                {
                    playerPos = Player.Heart.position;
                    if (m_CurDashSlashData.AngleRange == Vector2.zero)
                    {
                        // The angle from +x to the player is shifted into 0..360 and then 180 is
                        // subtracted: a player straight above gives 90, so the warning gets -90.
                        angle = (Vector2.SignedAngle(Vector2.right, playerPos - Summon.中心点.position) + 360) % 360 - 180;
                    }
                    else
                    {
                        angle = (Vector2.SignedAngle(Vector2.right, playerPos - Summon.中心点.position) + 360) % 360;
                        Vector2 range = new Vector2((m_CurDashSlashData.AngleRange.x + 360) % 360, (m_CurDashSlashData.AngleRange.y + 360) % 360);
                        // With a limit set, both ends are also shifted into 0..360, and an angle
                        // outside them is replaced by ToolFun.GetNearestAngle; e.g. range (200,
                        // 340) with the player at 90 falls outside, since 90 < 200.
                        if (angle > Mathf.Max(range.x, range.y) || angle < Mathf.Min(range.x, range.y))
                        {
                            angle = ToolFun.GetNearestAngle(angle, m_CurDashSlashData.AngleRange.x, m_CurDashSlashData.AngleRange.y);
                        }
                        angle -= 180;
                    }
                }
                else
                {
                    angle = Vector2.SignedAngle(Vector3.right, m_CurDashSlashData.Points[0] - Summon.中心点.position) - 180;
                }
                var go = GameObject.Instantiate(WarningPrefab);
                go.transform.position = Summon.中心点.position;
                go.transform.eulerAngles = new Vector3(go.transform.eulerAngles.x,go.transform.eulerAngles.y, angle);
                // The summon's y rotation becomes 180 when the remapped direction (angle + 180) is
                // below 90 or above 270, otherwise 0.
                Summon.Trans.eulerAngles = new Vector3(Summon.Trans.eulerAngles.x, ToolFun.RemapAngle(angle + 180) < 90 || ToolFun.RemapAngle(angle + 180) > 270 ? 180 : 0, Summon.Trans.eulerAngles.z);
                Summon.Spine.Trans.localEulerAngles = Vector3.zero;
            }, (m_CurDashSlashData.StartAnimTotalTime - WarningTime) * 1000, TimeUnit.Millisecond, 1));
        }
        else
        {
            Summon.Spine.Trans.localEulerAngles = Vector3.zero;
        }

        // A nonzero FallDelay1 resets OpenGravity to 0 and sets it to 1 after FallDelay1 seconds,
        // replacing any pending gravity task; that task is outside DashClashTasks, so
        // DashClashClear leaves it.
        if(m_CurDashSlashData.FallDelay1 != 0)
        {
            TimeManager.Timer.DeleteTimeTask(GravityBulletDelayTask);
            OpenGravity = 0;
            GravityBulletDelayTask = TimeManager.Timer.AddTimeTask(a => { OpenGravity = 1; }
            , m_CurDashSlashData.FallDelay1 * 1000, TimeUnit.Millisecond, 1);
        }

        // StartAnimA plays once for its own track-0 duration, then StartAnimB loops for the rest
        // of StartAnimTotalTime: total 1.2 s with a 0.4 s first animation leaves 0.8 s.
        if (m_CurDashSlashData.StartAnimTotalTime != 0)
        {
            if(DashClashXuLi != null)
            {
                DashClashXuLi.SetActive(false);
                DashClashXuLi.SetActive(true);
            }
            Summon.Spine.SetAnimForce(StartAnimA);
            float delay = Summon.Spine.Anim.AnimationState.GetCurrent(0).Animation.Duration;
            yield return new WaitForSeconds(delay);
            Summon.Spine.SetAnimForce(StartAnimB, true);
            yield return new WaitForSeconds(m_CurDashSlashData.StartAnimTotalTime - delay);
        }
        int index1 = 0;
        bool first = true;
        // Each point is one dash step; StayTime is indexed in step with Points, so it needs at
        // least as many entries.
        foreach (var point in m_CurDashSlashData.Points)
        {
            // Ghost stays on for the whole step and goes off after the tween wait; TargetPlayer
            // starts false and is set again below where the step qualifies.
            TargetPlayer = false;
            Summon.Ghost = true;
            // Only the first step may keep a position captured by the warning timer; later steps
            // start from zero and are filled below.
            playerPos = first ? playerPos : Vector3.zero;
            // Later points whose z ends in 1 run their warning inline: loop StartBFly, aim, spawn
            // the warning line, face the direction, then wait WarningTime before dashing.
            if (point.z % 10 == 1 && !first)
            {
                Summon.Spine.StateData.SetMix(m_CurDashSlashData.SlashAnimName, StartBFly, 0);
                Summon.Spine.SetAnimForce(StartBFly, true);
                Summon.Trans.eulerAngles = new Vector3(0, Summon.Trans.eulerAngles.y, 0);
                float angle = 0;
                if (point.x == 0 && point.y == 0)
                {
                    playerPos = Player.Heart.position;
                    if (m_CurDashSlashData.AngleRange == Vector2.zero)
                    {
                        angle = Vector2.SignedAngle(Vector3.right, playerPos - Summon.中心点.position) - 180;
                    }
                    else
                    {
                        angle = (Vector2.SignedAngle(Vector2.right, playerPos - Summon.中心点.position) + 360) % 360;
                        Vector2 range = new Vector2((m_CurDashSlashData.AngleRange.x + 360) % 360, (m_CurDashSlashData.AngleRange.y + 360) % 360);
                        if (angle > Mathf.Max(range.x, range.y) || angle < Mathf.Min(range.x, range.y))
                        {
                            angle = ToolFun.GetNearestAngle(angle, m_CurDashSlashData.AngleRange.x, m_CurDashSlashData.AngleRange.y);
                        }
                        angle -= 180;
                    }
                }
                else
                {
                    angle = Vector2.SignedAngle(Vector3.right, point - Summon.中心点.position) - 180;
                }
                var go = GameObject.Instantiate(WarningPrefab);
                go.transform.position = Summon.中心点.position;
                go.transform.eulerAngles = new Vector3(go.transform.eulerAngles.x, go.transform.eulerAngles.y, angle);
                Summon.Spine.Trans.localEulerAngles = Vector3.zero;
                Summon.Trans.eulerAngles = new Vector3(Summon.Trans.eulerAngles.x, ToolFun.RemapAngle(angle + 180) < 90 || ToolFun.RemapAngle(angle + 180) > 270 ? 180 : 0, Summon.Trans.eulerAngles.z);
                yield return new WaitForSeconds(WarningTime);
            }
            else if(!(point.x == 0 && point.y == 0 && point.z % 10 == 1 && first))
            {
                playerPos = Player.Instance.transform.position;
            }
            Summon.Spine.SetAnimForce(m_CurDashSlashData.SlashAnimName, true);
            m_CurDashSlashData.Effect?.SetActive(false);
            m_CurDashSlashData.Effect?.SetActive(true);
            AudioMgr.PlaySound(m_CurDashSlashData.SlashClip);
            Vector2 point1 = Vector3.zero;
            // A player-aimed dash overshoots by DashDistance and is at least MinDistance long:
            // distance 4, DashDistance 2 and MinDistance 8 give an end point 8 units from the
            // centre along the aim.
            if (point.x == 0 && point.y == 0)
            {
                TargetPlayer = true;
                if (m_CurDashSlashData.AngleRange == Vector2.zero)
                {
                    Vector2 dir = (playerPos - Summon.中心点.position).normalized;
                    point1 = (Vector2)Summon.中心点.position + Mathf.Clamp(Vector2.Distance(Summon.中心点.position, playerPos) + m_CurDashSlashData.DashDistance, MinDistance, 9999) * dir;
                }
                else
                {
                    Vector2 dir = (playerPos - Summon.中心点.position).normalized;
                    float angle = (Vector2.SignedAngle(Vector2.right, dir) + 360) % 360;
                    Vector2 range = new Vector2((m_CurDashSlashData.AngleRange.x + 360) % 360, (m_CurDashSlashData.AngleRange.y + 360) % 360);
                    if (angle > Mathf.Max(range.x, range.y) || angle < Mathf.Min(range.x, range.y))
                    {
                        angle = ToolFun.GetNearestAngle(angle, m_CurDashSlashData.AngleRange.x, m_CurDashSlashData.AngleRange.y);
                    }
                    // After the angle limit, the direction is rebuilt from the degree value as
                    // (cos, sin), while the length still comes from the true distance to the
                    // player.
                    dir = new Vector3(Mathf.Cos(angle * Mathf.PI / 180), Mathf.Sin(angle * Mathf.PI / 180));
                    point1 = (Vector2)Summon.中心点.position + Mathf.Clamp(Vector2.Distance(Summon.中心点.position, playerPos) + m_CurDashSlashData.DashDistance,MinDistance,9999) * dir;
                }
            }
            else
            {
                point1 = point;
            }
            // A point z of 10 or more lets the step end in a ground impact even when it is a fixed
            // position.
            if(point.z >= 10)
            {
                TargetPlayer = true;
            }
            float time = 0;
            // Speed takes priority over Time: an 8-unit dash at speed 16 lasts 0.5 s; with Speed 0
            // the configured Time is used unchanged.
            if (m_CurDashSlashData.Speed != 0)
            {
                time = Vector2.Distance(point1, Summon.中心点.position) / m_CurDashSlashData.Speed;
            }
            else
            {
                time = m_CurDashSlashData.Time;
            }
            // A nonzero DistanceInterval turns the spacing into a time step: DistanceInterval 1 at
            // speed 16 gives 0.0625 s, so a 0.5 s dash schedules 8 bullets.
            if (m_CurDashSlashData.Bullet != EnumBullet.None && m_CurDashSlashData.Bullet != EnumBullet.A999)
            {
                float interval = m_CurDashSlashData.TimeInterval;
                if (m_CurDashSlashData.DistanceInterval != 0)
                {
                    interval = m_CurDashSlashData.DistanceInterval / (m_CurDashSlashData.Speed != 0 ? m_CurDashSlashData.Speed : (Vector2.Distance(point1, Summon.中心点.position) / time));
                }
                // Spawn positions are laid out from the dash start along its direction,
                // DistanceInterval apart, with ten more entries than timed spawns.
                var Points = new List<Vector2>();
                Vector2 start = Summon.中心点.position;
                Vector2 dir = (point1 - (Vector2)Summon.中心点.position).normalized;
                for (int i = 0; (i < time / interval + 10); i++)
                {
                    Points.Add(start + (i * dir * m_CurDashSlashData.DistanceInterval));
                }
                // Every spawn closure shares this counter, so the timers take positions in the
                // order they fire rather than by their own i.
                int bulletIndex = 0;
                for (int i = 0; i < time / interval; i++)
                {
                    // Spawn timers are stored in DashClashTasks so DashClashClear can cancel
                    // pending bullets if the dash is interrupted.
                    DashClashTasks.Add(TimeManager.Timer.AddTimeTask((a) =>
                    {
                        var go1 = AssetUtil.SpawnBulletSync(m_CurDashSlashData.Bullet).transform;
                        go1.position = Points[bulletIndex++];
                    }, (interval * i) * 1000, TimeUnit.Millisecond, 1));
                }
            }
            // The sprite faces right (y 180) when the end point lies right of this object,
            // otherwise left; the z tilt is measured from the facing side so the body leans along
            // the dash.
            var rotation = point1.x > transform.position.x ? 180 : 0;
            float eulerAngle = 0;
            if (rotation == 0)
            {
                eulerAngle = Vector2.SignedAngle(Vector3.left, (point1 - (Vector2)Summon.中心点.position).normalized);
            }
            else
            {
                eulerAngle = -Vector2.SignedAngle(Vector3.right, (point1 - (Vector2)Summon.中心点.position).normalized);
            }
            // The burst effect appears only on the first step, BaoQiDistance from the centre in
            // the tilt's direction, and turns to the same tilt.
            if (first)
            {
                Vector3 angle = new Vector3(Mathf.Cos(eulerAngle * Mathf.PI / 180f), Mathf.Sin(eulerAngle * Mathf.PI / 180));
                var go1 = ToolFun.ShowEffect(BaoQi, Summon.中心点.position + angle * BaoQiDistance);
                first = false;
                go1.transform.eulerAngles = new Vector3(go1.transform.eulerAngles.x, go1.transform.eulerAngles.y, eulerAngle);
            }
            Summon.Trans.eulerAngles = new Vector3(0, rotation, eulerAngle);
            // The move tween runs on fixed updates with the configured ease and is kept so
            // DashClashClear can kill it if Update ends the dash early.
            m_CurDashClashTween = Summon.Trans.DOMove(point1, time).SetUpdate(UpdateType.Fixed).SetEase(m_CurDashSlashData.Ease);
            print(6666666666666666);
            yield return new WaitForSeconds(time);
            if (!string.IsNullOrEmpty(m_CurDashSlashData.SlashFinishAnimName))
            {
                Summon.Spine.SetAnimForce(m_CurDashSlashData.SlashFinishAnimName, true);
            }
            Summon.Ghost = false;
            // A nonzero stay levels the body and loops StartBFly during the pause; a zero stay
            // moves straight to the next point.
            if (m_CurDashSlashData.StayTime[index1] != 0)
            {
                Summon.Trans.eulerAngles = new Vector3(0, Summon.Trans.eulerAngles.y, 0);
                Summon.Spine.StateData.SetMix(m_CurDashSlashData.SlashAnimName, StartBFly, 0);
                Summon.Spine.SetAnimForce(StartBFly, true);
            }
            m_CurDashSlashData.Effect?.SetActive(false);
            yield return new WaitForSeconds(m_CurDashSlashData.StayTime[index1++]);
        }
        // Normal end after the last point: level the body, leave dash mode, hide the effect and
        // return to the idle animation.
        Summon.Trans.eulerAngles = new Vector3(0, Summon.Trans.eulerAngles.y, 0);
        m_DashClashing = false;
        m_CurDashSlashData.Effect?.SetActive(false);
        Summon.Spine.SetAnimForce(Breath, true);
    }

    [Serializable]
    public struct DashSlashCfg
    {
        /// <summary>
        /// Optional total time for the two start animations; 0 skips the start phase.
        /// </summary>
        [FieldName("选填，起手动画用时")]
        public float StartAnimTotalTime;
        [FieldName("冲刺过程中的动画名")]
        public string SlashAnimName;
        [FieldName("冲刺结束的动画名，可为空")]
        public string SlashFinishAnimName;
        [FieldName("冲刺过程要显示的特效")]
        public GameObject Effect;
        [EnumName("冲刺音效")]
        public EnumAudioClip SlashClip;
        /// <summary>
        /// A point's z is read as flags: z % 10 == 1 adds a warning before that step and z &gt;= 10
        /// lets it end in a ground impact.
        /// </summary>
        [Header("点位数据，XY都为0视作是朝主角冲刺")]
        public List<Vector3> Points;
        /// <summary>
        /// Left as (0, 0) for no limit; otherwise player-aimed angles outside this range are moved
        /// to the nearer end.
        /// </summary>
        [FieldName("冲刺斩角度范围限制")]
        public Vector2 AngleRange;
        [FieldName("朝主角冲刺时的额外冲刺距离")]
        public float DashDistance;
        public Ease Ease;
        [FieldName("冲刺速度，优先使用速度")]
        public float Speed;
        [FieldName("冲刺用时")]
        public float Time;
        /// <summary>
        /// One wait per point, in seconds, read in the same order as Points.
        /// </summary>
        [FieldName("每次结束停留时长，停留时会规整Boss角度")]
        public List<float> StayTime;
        /// <summary>
        /// None and A999 both mean no bullets are spawned.
        /// </summary>
        [EnumName("子弹类型，可为空")]
        public EnumBullet Bullet;
        [FieldName("创建子弹的距离间隔，优先使用")]
        public float DistanceInterval;
        [FieldName("创建子弹的时间间隔")]
        public float TimeInterval;
        /// <summary>
        /// Seconds until OpenGravity is set to 1 when the dash starts; 0 skips it.
        /// </summary>
        [FieldName("普通重力延时")]
        public float FallDelay1;
        /// <summary>
        /// Seconds until OpenGravity is set to 1 after a ground impact; 0 skips it.
        /// </summary>
        [FieldName("砸地重力延时")]
        public float FallDelay2;
        [FieldName("撞地发射器预制体")]
        public GameObject EmitterPrefab;
        [FieldName("发射器偏移，发射器的Y值直接使用偏移的Y值")]
        public Vector3 EmitterOffset;
    }
    /// <summary>
    /// Timer ids for pending warnings and bullet spawns of the current dash, deleted and emptied by
    /// DashClashClear.
    /// </summary>
    private List<int> DashClashTasks = new List<int>();
    /// <summary>
    /// True from the start of DashSlash until it ends or is cleared; Update only handles a dash
    /// impact while it is set.
    /// </summary>
    public bool m_DashClashing = false;

    private DashSlashCfg m_CurDashSlashData;
    private Tween m_CurDashClashTween;
    /// <summary>
    /// Id of the pending task that sets OpenGravity to 1, deleted before each reschedule so only
    /// one is pending.
    /// </summary>
    private int GravityBulletDelayTask;
    [HideInInspector]
    public int OpenGravity;
    private void Update()
    {
        // Position is clamped every frame, so tweens and physics can never leave the play area; z
        // is forced to 0.
        Summon.Trans.position = new Vector3(Mathf.Clamp(Summon.Trans.position.x, Range.z, Range.w), Mathf.Clamp(Summon.Trans.position.y, Range.y, Range.x), 0);
        // A grounded summon during a player-targeting dash step cuts the dash short with an impact
        // instead of waiting for the tween to finish.
        if (m_DashClashing && Summon.IsGround && TargetPlayer)
        {
            TargetPlayer = false;
            Summon.Spine.StateData.SetMix(m_CurDashSlashData.SlashAnimName, FallHit, 0);
            if (m_CurDashSlashData.FallDelay2 != 0)
            {
                TimeManager.Timer.DeleteTimeTask(GravityBulletDelayTask);
                GravityBulletDelayTask = TimeManager.Timer.AddTimeTask(a => { OpenGravity = 1; }
                , m_CurDashSlashData.FallDelay2 * 1000, TimeUnit.Millisecond, 1);
            }
            // Stopping coroutines ends DashSlash before its own cleanup, so DashClashClear
            // performs that cleanup here instead.
            StopAllCoroutines();
            DashClashClear();
            // Dust sits at the centre's x and the fixed EffectY; the emitter uses the centre's x
            // plus the offset x, but the offset y is an absolute height.
            ToolFun.ShowEffect(DustEffect, new Vector3(Summon.中心点.transform.position.x, EffectY, 0));
            if (m_CurDashSlashData.EmitterPrefab != null)
            {
                var go = GameObject.Instantiate(m_CurDashSlashData.EmitterPrefab);
                go.transform.position = new Vector3(Summon.中心点.transform.position.x + m_CurDashSlashData.EmitterOffset.x, m_CurDashSlashData.EmitterOffset.y, 0);
            }
            m_CurDashSlashData.Effect?.SetActive(false);
            // The impact animation's duration sets the timings: a 0.6 s animation gives 600 ms,
            // GuiDiStayTime is added to that millisecond value as is, and Delay is added in
            // seconds times 1000.
            Summon.Spine.SetAnimForce(FallHit);
            TrackEntry entry = Summon.Spine.Anim.AnimationState.GetCurrent(0);
            float delay = entry.Animation.Duration * 1000f;
            delay += GuiDiStayTime;
            // Velocity is zeroed and CanContinue stays false until the longer timer fires, while
            // idle returns after the shorter one; that timer is kept in BossSkillBase.TimeTasks.
            Summon.Rigidbody2.velocity = Vector2.zero;
            Summon.CanContinue = false;
            TimeManager.Timer.AddTimeTask(a =>
            {
                Summon.CanContinue = true;
            }, delay + Delay * 1000, TimeUnit.Millisecond, 1);
            Summon.Trans.eulerAngles = new Vector3(0, Summon.Trans.eulerAngles.y, 0);
            // Snaps the summon to the ground height Y so the impact pose is level with the floor.
            Summon.Trans.position = new Vector3(Summon.Trans.position.x, Y, 0);
            BossSkillBase.TimeTasks.Add(TimeManager.Timer.AddTimeTask(a =>
            {
                Summon.Spine.SetAnimForce(Breath);
            }, delay, TimeUnit.Millisecond, 1));
        }
        else if (Summon.IsGround)
        {
            Summon.Rigidbody2.velocity = Vector2.zero;
        }
    }

    /// <summary>
    /// Stops this component's coroutines and clears dash state before the base close runs.
    /// </summary>
    public override void Close(bool closeAllCoroutine = false)
    {
        StopAllCoroutines();
        DashClashClear();
        base.Close();
    }

    /// <summary>
    /// Resets every piece of dash state: start effect, body tilt, both flags, Ghost, slash effect,
    /// pending timers and the move tween. DashSlash calls it at its start, and Update and Close
    /// call it to interrupt a dash.
    /// </summary>
    private void DashClashClear()
    {
        if(DashClashXuLi != null)
        {
            DashClashXuLi.SetActive(false);
        }
        Summon.Trans.eulerAngles = new Vector3(0, Summon.Trans.eulerAngles.y, 0);
        TargetPlayer = false;
        m_DashClashing = false;
        Summon.Ghost = false;
        m_CurDashSlashData.Effect?.SetActive(false);
        DashClashTasks.ForEach(a => TimeManager.Timer.DeleteTimeTask(a));
        DashClashTasks.Clear();
        m_CurDashClashTween.Kill();
    }
    /// <summary>
    /// Removes the three event handlers added in Start and destroys BanLingGo along with this
    /// component.
    /// </summary>
    void OnDestroy()
    {
        EventMgr.UnRegisterEvent("妖梦重力弹", YoumuGravityBulletEvent);
        EventMgr.UnRegisterEvent(EventName.ShowBanLing, ShowBanLingEvent);
        EventMgr.UnRegisterEvent(EventName.HideBanLing, HideBanLingEvent);
        this.DestroySafe(BanLingGo);
    }
}
