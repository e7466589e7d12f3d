/*
 * Drives a boss's scripted moves: an opening hop sequence with a slowed-down intro, timed pulls
 * that drag the player toward the boss, size changes of the boss's 外观 child and its FaZhen, ground
 * slams that spawn rows of rising crack objects, stand-alone shockwave rows, and series of
 * shrinking bounces with an optional dash. Each public coroutine reads one entry of an inspector
 * list by index (Datas, CJBDatas, Datas1) or one of three fixed field sets, and several per-entry
 * values fall back to a Default field when left at zero. The pulls share duration and
 * AttractionTween, and the size changes share m_ScaleTween and m_ScaleTweenFz. Cracks are
 * collected in m_TempObj so Close can stop the last slam's row and destroy them. StageBefore_0
 * records m_OldScale, which the slams scale from and shrink back to.
 */
using DG.Tweening;
using DG.Tweening.Core;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 伊吹萃香的演出代码
/// </summary>
public class BossPerformance_Suika : BossPerformanceBase
{
    #region 开场缩小
    /// <summary>
    /// Spawned by ZhaDi at this component's position with the spine's rotation when the boss starts
    /// shrinking back, and destroyed two seconds later.
    /// </summary>
    [FieldName("缩小幻影预制体"), SerializeField]
    public GameObject HuanYing;
    #endregion

    #region 跳跃和移动
    /// <summary>
    /// Absolute world Y the boss drops to over 0.2 s at the end of BattleBefore's intro.
    /// </summary>
    [Header("跳跃相关"), FieldName("萃香在舞台上的高度"), SerializeField]
    public float Stage_Y;
    /// <summary>
    /// World Y the slam in ZhaDi lands on; the same Y goes into the target position handed to the
    /// crack row.
    /// </summary>
    [FieldName("萃香在地面上的高度"), SerializeField]
    public float Ground_Y;
    [FieldName("跳跃动画"), SerializeField]
    public string JumpAnim;
    [FieldName("跳跃用时范围"), SerializeField]
    public Vector2 TimeRange;
    [FieldName("起跳位移延迟"), SerializeField]
    public float JumpDelay;
    [Header("跳跃和落地特效"), FieldName("跳跃气流"), SerializeField]
    public GameObject JumpEffect;
    [FieldName("跳跃气流偏移"), SerializeField]
    public Vector3 Offset1;
    [FieldName("落地气流"), SerializeField]
    public GameObject FallEffect;
    [FieldName("落地气流偏移"), SerializeField]
    public Vector3 Offset2;
    /// <summary>
    /// Prefab for the dust in BattleBefore's intro hops, placed with no offset.
    /// </summary>
    [FieldName("演出用跳跃气流"), SerializeField]
    public GameObject JumpEffect1;
    [Header("移动动画和速度"), FieldName("移动慢"), SerializeField]
    public string Move1;
    [FieldName("移动中"), SerializeField]
    public string Move2;
    [FieldName("移动快"), SerializeField]
    public string Move3;
    [FieldName("速度中"), SerializeField]
    public float Speed1;
    [FieldName("速度快"), SerializeField]
    public float Speed2;
    #endregion

    #region 引力
    /// <summary>
    /// x is the starting pull strength and y the strength it is tweened to over Time1; Attraction2
    /// and Attraction3 use their matching fields the same way.
    /// </summary>
    [Header("吸力相关"), FieldName("吸引力小"), SerializeField]
    public Vector2 Attraction_1;
    /// <summary>
    /// Current strength of the small pull, written by AttractionTween and read every Interval by
    /// Attraction1.
    /// </summary>
    private float X1;
    [FieldName("引力过度用时小"), SerializeField]
    public float Time1;
    /// <summary>
    /// Total time Attraction1 keeps applying the pull, counted down in Interval steps.
    /// </summary>
    [FieldName("吸引力小时长"), SerializeField]
    public float AttractionTime1;

    [FieldName("吸引力中"), SerializeField]
    public Vector2 Attraction_2;
    private float X2;
    [FieldName("引力过度用时中"), SerializeField]
    public float Time2;
    [FieldName("吸引力中时长"), SerializeField]
    public float AttractionTime2;

    [FieldName("吸引力大"), SerializeField]
    public Vector2 Attraction_3;
    private float X3;
    [FieldName("引力过度用时大"), SerializeField]
    public float Time3;
    [FieldName("吸引力大时长"), SerializeField]
    public float AttractionTime3;
    #endregion

    #region 砸地和恢复
    [Header("砸地"), EnumName("砸地瞬间音效"), SerializeField]
    public EnumAudioClip ZhaDiClip;
    [EnumName("砸地瞬间相机震动配置"), SerializeField]
    public EnumCameraShakeData CameraShake;
    [EnumName("砸地瞬间手柄震动配置"), SerializeField]
    public EnumShakeData GamepadShake;
    [EnumName("地裂出现音效"), SerializeField]
    public EnumAudioClip ZhaDiClip1;
    [EnumName("地裂出现相机震动配置"), SerializeField]
    public EnumCameraShakeData CameraShake1;
    [EnumName("地裂出现手柄震动配置"), SerializeField]
    public EnumShakeData GamepadShake1;

    [FieldName("预警特效"), SerializeField]
    public GameObject WarningPrefab;
    [FieldName("预警时长"), SerializeField]
    public float WarningTime;
    [FieldName("预警特效高度"), SerializeField]
    public float WarningPrefabY;
    [FieldName("下落动画"), SerializeField]
    public string FallAnim;
    /// <summary>
    /// Absolute world Y the boss rises to at the start of ZhaDi, not an offset from its position.
    /// </summary>
    [FieldName("下砸时高度"), SerializeField]
    public float Height;
    /// <summary>
    /// Ease for the slam's downward move; JumpEase shapes the rise to Height.
    /// </summary>
    public Ease FallEase;
    public Ease JumpEase;
    [Header("砸地跳跃特效"), FieldName("砸地跳跃特效"), SerializeField]
    public GameObject ZhaDiJumpEffect;
    [FieldName("砸地跳跃特效偏移"), SerializeField]
    public Vector3 ZhaDiJumpEffectOffset;
    [FieldName("砸地发射器Y高度"), SerializeField]
    public float EmitterY;
    [FieldName("砸地特效"), SerializeField]
    public GameObject ZhadiEffect;
    [FieldName("砸地特效Y"), SerializeField]
    public float ZhadiEffectY;
    /// <summary>
    /// World Y every crack object from ZhaLie is placed at, whatever the origin of its row.
    /// </summary>
    [FieldName("炸裂物体Y高度"), SerializeField]
    public float ZhaLieY;
    /// <summary>
    /// Length of the return to m_OldScale after a slam; ZhaDi also waits this long before handing
    /// control back.
    /// </summary>
    [FieldName("缩小用时"), SerializeField]
    public float ShrinkTime;

