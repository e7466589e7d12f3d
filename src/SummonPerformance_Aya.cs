/*
 * Drives two scripted dash attacks for a boss summon. DashSlash runs a charge, optional warning
 * lines and a chain of tweened dashes toward set points or the player. Slash runs repeated
 * straight dashes between lists of start and end points, either teleporting to each start or
 * shuttling from where the boss stands. Both move Summon.transform through m_CurDashClashTween,
 * spawn bullets along the path through timer tasks kept in DashClashTasks, and are launched by
 * numbered wrapper coroutines that record themselves in m_Slash. DashClashClear stops the recorded
 * coroutine, cancels those tasks, kills the tween and resets colliders, effects, rotation and
 * flags; DashSlash calls it before starting, and Close and Update call it to abort. Update also
 * aborts a DashSlash that leaves the allowed area and clamps the boss into Range every frame.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SummonPerformance_Aya : SummonPerformanceBase
{
    [FieldName("闪现消失起点特效，以身上的为模板创建")] public GameObject FlashEffect1;
    [FieldName("闪现消失终点特效，以身上的为模板创建")] public GameObject FlashEffect2;
    /// <summary>
    /// Bounds for the boss position as Update reads them: x is the top edge, y the bottom, z the
    /// left and w the right. Update clamps Summon.transform.position into this box every frame and
    /// aborts a running DashSlash that steps outside it.
    /// </summary>
    [Header("Boss活动范围")] public Vector4 Range;

    #region 冲刺斩
    [EnumName("冲刺音效")] public EnumAudioClip SlashClip;
    [EnumName("蓄力音效")] public EnumAudioClip XuliClip;
    [EnumName("蓄力完成音效")] public EnumAudioClip XuliFinishClip;
    [FieldName("冲刺斩预警时长")] public float WarningTime;
    [FieldName("预警线特效")] public GameObject WarningPrefab;
    [FieldName("冲刺斩动画蓄力特效")] public GameObject DashClashXuLi;
    [FieldName("起手动画名")] public string StartAnim;
    [FieldName("冲刺曝气特效")] public GameObject BaoQi;
    [FieldName("曝气特效距中心点距离")] public float BaoQiDistance;
    [FieldName("冲刺斩最小距离")] public float MinDistance;
    [FieldName("冲刺斩蓄力动画")] public string SlashXuliAnim;
    [FieldName("冲刺斩碰撞器")] public Collider2D SlashColllider;
    [FieldName("冲刺斩碰撞器1")] public Collider2D SlashColllider1;
    [Header("冲刺斩配置")] public List<DashSlashCfg> DashSlashes;
    /// <summary>
    /// Reset to false at the start of every dash segment and on abort. DashSlash sets it true for a
    /// player-aimed segment whose z is 0 or more, and for any segment whose point z is 10 or more.
    /// </summary>
    [HideInInspector] public bool TargetPlayer = false;
    /// <summary>
    /// Mirrored into Summon.Performancing every Update and reported as 0 or 1 by the 冲刺斩结束 event.
    /// </summary>
    [HideInInspector] public bool m_DashClashing = false;//正在冲
    /// <summary>
    /// Set to 0 when a dash with a non-zero FallDelay1 starts, and set to 1 by a timer after
    /// FallDelay1 or, after a boundary abort, after FallDelay2. Other code reads and writes it
    /// through the 妖梦重力弹 event.
    /// </summary>
    [HideInInspector] public int OpenGravity = 0;
    /// <summary>
    /// Copy of the DashSlashes entry in use. It is kept after the dash ends, so Update and
    /// DashClashClear can still read its FallDelay2 and Effect.
    /// </summary>
    private DashSlashCfg m_CurDashSlashData;
    /// <summary>
    /// Movement tween shared by DashSlash and Slash. DashClashClear kills it, and Slash kills it
    /// before each segment, so only one move drives the boss at a time.
    /// </summary>
    private Tween m_CurDashClashTween;
    /// <summary>
    /// Timer task ids for the charge-finish sound, the first warning line and bullet spawns of both
    /// dashes. DashClashClear deletes all of them and empties the list.
    /// </summary>
    private List<int> DashClashTasks = new List<int>();
    /// <summary>
    /// Kept apart from DashClashTasks, so DashClashClear does not cancel it. Update schedules the
    /// FallDelay2 task just before calling DashClashClear, and that task still fires. Each new
    /// schedule first deletes the previous id.
    /// </summary>
    private int GravityBulletDelayTask;
    private List<Emitter> m_Emitters;
    /// <summary>
    /// 冲刺斩配置
    /// </summary>
    [Serializable]
    public struct DashSlashCfg
    {
        [FieldName("隐藏Spine")] public bool HideSpine;
        [FieldName("选填，起手动画用时")] public float StartAnimTotalTime;
        [FieldName("起手动画名，不填用外部通用")] public string StartAnim;
        [FieldName("蓄力完成音效延时")] public float XuliClipDelay;
        [FieldName("冲刺过程中的动画名")] public string SlashAnimName;
        [FieldName("冲刺结束的动画名，可为空")] public string SlashFinishAnimName;
        [FieldName("冲刺过程要显示的特效")] public GameObject Effect;
        /// <summary>
        /// For each point, x and y set the target and z is a flag code. |z| % 10 == 1 shows a
        /// warning line before that segment, and z &gt;= 10 sets TargetPlayer. With x = y = 0, any
        /// z of 0 or more also sets it. For example, z = 11 warns and sets TargetPlayer, z = -1
        /// only warns, and z = 10 only sets TargetPlayer.
        /// </summary>
        [Header("点位数据，XY都为0视作是朝主角冲刺")] public List<Vector3> Points;
        [FieldName("冲刺瞬间发射器")] public GameObject EnterEmitter;
        [FieldName("仅第一段冲刺需要创建发射器")] public bool CreateEmitterOnlyFirst;
        /// <summary>
        /// Angles in degrees. Both ends are wrapped into [0, 360), and a player direction outside
        /// them is replaced by the result of ToolFun.GetNearestAngle. A value of (0, 0) turns the
        /// limit off.
        /// </summary>
        [FieldName("冲刺斩角度范围限制")] public Vector2 AngleRange;
        [FieldName("朝主角冲刺时的额外冲刺距离")] public float DashDistance;
        public Ease Ease;
        [FieldName("冲刺速度，优先使用速度")] public float Speed;
        [FieldName("冲刺用时")] public float Time;
        /// <summary>
        /// Read as StayTime[i] for the i-th point, so it needs at least as many entries as Points.
        /// A non-zero stay also levels the boss's x and z rotation before the wait.
        /// </summary>
        [FieldName("每次结束停留时长，停留时会规整Boss角度")] public List<float> StayTime;
        [EnumName("子弹类型，可为空")] public EnumBullet Bullet;
        [FieldName("创建预制体，高优先级")] public GameObject Prefab;
        /// <summary>
        /// Sets the spacing of spawn positions along the path. When non-zero, it also replaces
        /// TimeInterval with DistanceInterval divided by the dash speed.
        /// </summary>
        [FieldName("创建子弹的距离间隔，优先使用")] public float DistanceInterval;
        [FieldName("创建子弹的时间间隔")] public float TimeInterval;
        /// <summary>
        /// FallDelay1 applies when the dash starts, and FallDelay2 only when Update aborts the dash
        /// at a boundary. Each schedules OpenGravity = 1 after that many seconds, and a value of
        /// zero skips it.
        /// </summary>
        [FieldName("普通重力延时")] public float FallDelay1;
        [FieldName("砸地重力延时")] public float FallDelay2;
        [FieldName("子弹朝向角度")] public float BulletAngle;
        [FieldName("子弹朝向主角")] public bool AimPlayer;
        [FieldName("撞地发射器预制体")] public GameObject EmitterPrefab;
        [FieldName("发射器偏移，发射器的Y值直接使用偏移的Y值")] public Vector3 EmitterOffset;
    }
    /// <summary>
    /// Binds the four named events to this instance's handlers. OnDestroy passes delegates over the
    /// same methods and target, which compare equal in C# to the ones registered here.
    /// </summary>
    void Start()
    {
        EventMgr.RegisterEvent("妖梦重力弹", new Func<object[], object>(YoumuGravityBulletEvent));
        EventMgr.RegisterEvent("冲刺斩结束", new Func<object[], object>(SlashFinish));
        EventMgr.RegisterEvent("显示Boss法阵", new Func<object[], object>(Show));
        EventMgr.RegisterEvent("隐藏Boss法阵", new Func<object[], object>(Hide));
    }
    bool m_Show = true;
    private Tween m_FZTween;
    /// <summary>
    /// m_Show ignores repeated calls. Killing m_FZTween before starting a new tween keeps a
    /// half-run show and a hide from fighting over the magic circle's scale. Show grows the circle
    /// to scale 2 and Hide shrinks it to zero, each over 0.25 seconds.
    /// </summary>
    object Show(object[] arg)
    {
        if (m_Show) return null;
        m_FZTween.Kill();
        m_Show = true;
        m_FZTween = Summon.FaZhen.transform.DOScale(Vector3.one * 2, 0.25f);
        return null;
    }
    object Hide(object[] arg)
    {
        if (!m_Show) return null;
        m_Show = false;
        m_FZTween.Kill();
        m_FZTween = Summon.FaZhen.transform.DOScale(Vector3.zero, 0.25f);
        return null;
    }
    public void OnDestroy()
    {
        EventMgr.UnRegisterEvent("妖梦重力弹", new Func<object[], object>(YoumuGravityBulletEvent));
        EventMgr.UnRegisterEvent("冲刺斩结束", new Func<object[], object>(SlashFinish));
        EventMgr.UnRegisterEvent("显示Boss法阵", new Func<object[], object>(Show));
        EventMgr.UnRegisterEvent("隐藏Boss法阵", new Func<object[], object>(Hide));
    }

    public void AnimMixSetting()
    {
    }
    /// <summary>
    /// Shows the Spine mesh again and clears all dash state before the base class closes.
    /// base.Close always receives false here, whatever closeAllCoroutine was passed.
    /// </summary>
    public override void Close(bool closeAllCoroutine = false)
    {
        Summon.Spine.Anim.GetComponent<MeshRenderer>().enabled = true;
        DashClashClear(false);
        base.Close(false);
    }
    /// <summary>
    /// The last coroutine started by a DashSlashN or SlashN wrapper. DashClashClear stops it, which
    /// is how a new DashSlash or Close cancels a dash that is still running.
    /// </summary>
    Coroutine m_Slash;
    /// <summary>
    /// DashSlash1 to DashSlash20 each run DashSlash on the entry one below their number (DashSlash7
    /// uses DashSlashes[6]), record it in m_Slash and wait for it. The index must exist in
    /// DashSlashes.
    /// </summary>
    public IEnumerator DashSlash1()
    {
        m_Slash = StartCoroutine(DashSlash(0));
        yield return m_Slash;
    }
    public IEnumerator DashSlash2()
    {
        m_Slash = StartCoroutine(DashSlash(1));
        yield return m_Slash;
    }
    public IEnumerator DashSlash3()
    {
        m_Slash = StartCoroutine(DashSlash(2));
        yield return m_Slash;
    }
    public IEnumerator DashSlash4()
    {
        m_Slash = StartCoroutine(DashSlash(3));
        yield return m_Slash;
    }
    public IEnumerator DashSlash5()
    {
        m_Slash = StartCoroutine(DashSlash(4));
        yield return m_Slash;
    }
    public IEnumerator DashSlash6()
    {
        m_Slash = StartCoroutine(DashSlash(5));
        yield return m_Slash;
    }
    public IEnumerator DashSlash7()
    {
        m_Slash = StartCoroutine(DashSlash(6));
        yield return m_Slash;
    }
    public IEnumerator DashSlash8()
    {
        m_Slash = StartCoroutine(DashSlash(7));
        yield return m_Slash;
    }
    public IEnumerator DashSlash9()
    {
        m_Slash = StartCoroutine(DashSlash(8));
        yield return m_Slash;
    }
    public IEnumerator DashSlash10()
    {
        m_Slash = StartCoroutine(DashSlash(9));
        yield return m_Slash;
    }
    public IEnumerator DashSlash11()
    {
        m_Slash = StartCoroutine(DashSlash(10));
        yield return m_Slash;
    }
    public IEnumerator DashSlash12()
    {
        m_Slash = StartCoroutine(DashSlash(11));
        yield return m_Slash;
    }
    public IEnumerator DashSlash13()
    {
        m_Slash = StartCoroutine(DashSlash(12));
        yield return m_Slash;
    }
    public IEnumerator DashSlash14()
    {
        m_Slash = StartCoroutine(DashSlash(13));
        yield return m_Slash;
    }
    public IEnumerator DashSlash15()
    {
        m_Slash = StartCoroutine(DashSlash(14));
        yield return m_Slash;
    }
    public IEnumerator DashSlash16()
    {
        m_Slash = StartCoroutine(DashSlash(15));
        yield return m_Slash;
    }
    public IEnumerator DashSlash17()
    {
        m_Slash = StartCoroutine(DashSlash(16));
        yield return m_Slash;
    }
    public IEnumerator DashSlash18()
    {
        m_Slash = StartCoroutine(DashSlash(17));
        yield return m_Slash;
    }
    public IEnumerator DashSlash19()
    {
        m_Slash = StartCoroutine(DashSlash(18));
        yield return m_Slash;
    }
    public IEnumerator DashSlash20()
    {
        m_Slash = StartCoroutine(DashSlash(19));
        yield return m_Slash;
    }
    /// <summary>
    /// Hands ToolFun.EventTemplate 0 while a DashSlash is running and 1 otherwise. The setter
    /// writes only the local s, so this event does not change m_DashClashing.
    /// </summary>
    object SlashFinish(object[] arg)
    {
        int s = m_DashClashing ? 0 : 1;
        return ToolFun.EventTemplate<int>(s, arg, (_s) => s = _s);
    }
    /// <summary>
    /// Hands OpenGravity to ToolFun.EventTemplate together with a setter that writes back to the
    /// field, so other code can both read and change it.
    /// </summary>
    object YoumuGravityBulletEvent(object[] arg)
    {
        return ToolFun.EventTemplate<int>(OpenGravity, arg, (s) => OpenGravity = s);
    }
    /// <summary>
    /// Runs one configured dash combo in stages. It clears any earlier dash, plays the charge
    /// sound, schedules the first warning line, may delay gravity and waits out the charge. It then
    /// dashes through Points one segment at a time with tweens, bullets, colliders and effects, and
    /// finally restores the idle pose. Update may stop it early at a boundary.
    /// </summary>
    public IEnumerator DashSlash(int index)
    {
        // StartCoroutine runs this body up to its first yield before returning, so m_Slash still
        // holds the previous dash here. DashClashClear stops that dash and cancels its timers and
        // tween.
        DashClashClear();
        m_CurDashSlashData = DashSlashes[index];
        m_DashClashing = true;
        Vector3 playerPos = Vector3.zero;
        // The charge sound plays now. The finish sound is a timer task at XuliClipDelay seconds,
        // kept in DashClashTasks so a cancelled dash does not play it.
        AudioMgr.PlaySound(XuliClip, AudioMgr.AudioType.Sound);
        DashClashTasks.Add(TimeManager.Timer.AddTimeTask((a) =>
        {
            AudioMgr.PlaySound(XuliFinishClip, AudioMgr.AudioType.Sound);
        }, DashSlashes[index].XuliClipDelay * 1000, TimeUnit.Millisecond));
        // The first warning is a timer rather than a wait because the charge is still playing. It
        // fires at StartAnimTotalTime - WarningTime seconds, so 1.2 - 0.5 gives 0.7 s, about
        // WarningTime before the first dash.
        if (Mathf.Abs(m_CurDashSlashData.Points[0].z) % 10 == 1)
        {
            DashClashTasks.Add(TimeManager.Timer.AddTimeTask((a) =>
            {
                Summon.transform.eulerAngles = new Vector3(0, Summon.transform.eulerAngles.y, 0);
                float a1 = 0;
                if (m_CurDashSlashData.Points[0].x == 0 && m_CurDashSlashData.Points[0].y == 0)
                {
                    // The player position is captured here and not read again. The loop keeps it
                    // for the first segment, so the first dash goes where the warning line
                    // pointed.
                    playerPos = Player.Heart.position;
                    if (m_CurDashSlashData.AngleRange == Vector2.zero)
                    {
                        // SignedAngle gives -180..180. Adding 360 and taking % 360 maps it to [0,
                        // 360), and subtracting 180 gives the line's z angle in [-180, 180). For
                        // example, a player straight to the right (0°) gives -180.
                        a1 = (Vector2.SignedAngle(Vector2.right, playerPos - Summon.中心点.position) + 360) % 360 - 180;
                    }
                    else
                    {
                        a1 = (Vector2.SignedAngle(Vector2.right, playerPos - Summon.中心点.position) + 360) % 360;
                        var b1 = new Vector2((m_CurDashSlashData.AngleRange.x + 360) % 360, (m_CurDashSlashData.AngleRange.y + 360) % 360);
                        // Both ends are in [0, 360) here, and the test compares against the
                        // smaller and larger end. Only an angle outside that span is replaced by
                        // the result of ToolFun.GetNearestAngle before 180 is subtracted.
                        if (a1 > Mathf.Max(b1.x, b1.y) || a1 < Mathf.Min(b1.x, b1.y))
                        {
                            a1 = ToolFun.GetNearestAngle(a1, m_CurDashSlashData.AngleRange.x, m_CurDashSlashData.AngleRange.y);
                        }
                        a1 -= 180;
                    }
                }
                else
                {
                    a1 = (Vector2.SignedAngle(Vector2.right, m_CurDashSlashData.Points[0] - Summon.中心点.position) + 360) % 360 - 180;
                }
                var p1 = GameObject.Instantiate(WarningPrefab);
                p1.transform.position = Summon.中心点.position;
                p1.transform.eulerAngles = new Vector3(p1.transform.eulerAngles.x, p1.transform.eulerAngles.y, a1);
                // a1 + 180 is the dash direction. When RemapAngle puts it below 90° or above 270°,
                // which is the rightward half, the boss's y rotation becomes 180; otherwise it
                // becomes 0.
                Summon.transform.eulerAngles = new Vector3(Summon.transform.eulerAngles.x, ToolFun.RemapAngle(a1 + 180) < 90 || ToolFun.RemapAngle(a1 + 180) > 270 ? 180 : 0, Summon.transform.eulerAngles.z);
                Summon.Spine.Trans.localEulerAngles = Vector3.zero;
            }, (m_CurDashSlashData.StartAnimTotalTime - WarningTime) * 1000, TimeUnit.Millisecond));
        }
        else
        {
            // Without a first warning, the Spine's local rotation is still reset, so a tilt from
            // an earlier pose does not carry into the charge.
            Summon.Spine.Trans.localEulerAngles = Vector3.zero;
        }

        #region 冲刺斩延时重力停顿
        // A zero FallDelay1 leaves OpenGravity and any pending gravity task alone. A non-zero
        // value cancels the pending task, holds OpenGravity at 0 and sets it to 1 after FallDelay1
        // seconds.
        if (m_CurDashSlashData.FallDelay1 != 0)
        {
            TimeManager.Timer.DeleteTimeTask(GravityBulletDelayTask);
            OpenGravity = 0;
            GravityBulletDelayTask = TimeManager.Timer.AddTimeTask((a) =>
            {
                OpenGravity = 1;
            }, m_CurDashSlashData.FallDelay1 * 1000, TimeUnit.Millisecond);
        }
        #endregion

        #region 起始蓄力
        // A StartAnimTotalTime of 0 skips the charge effect, the charge animation and the wait
        // entirely.
        if (m_CurDashSlashData.StartAnimTotalTime != 0)
        {
            if (DashClashXuLi != null)
            {
                // Turning the effect off and on again restarts it even when it is already active.
                DashClashXuLi.SetActive(false);
                DashClashXuLi.SetActive(true);
            }
            float delay = 0;
            if (!string.IsNullOrEmpty(SlashXuliAnim))
            {
                // GetDuration is read before SetAnimForce switches the animation. When delay does
                // not exceed StartAnimTotalTime, the two waits below add up to it; for example,
                // 0.4 then 0.6 for a total of 1.0.
                delay = Summon.Spine.GetDuration();
                Summon.Spine.SetAnimForce(string.IsNullOrEmpty(m_CurDashSlashData.StartAnim) ? SlashXuliAnim : m_CurDashSlashData.StartAnim, false);
            }
                
            yield return new WaitForSeconds(delay);
            yield return new WaitForSeconds(m_CurDashSlashData.StartAnimTotalTime - delay);
        }
        #endregion

        #region 冲刺
        int i = 0;
        var first = true;
        // Raises the event that the Hide handler registered in Start listens for, shrinking the
        // magic circle for the dashes.
        EventMgr.ExecuteEvent("隐藏Boss法阵");
        foreach (var point in m_CurDashSlashData.Points)
        {
            TargetPlayer = false;
            Summon.Ghost = true;
            // Only the first segment keeps the position captured by the warning timer. Later
            // segments start from zero and get a fresh position below.
            playerPos = first ? playerPos: Vector3.zero;
            // Later warning segments aim here, draw the line and face the boss, then wait
            // WarningTime before moving. The first segment's line was already drawn by the timer,
            // so it is excluded.
            if (Mathf.Abs(point.z) % 10 == 1 && !first)
            {
                Summon.transform.eulerAngles = new Vector3(0, Summon.transform.eulerAngles.y, 0);
                float a1 = 0;
                if (point.x == 0 && point.y == 0)
                {
                    playerPos = Player.Heart.position;
                    if (m_CurDashSlashData.AngleRange == Vector2.zero)
                    {
                        // This path skips the +360 % 360 step, so a1 lies in [-360, 0]. The z
                        // rotation points the same way either way.
                        a1 = Vector2.SignedAngle(Vector2.right, playerPos - Summon.中心点.position) - 180;
                    }
                    else
                    {
                        a1 = (Vector2.SignedAngle(Vector2.right, playerPos - Summon.中心点.position) + 360) % 360;
                        var b1 = new Vector2((m_CurDashSlashData.AngleRange.x + 360) % 360, (m_CurDashSlashData.AngleRange.y + 360) % 360);
                        if (a1 > Mathf.Max(b1.x, b1.y) || a1 < Mathf.Min(b1.x, b1.y))
                        {
                            a1 = ToolFun.GetNearestAngle(a1, m_CurDashSlashData.AngleRange.x, m_CurDashSlashData.AngleRange.y);
                        }
                        a1 -= 180;
                    }
                }
                else
                {
                    a1 = Vector2.SignedAngle(Vector2.right, point - Summon.中心点.position) - 180;
                }
                var p1 = GameObject.Instantiate(WarningPrefab);
                p1.transform.position = Summon.中心点.position;
                p1.transform.eulerAngles = new Vector3(p1.transform.eulerAngles.x, p1.transform.eulerAngles.y, a1);
                Summon.Spine.Trans.localEulerAngles = Vector3.zero;
                Summon.transform.eulerAngles = new Vector3(Summon.transform.eulerAngles.x, ToolFun.RemapAngle(a1 + 180) < 90 || ToolFun.RemapAngle(a1 + 180) > 270 ? 180 : 0, Summon.transform.eulerAngles.z);
                yield return new WaitForSeconds(WarningTime);
            }
            else if (point.x == 0 && point.y == 0 && Mathf.Abs(point.z) % 10 == 1 && first)
            {
            }
            else
            {
                // Covers every other case, including a first player-aimed segment without a
                // warning flag. It aims at Player.Instance's position at this moment, while the
                // warning paths use Player.Heart.
                playerPos = Player.Instance.transform.position;
            }
            // The looping dash animation and the restarted Effect run for this segment; Effect is
            // turned off after the move.
            Summon.Spine.SetAnimForce(m_CurDashSlashData.SlashAnimName, true);
            m_CurDashSlashData.Effect?.SetActive(false);
            m_CurDashSlashData.Effect?.SetActive(true);
            AudioMgr.PlaySound(SlashClip, AudioMgr.AudioType.Sound);
            Vector2 endPoint = Vector2.zero;
            // With x = y = 0 the dash aims at playerPos. Its length is the player's distance plus
            // DashDistance, clamped to at least MinDistance: player 3 away, DashDistance 2 and
            // MinDistance 6 give 5, raised to 6.
            if (point.x == 0 && point.y == 0)
            {
                if (point.z >= 0)
                {
                    TargetPlayer = true;
                }
                if (m_CurDashSlashData.AngleRange == Vector2.zero)
                {
                    var playerDir = (playerPos - Summon.中心点.position).normalized;
                    endPoint = (Vector2)Summon.中心点.position + Mathf.Clamp(Vector2.Distance(Summon.中心点.position, playerPos) + m_CurDashSlashData.DashDistance, MinDistance, 9999) * (Vector2)playerDir;
                }
                else
                {
                    var playerDir = (playerPos - Summon.中心点.position).normalized;
                    float angle = (Vector2.SignedAngle(Vector2.right, playerDir) + 360) % 360;

                    // With an angle limit, the direction is wrapped to [0, 360), replaced through
                    // ToolFun.GetNearestAngle when outside the range, and rebuilt as a unit vector
                    // from cos and sin. The length is computed as in the unlimited case.
                    var b1 = new Vector2((m_CurDashSlashData.AngleRange.x + 360) % 360, (m_CurDashSlashData.AngleRange.y + 360) % 360);
                    if (angle > Mathf.Max(b1.x, b1.y) || angle < Mathf.Min(b1.x, b1.y))
                    {
                        angle = ToolFun.GetNearestAngle(angle, m_CurDashSlashData.AngleRange.x, m_CurDashSlashData.AngleRange.y);
                    }
                    playerDir = new Vector2(Mathf.Cos(angle * Mathf.PI / 180), Mathf.Sin(angle * Mathf.PI / 180));
                    endPoint = (Vector2)Summon.中心点.position + Mathf.Clamp(Vector2.Distance(Summon.中心点.position, playerPos) + m_CurDashSlashData.DashDistance, MinDistance, 9999) * (Vector2)playerDir;
                }
            }
            else
            {
                endPoint = point;
            }
            // A z of 10 or more marks a fixed-point segment as player-targeting too.
            if (point.z >= 10)
            {
                TargetPlayer = true;
            }
            float slashTime = 0;
            // Speed takes priority over Time; for example, 8 units at Speed 16 takes 0.5 s.
            if (m_CurDashSlashData.Speed != 0)
            {
                slashTime = Vector2.Distance(endPoint, Summon.中心点.position) / m_CurDashSlashData.Speed;
            }
            else
            {
                slashTime = m_CurDashSlashData.Time;
            }
            //创建子弹
            if (m_CurDashSlashData.Prefab != null)
            {
                // Prefab takes priority over Bullet. The time step is TimeInterval, or
                // DistanceInterval divided by the speed, using distance / slashTime when Speed is
                // 0. For example, DistanceInterval 1 at Speed 16 gives 0.0625 s.
                var inter = m_CurDashSlashData.TimeInterval;
                if (m_CurDashSlashData.DistanceInterval != 0)
                {
                    inter = m_CurDashSlashData.DistanceInterval / (m_CurDashSlashData.Speed != 0 ? m_CurDashSlashData.Speed : Vector2.Distance(endPoint, Summon.中心点.position) / slashTime);
                }
                List<Vector2> point1 = new List<Vector2>();
                var startPos = (Vector2)Summon.中心点.position;
                var dir = endPoint - (Vector2)Summon.中心点.position;
                var unitDir = dir.normalized;
                // Positions run DistanceInterval apart from the dash start along the dash
                // direction. The list gets ten more entries than the number of spawns scheduled
                // below.
                for (int j = 0; j < slashTime / inter + 10; j++)
                {
                    point1.Add(startPos + j * unitDir * m_CurDashSlashData.DistanceInterval);
                }
                int index1 = 0;
                // One spawn is scheduled at each inter * j ms while the dash lasts. For example,
                // 0.5 s at 0.0625 s gives 8 spawns at 0, 0.0625 … 0.4375 s, placed 0 to 7 units
                // along the path. index1 is shared by all these closures, so each firing takes the
                // next position in list order.
                for (int j = 0; j < slashTime / inter; j++)
                {
                    DashClashTasks.Add(TimeManager.Timer.AddTimeTask((a) =>
                    {
                        var go1 = GameObject.Instantiate(m_CurDashSlashData.Prefab);
                        go1.transform.position = point1[index1++];
                        if (m_CurDashSlashData.AimPlayer)
                        {
                            // AimPlayer turns the spawn's z rotation toward the player's heart,
                            // minus 90. Otherwise, a non-zero BulletAngle sets a fixed rotation
                            // and zero keeps the spawned rotation.
                            go1.transform.eulerAngles = new Vector3(0, 0, Vector2.SignedAngle(Vector2.right, Player.Heart.transform.position - go1.transform.position) - 90);
                        }
                        else
                        {
                            if (m_CurDashSlashData.BulletAngle != 0)
                            {
                                go1.transform.eulerAngles = new Vector3(0, 0, m_CurDashSlashData.BulletAngle);
                            }
                        }
                    }, inter * j * 1000, TimeUnit.Millisecond));
                }
            }
            else if (m_CurDashSlashData.Bullet != EnumBullet.None && m_CurDashSlashData.Bullet != EnumBullet.A999)
            {
                // Same schedule and placement as the Prefab branch, but spawns the EnumBullet
                // value through AssetUtil.SpawnBulletSync. None and A999 spawn nothing.
                var inter = m_CurDashSlashData.TimeInterval;
                if (m_CurDashSlashData.DistanceInterval != 0)
                {
                    inter = m_CurDashSlashData.DistanceInterval / (m_CurDashSlashData.Speed != 0 ? m_CurDashSlashData.Speed : Vector2.Distance(endPoint, Summon.中心点.position) / slashTime);
                }
                List<Vector2> point1 = new List<Vector2>();
                var startPos = (Vector2)Summon.中心点.position;
                var dir = endPoint - (Vector2)Summon.中心点.position;
                var unitDir = dir.normalized;
                for (int j = 0; j < slashTime / inter + 10; j++)
                {
                    point1.Add(startPos + j * unitDir * m_CurDashSlashData.DistanceInterval);
                }
                int index1 = 0;
                for (int j = 0; j < slashTime / inter; j++)
                {
                    DashClashTasks.Add(TimeManager.Timer.AddTimeTask((a) =>
                    {
                        var go1 = AssetUtil.SpawnBulletSync(m_CurDashSlashData.Bullet);
                        go1.transform.position = point1[index1++];
                        if (m_CurDashSlashData.AimPlayer)
                        {
                            go1.transform.eulerAngles = new Vector3(0, 0, Vector2.SignedAngle(Vector2.right, Player.Heart.transform.position - go1.transform.position) - 90);
                        }
                        else
                        {
                            if (m_CurDashSlashData.BulletAngle != 0)
                            {
                                go1.transform.eulerAngles = new Vector3(0, 0, m_CurDashSlashData.BulletAngle);
                            }
                        }
                    }, inter * j * 1000, TimeUnit.Millisecond));
                }
            }
            // yRotation is 180 when the end lies right of this component's position. angle1 is
            // measured from the left axis when facing left, and is the negated angle from the
            // right axis when facing right.
            float yRotation = endPoint.x > transform.position.x ? 180 : 0, angle1 = 0;
            if (yRotation == 0)
            {
                angle1 = Vector2.SignedAngle(Vector2.left, endPoint - (Vector2)Summon.中心点.position);
            }
            else
            {
                angle1 = -Vector2.SignedAngle(Vector2.right, endPoint - (Vector2)Summon.中心点.position);
            }
            if (first)
            {
                // The burst effect appears only on the first segment. It is placed BaoQiDistance
                // from the center along angle1 and rotated to angle1.
                var dir = new Vector3(Mathf.Cos(angle1 * Mathf.PI / 180), Mathf.Sin(angle1 * Mathf.PI / 180)) * BaoQiDistance;
                var effect = ToolFun.ShowEffect(BaoQi, Summon.中心点.position + dir);
                effect.transform.eulerAngles = new Vector3(effect.transform.eulerAngles.x, effect.transform.eulerAngles.y, angle1);
            }
            // The slash colliders are on only while the move runs. They are turned off right after
            // the wait, and also by DashClashClear.
            SlashColllider.enabled = true;
            SlashColllider1.enabled = true;

            if (DashSlashes[index].EnterEmitter != null)
            {
                // The tilt angle1 is applied to the boss only when EnterEmitter is set. The
                // emitter spawns at the center on every segment, or only on the first when
                // CreateEmitterOnlyFirst is set.
                Summon.transform.eulerAngles = new Vector3(0, yRotation, angle1);
                if (!DashSlashes[index].CreateEmitterOnlyFirst || first)
                    GameObject.Instantiate(DashSlashes[index].EnterEmitter).transform.position = Summon.中心点.position;
            }
            first = false;
            // Sets the y facing again from the Summon's own x, keeping the x and z rotation in
            // place.
            Summon.transform.eulerAngles = new Vector3(Summon.transform.eulerAngles.x, endPoint.x > Summon.transform.position.x ? 180 : 0, Summon.transform.eulerAngles.z);
            if(m_CurDashSlashData.HideSpine)
                Summon.Spine.Anim.GetComponent<MeshRenderer>().enabled = false;
            // The tween runs in fixed update, and the coroutine waits the same slashTime, so the
            // next segment starts once the move should be done. A boundary abort kills the tween
            // and stops this coroutine.
            m_CurDashClashTween = Summon.transform.DOMove(endPoint, slashTime).SetEase(m_CurDashSlashData.Ease).SetUpdate(UpdateType.Fixed);
            yield return new WaitForSeconds(slashTime);
            SlashColllider.enabled = false;
            SlashColllider1.enabled = false;
            if (!string.IsNullOrEmpty(m_CurDashSlashData.SlashFinishAnimName))
            {
                Summon.Spine.SetAnimForce(m_CurDashSlashData.SlashFinishAnimName, true);
            }
            Summon.Ghost = false;
            if (m_CurDashSlashData.StayTime[i] != 0)
            {
                Summon.transform.eulerAngles = new Vector3(0, Summon.transform.eulerAngles.y, 0);
            }
            if (m_CurDashSlashData.Effect != null)
            {
                m_CurDashSlashData.Effect.SetActive(false);
            }
            // A zero stay moves straight on to the next point without levelling the rotation.
            yield return new WaitForSeconds(m_CurDashSlashData.StayTime[i]);
            ++i; 
        }
        #endregion

        // On normal completion these lines show the mesh, level the rotation, clear the flag and
        // loop the breath animation. When the coroutine is stopped they do not run, and
        // DashClashClear resets the mesh, rotation and flags instead.
        Summon.Spine.Anim.GetComponent<MeshRenderer>().enabled = true;
        Summon.transform.eulerAngles = new Vector3(0, Summon.transform.eulerAngles.y, 0);
        m_DashClashing = false;
        if (m_CurDashSlashData.Effect != null)
        {
            m_CurDashSlashData.Effect.SetActive(false);
        }
        Summon.Spine.SetAnimForce(Summon.Spine.GetBreath(), true);
    }
    /// <summary>
    /// 清理冲刺斩的状态
    /// </summary>
    void DashClashClear(bool groud = false)
    {
        // Resets the state of both dashes: mesh shown, the m_Slash coroutine stopped, charge and
        // follow effects hidden, colliders off, rotation levelled, TargetPlayer, m_DashClashing
        // and Ghost cleared, all DashClashTasks deleted and the move tween killed.
        // GravityBulletDelayTask is left running.
        Summon.Spine.Anim.GetComponent<MeshRenderer>().enabled = true;
        if (m_Slash != null)
        {
            StopCoroutine(m_Slash);
        }
        // Also stops the base class's current coroutine when CurCoStr contains DashSlash, as the
        // DashSlashN wrapper names do.
        if (!string.IsNullOrEmpty(CurCoStr) && CurCoStr.Contains(nameof(DashSlash)) && CurCo != null)
        {
            StopCoroutine(CurCo);
        }
        if (DashClashXuLi != null)
        {
            DashClashXuLi.SetActive(false);
        }
        if (SlashEffect != null)
        {
            SlashEffect.SetActive(false);
        }
        SlashColllider.enabled = false;
        SlashColllider1.enabled = false;
        Summon.transform.eulerAngles = new Vector3(0, Summon.transform.eulerAngles.y, 0);
        TargetPlayer = false;
        m_DashClashing = false;
        Summon.Ghost = false;
        if (m_CurDashSlashData.Effect != null)
        {
            m_CurDashSlashData.Effect.SetActive(false);
        }
        DashClashTasks.ForEach(a =>
        {
            TimeManager.Timer.DeleteTimeTask(a);
        });
        DashClashTasks.Clear();
        m_CurDashClashTween.Kill();
    }

    /// <summary>
    /// Aborts a DashSlash at either of two boundaries, publishes the dash flag to
    /// Summon.Performancing and clamps the boss into Range.
    /// </summary>
    private void Update()
    {
        // A zero CurMoveRange turns off the horizontal check. Otherwise, an x outside
        // [CurMoveRange.x, CurMoveRange.y] during a DashSlash ends it: gravity is scheduled after
        // FallDelay2, the dash is cleared and velocity is zeroed. Slash never sets m_DashClashing,
        // so these checks do not stop it.
        if (Summon.CurMoveRange != Vector2.zero)
        {
            if (m_DashClashing)
            {
                if (transform.position.x > Summon.CurMoveRange.y || transform.position.x < Summon.CurMoveRange.x)
                {
                    TargetPlayer = false;
                    if (m_CurDashSlashData.FallDelay2 != 0)
                    {
                        TimeManager.Timer.DeleteTimeTask(GravityBulletDelayTask);
                        GravityBulletDelayTask = TimeManager.Timer.AddTimeTask((a) =>
                        {
                            OpenGravity = 1;
                        }, m_CurDashSlashData.FallDelay2 * 1000, TimeUnit.Millisecond);
                    }
                    DashClashClear(true);
                    if (m_CurDashSlashData.Effect)
                    {
                        m_CurDashSlashData.Effect.SetActive(false);
                    }
                    Summon.Rigidbody2.velocity = Vector2.zero;
                    m_DashClashing = false;
                    Summon.transform.eulerAngles = new Vector3(0, Summon.transform.eulerAngles.y, 0);
                }
            }
        }
        // The same abort applies when the boss leaves the Range box, with x outside [z, w] or y
        // outside [y, x]. It is checked before the clamp below, so the exit is caught on the frame
        // it happens.
        if (Summon.transform.position.x > Range.w || Summon.transform.position.x < Range.z || Summon.transform.position.y > Range.x || Summon.transform.position.y < Range.y)
        {
            if (m_DashClashing)
            {
                TargetPlayer = false;
                if (m_CurDashSlashData.FallDelay2 != 0)
                {
                    TimeManager.Timer.DeleteTimeTask(GravityBulletDelayTask);
                    GravityBulletDelayTask = TimeManager.Timer.AddTimeTask((a) =>
                    {
                        OpenGravity = 1;
                    }, m_CurDashSlashData.FallDelay2 * 1000, TimeUnit.Millisecond);
                }
                DashClashClear(true);
                if (m_CurDashSlashData.Effect)
                {
                    m_CurDashSlashData.Effect.SetActive(false);
                }
                Summon.Rigidbody2.velocity = Vector2.zero;
                m_DashClashing = false;
                Summon.transform.eulerAngles = new Vector3(0, Summon.transform.eulerAngles.y, 0);
            }
        }
        Summon.Performancing = m_DashClashing;
        // Clamps x to [Range.z, Range.w] and y to [Range.y, Range.x] every frame, during both dash
        // types. The two-argument Vector3 also sets z to 0.
        Summon.transform.position = new Vector3(Mathf.Clamp(Summon.transform.position.x, Range.z, Range.w), Mathf.Clamp(Summon.transform.position.y, Range.y, Range.x));
    }
    #endregion
    #region 蕾婭冲刺斩
    [EnumName("冲刺音效")] public EnumAudioClip SlashClip1;
    [FieldName("蓄力特效，以身上的为模板创建")] public GameObject SlashXuliEffect;
    [EnumName("蓄力音效")] public EnumAudioClip SlashXuliClip;
    [FieldName("冲刺特效，跟随，仅显示隐藏")] public GameObject SlashEffect;
    [FieldName("冲刺特效，不跟随，以身上的为模板创建")] public GameObject SlashEffect1;
    [FieldName("冲刺动画名")] public string SlashAnimName;
    /// <summary>
    /// Entries used by Slash1 to Slash10, each through Slash(number - 1).
    /// </summary>
    [Header("左右相通冲刺斩配置")] public List<Data> SlashDatas;
    /// <summary>
    /// 数据
    /// </summary>
    [System.Serializable]
    public struct Data
    {
        [FieldName("隐藏Spine")] public bool HideSpine;
        [FieldName("次数")] public int Times;
        [FieldName("冲刺速度")] public float Speed;
        [FieldName("瞬移到起点")] public bool FlashToStartPoint;
        /// <summary>
        /// When non-zero, the first dash goes from the boss's current position to this point
        /// instead of using the point lists.
        /// </summary>
        public Vector2 StartPoint;
        [FieldName("起始蓄力动画名字")] public string XuliAnimName;
        [FieldName("蓄力时长")] public float XuliTime;
        [FieldName("随机点位")] public bool Random;
        /// <summary>
        /// When set, the boss moves on from where it stands, ending even dashes at EndPoints and
        /// odd ones at StartPoints. When clear, every dash places the boss on a start point and
        /// moves it to an end point.
        /// </summary>
        [FieldName("左右交错")] public bool Close;
        [EnumName("子弹类型，可为空")] public EnumBullet Bullet;
        /// <summary>
        /// Non-zero switches bullet spacing to random steps drawn from this range by
        /// ToolFun.GetRandomFormV2. The spawn count is the path length divided by the range's
        /// midpoint.
        /// </summary>
        [FieldName("随机创建子弹的间隔范围")] public Vector2 RandomDistanceRange;
        [FieldName("创建预制体，高优先级")] public GameObject Prefab;
        [FieldName("创建子弹的距离间隔，优先使用")] public float DistanceInterval;
        [FieldName("创建子弹的时间间隔")] public float TimeInterval;
        [FieldName("普通重力延时")] public float FallDelay1;
        [FieldName("子弹朝向角度")] public float BulletAngle;
        [FieldName("子弹朝向主角")] public bool AimPlayer;
        /// <summary>
        /// After dash i, entry i % count is passed to ToolFun.GetRandomFormV2 for the pause, so an
        /// empty list throws on the modulo. Two entries, for example, alternate between dashes.
        /// </summary>
        [Header("每次冲刺结束的停留时长")] public List<Vector2> DelayTimes;

        [Header("起始点位")] public List<Vector3> StartPoints;
        [Header("结束点位")] public List<Vector3> EndPoints;
    }
    /// <summary>
    /// Slash1 to Slash10 run Slash on SlashDatas[number - 1] and record it in m_Slash so
    /// DashClashClear can stop it.
    /// </summary>
    public IEnumerator Slash1()
    {
        m_Slash = StartCoroutine(Slash(0));
        yield return m_Slash; 
    }

    public IEnumerator Slash2()
    {
        m_Slash = StartCoroutine(Slash(1));

        yield return m_Slash;
    }

    public IEnumerator Slash3()
    {
        m_Slash = StartCoroutine(Slash(2));
        yield return m_Slash;
    }

    public IEnumerator Slash4()
    {
        m_Slash = StartCoroutine(Slash(3));
        yield return m_Slash;
    }

    public IEnumerator Slash5()
    {
        m_Slash = StartCoroutine(Slash(4));
        yield return m_Slash;
    }

    public IEnumerator Slash6()
    {
        m_Slash = StartCoroutine(Slash(5));
        yield return m_Slash;
    }

    public IEnumerator Slash7()
    {
        m_Slash = StartCoroutine(Slash(6));
        yield return m_Slash;
    }

    public IEnumerator Slash8()
    {
        m_Slash = StartCoroutine(Slash(7));
        yield return m_Slash;
    }

    public IEnumerator Slash9()
    {
        m_Slash = StartCoroutine(Slash(8));
        yield return m_Slash;
    }

    public IEnumerator Slash10()
    {
        m_Slash = StartCoroutine(Slash(9));
        yield return m_Slash;
    }

    /// <summary>
    /// Runs a series of straight dashes. It may flash to the first start point and play a charge,
    /// then for each of Times dashes picks the two ends, moves linearly at Speed, spawns bullets
    /// along the line and pauses. It neither calls DashClashClear nor sets m_DashClashing. Its
    /// bullet tasks still go into DashClashTasks and its move into m_CurDashClashTween, so
    /// DashClashClear can cancel them.
    /// </summary>
    public IEnumerator Slash(int index)
    {
        #region 蓄力
        {
            var data = SlashDatas[index];
            // When FlashToStartPoint is set, the boss first flashes to the start, unless it is
            // already within 0.5 units. The target is StartPoints[0] whether or not StartPoint
            // is set.
            if(data.FlashToStartPoint)
            {
                if (data.StartPoint != Vector2.zero)
                {
                    if (Vector2.Distance(Summon.transform.position, data.StartPoints[0]) > 0.5f)
                    {
                        yield return StartCoroutine((Summon.Stages[Summon.CurrentStageIndex].m_CurrentSkill as SummonAyaSkill).Flash(data.StartPoints[0]));
                    }
                }
                else if (Vector2.Distance(Summon.transform.position, data.StartPoints[0]) > 0.5f)
                {
                    yield return StartCoroutine((Summon.Stages[Summon.CurrentStageIndex].m_CurrentSkill as SummonAyaSkill).Flash(data.StartPoints[0]));
                }
            }
            // With a charge animation, the y rotation becomes 180 when the boss is right of
            // StartPoints[0] and 0 otherwise, and the charge effect restarts. Only after XuliTime
            // is the magic circle hidden; without XuliAnimName this method does not hide it.
            if (!string.IsNullOrEmpty(data.XuliAnimName))
            {
                Summon.transform.eulerAngles = new Vector3(0, Summon.transform.position.x > data.StartPoints[0].x ? 180 : 0, 0);
                Summon.Spine.SetAnimForce(data.XuliAnimName, true);
                AudioMgr.PlaySound(SlashXuliClip, AudioMgr.AudioType.EnemyAttack);
                if (SlashXuliEffect != null)
                {
                    SlashXuliEffect.SetActive(false);
                    SlashXuliEffect.SetActive(true);
                }
                
                yield return new WaitForSeconds(data.XuliTime);
                EventMgr.ExecuteEvent("隐藏Boss法阵");
            }
                
        }
        #endregion

        #region 冲刺
        {
            // Inv is on for the whole move of each dash and off during the pause after it.
            for (int i = 0; i < SlashDatas[index].Times; i++)
            {
                Summon.Inv = true;
                var data = SlashDatas[index];
                var startPoint = Summon.transform.position;
                var endPoint = Vector3.zero;
                // The first dash goes to StartPoint when it is set. With Close, the index in order
                // is i / 2, so i = 0, 1, 2, 3 give EndPoints[0], StartPoints[0], EndPoints[1],
                // StartPoints[1]. Otherwise both ends are picked, by i % count or at random, and
                // the boss is placed at the start.
                if (data.StartPoint != Vector2.zero && i == 0)
                {
                    endPoint = data.StartPoint;
                }
                else if (data.Close)
                {
                    if (data.Random)
                    {
                        if (i % 2 == 0)
                        {
                            endPoint = data.EndPoints[UnityEngine.Random.Range(0, data.EndPoints.Count)];
                        }
                        else
                        {
                            endPoint = data.StartPoints[UnityEngine.Random.Range(0, data.StartPoints.Count)];
                        }
                    }
                    else
                    {
                        if (i % 2 == 0)
                        {
                            endPoint = data.EndPoints[(i / 2) % data.EndPoints.Count];
                        }
                        else
                        {
                            endPoint = data.StartPoints[(i / 2) % data.StartPoints.Count];
                        }
                    }
                }
                else
                {
                    if (data.Random)
                    {
                        startPoint = data.StartPoints[UnityEngine.Random.Range(0, data.StartPoints.Count)];
                        endPoint = data.EndPoints[UnityEngine.Random.Range(0, data.EndPoints.Count)];
                    }
                    else
                    {
                        startPoint = data.StartPoints[i % data.StartPoints.Count];
                        endPoint = data.EndPoints[i % data.EndPoints.Count];
                    }
                }
                // Moves the boss only when the last branch picked a new start point; otherwise
                // startPoint is already the current position.
                Summon.transform.position = startPoint;
                // Uses the same facing rule as DashSlash. Moving right gives y 180 and z equal to
                // minus the angle from the right axis; moving left gives y 0 and z equal to the
                // angle from the left axis. For example, moving up-right at 45° gives (0, 180,
                // -45).
                if (endPoint.x > startPoint.x)
                {
                    Summon.transform.eulerAngles = new Vector3(0, 180, -Vector2.SignedAngle(Vector2.right, endPoint - startPoint));
                }
                else
                {
                    Summon.transform.eulerAngles = new Vector3(0, 0,Vector2.SignedAngle(Vector2.left, endPoint - startPoint));
                }
                Summon.Spine.SetAnimForce(SlashAnimName, true);
                
                if (SlashEffect != null)
                {
                    SlashEffect.SetActive(false);
                    SlashEffect.SetActive(true);
                }
                // SlashEffect follows the boss and is only restarted. SlashEffect1 is cloned,
                // detached at the template's position, shown and destroyed after 3 seconds, so
                // each dash leaves its own copy.
                if (SlashEffect1 != null)
                {
                    var go = GameObject.Instantiate(SlashEffect1);
                    go.transform.parent = null;
                    go.transform.position = SlashEffect1.transform.position;
                    go.SetActive(true);
                    Destroy(go, 3);
                }
                AudioMgr.PlaySound(SlashClip1, AudioMgr.AudioType.Sound);
                // Kills any earlier move before starting the new one. The duration is distance
                // over Speed; for example, 12 units at Speed 24 takes 0.5 s. This tween uses the
                // default update, unlike DashSlash's fixed update.
                m_CurDashClashTween.Kill();
                float time = Vector2.Distance(startPoint, endPoint)/ data.Speed;
                m_CurDashClashTween = Summon.transform.DOMove(endPoint, time).SetEase(Ease.Linear);
                if(data.HideSpine)
                    Summon.Spine.Anim.GetComponent<MeshRenderer>().enabled = false;
                #region 子弹
                if (data.Prefab != null)
                {
                    if (data.RandomDistanceRange != Vector2.zero)
                    {
                        // a1 is the midpoint of the range, and the spawn count is path length /
                        // a1; for example, length 10 with range (1, 3) gives 5 spawns. Each spawn
                        // lies one random step further, and its time is the summed steps over
                        // Speed, so the last spawn can land short of or past the end.
                        var a1 = (data.RandomDistanceRange.y + data.RandomDistanceRange.x) / 2;
                        List<Vector2> point = new List<Vector2>();
                        List<float> time1 = new List<float>();
                        var d1 = Summon.transform.position;
                        var nowTime = 0f;
                        var dir = endPoint - startPoint;
                        var unitDir = dir.normalized;
                        var spawnCount = Vector2.Distance(d1, endPoint) / a1;
                        for (int j = 0; j < spawnCount; j++)
                        {
                            point.Add(d1);
                            time1.Add(nowTime);
                            var distance = ToolFun.GetRandomFormV2(data.RandomDistanceRange);
                            nowTime += distance / data.Speed;
                            d1 += unitDir * distance;
                        }
                        // Each task fires at time1[j], and the shared index1 hands each firing the
                        // next point in list order.
                        int index1 = 0;
                        for (int j = 0; j < time1.Count; j++)
                        {
                            DashClashTasks.Add(TimeManager.Timer.AddTimeTask((a) =>
                            {
                                var go1 = GameObject.Instantiate(data.Prefab);
                                go1.transform.position = point[index1++];
                                if (data.AimPlayer)
                                {
                                    go1.transform.eulerAngles = new Vector3(0, 0, Vector2.SignedAngle(Vector2.right, Player.Heart.transform.position - go1.transform.position) - 90);
                                }
                                else
                                {
                                    if (data.BulletAngle != 0)
                                    {
                                        go1.transform.eulerAngles = new Vector3(0, 0, data.BulletAngle);
                                    }
                                }
                            }, time1[j] * 1000, TimeUnit.Millisecond));
                        }
                    }
                    else
                    {
                        // Fixed spacing, as in DashSlash. The step is DistanceInterval / Speed
                        // when DistanceInterval is set and TimeInterval otherwise, and positions
                        // lie DistanceInterval apart from the dash start.
                        var inter = data.TimeInterval;
                        if (data.DistanceInterval != 0)
                        {
                            inter = data.DistanceInterval / data.Speed;
                        }
                        List<Vector2> point = new List<Vector2>();
                        var startPos = (Vector2)Summon.transform.position;
                        var dir = endPoint - startPoint;
                        var unitDir = dir.normalized;
                        for (int j = 0; j < time / inter + 10; j++)
                        {
                            point.Add(startPos + j * (Vector2)unitDir * data.DistanceInterval);
                        }
                        int index1 = 0;
                        for (int j = 0; j < time / inter; j++)
                        {
                            DashClashTasks.Add(TimeManager.Timer.AddTimeTask((a) =>
                             {
                                 var go1 = GameObject.Instantiate(data.Prefab);
                                 go1.transform.position = point[index1++];
                                 if (data.AimPlayer)
                                 {
                                     go1.transform.eulerAngles = new Vector3(0, 0, Vector2.SignedAngle(Vector2.right, Player.Heart.transform.position - go1.transform.position) - 90);
                                 }
                                 else
                                 {
                                     if (data.BulletAngle != 0)
                                     {
                                         go1.transform.eulerAngles = new Vector3(0, 0, data.BulletAngle);
                                     }
                                 }
                             }, inter * j * 1000, TimeUnit.Millisecond));
                        }
                    }
                }
                else if (data.Bullet != EnumBullet.None && data.Bullet != EnumBullet.A999)
                {
                    // Same random spacing as the Prefab branch, with ten extra points built.
                    // Spawns go through AssetUtil.SpawnBulletSync.
                    if (data.RandomDistanceRange != Vector2.zero)
                    {
                        var a1 = (data.RandomDistanceRange.y + data.RandomDistanceRange.x) / 2;
                        List<Vector2> point = new List<Vector2>();
                        List<float> time1 = new List<float>();
                        var d1 = (Vector2)Summon.transform.position;
                        var nowTime = 0f;
                        var dir = endPoint - startPoint;
                        var unitDir = dir.normalized;
                        var spawnCount = Vector2.Distance(d1, endPoint) / a1;
                        for (int j = 0; j < spawnCount + 10; j++)
                        {
                            point.Add(d1);
                            time1.Add(nowTime);
                            var distance = ToolFun.GetRandomFormV2(data.RandomDistanceRange);
                            nowTime += distance / data.Speed;
                            d1 += (Vector2)unitDir * distance;
                        }
                        int index1 = 0;
                        for (int j = 0; j < spawnCount; j++)
                        {
                            DashClashTasks.Add(TimeManager.Timer.AddTimeTask((a) =>
                            {
                                var go1 = AssetUtil.SpawnBulletSync(data.Bullet);
                                go1.transform.position = point[index1++];
                                if (data.AimPlayer)
                                {
                                    go1.transform.eulerAngles = new Vector3(0, 0, Vector2.SignedAngle(Vector2.right, Player.Heart.transform.position - go1.transform.position) - 90);
                                }
                                else
                                {
                                    if (data.BulletAngle != 0)
                                    {
                                        go1.transform.eulerAngles = new Vector3(0, 0, data.BulletAngle);
                                    }
                                }
                            }, time1[j] * 1000, TimeUnit.Millisecond));
                        }
                    }
                    else
                    {
                        // Same fixed spacing as the Prefab branch, spawning the EnumBullet value
                        // through AssetUtil.SpawnBulletSync.
                        var inter = data.TimeInterval;
                        if (data.DistanceInterval != 0)
                        {
                            inter = data.DistanceInterval / data.Speed;
                        }
                        List<Vector2> point = new List<Vector2>();
                        var startPos = (Vector2)Summon.transform.position;
                        var dir = endPoint - startPoint;
                        var unitDir = dir.normalized;
                        for (int j = 0; j < time / inter + 10; j++)
                        {
                            point.Add(startPos + j * (Vector2)unitDir * data.DistanceInterval);
                        }
                        int index1 = 0;
                        for (int j = 0; j < time / inter; j++)
                        {
                            DashClashTasks.Add(TimeManager.Timer.AddTimeTask((a) =>
                            {
                                var go1 = AssetUtil.SpawnBulletSync(data.Bullet);
                                go1.transform.position = point[index1++];
                                if (data.AimPlayer)
                                {
                                    go1.transform.eulerAngles = new Vector3(0, 0, Vector2.SignedAngle(Vector2.right, Player.Heart.transform.position - go1.transform.position) - 90);
                                }
                                else
                                {
                                    if (data.BulletAngle != 0)
                                    {
                                        go1.transform.eulerAngles = new Vector3(0, 0, data.BulletAngle);
                                    }
                                }
                            }, inter * j * 1000, TimeUnit.Millisecond));
                        }
                    }
                }
                #endregion
                // Waits the length of the move, then turns the follow effect off and ends Inv
                // before the pause.
                yield return new WaitForSeconds(time);
                if (SlashEffect != null)
                {
                    SlashEffect.SetActive(false);
                }
                Summon.Inv = false;
                yield return new WaitForSeconds(ToolFun.GetRandomFormV2(SlashDatas[index].DelayTimes[i % SlashDatas[index].DelayTimes.Count]));
            }

        }
        #endregion
        // After the last dash, the mesh is shown again, the breath animation loops and the tilt is
        // cleared, keeping only the y facing.
        Summon.Spine.Anim.GetComponent<MeshRenderer>().enabled = true;
        Summon.Spine.SetAnimForce(Summon.Spine.GetBreath(), true);
        Summon.transform.eulerAngles = new Vector3(0, Summon.transform.eulerAngles.y, 0);
    }
    #endregion
}
