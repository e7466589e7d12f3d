/*
 * Runs one boss's scripted performances: the battle intro, the defeat sequence, and two kinds of
 * dash attack whose settings come from the inspector lists DashSlashes and SlashDatas. Start binds
 * four named events to handlers and OnDestroy unbinds them; Show and Hide scale
 * Boss.Instance.FaZhen up or down. The numbered DashSlashN and SlashN wrappers start DashSlash or
 * Slash with a fixed index and keep the coroutine in m_Slash, so DashClashClear can stop it. Timer
 * task ids go into DashClashTasks and the movement tween into m_CurDashClashTween, which
 * DashClashClear deletes and kills. Update cancels a running DashSlash once the boss leaves its
 * allowed area, and it clamps the boss to Range on every frame.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Task = System.Threading.Tasks.Task;

public class BossPerformance_Aya : BossPerformanceBase
{
    /// <summary>
    /// The BattleBefore intro plays BattleEffectA on the normal path and BattleEffectB when the
    /// current level id is 66. Each effect is switched off and then on again, so it is re-enabled
    /// even if it was already active, and it is hidden once the intro hands over to the base class.
    /// </summary>
    [FieldName("开战特效A")]
    public GameObject BattleEffectA;
    [FieldName("开战特效B")]
    public GameObject BattleEffectB;
    [Header("Boss活动范围")]
    public Vector4 Range;
    /// <summary>
    /// DashSlash plays XuliClip when a dash starts, XuliFinishClip after the config's
    /// XuliClipDelay, and SlashClip at the start of every segment.
    /// </summary>
    [EnumName("冲刺音效")]
    public EnumAudioClip SlashClip;
    [EnumName("蓄力音效")]
    public EnumAudioClip XuliClip;
    [EnumName("蓄力完成音效")]
    public EnumAudioClip XuliFinishClip;
    [FieldName("冲刺斩预警时长")]
    public float WarningTime;
    [FieldName("预警线特效")]
    public GameObject WarningPrefab;
    [FieldName("冲刺斩动画蓄力特效")]
    public GameObject DashClashXuLi;
    [FieldName("起手动画名")]
    public string StartAnim;
    [FieldName("冲刺曝气特效")]
    public GameObject BaoQi;
    [FieldName("曝气特效距中心点距离")]
    public float BaoQiDistance;
    [FieldName("冲刺斩最小距离")]
    public float MinDistance;
    [FieldName("冲刺斩蓄力动画")]
    public string SlashXuliAnim;
    [FieldName("冲刺斩碰撞器")]
    public Collider2D SlashColllider;
    [FieldName("冲刺斩碰撞器1")]
    public Collider2D SlashColllider1;
    [Header("冲刺斩配置")]
    public List<DashSlashCfg> DashSlashes;
    /// <summary>
    /// Set to true during a DashSlash segment whose point has z ≥ 10, or whose x and y are 0 with z
    /// ≥ 0. It is cleared at the start of every segment, by DashClashClear, and when Update cancels
    /// a dash.
    /// </summary>
    [HideInInspector] public bool TargetPlayer;
    /// <summary>
    /// True from the start of DashSlash until its last segment ends or DashClashClear runs. It
    /// gates the cancel checks in Update, which copies it into Boss.Instance.Performancing on every
    /// frame.
    /// </summary>
    [HideInInspector] public bool m_DashClashing;
    /// <summary>
    /// A 0/1 flag. When a config's FallDelay1 is nonzero, DashSlash sets it to 0 and a timer sets
    /// it back to 1. Update's cancel path also schedules it to become 1 after FallDelay2, and
    /// YoumuGravityBulletEvent exposes it.
    /// </summary>
    [HideInInspector] public int OpenGravity;
    /// <summary>
    /// DashSlashCfg is a struct, so this field holds a copy of the list entry (its Points and
    /// StayTime lists are still shared references). Until the first DashSlash it holds default
    /// values, with null references.
    /// </summary>
    DashSlashCfg m_CurDashSlashData;
    Tween m_CurDashClashTween;
    /// <summary>
    /// Id of the single pending timer that sets OpenGravity to 1. Every scheduler deletes the old
    /// id before storing a new one, so at most one such task is pending. DashClashClear leaves it
    /// in place.
    /// </summary>
    int GravityBulletDelayTask;
    /// <summary>
    /// Coroutine last started by a DashSlashN or SlashN wrapper. DashClashClear stops it.
    /// </summary>
    Coroutine m_Slash;
    List<Emitter> m_Emitters;
    [Header("左右相通冲刺斩配置")]
    public List<Data> SlashDatas;
    /// <summary>
    /// SlashXuliClip, SlashXuliEffect, SlashClip1, SlashEffect, SlashEffect1 and SlashAnimName are
    /// used only by Slash. SlashEffect is toggled in place for each dash, while SlashEffect1 is
    /// copied at its own world position for each dash.
    /// </summary>
    [EnumName("蓄力音效")]
    public EnumAudioClip SlashXuliClip;
    [FieldName("蓄力特效，以身上的为模板创建")]
    public GameObject SlashXuliEffect;
    [EnumName("冲刺音效")]
    public EnumAudioClip SlashClip1;
    [FieldName("冲刺特效，跟随，仅显示隐藏")]
    public GameObject SlashEffect;
    [FieldName("冲刺特效，不跟随，以身上的为模板创建")]
    public GameObject SlashEffect1;
    [FieldName("冲刺动画名")]
    public string SlashAnimName;
    /// <summary>
    /// The current scale tween on FaZhen. Show and Hide kill it before starting a new one, so two
    /// opposing scale tweens never run at once.
    /// </summary>
    Tween m_FZTween;
    /// <summary>
    /// The event names here must match, character for character, the ones in OnDestroy and in the
    /// ExecuteEvent calls inside DashSlash and Slash.
    /// </summary>
    private void Start()
    {
        EventMgr.RegisterEvent("妖梦重力弹", YoumuGravityBulletEvent);
        EventMgr.RegisterEvent("冲刺斩结束", SlashFinish);
        EventMgr.RegisterEvent("显示Boss法阵", Show);
        EventMgr.RegisterEvent("隐藏Boss法阵", Hide);
    }
    /// <summary>
    /// Guarded by m_Show, which starts true. A show event therefore does nothing until a hide event
    /// has run, and repeated show events do not restart the tween. Otherwise it scales FaZhen to 2
    /// over 0.25 s. It returns null to fit the event handler signature.
    /// </summary>
    object Show(object[] arg)
    {
        if (m_Show) { return null; }
        m_FZTween.Kill();
        m_Show = true;
        print(111111111);
        m_FZTween = Boss.Instance.FaZhen.transform.DOScale(Vector3.one * 2, 0.25f);
        return null;
    }
    /// <summary>
    /// The mirror of Show: it runs only while m_Show is true, flips the flag first, and scales
    /// FaZhen to zero over 0.25 s.
    /// </summary>
    object Hide(object[] arg)
    {
        if (!m_Show) { return null; }
        m_Show = false;
        m_FZTween.Kill();
        print(2222222222);
        m_FZTween = Boss.Instance.FaZhen.transform.DOScale(Vector3.zero, 0.25f);
        return null;
    }
    /// <summary>
    /// Timer task ids from both DashSlash and Slash (the sound cue and every bullet or prefab
    /// spawn). DashClashClear deletes all of them and empties the list, so a cancelled attack stops
    /// spawning.
    /// </summary>
    List<int> DashClashTasks = new List<int>();
    bool m_Show = true;
    /// <summary>
    /// Unbinds the same four handlers that Start bound, then runs the base teardown.
    /// </summary>
    public override void OnDestroy()
    {
        EventMgr.UnRegisterEvent("妖梦重力弹", YoumuGravityBulletEvent);
        EventMgr.UnRegisterEvent("冲刺斩结束", SlashFinish);
        EventMgr.UnRegisterEvent("显示Boss法阵", Show);
        EventMgr.UnRegisterEvent("隐藏Boss法阵", Hide);
        base.OnDestroy();
    }
    public void AnimMixSetting()
    {

    }
    /// <summary>
    /// Turns the boss mesh back on (HideSpine may have turned it off), cancels any dash and its
    /// pending spawns, then runs the base close.
    /// </summary>
    public override void Close(bool closeAllCoroutine = false)
    {
        Boss.Instance.Spine.Anim.GetComponent<MeshRenderer>().enabled = true;
        DashClashClear(false);
        base.Close(closeAllCoroutine);
    }
    /// <summary>
    /// The defeat sequence. Level 66 gets a short version. Every other level gets a slow-motion
    /// version driven almost entirely by nested timer callbacks, which keep running after this
    /// coroutine has ended.
    /// </summary>
    public override IEnumerator Common()
    {
        if(BaseSingleTon<BattleManager>.Instance._currentLevelId == 66)
        {
            for(int i = 0; i < 6; i++)
            {
                // Six one-shot tasks at i² × 50 ms (0, 50, 200, 450, 800 and 1250 ms). Each sets a
                // zero-length mix into the breath animation and forces that animation, so it takes
                // over at once even if another animation started in between. The ids go into
                // TimeTasks.
                TimeTasks.Add(TimeManager.Timer.AddTimeTask((a) =>
                {
                    Boss.Instance.Spine.StateData.SetMix(Boss.Instance.Spine.GetCurAnimName(), Boss.Instance.Spine.GetBreath(), 0);
                    Boss.Instance.Spine.SetAnimForce(Boss.Instance.Spine.GetBreath(), true);
                }, Mathf.Pow(i, 2) * 50f, TimeUnit.Millisecond, 1));
            }
            // After 0.2 s it raises the boss-destroyed and summon-destroyed events, clears camera
            // and gamepad shake, then waits 2 s before deciding whether to advance.
            yield return new WaitForSeconds(0.2f);
            EventMgr.ExecuteEvent(EventName.BossDes);
            EventMgr.ExecuteEvent(EventName.DesPlayerSummon);
            MonoSingleton<GamepadShakeMgr>.Instance.ClearAllShake();
            MonoSingleton<CameraShakeMgr>.Instance.ClearAllShake();
            yield return new WaitForSeconds(2);
            // Skipped while PausePanel reports a restart, so a restart neither records the time
            // nor advances the battle. BattleAfter is set only when NotLast is false.
            if (!PausePanel.Instance.Restarting)
            {
                // 1500 ms on the unscaled timer after scheduling, the Animator is disabled and
                // Facade shrinks to zero over 0.1 s.
                TimeManager.Timer.AddUnscaledTimeTask((a) =>
                {
                    Boss.Instance.Animator.enabled = false;
                    Boss.Instance.Facade.transform.DOScale(0f, 0.1f);
                }, 1500, TimeUnit.Millisecond);
                BaseSingleTon<BattleManager>.Instance.UsedTime = BattlePanel.Instance.UsedTime;
                BattlePanel.Instance.ResetUsedTime();
                if (!NotLast)
                {
                    BaseSingleTon<BattleManager>.Instance.BattleAfter = true;
                }
                EventMgr.ExecuteEvent(EventName.NextAction);
            }
        }
        else
        {
            // Five frames later it picks the defeat animation: "Stand_defeat" if the recorded
            // animation name is "Stand", otherwise the Spine's death animation.
            TimeManager.Timer.AddFrameTask((a) =>
            {
                if (Boss.Instance.SpineAnimNameRecord == "Stand")
                {
                    Boss.Instance.Spine.SetAnimForce("Stand_defeat", true);
                }
                else
                {
                    Boss.Instance.Spine.SetAnimForce(Boss.Instance.Spine.GetDeath(), true);
                }
            }, 5);
            // The same choice is re-applied at 0, 50, 200, 450, 800 and 1250 ms, but only when the
            // playing animation is not already the chosen one, so a running defeat animation is
            // not restarted.
            for (int i = 0; i < 6; i++)
            {
                TimeTasks.Add(TimeManager.Timer.AddTimeTask((a) =>
                {
                    if (Boss.Instance.SpineAnimNameRecord == "Stand")
                    {
                        if (Boss.Instance.Spine.Anim.AnimationName != "Stand_defeat")
                        {
                            Boss.Instance.Spine.SetAnimForce("Stand_defeat", true);
                        }
                    }
                    else
                    {
                        if (Boss.Instance.Spine.Anim.AnimationName != Boss.Instance.Spine.GetDeath())
                        {
                            Boss.Instance.Spine.SetAnimForce(Boss.Instance.Spine.GetDeath(), true);
                        }
                    }
                }, Mathf.Pow(i, 2) * 50f, TimeUnit.Millisecond, 1));
            }

            // The extra 3-second position shake runs only when the level id is 0.
            if (BaseSingleTon<BattleManager>.Instance._currentLevelId == 0)
            {
                Boss.Instance.transform.DOShakePosition(3, new Vector3(0.1f, 0.1f), 10, 90, false, true);
            }
            if(BaseMonoSingleTon<GameManager>.Instance.CurTaskId > 100 && BaseMonoSingleTon<GameManager>.Instance.CurTaskId < 200 && !BaseSingleTon<SaveManager>.Instance.CurSave1Data.Crystal.Contains(BaseMonoSingleTon<GameManager>.Instance.CurTaskId))
            {
                // Focuses the camera half a unit above this object. The fourth argument is 7 when
                // Player.AllStageNoHit equals 1, and 6 otherwise.
                CameraFollow.Instance.Focus1(new Vector3(transform.position.x, transform.position.y + 0.5f, 0), 4, 0.3f, Player.AllStageNoHit == 1 ? 7 : 6, 0.8f);
            }
            else
            {
                CameraFollow.Instance.Focus1(new Vector3(transform.position.x, transform.position.y + 0.5f, 0), 4, 0.3f, Player.AllStageNoHit == 1 ? 7 : 6, 0.8f);
            }
            GamepadShakeMgr.SetVibration(EnumBind.BossSmallShake);
            CameraShakeMgr.SetVibration(EnumCameraShakeData.A3);
            // 3000 ms later it switches to the big shake, stops the Animator, shrinks Facade over
            // 0.3 s and starts the final UI sequence. The times in the comments below are counted
            // from this task.
            TimeManager.Timer.AddTimeTask((a) =>
            {
                MonoSingleton<GamepadShakeMgr>.Instance.ClearAllShake();
                MonoSingleton<CameraShakeMgr>.Instance.ClearAllShake();
                GamepadShakeMgr.SetVibration(EnumBind.BossBigShake);
                CameraShakeMgr.SetVibration(EnumCameraShakeData.A4);
                Boss.Instance.Animator.enabled = false;
                Boss.Instance.Facade.transform.DOScale(0f, 0.3f);
                GameObject go = null;
                // A crystal is spawned only when CurTaskId is between 101 and 199 and the save's
                // Crystal list does not yet hold it. At 300 ms it appears at the boss. 500 ms
                // later it starts rising 5 units over 1 s. 1000 ms after that it jumps to 2 units
                // above the player and drops to the player's height in 0.25 s.
                if (BaseMonoSingleTon<GameManager>.Instance.CurTaskId > 100 && BaseMonoSingleTon<GameManager>.Instance.CurTaskId < 200 && !BaseSingleTon<SaveManager>.Instance.CurSave1Data.Crystal.Contains(BaseMonoSingleTon<GameManager>.Instance.CurTaskId))
                {
                    TimeManager.Timer.AddTimeTask((f) =>
                    {
                        go = Instantiate(BaseMonoSingleTon<GameManager>.Instance.ShuiJing);
                        go.transform.position = Boss.Instance.transform.position;
                        TimeManager.Timer.AddTimeTask((a1) =>
                        {
                            Tweens.Add(go.transform.DOMoveY(go.transform.position.y + 5f, 1).SetEase(Ease.Linear));
                            TimeManager.Timer.AddTimeTask((a2) =>
                            {
                                go.transform.position = Player.Instance.transform.position + new Vector3(0f, 2f, 0f);
                                Tweens.Add(go.transform.DOMoveY(Player.Instance.transform.position.y, 0.25f).SetEase(Ease.Linear));
                            }, 1000, TimeUnit.Millisecond, 1);
                        }, 500, TimeUnit.Millisecond, 1);
                    }, 300, TimeUnit.Millisecond, 1);
                }
                EventMgr.ExecuteEvent(EventName.BossDes);
                EventMgr.ExecuteEvent(EventName.DesPlayerSummon);
                // Timescale drops to 0.25 over 0.35 s while DefeatMask fades to 0.6 alpha. Both
                // tweens use SetUpdate(true), so the slowdown they cause does not slow the tweens
                // themselves.
                TimeManager.Timer.AddTimeTask((b) =>
                {
                    UIMgr.Instance.DefeatMask.color = new Color(0, 0, 0, 0);
                    UIMgr.Instance.DefeatMask.gameObject.SetActive(true);
                    DOTween.To(() => Time.timeScale, a => Time.timeScale = a, 0.25f, 0.35f).SetUpdate(true);
                    UIMgr.Instance.DefeatMask.DOFade(0.6f, 0.5f).SetUpdate(true).onComplete = () =>
                    {
                        // Once the fade ends, it waits 300 ms on the unscaled timer, plays the
                        // finish sound and shows the banner prefab under UIMgr (destroyed after 5
                        // s). Both use the perfect variant when Player.AllStageNoHit is 1.
                        TimeManager.Timer.AddUnscaledTimeTask((g) =>
                        {
                            AudioMgr.PlaySound(Player.AllStageNoHit == 1 ? EnumBind.WanMeiJueZhuo : EnumBind.JueZhuo, AudioMgr.AudioType.Sound);
                            Destroy(Instantiate(BaseSingleTon<AssetManager>.Instance.LoadAssetSync<GameObject>(DataMgr.AssetPathDic[Player.AllStageNoHit == 1 ? "完美决着" : "决着"]), UIMgr.Instance.transform), 5);
                            // The banner stays 3000 ms for a perfect clear and 2000 ms otherwise.
                            // Then the mask fades out and is deactivated, timescale returns to 1,
                            // and 800 ms later the battle advances unless a restart is in
                            // progress.
                            TimeManager.Timer.AddUnscaledTimeTask((f) =>
                            {
                                MonoSingleton<GamepadShakeMgr>.Instance.ClearAllShake();
                                UIMgr.Instance.DefeatMask.DOFade(0, 0.35f).SetUpdate(true).onComplete = () =>
                                {
                                    UIMgr.Instance.DefeatMask.gameObject.SetActive(false);
                                };
                                DOTween.To(() => Time.timeScale, a => Time.timeScale = a, 1, 0.35f).SetUpdate(true);
                                TimeManager.Timer.AddUnscaledTimeTask((h) =>
                                {
                                    if (!PausePanel.Instance.Restarting)
                                    {
                                        BaseSingleTon<BattleManager>.Instance.UsedTime = BattlePanel.Instance.UsedTime;
                                        BattlePanel.Instance.ResetUsedTime();
                                        if (!NotLast)
                                        {
                                            BaseSingleTon<BattleManager>.Instance.BattleAfter = true;
                                        }
                                        EventMgr.ExecuteEvent(EventName.NextAction);
                                    }
                                }, 800, TimeUnit.Millisecond, 1);
                            }, Player.AllStageNoHit == 1 ? 3000 : 2000, TimeUnit.Millisecond, 1);
                        }, 300, TimeUnit.Millisecond, 1);
                    };
                }, 300, TimeUnit.Millisecond, 1);

            }, 3000, TimeUnit.Millisecond, 1);
            // Nothing in this branch yields before this point, so callers waiting on Common resume
            // within the same frame while the timers finish the sequence.
            yield break;
        }
    }
    /// <summary>
    /// Intro before the fight. Both branches end by starting base.BattleBefore as a separate
    /// coroutine from a timer callback, so this coroutine itself ends soon after scheduling those
    /// callbacks.
    /// </summary>
    public override IEnumerator BattleBefore()
    {
        if (BaseSingleTon<BattleManager>.Instance._currentLevelId == 66)
        {
            // On level 66, the player's current HP, SnowflakeFragment and level are stored in
            // BattleManager before the intro runs.
            BaseSingleTon<BattleManager>.Instance.OldHP = (int)Player.Instance.CurHP;
            BaseSingleTon<BattleManager>.Instance.OldHP_Clip = Player.Instance.SnowflakeFragment;
            BaseSingleTon<BattleManager>.Instance.OldLevel = Player.Instance.CurLevel;
            Player.CanOpenPause = false;
            CameraFollow.Instance.Focus(new Vector3(4, 4, 0), 3.5f, 0.3f);
            yield return new WaitForSeconds(0.5f);
            BattleEffectB.SetActive(false);
            BattleEffectB.SetActive(true);
            // When the one-shot "A_3_battle_on" track completes, the Complete handler chains
            // "A_3_battle_off".
            var track = Boss.Instance.Spine.SetAnimForce("A_3_battle_on", false, true);
            track.Complete += delegate (Spine.TrackEntry trackEntry)
            {
                Boss.Instance.Spine.SetAnimForce("A_3_battle_off", false);
            };
            yield return new WaitForSeconds(0.6f);
            // Timescale drops to 0.16 over 0.4 s, and the callbacks below run on unscaled time. At
            // 300 ms the StartSpine banner appears under UIMgr (destroyed after 3 s). 2000 ms
            // later timescale returns to 1. 1900 ms after the banner FaZhen is shown, and 600 ms
            // later the spine rotation is reset and base.BattleBefore starts, about 2800 ms after
            // the slowdown.
            DOTween.To(() => Time.timeScale, a => Time.timeScale = a, 0.16f, 0.4f).SetUpdate(true);
            TimeManager.Timer.AddUnscaledTimeTask((a) =>
            {
                var g = Instantiate(Boss.Instance.StartSpine, UIMgr.Instance.transform);
                g.GetComponent<RectTransform>().anchoredPosition = Boss.Instance.StartSpinePos;
                Destroy(g, 3);
                TimeManager.Timer.AddUnscaledTimeTask((b) =>
                {
                    DOTween.To(() => Time.timeScale, a => Time.timeScale = a, 1, 0.25f).SetUpdate(true);
                }, 2000, TimeUnit.Millisecond, 1);
                TimeManager.Timer.AddUnscaledTimeTask((b) =>
                {
                    Boss.Instance.FaZhen.gameObject.SetActive(true);
                    TimeManager.Timer.AddUnscaledTimeTask((c) =>
                    {
                        Boss.Instance.Spine.Trans.localEulerAngles = Vector3.zero;
                        BattleEffectB.SetActive(false);
                        StartCoroutine(base.BattleBefore());
                    }, 600, TimeUnit.Millisecond, 1);
                }, 1900, TimeUnit.Millisecond, 1);
            }, 300, TimeUnit.Millisecond, 1);
        }
        else
        {
            // The intro for every other level uses the same timeline with BattleEffectA. It plays
            // "B_3_battle_on" and then loops "A_3_battle_loop", waits 2.7 s instead of 0.5 + 0.6,
            // and slows time to 0.2.
            Player.CanOpenPause = false;
            CameraFollow.Instance.Focus(new Vector3(4, 4, 0), 3.5f, 0.3f);
            BattleEffectA.SetActive(false);
            BattleEffectA.SetActive(true);
            var track = Boss.Instance.Spine.SetAnimForce("B_3_battle_on", false, true);
            track.Complete += delegate (Spine.TrackEntry trackEntry)
            {
                Boss.Instance.Spine.SetAnimForce("A_3_battle_loop", true, true);
            };
            yield return new WaitForSeconds(2.7f);
            DOTween.To(() => Time.timeScale, a => Time.timeScale = a, 0.2f, 0.4f).SetUpdate(true);
            TimeManager.Timer.AddUnscaledTimeTask((a) =>
            {
                var g = Instantiate(Boss.Instance.StartSpine, UIMgr.Instance.transform);
                g.GetComponent<RectTransform>().anchoredPosition = Boss.Instance.StartSpinePos;
                Destroy(g, 3);
                TimeManager.Timer.AddUnscaledTimeTask((b) =>
                {
                    DOTween.To(() => Time.timeScale, a => Time.timeScale = a, 1, 0.25f).SetUpdate(true);
                }, 2000, TimeUnit.Millisecond, 1);
                TimeManager.Timer.AddUnscaledTimeTask((b) =>
                {
                    Boss.Instance.FaZhen.gameObject.SetActive(true);
                    TimeManager.Timer.AddUnscaledTimeTask((c) =>
                    {
                        Boss.Instance.Spine.Trans.localEulerAngles = Vector3.zero;
                        BattleEffectA.SetActive(false);
                        StartCoroutine(base.BattleBefore());
                    }, 600, TimeUnit.Millisecond, 1);
                }, 1900, TimeUnit.Millisecond, 1);
            }, 300, TimeUnit.Millisecond, 1);
        }
    }
    public override IEnumerator BossEnter()
    {
        yield return base.BossEnter();
        AnimMixSetting();
    }
    public override IEnumerator ReopenBattleBeforePerformance()
    {
        AnimMixSetting();
        yield return base.ReopenBattleBeforePerformance();
    }
    /// <summary>
    /// This method has no yield, so FaZhen is activated at the moment the method is called, before
    /// the returned base enumerator is first advanced.
    /// </summary>
    public override IEnumerator StageBefore_0()
    {
        Boss.Instance.FaZhen.gameObject.SetActive(true);
        return base.StageBefore_0();
    }
    /// <summary>
    /// DashSlashN starts DashSlash(N − 1). StartCoroutine runs DashSlash up to its first yield
    /// before the result is stored, so the DashClashClear at its top still sees the previous
    /// m_Slash and stops that coroutine, not the new one. Yielding the Coroutine makes the caller
    /// wait for the whole dash.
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
    /// Hands ToolFun.EventTemplate the value 0 while a DashSlash is running and 1 otherwise,
    /// together with the event arguments and a setter callback.
    /// </summary>
    object SlashFinish(object[] arg)
    {
        int isClash = m_DashClashing ? 0 : 1;
        return ToolFun.EventTemplate(isClash, arg, (x) => { isClash = x; });
    }
    /// <summary>
    /// Hands ToolFun.EventTemplate the current OpenGravity and a callback that assigns OpenGravity,
    /// so the event can carry the flag in either direction through that helper.
    /// </summary>
    object YoumuGravityBulletEvent(object[] arg)
    {
        return ToolFun.EventTemplate(OpenGravity, arg, (x) => { OpenGravity = x; });
    }
    /// <summary>
    /// One configurable dash attack. It clears any earlier dash, plays an optional windup with a
    /// timed warning line, then dashes through every entry of Points in order, waiting StayTime[k]
    /// after segment k. In a point, x and y give a fixed target, or both 0 mean "toward the
    /// player". z is a flag: |z| mod 10 = 1 aims with a warning line, z ≥ 0 on a player-targeted
    /// point sets TargetPlayer, and z ≥ 10 always sets it.
    /// </summary>
    public IEnumerator DashSlash(int index)
    {
        DashClashClear();
        // The config is copied into m_CurDashSlashData so that Update and DashClashClear can read
        // FallDelay2 and Effect while this dash runs.
        m_CurDashSlashData = DashSlashes[index];
        m_DashClashing = true;
        Vector3 playerPos = Vector3.zero;
        AudioMgr.PlaySound(XuliClip, AudioMgr.AudioType.Sound);
        // The windup-finish sound fires XuliClipDelay seconds later (0.8 gives 800 ms). Its id is
        // kept so that a cancelled dash silences it.
        DashClashTasks.Add( TimeManager.Timer.AddTimeTask((a) =>
        {
            AudioMgr.PlaySound(XuliFinishClip, AudioMgr.AudioType.Sound);
        } , DashSlashes[index].XuliClipDelay * 1000, TimeUnit.Millisecond, 1));
        // For the first point only, the aim and warning are done by a timer during the windup, not
        // inside the loop. For example, z = 1, 11, −1 or 21 give |z| mod 10 = 1.
        if (Mathf.Abs(m_CurDashSlashData.Points[0].z) % 10 == 1)
        {
            DashClashTasks.Add(TimeManager.Timer.AddTimeTask((a) =>
            {
                Boss.Instance.Trans.eulerAngles = new Vector3(0, Boss.Instance.Trans.eulerAngles.y, 0);
                float angle = 0;
                // A first point with x and y both 0 aims at Player.Heart and stores that position
                // in playerPos, so the first segment later dashes to where the heart was when the
                // warning appeared.
                if (m_CurDashSlashData.Points[0].x == 0 && m_CurDashSlashData.Points[0].y == 0)
                {
                    playerPos = Player.Heart.position;
                    // With an AngleRange, the aim angle is first brought into [0, 360) and
                    // replaced by ToolFun.GetNearestAngle when it falls outside the normalized
                    // bounds. For example, AngleRange (200, 340) with the player straight up at
                    // 90° is outside, so the helper's result is used.
                    if (m_CurDashSlashData.AngleRange != Vector2.zero)
                    {
                        angle = Vector2.SignedAngle(Vector2.right, playerPos - Boss.Instance.中心点.position);
                        angle = (angle + 360) % 360;
                        Vector2 range = new Vector2((m_CurDashSlashData.AngleRange.x + 360) % 360, (m_CurDashSlashData.AngleRange.y + 360) % 360);
                        if (angle > Mathf.Max(range.x, range.y) || angle < Mathf.Min(range.x, range.y))
                        {
                            angle = ToolFun.GetNearestAngle(angle, m_CurDashSlashData.AngleRange.x, m_CurDashSlashData.AngleRange.y);
                        }
                        // Every branch ends with the target direction minus 180°, which is the z
                        // rotation given to the warning line. A target at 30° gives (30 + 360) %
                        // 360 − 180 = −150.
                        angle -= 180;
                    }
                    else
                    {
                        angle = Vector2.SignedAngle(Vector2.right, playerPos - Boss.Instance.中心点.position) + 360;
                        angle = angle % 360 - 180;
                    }
                }
                else
                {
                    angle = Vector2.SignedAngle(Vector2.right, m_CurDashSlashData.Points[0] - Boss.Instance.中心点.position) + 360;
                    angle = angle % 360 - 180;
                }
                var warning = Instantiate(WarningPrefab);
                warning.transform.position = Boss.Instance.中心点.position;
                warning.transform.eulerAngles = new Vector3(warning.transform.eulerAngles.x, warning.transform.eulerAngles.y, angle);
                // The boss gets y rotation 180 when ToolFun.RemapAngle of the target direction
                // (angle + 180) is below 90 or above 270, and 0 otherwise.
                Boss.Instance.Trans.eulerAngles = new Vector3(Boss.Instance.Trans.eulerAngles.x, ToolFun.RemapAngle(angle + 180) < 90 || ToolFun.RemapAngle(angle + 180) > 270 ? 180 : 0, Boss.Instance.Trans.eulerAngles.z);
                Boss.Instance.Spine.Trans.localEulerAngles = Vector3.zero;
            }, (m_CurDashSlashData.StartAnimTotalTime - WarningTime) * 1000, TimeUnit.Millisecond, 1));
        }
        else
        {
            Boss.Instance.Spine.Trans.localEulerAngles = Vector3.zero;
        }
        // A nonzero FallDelay1 cancels any pending gravity task, sets OpenGravity to 0 at once and
        // schedules it back to 1 after FallDelay1 seconds.
        if (m_CurDashSlashData.FallDelay1 != 0)
        {
            TimeManager.Timer.DeleteTimeTask(GravityBulletDelayTask);
            OpenGravity = 0;
            GravityBulletDelayTask = TimeManager.Timer.AddTimeTask((a) =>
            {
                OpenGravity = 1;
            }, m_CurDashSlashData.FallDelay1 * 1000, TimeUnit.Millisecond, 1);
        }
        // The windup runs only when StartAnimTotalTime is nonzero. Otherwise the first segment
        // starts in this same frame.
        if(m_CurDashSlashData.StartAnimTotalTime!=0)
        {
            if (DashClashXuLi != null)
            {
                DashClashXuLi.SetActive(false);
                DashClashXuLi.SetActive(true);
            }
            float delay = 0;
            if (!string.IsNullOrEmpty(SlashXuliAnim))
            {
                // delay is read from Spine.GetDuration() before the windup animation is set. The
                // two waits below add up to StartAnimTotalTime − 0.3 s whenever delay is at least
                // 0.3, so 1.5 gives 1.2 s. With no windup animation, delay is 0 and the negative
                // first wait lasts a single frame.
                delay = Boss.Instance.Spine.GetDuration();
                Boss.Instance.Spine.SetAnimForce(string.IsNullOrEmpty(m_CurDashSlashData.StartAnim) ? SlashXuliAnim : m_CurDashSlashData.StartAnim, false, true);
            }
            yield return new WaitForSeconds(delay - 0.3f);
            yield return new WaitForSeconds(m_CurDashSlashData.StartAnimTotalTime - delay);
        }
        
        // orderIndex walks StayTime in step with Points, so StayTime needs at least as many
        // entries as Points.
        int orderIndex = 0;
        bool first = true;
        // Raises the event that Start bound to Hide, so FaZhen shrinks away for the duration of
        // the dash.
        EventMgr.ExecuteEvent("隐藏Boss法阵");
        foreach (var item in m_CurDashSlashData.Points)
        {
            TargetPlayer = false;
            Boss.Instance.Ghost = true;
            // Only the first segment keeps the playerPos stored by the windup timer. Later
            // segments start from zero and sample the player again.
            playerPos = first == false ? Vector3.zero : playerPos;
            // Later aimed points are aimed here. The warning line is placed, the boss is turned as
            // in the windup timer, and the segment waits WarningTime before moving. The angles
            // here skip the [0, 360) wrap, which gives the same direction.
            if (Mathf.Abs(item.z) % 10 == 1 &&  !first)
            {
                Boss.Instance.Trans.eulerAngles = new Vector3(0, Boss.Instance.Trans.eulerAngles.y, 0);
                float angle = 0;
                if (item.x == 0 && item.y == 0)
                {
                    playerPos = Player.Heart.position;
                    if (m_CurDashSlashData.AngleRange != Vector2.zero)
                    {
                        angle = Vector2.SignedAngle(Vector2.right, playerPos - Boss.Instance.中心点.position);
                        angle = (angle + 360) % 360;
                        Vector2 range = new Vector2((m_CurDashSlashData.AngleRange.x + 360) % 360, (m_CurDashSlashData.AngleRange.y + 360) % 360);
                        if (angle > Mathf.Max(range.x, range.y) || angle < Mathf.Min(range.x, range.y))
                        {
                            angle = ToolFun.GetNearestAngle(angle, m_CurDashSlashData.AngleRange.x, m_CurDashSlashData.AngleRange.y);
                        }
                        angle -= 180;
                    }
                    else
                    {
                        angle = Vector2.SignedAngle(Vector2.right, playerPos - Boss.Instance.中心点.position) - 180;
                    }
                }
                else
                {
                    angle = Vector2.SignedAngle(Vector2.right, item - Boss.Instance.中心点.position) - 180;
                }
                var warning = Instantiate(WarningPrefab);
                warning.transform.position = Boss.Instance.中心点.position;
                warning.transform.eulerAngles = new Vector3(warning.transform.eulerAngles.x, warning.transform.eulerAngles.y, angle);
                Boss.Instance.Spine.Trans.localEulerAngles = Vector3.zero;
                Boss.Instance.Trans.eulerAngles = new Vector3(Boss.Instance.Trans.eulerAngles.x, ToolFun.RemapAngle(angle + 180) < 90 || ToolFun.RemapAngle(angle + 180) > 270 ? 180 : 0, Boss.Instance.Trans.eulerAngles.z);
                yield return new WaitForSeconds(WarningTime);
            }
            else if((item.x == 0 && item.y == 0 && Mathf.Abs(item.z) % 10 == 1) && first)
            {
                
            }
            else
            {
                // Any other point samples the player's transform position now. For fixed points
                // this value is not used as the target.
                playerPos = Player.Instance.transform.position;
            }
            Boss.Instance.Spine.SetAnimForce(m_CurDashSlashData.SlashAnimName, true, true);
            m_CurDashSlashData.Effect?.SetActive(false);
            m_CurDashSlashData.Effect?.SetActive(true);
            AudioMgr.PlaySound(SlashClip, AudioMgr.AudioType.Sound);
            Vector2 vector2 = Vector2.zero;
            // Player-targeted distance is |center→player| + DashDistance, clamped to [MinDistance,
            // 9999]. For example, center (0,0), player (3,4), DashDistance 2 and MinDistance 6
            // give 7, so the target is (4.2, 5.6). With player (0.6, 0.8) the result 3 clamps to
            // 6, giving (3.6, 4.8).
            if (item.x == 0 && item.y == 0)
            {
                if(item.z >= 0)
                {
                    TargetPlayer = true;
                }
                if (m_CurDashSlashData.AngleRange == Vector2.zero)
                {
                    Vector2 normalizedVector = (playerPos - Boss.Instance.中心点.position).normalized;
                    vector2 = (Vector2)Boss.Instance.中心点.position + Mathf.Clamp(Vector2.Distance(Boss.Instance.中心点.position, playerPos) + m_CurDashSlashData.DashDistance, MinDistance, 9999) * normalizedVector;
                }
                else
                {
                    // With an AngleRange, the direction is clamped the same way as in the aim code
                    // and rebuilt from cos/sin, so the dash follows the clamped angle rather than
                    // the player.
                    Vector3 v = playerPos - Boss.Instance.中心点.position;
                    Vector2 v123 = v.normalized;
                    float v234 = Vector2.SignedAngle(Vector2.right, v123);
                    v234 = (v234 + 360) % 360;
                    Vector2 range = new Vector2((m_CurDashSlashData.AngleRange.x + 360) % 360, (m_CurDashSlashData.AngleRange.y + 360) % 360);
                    if (v234 > Mathf.Max(range.x, range.y) || v234 < Mathf.Min(range.x, range.y))
                    {
                        v234 = ToolFun.GetNearestAngle(v234, m_CurDashSlashData.AngleRange.x, m_CurDashSlashData.AngleRange.y);
                    }
                    v123 = new Vector3(Mathf.Cos(v234 * Mathf.PI / 180), Mathf.Sin(v234 * Mathf.PI / 180));
                    vector2 = (Vector2)Boss.Instance.中心点.position + Mathf.Clamp(Vector2.Distance(Boss.Instance.中心点.position, playerPos) + m_CurDashSlashData.DashDistance,MinDistance,9999) * v123;
                }
                
            }
            else
            {
                // A fixed point uses only its x and y. Its z serves only as the flag described
                // above.
                vector2 = item;
            }
            // z ≥ 10 sets TargetPlayer for both fixed and player-targeted points, including
            // negative-free fixed ones.
            if (item.z >= 10)
            {
                TargetPlayer = true;
            }
            // Speed wins over Time. A distance of 8 at Speed 20 gives a 0.4 s segment, while Speed
            // 0 uses the fixed Time instead.
            float time = 0;
            if (m_CurDashSlashData.Speed != 0)
            {
                time = Vector2.Distance(vector2, Boss.Instance.中心点.position) / m_CurDashSlashData.Speed;
            }
            else
            {
                time = m_CurDashSlashData.Time;
            }
            // Prefab takes priority over Bullet. If Prefab is null and Bullet is None or A999,
            // nothing is spawned along the dash.
            if (m_CurDashSlashData.Prefab != null)
            {
                float Intervaltime = m_CurDashSlashData.TimeInterval; 

                // The spawn period is DistanceInterval divided by the dash speed (Speed, or
                // distance / time). For example, DistanceInterval 1 at speed 20 gives 0.05 s, and
                // a 0.4 s segment gives 8 spawns at 0, 50, … 350 ms, each 1 unit further along the
                // line from the start.
                if (m_CurDashSlashData.DistanceInterval != 0)
                {
                    Intervaltime = m_CurDashSlashData.DistanceInterval / (m_CurDashSlashData.Speed != 0 ? m_CurDashSlashData.Speed : Vector2.Distance(vector2, Boss.Instance.中心点.position) / time);
                }
                // The positions are computed now along the straight line from the segment's start,
                // with 10 spare entries. They do not follow the boss's actual position at spawn
                // time.
                List<Vector2> point = new List<Vector2>();
                Vector2 start = Boss.Instance.中心点.position;
                Vector2 normal = (vector2 - (Vector2)Boss.Instance.中心点.position).normalized;
                for (int i = 0; i < time / Intervaltime + 10; i++)
                {
                    point.Add(start + normal * m_CurDashSlashData.DistanceInterval * i);
                }
                // Every callback takes the next position through the shared pointIndex counter, so
                // positions are handed out in the order the tasks fire.
                int pointIndex = 0;
                for (int i = 0; i < time / Intervaltime; i++)
                {
                    DashClashTasks.Add( TimeManager.Timer.AddTimeTask((a) =>
                    {
                        GameObject go =  Instantiate(m_CurDashSlashData.Prefab);
                        go.transform.position = point[pointIndex++];
                        if(m_CurDashSlashData.AimPlayer)
                        {
                            go.transform.eulerAngles = new Vector3(0, 0, Vector2.SignedAngle(Vector2.right, Player.Heart.transform.position - go.transform.position) - 90);
                        }
                        else if(m_CurDashSlashData.BulletAngle != 0)
                        {
                            go.transform.eulerAngles = new Vector3(0, 0, m_CurDashSlashData.BulletAngle);
                        }
                    }, Intervaltime * i * 1000, TimeUnit.Millisecond, 1));
                }
            }
            else if(m_CurDashSlashData.Bullet != EnumBullet.None && m_CurDashSlashData.Bullet != EnumBullet.A999)
            {
                float Intervaltime = m_CurDashSlashData.TimeInterval;

                if (m_CurDashSlashData.DistanceInterval != 0)
                {
                    Intervaltime = m_CurDashSlashData.DistanceInterval / (m_CurDashSlashData.Speed != 0 ? m_CurDashSlashData.Speed : Vector2.Distance(vector2, Boss.Instance.中心点.position) / time);
                }
                List<Vector2> point = new List<Vector2>();
                Vector2 start = Boss.Instance.中心点.position;
                Vector2 normal = (vector2 - (Vector2)Boss.Instance.中心点.position).normalized;
                for (int i = 0; i < time / Intervaltime + 10; i++)
                {
                    point.Add(start + normal * m_CurDashSlashData.DistanceInterval * i);
                }
                int pointIndex = 0;
                for (int i = 0; i < time / Intervaltime; i++)
                {
                    DashClashTasks.Add( TimeManager.Timer.AddTimeTask((a) =>
                    {
                        var go = AssetUtil.SpawnBulletSync(m_CurDashSlashData.Bullet);
                        go.transform.position = point[pointIndex++];
                        if (m_CurDashSlashData.AimPlayer)
                        {
                            go.transform.eulerAngles = new Vector3(0, 0, Vector2.SignedAngle(Vector2.right, Player.Heart.transform.position - go.transform.position) - 90);
                        }
                        else if(m_CurDashSlashData.BulletAngle != 0)
                        {
                            go.transform.eulerAngles = new Vector3(0, 0, m_CurDashSlashData.BulletAngle);
                        }
                    }, Intervaltime * i * 1000, TimeUnit.Millisecond, 1));
                }
            }

            // zScale1 is 180 when the target lies right of this object. angle1 is the tilt that
            // points the boss's facing side along the dash, measured from left or from right to
            // match that facing.
            float zScale1 = vector2.x > transform.position.x ? 180 : 0;
            float angle1 = 0;
            if (zScale1 == 0)
            {
                angle1 = Vector2.SignedAngle(Vector2.left, vector2 - (Vector2)Boss.Instance.中心点.position);
            }
            else
            {
                angle1 = -Vector2.SignedAngle(Vector2.right, vector2 - (Vector2)Boss.Instance.中心点.position);
            }
            // The burst effect BaoQi appears only on the first segment of a dash.
            if (first)
            {
                Vector3 position = new Vector3(Mathf.Cos(angle1 * Mathf.PI / 180), Mathf.Sin(angle1 * Mathf.PI / 180)) * BaoQiDistance;
                var go  = ToolFun.ShowEffect(BaoQi, Boss.Instance.中心点.position + position, true);
                go.transform.eulerAngles = new Vector3(go.transform.eulerAngles.x, go.transform.eulerAngles.y, angle1);
            }
            SlashColllider.enabled = true;
            SlashColllider1.enabled = true;
            // With an EnterEmitter, the boss is tilted to angle1 and the emitter is spawned at the
            // center, on every segment or only on the first when CreateEmitterOnlyFirst is set.
            if (DashSlashes[index].EnterEmitter != null)
            {
                Boss.Instance.Trans.eulerAngles = new Vector3(0, zScale1, angle1);
                if(DashSlashes[index].CreateEmitterOnlyFirst ? first : true)
                {
                    Instantiate(DashSlashes[index].EnterEmitter).transform.position = Boss.Instance.中心点.position;
                }
            }
            first = false;
            // The facing is recomputed from the target's x against the boss transform. The y
            // rotation is overwritten and any tilt from the emitter branch is kept.
            Boss.Instance.Trans.eulerAngles = new Vector3(Boss.Instance.Trans.eulerAngles.x, vector2.x > Boss.Instance.transform.position.x ? 180 : 0, Boss.Instance.Trans.eulerAngles.z);
            if(m_CurDashSlashData.HideSpine)
            {
                Boss.Instance.Spine.Anim.GetComponent<MeshRenderer>().enabled = false;
            }
            // The move runs on the fixed update, and the coroutine waits the same time in scaled
            // seconds before it switches the colliders off.
            m_CurDashClashTween = Boss.Instance.Trans.DOMove(vector2, time).SetEase(m_CurDashSlashData.Ease).SetUpdate(UpdateType.Fixed);
            yield return new WaitForSeconds(time);
            SlashColllider.enabled = false;
            SlashColllider1.enabled = false;
            if (!string.IsNullOrEmpty(m_CurDashSlashData.SlashFinishAnimName))
            {
                Boss.Instance.Spine.SetAnimForce(m_CurDashSlashData.SlashFinishAnimName, true, true);
            }
            Boss.Instance.Ghost = false;
            // A nonzero stay first levels the boss's x and z rotation, so it does not stay tilted
            // while waiting.
            if (m_CurDashSlashData.StayTime[orderIndex] != 0)
            {
                Boss.Instance.Trans.eulerAngles = new Vector3(0, Boss.Instance.Trans.eulerAngles.y, 0);
            }
            if (m_CurDashSlashData.Effect != null)
            {
                m_CurDashSlashData.Effect.SetActive(false);
            }
            yield return new WaitForSeconds(m_CurDashSlashData.StayTime[orderIndex]);
            orderIndex++;
        }
        // After the last point, the mesh is shown again, the rotation is levelled, the dash flag
        // and effect are cleared, and the breath animation loops.
        Boss.Instance.Spine.Anim.GetComponent<MeshRenderer>().enabled = true;
        Boss.Instance.Trans.eulerAngles = new Vector3(0, Boss.Instance.Trans.eulerAngles.y, 0);
        m_DashClashing = false;
        if (m_CurDashSlashData.Effect != null)
        {
            m_CurDashSlashData.Effect.SetActive(false);
        }
        Boss.Instance.Spine.SetAnimForce(Boss.Instance.Spine.GetBreath(), true);
    }
    /// <summary>
    /// Stops and resets everything a DashSlash or Slash leaves running. It is called at the start
    /// of each DashSlash, from Close, and from Update's cancel paths. It stops m_Slash, and also
    /// CurCo when CurCoStr contains "DashSlash". It switches the colliders and effects off, clears
    /// the flags, deletes every DashClashTasks id and kills the move tween.
    /// </summary>
    void DashClashClear(bool groud = false)
    {
        Boss.Instance.Spine.Anim.GetComponent<MeshRenderer>().enabled = true;
        if (m_Slash != null)
        {
            StopCoroutine(m_Slash);
        }
        if(!string.IsNullOrEmpty(CurCoStr) && CurCoStr.Contains("DashSlash") && CurCo != null)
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
        Boss.Instance.Trans.eulerAngles = new Vector3(0, Boss.Instance.Trans.eulerAngles.y, 0);
        TargetPlayer = false;
        m_DashClashing = false;
        Boss.Instance.Ghost = false;
        // m_CurDashSlashData may still hold default values here, and the null check keeps that
        // case harmless.
        if (m_CurDashSlashData.Effect != null)
        {
            m_CurDashSlashData.Effect.SetActive(false);
        }
        DashClashTasks.ForEach((a) =>
        {
            TimeManager.Timer.DeleteTimeTask(a);
        });
        DashClashTasks.Clear();
        m_CurDashClashTween.Kill();
    }
    /// <summary>
    /// Cancels a DashSlash in two cases. One is leaving the x bounds in Boss.Instance.CurMoveRange
    /// (x = left, y = right), which applies only when that value is nonzero. The other is leaving
    /// Range. Slash never sets m_DashClashing, so only the clamp at the end affects it.
    /// </summary>
    private void Update()
    {
        if (Boss.Instance.CurMoveRange != Vector2.zero && m_DashClashing)
        {
            // For example, with CurMoveRange (−8, 8) a dash that reaches x = 8.1 is cancelled and
            // its velocity is zeroed.
            if (transform.position.x > Boss.Instance.CurMoveRange.y || transform.position.x < Boss.Instance.CurMoveRange.x)
            {
                TargetPlayer = false;
                // A cancelled dash schedules OpenGravity = 1 after FallDelay2 seconds, replacing
                // any pending gravity task. When FallDelay2 is 0, the pending task is left as it
                // was.
                if (m_CurDashSlashData.FallDelay2 != 0)
                {
                    TimeManager.Timer.DeleteTimeTask(GravityBulletDelayTask);
                    GravityBulletDelayTask = TimeManager.Timer.AddTimeTask((a) =>
                    {
                        OpenGravity = 1;
                    }, m_CurDashSlashData.FallDelay2 * 1000, TimeUnit.Millisecond, 1);
                }
                DashClashClear(true);
                if (m_CurDashSlashData.Effect)
                {
                    m_CurDashSlashData.Effect.SetActive(false);
                }
                Boss.Instance.Rigidbody2.velocity = Vector2.zero;
                m_DashClashing = false;
                Boss.Instance.Trans.eulerAngles = new Vector3(0, Boss.Instance.Trans.eulerAngles.y, 0);
            }
        }
        // The clamp below runs after this check on every frame, so this check only sees positions
        // that moved outside Range since the previous clamp, such as a step of the fixed-update
        // move tween.
        if ((Boss.Instance.Trans.position.x > Range.w || Boss.Instance.Trans.position.x < Range.z || Boss.Instance.Trans.position.y > Range.x || Boss.Instance.Trans.position.y < Range.y) && m_DashClashing)
        {
            TargetPlayer = false;
            if (m_CurDashSlashData.FallDelay2 != 0)
            {
                TimeManager.Timer.DeleteTimeTask(GravityBulletDelayTask);
                GravityBulletDelayTask = TimeManager.Timer.AddTimeTask((a) =>
                {
                    OpenGravity = 1;
                }, m_CurDashSlashData.FallDelay2 * 1000, TimeUnit.Millisecond, 1);
            }
            DashClashClear(true);
            if (m_CurDashSlashData.Effect)
            {
                m_CurDashSlashData.Effect.SetActive(false);
            }
            Boss.Instance.Rigidbody2.velocity = Vector2.zero;
            m_DashClashing = false;
            Boss.Instance.Trans.eulerAngles = new Vector3(0, Boss.Instance.Trans.eulerAngles.y, 0);
        }

        Boss.Instance.Performancing = m_DashClashing;
        // The clamp applies every frame whether or not a dash is running, and it also forces z to
        // 0. A Slash end point outside Range ends up on the Range border.
        Boss.Instance.Trans.position = new Vector3(Mathf.Clamp(Boss.Instance.Trans.position.x, Range.z, Range.w), Mathf.Clamp(Boss.Instance.Trans.position.y, Range.y, Range.x), 0);
    }
    /// <summary>
    /// SlashN starts Slash(N − 1) and stores it in m_Slash. Unlike DashSlash, Slash does not call
    /// DashClashClear, so starting one leaves any earlier m_Slash running.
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
    /// A repeated straight dash between configured points. It has an optional flash to the start,
    /// an optional windup, then Times dashes with bullet or prefab trails. The boss is invincible
    /// (Inv) while each dash moves, and it waits a DelayTimes value after each dash.
    /// </summary>
    public IEnumerator Slash(int index)
    {
        Data data = SlashDatas[index];
        if (data.FlashToStartPoint)
        {
            // The flash goes to StartPoints[0] whether or not StartPoint is set, and is skipped
            // when the boss is already within 0.5 units.
            if (data.StartPoint != Vector2.zero)
            {
                if (Vector2.Distance(Boss.Instance.Trans.position, data.StartPoints[0]) > 0.5)
                {
                    // Waits for the Flash coroutine of the current stage's skill, used as
                    // AyaSkill, before the windup starts.
                    yield return StartCoroutine((Boss.Instance.Stages[Boss.Instance.CurrentStageIndex].m_CurrentSkill as AyaSkill).Flash(data.StartPoints[0]));
                }
            }
            else
            {
                if (Vector2.Distance(Boss.Instance.Trans.position, data.StartPoints[0]) > 0.5)
                {
                    yield return StartCoroutine((Boss.Instance.Stages[Boss.Instance.CurrentStageIndex].m_CurrentSkill as AyaSkill).Flash(data.StartPoints[0]));
                }
            }
            
        }
        // The windup turns the boss to y 180 when it is right of StartPoints[0], and to 0
        // otherwise. It then plays the windup clip, restarts SlashXuliEffect, waits XuliTime and
        // hides FaZhen. Without XuliAnimName, FaZhen is not hidden by this method.
        if (!string.IsNullOrEmpty(data.XuliAnimName))
        {
            Boss.Instance.Trans.eulerAngles = new Vector3(0, Boss.Instance.transform.position.x > data.StartPoints[0].x ? 180 : 0, 0);
            Boss.Instance.Spine.SetAnimForce(data.XuliAnimName, true, true);
            AudioMgr.PlaySound(SlashXuliClip, AudioMgr.AudioType.EnemyAttack);
            if (SlashXuliEffect != null)
            {
                SlashXuliEffect.SetActive(false);
                SlashXuliEffect.SetActive(true);
            }
            yield return new WaitForSeconds(data.XuliTime);
            EventMgr.ExecuteEvent("隐藏Boss法阵");
        }
        for (int i = 0; i < data.Times; i++)
        {
            Boss.Instance.Inv = true;
            Vector3 start = Boss.Instance.Trans.position;
            Vector3 end = Vector3.zero;
            // When StartPoint is nonzero, the first dash goes from the current position to
            // StartPoint, and the usual choice starts from the second dash.
            if (data.StartPoint != Vector2.zero && i == 0)
            {
                end = data.StartPoint;
            }
            else
            {
                // In Close mode the boss keeps its current position as the start, so the dashes
                // chain: even i goes to an EndPoint and odd i goes to a StartPoint. Without
                // Random, the index is i/2 % count, so 4 dashes with two of each visit E0, S0, E1,
                // S1.
                if (data.Close)
                {
                    if (data.Random)
                    {
                        if (i % 2 == 0)
                        {
                            end = data.EndPoints[UnityEngine.Random.Range(0, data.EndPoints.Count)];
                        }
                        else
                        {
                            end = data.StartPoints[UnityEngine.Random.Range(0, data.StartPoints.Count)];
                        }
                    }
                    else
                    {
                        if (i % 2 == 0)
                        {
                            end = data.EndPoints[i / 2 % data.EndPoints.Count];
                        }
                        else
                        {
                            end = data.StartPoints[i / 2 % data.StartPoints.Count];
                        }
                    }
                }
                else
                {
                    // In the other mode each dash teleports to a start and runs to an end. Without
                    // Random both use i % count, so with 3 starts and 2 ends, dash 4 runs S1→E0.
                    if (data.Random)
                    {
                        start = data.StartPoints[UnityEngine.Random.Range(0, data.StartPoints.Count)];
                        end = data.EndPoints[UnityEngine.Random.Range(0, data.EndPoints.Count)];
                    }
                    else
                    {
                        start = data.StartPoints[i % data.StartPoints.Count];
                        end = data.EndPoints[i % data.EndPoints.Count];
                    }
                }
            }
            Boss.Instance.Trans.position = start;
            
            // When the end is to the right, the boss gets y 180 and the negated angle from right.
            // Otherwise it gets y 0 and the angle from left, so its facing side leads the dash.
            if (end.x > start.x)
            {
                Boss.Instance.Trans.eulerAngles = new Vector3(0, 180, -Vector2.SignedAngle(Vector2.right, end - start));
            }
            else
            {
                Boss.Instance.Trans.eulerAngles = new Vector3(0, 0, Vector2.SignedAngle(Vector2.left, end - start));
            }
            Boss.Instance.Spine.SetAnimForce(SlashAnimName, true, true);
            if (SlashEffect != null)
            {
                SlashEffect.SetActive(false);
                SlashEffect.SetActive(true);
            }
            if (SlashEffect1 != null)
            {
                var go = Instantiate(SlashEffect1);
                go.transform.parent = null;
                go.transform.position = SlashEffect1.transform.position;
                go.SetActive(true);
                Destroy(go, 3);
            }
            AudioMgr.PlaySound(SlashClip1, AudioMgr.AudioType.Sound);
            m_CurDashClashTween.Kill();
            // Duration is distance / Speed, so 12 units at Speed 24 take 0.5 s. The tween uses a
            // linear ease and the default update, unlike DashSlash's fixed update.
            float dur = Vector2.Distance(start, end) / data.Speed;
            m_CurDashClashTween = Boss.Instance.Trans.DOMove(end, dur).SetEase(Ease.Linear);
            if (data.HideSpine)
            {
                Boss.Instance.Spine.Anim.GetComponent<MeshRenderer>().enabled = false;
            }
            if (data.Prefab != null)
            {
                // With RandomDistanceRange, the gaps are random but the spawn time of each point
                // equals its distance so far divided by Speed, which matches the boss's linear
                // arrival there. Range (1, 3) averages 2, so a 12-unit dash gives 6 points.
                if (data.RandomDistanceRange != Vector2.zero)
                {
                    float averageRange = (data.RandomDistanceRange.y + data.RandomDistanceRange.x) / 2;
                    List<Vector2> point = new List<Vector2>();
                    List<float> inv = new List<float>();
                    Vector2 currentPos = Boss.Instance.Trans.position;
                    float currentTime = 0;
                    Vector2 normal = (end - start).normalized;
                    float steps = Vector2.Distance(currentPos, end) / averageRange;
                    for (int c = 0; c < steps; c++)
                    {
                        point.Add(currentPos);
                        inv.Add(currentTime);
                        float randomD = ToolFun.GetRandomFormV2(data.RandomDistanceRange);
                        currentTime += randomD / data.Speed;
                        currentPos += normal * randomD;
                    }
                    int pointIndex = 0;
                    for (int j = 0; j < inv.Count; j++)
                    {
                        DashClashTasks.Add(TimeManager.Timer.AddTimeTask((a) =>
                        {
                            GameObject c = Instantiate(data.Prefab);
                            c.transform.position = point[pointIndex++];
                            if (data.AimPlayer)
                            {
                                c.transform.eulerAngles = new Vector3(0, 0, Vector2.SignedAngle(Vector2.right, Player.Heart.transform.position - c.transform.position) - 90);
                            }
                            else if (data.BulletAngle != 0)
                            {
                                c.transform.eulerAngles = new Vector3(0, 0, data.BulletAngle);
                            }
                        }, inv[j] * 1000, TimeUnit.Millisecond, 1));
                    }
                }
                else
                {
                    // Fixed spacing uses DistanceInterval / Speed as the period, or TimeInterval
                    // otherwise. DistanceInterval 2 at Speed 24 gives 1/12 s, and a 0.5 s dash
                    // gives 6 spawns 2 units apart.
                    float time = data.TimeInterval;
                    if (data.DistanceInterval != 0)
                    {
                        time = data.DistanceInterval / data.Speed;
                    }
                    List<Vector2> point = new List<Vector2>();
                    Vector2 start1 = Boss.Instance.Trans.position;
                    Vector2 normal = (end - start).normalized;
                    for (int i1 = 0; i1 < dur / time + 10; i1++)
                    {
                        point.Add(start1 + normal * data.DistanceInterval * i1);
                    }
                    int pointIndex = 0;
                    for (int i1 = 0; i1 < dur / time; i1++)
                    {
                        DashClashTasks.Add(TimeManager.Timer.AddTimeTask((a) =>
                        {
                            GameObject c = Instantiate(data.Prefab);
                            c.transform.position = point[pointIndex++];
                            if (data.AimPlayer)
                            {
                                c.transform.eulerAngles = new Vector3(0, 0, Vector2.SignedAngle(Vector2.right, Player.Heart.transform.position - c.transform.position) - 90);
                            }
                            else if (data.BulletAngle != 0)
                            {
                                c.transform.eulerAngles = new Vector3(0, 0, data.BulletAngle);
                            }
                        }, time * i1 * 1000, TimeUnit.Millisecond, 1));
                    }
                }

            }
            else if (data.Bullet != EnumBullet.None && data.Bullet != EnumBullet.A999)
            {
                if (data.RandomDistanceRange != Vector2.zero)
                {
                    float averageRange = (data.RandomDistanceRange.y + data.RandomDistanceRange.x) / 2;
                    List<Vector2> point = new List<Vector2>();
                    List<float> inv = new List<float>();
                    Vector2 currentPos = Boss.Instance.Trans.position;
                    float currentTime = 0;
                    Vector2 normal = (end - start).normalized;
                    // This list gets ten extra random steps, so it is longer than the dash needs;
                    // only the first count of them are spawned.
                    float count = Vector2.Distance(currentPos, end) / averageRange;
                    float steps = count + 10;
                    for (int c = 0; c < steps; c++)
                    {
                        point.Add(currentPos);
                        inv.Add(currentTime);
                        float randomD = ToolFun.GetRandomFormV2(data.RandomDistanceRange);
                        currentTime += randomD / data.Speed;
                        currentPos += normal * randomD;
                    }
                    int pointIndex = 0;
                    // For example, 12 units with range (1, 3) gives count 6, so 16 entries are
                    // built and j runs from 0 to 5. A count of 6.5 spawns 7.
                    for (int j = 0; j < count; j++)
                    {
                        DashClashTasks.Add(TimeManager.Timer.AddTimeTask((a) =>
                        {
                            var go = AssetUtil.SpawnBulletSync(data.Bullet);
                            go.transform.position = point[pointIndex++];
                            if (data.AimPlayer)
                            {
                                go.transform.eulerAngles = new Vector3(0, 0, Vector2.SignedAngle(Vector2.right, Player.Heart.transform.position - go.transform.position) - 90);
                            }
                            else if (data.BulletAngle != 0)
                            {
                                go.transform.eulerAngles = new Vector3(0, 0, data.BulletAngle);
                            }
                        }, inv[j] * 1000, TimeUnit.Millisecond, 1));
                    }
                }
                else
                {
                    // Same fixed-spacing scheme as the Prefab branch above, spawning pooled
                    // bullets of type Bullet.
                    float time = data.TimeInterval;
                    if (data.DistanceInterval != 0)
                    {
                        time = data.DistanceInterval / data.Speed;
                    }
                    List<Vector2> point = new List<Vector2>();
                    Vector2 start1 = Boss.Instance.Trans.position;
                    Vector2 normal = (end - start).normalized;
                    for (int i1 = 0; i1 < dur / time + 10; i1++)
                    {
                        point.Add(start1 + normal * data.DistanceInterval * i1);
                    }
                    int pointIndex = 0;
                    for (int i1 = 0; i1 < dur / time; i1++)
                    {
                        DashClashTasks.Add(TimeManager.Timer.AddTimeTask((a) =>
                        {
                            var go = AssetUtil.SpawnBulletSync(data.Bullet);
                            go.transform.position = point[pointIndex++];
                            if (data.AimPlayer)
                            {
                                go.transform.eulerAngles = new Vector3(0, 0, Vector2.SignedAngle(Vector2.right, Player.Heart.transform.position - go.transform.position) - 90);
                            }
                            else if (data.BulletAngle != 0)
                            {
                                go.transform.eulerAngles = new Vector3(0, 0, data.BulletAngle);
                            }
                        }, time * i1 * 1000, TimeUnit.Millisecond, 1));
                    }
                }
            }
            yield return new WaitForSeconds(dur);
            if (SlashEffect != null)
            {
                SlashEffect.SetActive(false);
            }
            // Invincibility ends before the rest wait. The wait is the value
            // ToolFun.GetRandomFormV2 takes from DelayTimes[i % count], so DelayTimes must not be
            // empty.
            Boss.Instance.Inv = false;
            yield return new WaitForSeconds(ToolFun.GetRandomFormV2(data.DelayTimes[i % data.DelayTimes.Count]));
        }
        // After the last dash, the mesh is shown, the breath animation loops and the rotation is
        // levelled.
        Boss.Instance.Spine.Anim.GetComponent<MeshRenderer>().enabled = true;
        Boss.Instance.Spine.SetAnimForce(Boss.Instance.Spine.GetBreath(), true);
        Boss.Instance.Trans.eulerAngles = new Vector3(0, Boss.Instance.Trans.eulerAngles.y, 0);
    }

    /// <summary>
    /// Per-attack settings for DashSlash, edited in the inspector and copied into
    /// m_CurDashSlashData when a dash starts.
    /// </summary>
    [System.Serializable]
    public struct DashSlashCfg
    {
        [FieldName("隐藏Spine")]
        public bool HideSpine;
        [FieldName("选填，起手动画用时")]
        public float StartAnimTotalTime;
        [FieldName("起手动画名，不填用外部通用")]
        public string StartAnim;
        [FieldName("蓄力完成音效延时")]
        public float XuliClipDelay;
        [FieldName("冲刺过程中的动画名")]
        public string SlashAnimName;
        [FieldName("冲刺结束的动画名，可为空")]
        public string SlashFinishAnimName;
        [FieldName("冲刺过程要显示的特效")]
        public GameObject Effect;
        /// <summary>
        /// Each entry is one segment. x,y = (0,0) targets the player, and otherwise x,y is the
        /// fixed destination. z carries the aim and TargetPlayer flags.
        /// </summary>
        [Header("点位数据，XY都为0视作是朝主角冲刺")]
        public List<Vector3> Points;
        [FieldName("冲刺瞬间发射器")]
        public GameObject EnterEmitter;
        [FieldName("仅第一段冲刺需要创建发射器")]
        public bool CreateEmitterOnlyFirst;
        /// <summary>
        /// In degrees, brought into [0, 360) before use. (0,0) disables the limit.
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
        /// One entry per point, in seconds. Zero skips both the wait and the rotation levelling.
        /// </summary>
        [FieldName("每次结束停留时长，停留时会规整Boss角度")]
        public List<float> StayTime;
        [EnumName("子弹类型，可为空")]
        public EnumBullet Bullet;
        [FieldName("创建预制体，高优先级")]
        public GameObject Prefab;
        [FieldName("创建子弹的距离间隔，优先使用")]
        public float DistanceInterval;
        [FieldName("创建子弹的时间间隔")]
        public float TimeInterval;
        [FieldName("普通重力延时")]
        public float FallDelay1;
        [FieldName("砸地重力延时")]
        public float FallDelay2;
        [FieldName("子弹朝向角度")]
        public float BulletAngle;
        [FieldName("子弹朝向主角")]
        public bool AimPlayer;
        [FieldName("撞地发射器预制体")]
        public GameObject EmitterPrefab;
        [FieldName("发射器偏移，发射器的Y值直接使用偏移的Y值")]
        public Vector3 EmitterOffset;
    }

    /// <summary>
    /// Per-attack settings for Slash, read from SlashDatas by index.
    /// </summary>
    [System.Serializable]
    public struct Data
    {
        [FieldName("隐藏Spine")] 
        public bool HideSpine;
        [FieldName("次数")] 
        public int Times;
        [FieldName("冲刺速度")] 
        public float Speed;
        [FieldName("瞬移到起点")] 
        public bool FlashToStartPoint;
        /// <summary>
        /// (0,0) disables it. Otherwise it is the target of the first dash. The flash still goes to
        /// StartPoints[0], so StartPoints needs an entry whenever FlashToStartPoint or XuliAnimName
        /// is used.
        /// </summary>
        public Vector2 StartPoint;
        [FieldName("起始蓄力动画名字")] 
        public string XuliAnimName;
        [FieldName("蓄力时长")] 
        public float XuliTime;
        /// <summary>
        /// Each entry is a range passed to ToolFun.GetRandomFormV2, used after dash i as entry i %
        /// count.
        /// </summary>
        [Header("每次冲刺结束的停留时长")] 
        public List<Vector2> DelayTimes;
        [Header("起始点位")] 
        public List<Vector3> StartPoints;
        [Header("结束点位")] 
        public List<Vector3> EndPoints;
        [FieldName("随机点位")] 
        public bool Random;
        [FieldName("左右交错")] 
        public bool Close;
        [EnumName("子弹类型，可为空")]
        public EnumBullet Bullet;
        [FieldName("随机创建子弹的间隔范围")]
        public Vector2 RandomDistanceRange;
        [FieldName("创建预制体，高优先级")]
        public GameObject Prefab;
        [FieldName("创建子弹的距离间隔，优先使用")]
        public float DistanceInterval;
        [FieldName("创建子弹的时间间隔")]
        public float TimeInterval;
        [FieldName("普通重力延时")]
        public float FallDelay1;
        [FieldName("子弹朝向角度")]
        public float BulletAngle;
        [FieldName("子弹朝向主角")]
        public bool AimPlayer;
    }
}