    /// <summary>
    /// Multiplier on m_OldScale used when a Data1 entry's BigRate is 0.
    /// </summary>
    [FieldName("萃香默认放大比例"), SerializeField]
    public float DefaultBigRate;
    [FieldName("默认炸裂预制体"), SerializeField]
    public GameObject DefaultZhaLiePrefab;
    /// <summary>
    /// This and the following Default fields are used in place of any Data1 or Data2 value left at
    /// 0; for the up distance range the trigger is the whole vector being (0,0).
    /// </summary>
    [FieldName("默认上飞用时"), SerializeField]
    public float DefaultJumpTime;
    [FieldName("默认下砸用时"), SerializeField]
    public float DefaultFallTime;
    [FieldName("默认上浮时间"), SerializeField]
    public float DefaultUpTime;
    [FieldName("默认上浮高度范围"), SerializeField]
    public Vector2 DefaultUpDistanceRange;
    [FieldName("默认停留时间"), SerializeField]
    public float DefaultStayTime;
    [FieldName("默认下沉时间"), SerializeField]
    public float DefaultDownTime;

    /// <summary>
    /// Indexed by ZhaDi; ZhaDi1 to ZhaDi5 read entries 0 to 4, so the list needs an entry for the
    /// highest wrapper that gets called.
    /// </summary>
    [Header("砸地数据"), SerializeField]
    public List<Data1> Datas;
    /// <summary>
    /// Indexed by CJB; CJB1 to CJB10 read entries 0 to 9.
    /// </summary>
    [Header("冲击波数据"), SerializeField]
    public List<Data3> CJBDatas;
    #endregion

    #region 开始演出等待
    
    /// <summary>
    /// 运动前等待
    /// </summary>
    public override IEnumerator BattleBefore()
    {
        // Pause stays off through the whole intro; StageBefore_0 turns it back on after its base
        // call returns.
        Player.CanOpenPause = false;
        CameraFollow.Instance.Focus(new(1, 6, 0), 3.3f, 0.3f, -1, -1);
        yield return new WaitForSeconds(0.3f);

        // The jump loop plays through all three hops; anim/start replaces it only after the third
        // landing.
        Boss.Instance.Spine.SetAnimForce("anim/jump", true);
        // 第一跳
        Vector3 targetPos = new(transform.position.x - 2.5f, transform.position.y + 2f, 0f);
        // Each hop is a 0.4 s rise with OutQuad on Y and a 0.2 s fall with InQuad while X moves
        // linearly, which gives an arc; targets are offsets from this component's
        // transform.position read when that step starts.
        float time = 0.4f;
        // X and Y are tweened separately so the two axes can use different eases; every tween is
        // added to Tweens.
        Tweens.Add(Boss.Instance.Trans.DOMoveY(targetPos.y, time).SetEase(Ease.OutQuad));
        Tweens.Add(Boss.Instance.Trans.DOMoveX(targetPos.x, time).SetEase(Ease.Linear));
        yield return new WaitForSeconds(time);
        // 第一落
        targetPos = new(transform.position.x - 2.5f, transform.position.y + -0.7f, 0f);
        time = 0.2f;
        Tweens.Add(Boss.Instance.Trans.DOMoveY(targetPos.y, time).SetEase(Ease.InQuad));
        Tweens.Add(Boss.Instance.Trans.DOMoveX(targetPos.x, time).SetEase(Ease.Linear));
        yield return new WaitForSeconds(time);
        // Dust appears at this component's position after the first and second landings.
        Instantiate(JumpEffect1).transform.position = new(transform.position.x, transform.position.y, transform.position.z);

        // 第二跳
        targetPos = new(transform.position.x + 2.5f, transform.position.y + 2f, 0f);
        time = 0.4f;
        Tweens.Add(Boss.Instance.Trans.DOMoveY(targetPos.y, time).SetEase(Ease.OutQuad));
        Tweens.Add(Boss.Instance.Trans.DOMoveX(targetPos.x, time).SetEase(Ease.Linear));
        yield return new WaitForSeconds(time);
        // 第二落
        targetPos = new(transform.position.x + 2.5f, transform.position.y - 2f, 0f);
        time = 0.2f;
        Tweens.Add(Boss.Instance.Trans.DOMoveY(targetPos.y, time).SetEase(Ease.InQuad));
        Tweens.Add(Boss.Instance.Trans.DOMoveX(targetPos.x, time).SetEase(Ease.Linear));
        yield return new WaitForSeconds(time);
        Instantiate(JumpEffect1).transform.position = new(transform.position.x, transform.position.y, transform.position.z);

        // 第三跳
        targetPos = new(transform.position.x - 1.1f, transform.position.y + 4f, 0f);
        time = 0.4f;
        Tweens.Add(Boss.Instance.Trans.DOMoveY(targetPos.y, time).SetEase(Ease.OutQuad));
        Tweens.Add(Boss.Instance.Trans.DOMoveX(targetPos.x, time).SetEase(Ease.Linear));
        yield return new WaitForSeconds(time);
        // 第三落
        targetPos = new(transform.position.x - 1.1f, transform.position.y - 3f, 0f);
        time = 0.2f;
        Tweens.Add(Boss.Instance.Trans.DOMoveY(targetPos.y, time).SetEase(Ease.InQuad));
        Tweens.Add(Boss.Instance.Trans.DOMoveX(targetPos.x, time).SetEase(Ease.Linear));
        yield return new WaitForSeconds(time);
        Boss.Instance.Spine.SetAnimForce("anim/start", true);

        yield return new WaitForSeconds(0.1f);
        // Game time slows to 0.16 over 0.2 s; SetUpdate(true) runs the tween on unscaled time so
        // it is not slowed by the value it sets.
        DOTween.To(() => Time.timeScale, a => Time.timeScale = a, 0.16f, 0.2f).SetUpdate(true);
        // Delays here are milliseconds (seconds times 1000). At 300 ms the start banner appears;
        // 2000 ms after that, time returns to normal and the boss drops to Stage_Y; 1900 ms after
        // the banner the FaZhen is shown, and the base intro starts 600 ms later.
        TimeManager.Timer.AddUnscaledTimeTask(a =>
        {
            // The banner is made a child of the UI root, placed at Boss.Instance.StartSpinePos and
            // removed after 3 s.
            var go = Instantiate(Boss.Instance.StartSpine, UIMgr.Instance.transform);
            go.GetComponent<RectTransform>().anchoredPosition = Boss.Instance.StartSpinePos;
            Destroy(go, 3f);
            TimeManager.Timer.AddUnscaledTimeTask(a => 
            {
                // Restores normal speed over 0.25 s, again on unscaled time.
                DOTween.To(() => Time.timeScale, a => Time.timeScale = a, 1f, 0.25f).SetUpdate(true);
                var time = 0.2f;
                Tweens.Add(Boss.Instance.transform.DOMoveY(Stage_Y, time).SetEase(Ease.Linear));
                Boss.Instance.Spine.SetAnimForce("anim/idle");
                TimeManager.Timer.AddUnscaledTimeTask(a => 
                {

                }, Mathf.RoundToInt(200));
            }, Mathf.RoundToInt(2f * 1000));
            // This callback fires 100 ms before the one that restores time, so the FaZhen shows
            // while the game is still slowed.
            TimeManager.Timer.AddUnscaledTimeTask(a =>
            {
                Boss.Instance.FaZhen.gameObject.SetActive(true);
                TimeManager.Timer.AddUnscaledTimeTask(a =>
                {
                    Boss.Instance.Spine.Trans.localEulerAngles = Vector3.zero;
                    // base.BattleBefore starts here, 2800 ms after the first timer task was added;
                    // this coroutine has already finished by then, so anything waiting on
                    // BattleBefore does not wait for the base intro.
                    StartCoroutine(base.BattleBefore());
                }, Mathf.RoundToInt(600));
            }, Mathf.RoundToInt(1.9f * 1000));
        }, Mathf.RoundToInt(300f));
    }
    #endregion

    #region 阶段开始
    /// <summary>
    /// 演出开始前等待
    /// </summary>
    public override IEnumerator StageBefore_0()
    {
        // Records the scale that ZhaDi multiplies by BigRate and shrinks back to; until this runs,
        // m_OldScale is the zero vector, and a slam would scale the boss to nothing.
        m_OldScale = transform.localScale;
        Boss.Instance.FaZhen.gameObject.SetActive(true);
        yield return base.StageBefore_0();
        // Pause comes back only after the base stage start finishes, which ends the stretch begun
        // by BattleBefore.
        Player.CanOpenPause = true;
    }
    #endregion

    #region 引力

    private Vector3 m_OldScale;
    /// <summary>
    /// Each pull kills this before starting its own strength tween, so at most one such tween from
    /// these methods is running.
    /// </summary>
    private Tween AttractionTween;
    /// <summary>
    /// Remaining time of the running pull, shared by all three pull methods.
    /// </summary>
    private float duration;

    /// <summary>
    /// Pulls the player horizontally toward the boss. Every Interval seconds the sign comes from
    /// which side the player is on, and inside MinDistance the pull is zero so the player is not
    /// pushed back and forth across the boss. Example: X1 = 3 with the player at x 5 and the boss
    /// at x 2 gives Attraction (-3, 0), pointing left toward the boss.
    /// </summary>
    public IEnumerator Attraction1()
    {
        duration = AttractionTime1;
        AttractionTween.Kill();
        X1 = Attraction_1.x;
        AttractionTween = DOTween.To(()=> X1 , (co)=> { X1 = co; }, Attraction_1.y, Time1);
        // Each pass removes Interval from the count, so AttractionTime1 = 1 with Interval = 0.1
        // gives about ten passes; with an Interval of zero the loop only ends once StageAfter
        // zeroes duration.
        while (duration > 0) 
        {
            if (Mathf.Abs(Player.Instance.transform.position.x - Boss.Instance.transform.position.x) > MinDistance)
            {
                Player.Instance.Attraction = new(Player.Instance.transform.position.x > Boss.Instance.transform.position.x ? -X1 : X1, 0f);
            }
            else 
            {
                Player.Instance.Attraction = Vector2.zero;
            }
            duration -= Interval;
            yield return new WaitForSeconds(Interval);
        }
        // Cleared on exit so no pull lingers once the timer runs out.
        Player.Instance.Attraction = Vector2.zero;
    }

    #endregion

    #region 阶段结束然后Boss变大
    /// <summary>
    /// Undoes slam and SF sizing at a stage's end and ends any running pull before the base stage
    /// end runs.
    /// </summary>
    public override IEnumerator StageAfter()
    {
        m_ScaleTween.Kill();
        m_ScaleTweenFz.Kill();
        // The FaZhen grows back to 2× only when another stage follows; on the last stage it stays
        // as it is.
        if (Boss.Instance.CurrentStageIndex < Boss.Instance.Stages.Count - 1)
            m_ScaleTweenFz = Boss.Instance.FaZhen.transform.DOScale(Vector3.one * 2f, 1f).SetEase(Ease.Linear);
        // 外观 is looked up by name on each call and goes back to unit scale over 1 s on every
        // stage.
        m_ScaleTween = Boss.Instance.transform.Find("外观").transform.DOScale(Vector3.one, 1f).SetEase(Ease.Linear);
        if (Boss.Instance.CurrentStageIndex >= Boss.Instance.Stages.Count - 1) 
        {
            // lossyScale is read right after the tween starts, so it still shows the size left by
            // the last SF or slam; only a boss still larger than 1 waits the full second for the
            // shrink.
            if (Boss.Instance.transform.Find("外观").transform.lossyScale.x > 1)
                yield return new WaitForSeconds(1f);
        }
        // A pull still in its loop sees this at its next check and clears the player's attraction.
        duration = 0f;
        yield return base.StageAfter();
    }
    #endregion

    #region 吸引阶段并结束

    /// <summary>
    /// Same as Attraction1 with the medium fields Attraction_2, Time2 and AttractionTime2, writing
    /// X2.
    /// </summary>
    public IEnumerator Attraction2()
    {
        duration = AttractionTime2;
        AttractionTween.Kill();
        X2 = Attraction_2.x;
        AttractionTween = DOTween.To(() => X2, (co) => { X2 = co; }, Attraction_2.y, Time2);
        while (duration > 0)
        {
            if (Mathf.Abs(Player.Instance.transform.position.x - Boss.Instance.transform.position.x) > MinDistance)
            {
                Player.Instance.Attraction = new(Player.Instance.transform.position.x > Boss.Instance.transform.position.x ? -X2 : X2, 0f);
            }
            else
            {
                Player.Instance.Attraction = Vector2.zero;
            }
            duration -= Interval;
            yield return new WaitForSeconds(Interval);
        }
        Player.Instance.Attraction = Vector2.zero;
    }

    #endregion

    #region 吸引阶段并结束

    /// <summary>
    /// Same as Attraction1 with the large fields Attraction_3, Time3 and AttractionTime3, writing
    /// X3.
    /// </summary>
    public IEnumerator Attraction3()
    {
        duration = AttractionTime3;
        AttractionTween.Kill();
        X3 = Attraction_3.x;
        AttractionTween = DOTween.To(() => X3, (co) => { X3 = co; }, Attraction_3.y, Time3);
        while (duration > 0)
        {
            if (Mathf.Abs(Player.Instance.transform.position.x - Boss.Instance.transform.position.x) > MinDistance)
            {
                Player.Instance.Attraction = new(Player.Instance.transform.position.x > Boss.Instance.transform.position.x ? -X3: X3, 0f);
            }
            else
            {
                Player.Instance.Attraction = Vector2.zero;
            }
            duration -= Interval;
            yield return new WaitForSeconds(Interval);
        }
        Player.Instance.Attraction = Vector2.zero;
    }
    #endregion

    #region 改变大小
    /// <summary>
    /// Scale of 外观 for SF(0); the 2 and 3 pairs serve SF(1) and SF(2).
    /// </summary>
    public Vector3 TargetScale1;
    public float ScaleTime1;
    public Vector3 TargetScale2;
    public float ScaleTime2;
    public Vector3 TargetScale3;
    public float ScaleTime3;
    /// <summary>
    /// Tweens on 外观 and on the FaZhen, shared by SF, StageAfter and OnDestroy; SF and StageAfter
    /// kill both before starting new ones.
    /// </summary>
    private Tween m_ScaleTween;
    private Tween m_ScaleTweenFz;
    /// <summary>
    /// 第一阶段伊吹萃香改变大小
    /// </summary>
    /// <returns></returns>
    public IEnumerator SF1() 
    {
        yield return StartCoroutine(SF(0));
    }
    /// <summary>
    /// 第二阶段伊吹萃香改变大小
    /// </summary>
    /// <returns></returns>
    public IEnumerator SF2()
    {
        
        yield return StartCoroutine(SF(1));
    }

    public IEnumerator SF3()
    {
        yield return StartCoroutine(SF(2));
    }

    /// <summary>
    /// Index 0 and 1 pick the first two field pairs, and every other index uses the third. The
    /// FaZhen shrinks to zero in half the time while 外观 scales to its target: with ScaleTime2 = 2,
    /// the FaZhen is gone after 1 s and 外观 arrives at 2 s. The coroutine ends at once without
    /// waiting for either tween.
    /// </summary>
    public IEnumerator SF(int index)
    {
        var target = index == 0 ? TargetScale1 : index == 1 ? TargetScale2 : TargetScale3;
        var time = index == 0 ? ScaleTime1 : index == 1 ? ScaleTime2 : ScaleTime3;
        m_ScaleTween.Kill();
        m_ScaleTweenFz.Kill();
        m_ScaleTweenFz = Boss.Instance.FaZhen.transform.DOScale(Vector3.zero, time / 2).SetEase(Ease.Linear);
        m_ScaleTween = Boss.Instance.transform.Find("外观").transform.DOScale(target, time).SetEase(Ease.Linear);
        yield break;
    }
    
    /// <summary>
    /// Kills the two scale tweens, which are not added to Tweens, before the base cleanup.
    /// </summary>
    public override void OnDestroy()
    {
        m_ScaleTween.Kill();
        m_ScaleTweenFz.Kill();
        base.OnDestroy();
    }
    #endregion

    #region 砸地1-5段
    /// <summary>
    /// Parameterless wrappers, one per Datas entry, each waiting for ZhaDi with a fixed index.
    /// </summary>
    public IEnumerator ZhaDi1()
    {
        yield return StartCoroutine(ZhaDi(0));
    }

    public IEnumerator ZhaDi2()
    {
        yield return StartCoroutine(ZhaDi(1));
    }
    public IEnumerator ZhaDi3()
    {
        yield return StartCoroutine(ZhaDi(2));
    }
    public IEnumerator ZhaDi4()
    {
        yield return StartCoroutine(ZhaDi(3));
    }
    public IEnumerator ZhaDi5()
    {
        yield return StartCoroutine(ZhaDi(4));
    }
    #endregion

    #region 冲击波

    #region 开后半场冲击波
    /// <summary>
    /// Parameterless wrappers, one per CJBDatas entry, each waiting for CJB with a fixed index.
    /// </summary>
    public IEnumerator CJB1()
    {
        yield return StartCoroutine(CJB(0));
    }
    public IEnumerator CJB2()
    {
        yield return StartCoroutine(CJB(1));
    }
    public IEnumerator CJB3()
    {
        yield return StartCoroutine(CJB(2));
    }
    public IEnumerator CJB4()
    {
        yield return StartCoroutine(CJB(3));
    }
    public IEnumerator CJB5()
    {
        yield return StartCoroutine(CJB(4));
    }
    public IEnumerator CJB6()
    {
        yield return StartCoroutine(CJB(5));
    }
    public IEnumerator CJB7()
    {
        yield return StartCoroutine(CJB(6));
    }
    public IEnumerator CJB8()
    {
        yield return StartCoroutine(CJB(7));
    }
    public IEnumerator CJB9()
    {
        yield return StartCoroutine(CJB(8));
    }
    public IEnumerator CJB10()
    {
        yield return StartCoroutine(CJB(9));
    }
    /// <summary>
    /// Runs a crack row from the boss's current x without a slam: it waits data.Delay, then walks
    /// data.Datas, playing the crack sound and shake for each entry before spawning it.
    /// </summary>
    public IEnumerator CJB(int index) 
    {
        var data = CJBDatas[index];
        var startX1 = Boss.Instance.transform.position.x;
        var startX2 = Boss.Instance.transform.position.x;
        var index1 = 0;
        yield return new WaitForSeconds(data.Delay);
        foreach (var item in data.Datas)
        {
            // Dir 1 steps right and -1 steps left; any other value, not just 0, spawns on both
            // sides.
            if (data.Dir == 1) 
            {
                ZhaDiSoundAndShake(1);
                // The step is added before spawning, so the first crack sits NextDistance from the
                // start: a start x of 0 with distances 2, 2 and 3 gives cracks at 2, 4 and 7.
                startX1 += item.NextDistance;

                yield return StartCoroutine(ZhaLie(data.DiLieEffect, data.EffectY, data.DiLieEmitter, data.EmitterY, item, startX1));
            }
            else if (data.Dir == -1) 
            {
                ZhaDiSoundAndShake(1);
                startX2 -= item.NextDistance;
                yield return StartCoroutine(ZhaLie(data.DiLieEffect, data.EffectY, data.DiLieEmitter, data.EmitterY, item, startX2));
            }
            else 
            {
                ZhaDiSoundAndShake(1);
                startX1 += item.NextDistance;
                // The right-hand crack is not awaited; only the left one's NextTime paces the
                // loop, so both sides advance together.
                StartCoroutine(ZhaLie(data.DiLieEffect, data.EffectY, data.DiLieEmitter, data.EmitterY, item, startX1));
                startX2 -= item.NextDistance;
                yield return StartCoroutine(ZhaLie(data.DiLieEffect, data.EffectY, data.DiLieEmitter, data.EmitterY, item, startX2));
            }
            index1++;
        }
    }
    #endregion

    #region 砸地狂徒
    /// <summary>
    /// One slam: rise to Height, pause, reappear enlarged above the player, show a warning, drop to
    /// Ground_Y, spawn the impact emitter and effects, start a crack row, then shrink back. The
    /// collider and CanContinue are switched for the slam and restored on the last lines.
    /// </summary>
    public IEnumerator ZhaDi(int index)
    {
        var data = Datas[index];
        Boss.Instance.Spine.SetAnimForce(JumpAnim, true);
        // A JumpTime of 0 means DefaultJumpTime; FallTime and BigRate follow the same rule further
        // down.
        var time = data.JumpTime != 0 ? data.JumpTime : DefaultJumpTime;
        Tweens.Add(Boss.Instance.Trans.DOMoveY(Height, time).SetEase(JumpEase));
        ToolFun.ShowEffect(ZhaDiJumpEffect, Boss.Instance.transform.position + ZhaDiJumpEffectOffset, true);
        yield return new WaitForSeconds(time);
        // A zero-length scale hides the FaZhen at the top of the jump; it grows back to 2× during
        // the shrink.
        Tweens.Add(Boss.Instance.FaZhen.transform.DOScale(Vector3.zero, 0f));
        // Pauses at the top for a time drawn from DelayTimeRange by ToolFun.GetRandomFormV2.
        yield return new WaitForSeconds(ToolFun.GetRandomFormV2(data.DelayTimeRange));
        Boss.Instance.Spine.SetAnimForce(FallAnim, true);
        // The slam target is fixed to the player's x at this moment; later player movement does
        // not change it, and the same point is the origin of the crack row.
        var targetPos = new Vector2(Player.Instance.transform.position.x, Ground_Y);
        // Example: m_OldScale (1,1,1), BigRate 0 and DefaultBigRate 1.5 give (1.5,1.5,1.5); this
        // scales Boss.Instance's own transform, not 外观.
        Boss.Instance.transform.localScale = m_OldScale * (data.BigRate != 0 ? data.BigRate : DefaultBigRate);
        // Turns the boss to 180° about Y when the player is to its right, otherwise to 0.
        Boss.Instance.Trans.eulerAngles = new Vector3(0, Player.Instance.transform.position.x > Boss.Instance.Trans.position.x ? 180 : 0, 0);
        // The boss moves across instantly at its raised height, so the warning shows under the
        // point it will land on.
        Boss.Instance.transform.position = new Vector3(targetPos.x, Boss.Instance.transform.position.y);
        time = data.FallTime != 0 ? data.FallTime : DefaultFallTime;
        float startX = Boss.Instance.transform.position.x;
        ToolFun.ShowEffect(WarningPrefab, new(Boss.Instance.transform.position.x, WarningPrefabY), true);
        yield return new WaitForSeconds(WarningTime);
        // CanContinue stays false and collider set 1 stays on until the final lines of this
        // method.
        Boss.Instance.CanContinue = false;
        print("砸地");
        Boss.Instance.ChangeCollider(1);
        // This tween is not added to Tweens; the bomb animation starts when it finishes.
        Boss.Instance.transform.DOMove(new(startX, Ground_Y), time).SetEase(FallEase).onComplete += () =>
        {
            Boss.Instance.Spine.SetAnimForce("anim/bomb", true);
        };
        // Each wait is cut into 0.05 s steps so that Boss.Instance.Nexting turning true ends it
        // early; every wait after the drop begins uses this pattern.
        while (time > 0 && !Boss.Instance.Nexting) 
        {
            yield return new WaitForSeconds(0.05f);
            time -= 0.05f;
        }
        // The slam emitter is placed at the x of Boss.Instance.中心点 and at EmitterY, while the
        // ground effect uses the boss's own x.
        var go = Instantiate(data.Emitter);
        ToolFun.ShowEffect(ZhadiEffect, new(Boss.Instance.transform.position.x, ZhadiEffectY), true);
        go.transform.position = new(Boss.Instance.中心点.position.x, EmitterY);
        ZhaDiSoundAndShake(0);

        time = data.Delay;
        while (time > 0 && !Boss.Instance.Nexting)
        {
            yield return new WaitForSeconds(0.05f);
            time -= 0.05f;
        }
        // The row runs in its own coroutine, kept in ZhaDiCo so Close can stop it. ZhaDi does not
        // wait for it, so Delay1 counts from the start of the row: three cracks with NextTime 0.3
        // and Delay1 0.5 begin the shrink before the third crack, which spawns at 0.6 s.
        ZhaDiCo = StartCoroutine(ABBA(data, targetPos));
        time = data.Delay1;
        while (time > 0 && !Boss.Instance.Nexting)
        {
            yield return new WaitForSeconds(0.05f);
            time -= 0.05f;
        }
        Tweens.Add(Boss.Instance.transform.DOScale(m_OldScale, ShrinkTime));
        Tweens.Add(Boss.Instance.FaZhen.transform.DOScale(Vector3.one * 2, ShrinkTime));
        // A phantom copy appears at this component's position with the spine's rotation as the
        // boss shrinks, and is destroyed after 2 s.
        var go1 = Instantiate(HuanYing);
        go1.transform.position = transform.position;
        go1.transform.eulerAngles = Boss.Instance.Spine.transform.eulerAngles;
        Destroy(go1, 2f);
        time = ShrinkTime;
        while (time > 0 && !Boss.Instance.Nexting)
        {
            yield return new WaitForSeconds(0.05f);
            time -= 0.05f;
        }
        // Breath animation, normal collider and CanContinue come back after the shrink wait, or as
        // soon as Nexting cuts that wait short.
        Boss.Instance.Spine.SetAnimForce(Boss.Instance.Spine.GetBreath(), true);
        Boss.Instance.ChangeCollider(0);
        Boss.Instance.CanContinue = true;
    }


    /// <summary>
    /// Row coroutine from the latest ZhaDi; Close stops only this one.
    /// </summary>
    Coroutine ZhaDiCo;
    /// <summary>
    /// Same row logic as CJB, but it starts from the slam target x with no delay of its own, since
    /// ZhaDi has already waited data.Delay; the Dir rule and the step example in CJB apply here
    /// too.
    /// </summary>
    IEnumerator ABBA(Data1 data, Vector2 targetPos)
    {
        var startX1 = targetPos.x;
        var startX2 = targetPos.x;
        var index = 0;
        foreach (var item in data.Datas)
        {
            if (data.Dir == 1)
            {
                ZhaDiSoundAndShake(1);
                startX1 += item.NextDistance;
                yield return StartCoroutine(ZhaLie(data.DiLieEffect,data.EffectY,data.DiLieEmitter, data.EmitterY , item, startX1));
            }
            else if (data.Dir == -1)
            {
                ZhaDiSoundAndShake(1);
                startX2 -= item.NextDistance;
                yield return StartCoroutine(ZhaLie(data.DiLieEffect, data.EffectY, data.DiLieEmitter, data.EmitterY, item, startX2));
            }
            else
            {
                ZhaDiSoundAndShake(1);
                startX1 += item.NextDistance;
                StartCoroutine(ZhaLie(data.DiLieEffect, data.EffectY, data.DiLieEmitter, data.EmitterY, item, startX1));
                startX2 -= item.NextDistance;
                yield return StartCoroutine(ZhaLie(data.DiLieEffect, data.EffectY, data.DiLieEmitter, data.EmitterY, item, startX2));
            }
            index++;
        }
    }
    /// <summary>
    /// 0 selects the impact set of sound, camera shake and gamepad shake, and any other value
    /// selects the crack set. A shake left at None is skipped; the sound plays in every case.
    /// </summary>
    private void ZhaDiSoundAndShake(int index1)
    {
        AudioMgr.PlaySound(index1 == 0 ? ZhaDiClip : ZhaDiClip1, AudioMgr.AudioType.Sound);
        if ((index1 == 0 ? CameraShake : CameraShake1) != EnumCameraShakeData.None)
            CameraShakeMgr.SetVibration(index1 == 0 ? CameraShake : CameraShake1);
        if ((index1 == 0 ? GamepadShake : GamepadShake1) != EnumShakeData.None)
            GamepadShakeMgr.SetVibration(index1 == 0 ? GamepadShake : GamepadShake1);
    }
    /// <summary>
    /// Spawns one crack at x startX1: first the optional blast effect and emitter at their own Y,
    /// then the crack prefab at ZhaLieY with its Z angle moved by a value drawn from
    /// AngleRangdomRange. The crack goes into m_TempObj so Close can destroy it. Its ZhaLie.Init
    /// runs as a separate coroutine, so this one waits only item.NextTime, which is what spaces the
    /// row.
    /// </summary>
    public IEnumerator ZhaLie(GameObject effect, float effectY, GameObject emitter , float emitterY, Data2 item, float startX1) 
    {
        if (effect != null)
        {
            var e1 = Instantiate(effect);
            e1.transform.position = new(startX1, effectY);
        }
        if (emitter != null)
        {
            var e = Instantiate(emitter);
            e.transform.position = new(startX1, emitterY);
        }
        var zhaLie = Instantiate(item.Prefab != null ? item.Prefab : DefaultZhaLiePrefab);
        m_TempObj.Add(zhaLie);
        zhaLie.transform.position = new(startX1, ZhaLieY);
        zhaLie.transform.eulerAngles = new(zhaLie.transform.eulerAngles.x, zhaLie.transform.eulerAngles.y, zhaLie.transform.eulerAngles.z + ToolFun.GetRandomFormV2(item.AngleRangdomRange));
        // Zero times and a (0,0) range take the Default fields; for example, UpTime 0 with
        // StayTime 0.5 uses DefaultUpTime and 0.5.
        StartCoroutine(zhaLie.GetComponent<ZhaLie>().Init(item.UpTime != 0 ? item.UpTime : DefaultUpTime,
            item.UpDistanceRange != Vector2.zero ? item.UpDistanceRange : DefaultUpDistanceRange,
            item.StayTime != 0 ? item.StayTime : DefaultStayTime,
            item.DownTime != 0 ? item.DownTime : DefaultDownTime));
        yield return new WaitForSeconds(item.NextTime);
    }

    /// <summary>
    /// Kills the pull tween, stops the last slam's row, destroys each crack still alive, clears the
    /// player's attraction, then calls the base with false whatever closeAllCoroutine holds. The
    /// null check skips cracks that were already destroyed.
    /// </summary>
    public override void Close(bool closeAllCoroutine = false)
    {
        AttractionTween.Kill();
        if (ZhaDiCo != null)
            StopCoroutine(ZhaDiCo);
        m_TempObj.ForEach(a => { if (a != null) Destroy(a); });
        m_TempObj.Clear();
        Player.Instance.Attraction = Vector2.zero;
        base.Close(false);
    }
    #endregion
    #endregion

    #region 弹球系列
    /// <summary>
    /// Parameterless wrappers, one per Datas1 entry, each waiting for Bounce with a fixed index.
    /// </summary>
    public IEnumerator Bounce1() 
    {
        yield return StartCoroutine(Bounce(0));
    }
    public IEnumerator Bounce2()
    {
        yield return StartCoroutine(Bounce(1));
    }
    public IEnumerator Bounce3()
    {
        yield return StartCoroutine(Bounce(2));
    }
    public IEnumerator Bounce4()
    {
        yield return StartCoroutine(Bounce(3));
    }
    public IEnumerator Bounce5()
    {
        yield return StartCoroutine(Bounce(4));
    }

    /// <summary>
    /// Plays one BallData entry as a run of arcs that shrink from bounce to bounce, with landing
    /// effects after each arc, then an optional dash to a fixed X.
    /// </summary>
    public IEnumerator Bounce(int index) 
    {
        var data = Datas1[index];

        Boss.Instance.Spine.SetAnimForce("anim/jump", true);
        for (int i = 0; i < data.BounceTimes; i++)
        {
            // Time, distance and height shrink geometrically by the entry's rates, while the
            // class-level TimeRate and DistanceRate split each bounce between rise and fall.
            // Example: InitialTime 1, entry TimeRate 0.8 and i = 2 give 0.64 s; a class TimeRate
            // of 0.4 makes the rise 0.256 s and the fall 0.384 s.
            var time = data.InitialTime * Mathf.Pow(data.TimeRate, i);
            var upTime = time * TimeRate;
            var downTime = time - upTime;
            var moveDistance = data.InitialDistance * Mathf.Pow(data.DistanceRate, i);
            var upDistance = moveDistance * DistanceRate;
            var downDistance = moveDistance - upDistance;
            // Height is not split: the boss rises curHight and falls the same amount, so each
            // bounce ends at the Y it started from.
            var curHight = data.InitialHight * Mathf.Pow(data.HightRate, i);


            var targetPos = transform.position + new Vector3(upDistance, curHight);
            // Used as a flag: it stays 99 until the landing callback sets it to 0, and the loop
            // below checks it once per frame.
            var IsComplete = 99f;

            // Layer 1 of the Animator plays the squash clip at the start of each bounce.
            Boss.Instance.Animator.Play("弹跳变形", 1);

            // These tweens move this component's transform, not Boss.Instance.Trans as the slams
            // do.
            var tween = transform.DOMoveX(targetPos.x, upTime).SetEase(UpEaseX);
            Tweens.Add(tween);
            var tween1 =  transform.DOMoveY(targetPos.y, upTime).SetEase(UpEaseY);
            Tweens.Add(tween1);

            tween1.onComplete = () => 
            {
                // The fall target is taken from the position at the moment the rise's Y tween
                // finishes.
                targetPos = transform.position + new Vector3(downDistance, -curHight);
                Tweens.Add(transform.DOMoveX(targetPos.x, downTime).SetEase(DownEaseX));

                var tween2 = transform.DOMoveY(targetPos.y, downTime).SetEase(DownEaseY);
                Tweens.Add(tween2);
                tween2.onComplete = () =>
                {
                    ToolFun.ShowEffect(data.BounceEffect, transform.position, true);
                    AudioMgr.PlaySound(data.BounceClip, AudioMgr.AudioType.Sound);
                    // On the last bounce of an entry with Dash, the bounce emitter is skipped. The
                    // loop is still waiting on this bounce when the callback runs, so i still
                    // holds this bounce's index.
                    if (!(i == data.BounceTimes - 1 && data.Dash) ) 
                    {
                        ToolFun.ShowEffect(data.BounceEmitter, transform.position + data.Offset, true);
                    }
                    
                    IsComplete = 0;
                };
            };

            while(IsComplete > 0)
            {
                yield return null;
            }

        }

        if (data.Dash) 
        {
            ToolFun.ShowEffect(data.DashEnterEffect, transform.position, true);
            AudioMgr.PlaySound(data.DashEnterClip, AudioMgr.AudioType.Sound);
            if (data.DashEnterEmitter != null)
                data.DashEnterEmitter.StartShoot();
            if(data.DashDurationEmitter != null )
                data.DashDurationEmitter.StartShoot();

            // DOMoveX takes an absolute world X, so DashTargetX is where the dash ends, not how
            // far it goes; the move is linear.
            var tween = transform.DOMoveX(data.DashTargetX, data.DashTime).SetEase(Ease.Linear);
            Tweens.Add(tween);
            // Emitters started before the move stop when it completes, and the wait below lasts
            // DashTime, so the coroutine ends about when the dash does.
            tween.onComplete = () =>
            {
                ToolFun.ShowEffect(data.DashExitEffect, transform.position, true);
                AudioMgr.PlaySound(data.DashExitClip, AudioMgr.AudioType.Sound);
                ToolFun.ShowEffect(data.DashExitEmitter, transform.position, true);
                if (data.DashEnterEmitter != null)
                    data.DashEnterEmitter.StopShoot();
                if (data.DashDurationEmitter != null)
                    data.DashDurationEmitter.StopShoot();
            };
            yield return new WaitForSeconds(data.DashTime);
        }

        Boss.Instance.Spine.SetAnimForce(Boss.Instance.Spine.GetBreath(), true);
    }

    /// <summary>
    /// One bounce series for Bounce: geometric rates for time, distance and height, effects for
    /// each landing, and an optional dash after the last one.
    /// </summary>
    [System.Serializable]
    public struct BallData 
    {
        [FieldName("反弹次数"), SerializeField]
        public int BounceTimes;
        /// <summary>
        /// Stored as an int, so only whole heights can be set; each later bounce multiplies it by
        /// HightRate.
        /// </summary>
        [FieldName("初始反弹高度"), SerializeField]
        public int InitialHight;
        [FieldName("初始反弹移动距离"), SerializeField]
        public float InitialDistance;
        [FieldName("初始反弹用时"), SerializeField]
        public float InitialTime;
        [FieldName("高度系数"), SerializeField]
        public float HightRate;
        [FieldName("距离系数"), SerializeField]
        public float DistanceRate;
        /// <summary>
        /// Per-bounce rate for the total time, separate from the class-level TimeRate, which splits
        /// each bounce into rise and fall.
        /// </summary>
        [FieldName("时间系数"), SerializeField]
        public float TimeRate;
        [FieldName("反弹特效"), SerializeField]
        public GameObject BounceEffect;
        [FieldName("反弹发射器"), SerializeField]
        public GameObject BounceEmitter;
        [FieldName("偏移"), SerializeField]
        public Vector3 Offset;
        [FieldName("反弹音效"), SerializeField]
        public EnumAudioClip BounceClip;

        [FieldName("反弹完成后冲刺"), SerializeField]
        public bool Dash;
        [FieldName("冲刺距离"), SerializeField]
        public float DashTargetX;
        [FieldName("冲刺用时"), SerializeField]
        public float DashTime;
        [FieldName("进入冲刺特效"), SerializeField]
        public GameObject DashEnterEffect;
        /// <summary>
        /// Started when the dash begins and stopped when it ends; DashExitEmitter, by contrast, is
        /// a prefab shown once at the end.
        /// </summary>
        [FieldName("进入冲刺发射器"), SerializeField]
        public Emitter DashEnterEmitter;
        [FieldName("冲刺持续发射器"), SerializeField]
        public Emitter DashDurationEmitter;
        [EnumName("进入冲刺音效"), SerializeField]
        public EnumAudioClip DashEnterClip;
        [FieldName("退出冲刺特效"), SerializeField]
        public GameObject DashExitEffect;
        [FieldName("退出冲刺发射器"), SerializeField]
        public GameObject DashExitEmitter;
        [EnumName("退出冲刺音效"), SerializeField]
        public EnumAudioClip DashExitClip;
    }
    #endregion

    /// <summary>
    /// Indexed by Bounce; Bounce1 to Bounce5 read entries 0 to 4.
    /// </summary>
    [Header("弹球")]
    public List<BallData> Datas1;
    #region 高级参数
    [FieldName("跳跃速度"), SerializeField]
    public float m_JumpSpeed = 10f;
    public Ease m_JumpEaseX = Ease.Linear;
    public Ease m_JumpEaseY = Ease.Linear;
    public Ease m_JumpEaseY1 = Ease.Linear;
    
    [FieldName("上跳Y最高点倍率"), SerializeField]
    public float RateY = 1.25f;
    [FieldName("上跳Y最高点位置"), SerializeField]
    public float Point = 0.618f;

    [FieldName("平跳Y增加高度"), SerializeField]
    public float RateY1 = 1.25f;
    [FieldName("平跳Y最高点位置"), SerializeField]
    public float Point1 = 0.618f;

    [FieldName("下跳Y增加高度"), SerializeField]
    public float RateY2 = 1.25f;
    [FieldName("下跳Y最高点位置"), SerializeField]
    public float Point2 = 0.618f;

    /// <summary>
    /// Step of the pull loops: it is both the wait between updates and the amount taken off
    /// duration on each pass.
    /// </summary>
    [FieldName("朝向检测时间间隔"), SerializeField]
    public float Interval = 0.1f;
    /// <summary>
    /// Horizontal distance inside which the pull is set to zero.
    /// </summary>
    [FieldName("引力安全距离"), SerializeField]
    public float MinDistance = 0.2f;

    /// <summary>
    /// Share of each bounce's distance used on the rise, with the rest used on the fall; 0.4 of 2
    /// units gives 0.8 up and 1.2 down.
    /// </summary>
    [FieldName("上跳部分使用距离百分比"), SerializeField]
    public float DistanceRate;
    /// <summary>
    /// Share of each bounce's time used on the rise, with the rest used on the fall.
    /// </summary>
    [FieldName("上跳部分使用时间百分比"), SerializeField]
    public float TimeRate;


    [FieldName("上跳曲线X"), SerializeField]
    public Ease UpEaseX;
    [FieldName("上跳曲线Y"), SerializeField]
    public Ease UpEaseY;

    [FieldName("下落曲线X"), SerializeField]
    public Ease DownEaseX;
    [FieldName("下落曲线Y"), SerializeField]
    public Ease DownEaseY;

    /// <summary>
    /// Cracks spawned by ZhaLie from both ZhaDi and CJB; only Close clears this list.
    /// </summary>
    private List<GameObject> m_TempObj = new();
    #endregion

    /// <summary>
    /// 砸地数据
    /// </summary>
    [System.Serializable]
    public struct Data1
    {
        [FieldName("萃香放大比例"), SerializeField]
        public float BigRate;
        [FieldName("上飞用时"), SerializeField]
        public float JumpTime;
        [FieldName("随机等待时长范围"), SerializeField]
        public Vector2 DelayTimeRange;
        [FieldName("砸地发射器"), SerializeField]
        public GameObject Emitter;
        [FieldName("下砸用时"), SerializeField]
        public float FallTime;
        /// <summary>
        /// Read by ABBA; any value other than 1 and -1 spawns in both directions.
        /// </summary>
        [FieldName("冲击波方向，-1左1右0两侧"), SerializeField]
        public int Dir;
        /// <summary>
        /// Wait after the slam impact before the row starts.
        /// </summary>
        [FieldName("第一段冲击波延时"), SerializeField]
        public float Delay;
        /// <summary>
        /// Counted from the start of the row, not its end, because ZhaDi does not wait for ABBA.
        /// </summary>
        [FieldName("冲击波结束延时多久开始缩小"), SerializeField]
        public float Delay1;

        [FieldName("地裂发射器，可为空"), SerializeField]
        public GameObject DiLieEmitter;
        [FieldName("地裂发射器Y"), SerializeField]
        public float EmitterY;
        [FieldName("地裂爆点特效，可为空"), SerializeField]
        public GameObject DiLieEffect;
        [FieldName("地裂爆点特效Y"), SerializeField]
        public float EffectY;

        [Header("冲击波数据"), SerializeField]
        public List<Data2> Datas;
    }
    /// <summary>
    /// 后半场冲击波一条
    /// </summary>
    [System.Serializable]
    public struct Data2
    {
        [FieldName("炸裂预制体"), SerializeField]
        public GameObject Prefab;
        [FieldName("炸裂物体角度波动范围"), SerializeField]
        public Vector2 AngleRangdomRange;
        /// <summary>
        /// How long ZhaLie waits after this crack before the row takes its next step.
        /// </summary>
        [FieldName("距离下一波时长"), SerializeField]
        public float NextTime;
        /// <summary>
        /// Added to the running x before this crack is placed.
        /// </summary>
        [FieldName("间隔"), SerializeField]
        public float NextDistance;
        [FieldName("上浮时间"), SerializeField]
        public float UpTime;
        /// <summary>
        /// Only a (0,0) value takes DefaultUpDistanceRange.
        /// </summary>
        [FieldName("上浮高度范围"), SerializeField]
        public Vector2 UpDistanceRange;
        [FieldName("停留时间"), SerializeField]
        public float StayTime;
        [FieldName("下沉时间"), SerializeField]
        public float DownTime;
    }
    /// <summary>
    /// 后半场冲击波
    /// </summary>
    [System.Serializable]
    public struct Data3
    {
        /// <summary>
        /// Same rule as Data1.Dir, read by CJB.
        /// </summary>
        [FieldName("冲击波方向，-1左1右0两侧"), SerializeField]
        public int Dir;
        /// <summary>
        /// Wait at the start of CJB before the first crack.
        /// </summary>
        [FieldName("第一段冲击波延时"), SerializeField]
        public float Delay;

        [FieldName("地裂发射器，可为空"), SerializeField]
        public GameObject DiLieEmitter;
        [FieldName("地裂发射器Y"), SerializeField]
        public float EmitterY;
        [FieldName("地裂爆点特效，可为空"), SerializeField]
        public GameObject DiLieEffect;
        [FieldName("地裂爆点特效Y"), SerializeField]
        public float EffectY;

        [Header("冲击波数据"), SerializeField]
        public List<Data2> Datas;
    }
}
