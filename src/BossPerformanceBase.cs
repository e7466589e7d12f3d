/*
 * Runs a boss fight as a chain of coroutines, most of them started by method name so subclasses
 * can override any step. BattleBefore starts StageBefore_0, which sets up the battle UI and enters
 * the current stage. Each StageAfter_N either starts StageBetween_N, which advances
 * CurrentStageIndex and starts the next StageBefore, or, on the last stage, starts BattleAfter.
 * BattleAfter grades the clear and starts Common, which plays the defeat sequence through nested
 * timer tasks and finally raises NextAction. Close kills held tweens and deletes recorded timer
 * tasks, and OnDestroy calls it with every coroutine stopped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public abstract class BossPerformanceBase : MonoBehaviour
{
    /// <summary>
    /// Close kills every tween in this list and then clears it.
    /// </summary>
    public List<Tween> Tweens = new List<Tween>();

    /// <summary>
    /// Holds ids returned by TimeManager.Timer.AddTimeTask; Close passes each to DeleteTimeTask and
    /// clears the list, so only tasks recorded here are cancelled by Close.
    /// </summary>
    [HideInInspector] public List<int> TimeTasks = new List<int>();

    /// <summary>
    /// When true, the last step of Common skips setting BattleManager.BattleAfter but still raises
    /// NextAction.
    /// </summary>
    public bool NotLast;


    /// <summary>
    /// Name of the last coroutine started through ExecutePerformance.
    /// </summary>
    protected string CurCoStr;

    //当前协程
    [HideInInspector] public Coroutine CurCo;


    /// <summary>
    /// Tween slots that both Close and OnDestroy kill.
    /// </summary>
    protected Tween m_Tween1;
    protected Tween m_Tween2;
    protected Tween m_Tween3;

    //当前协程
    protected Coroutine CurCoroutine;

    /// <summary>
    /// Starts a coroutine by method name, so performanceName must match an IEnumerator method on
    /// this object, such as "BossEnter" or "StageAfter_2". Using the string form is what lets
    /// StopPerformance stop it later.
    /// </summary>
    public void ExecutePerformance(string performanceName)
    {
        CurCoStr = performanceName;
        CurCo = StartCoroutine(performanceName);
    }

    /// <summary>
    /// Unity's StopCoroutine(string) affects only coroutines started by name on this behaviour.
    /// Coroutines started through the IEnumerator overload, such as StageDuration, keep running.
    /// </summary>
    public void StopPerformance(string performanceName)
    {
        StopCoroutine(performanceName);
    }

    #region Performance

    /// <summary>
    /// Keeps the Animator off for two seconds while BossFacade grows from zero to full size over
    /// 0.5 s, then turns the Animator back on.
    /// </summary>
    public virtual IEnumerator BossEnter()
    {
        GetComponent<Animator>().enabled = false;
        Boss.Instance.Trans.Find("外观").Find("BossFacade").localScale = Vector3.zero;
        Boss.Instance.Trans.Find("外观").Find("BossFacade").DOScale(1, 0.5f);
        Boss.Instance.Trans.Find("外观").Find("护盾破碎").gameObject.SetActive(false);
        // The shield-break object is switched off before it is switched on, so it is re-enabled
        // even if it was already active.
        Boss.Instance.Trans.Find("外观").Find("护盾破碎").gameObject.SetActive(true);
        // Hides the shield-break object again after 3500 ms. The id is not added to TimeTasks, so
        // Close does not cancel this task.
        TimeManager.Timer.AddTimeTask((a) =>
        {
            Boss.Instance.Trans.Find("外观").Find("护盾破碎").gameObject.SetActive(false);
        }, 3500, TimeUnit.Millisecond);
        yield return new WaitForSeconds(2f);
        GetComponent<Animator>().enabled = true;
    }


    /// <summary>
    /// Starts StageBefore_0 without waiting for it, then finishes after one frame.
    /// </summary>
    public virtual IEnumerator BattleBefore()
    {
        StartCoroutine(StageBefore_0());
        yield return null;
    }

    /// <summary>
    /// Empty by default; subclasses can override it.
    /// </summary>
    public virtual IEnumerator ReopenBattleBeforePerformance()
    {
        yield break;
    }

    public virtual IEnumerator BattleAfter()
    {
        // During a restart, none of the clear bookkeeping below runs.
        if (BaseSingleTon<BattleManager>.Instance.ReStarting || PausePanel.Instance.Restarting)
        {
            yield break;
        }

        ConveyorManager.Instance.Close();
        // A clear with at least 9 HP sets the save flag and unlocks the HP9 achievement.
        if (Player.Instance.CurHP >= 9)
        {
            BaseSingleTon<SaveManager>.Instance.CurSave3Data.HP9 = true;
            GameManager.Instance.UnlockedAchievement(EventName.HP9);
        }

        BattlePanel.Instance.TimeStart = false;
        BaseSingleTon<BattleManager>.Instance.UsedTime = BattlePanel.Instance.UsedTime;
        GameManager.Instance.AllStageNoHit = Player.AllStageNoHit;
        GameManager.Instance.AllStageNoKill = Player.AllStageNoKill;
        // Grades the clear. No hit and no kill gives 4, no kill alone gives 3, no hit alone gives
        // 2, otherwise 1. TotalKillBoss1 is always incremented, TotalKillBoss2 only with no hit,
        // and TotalKillBoss3 only with no kill. For example, NoHit 1 and NoKill 0 gives state 2
        // and increments Boss2 and Boss1.
        if (GameManager.Instance.AllStageNoHit == 1 && GameManager.Instance.AllStageNoKill == 1)
        {
            GameManager.CurLevelState = 4;
            GameManager.StatisticsMgr.TotalKillBoss3++;
            GameManager.StatisticsMgr.TotalKillBoss2++;
            GameManager.StatisticsMgr.TotalKillBoss1++;
        }
        else if (GameManager.Instance.AllStageNoKill == 1)
        {
            GameManager.CurLevelState = 3;
            GameManager.StatisticsMgr.TotalKillBoss3++;
            GameManager.StatisticsMgr.TotalKillBoss1++;
        }
        else if (GameManager.Instance.AllStageNoHit == 1)
        {
            GameManager.CurLevelState = 2;
            GameManager.StatisticsMgr.TotalKillBoss2++;
            GameManager.StatisticsMgr.TotalKillBoss1++;
        }
        else
        {
            GameManager.CurLevelState = 1;
            GameManager.StatisticsMgr.TotalKillBoss1++;
        }


        // Marks the boss as dead and out of combat and blocks pausing. StageDuration re-enables
        // pausing only when a later stage starts.
        Boss.Instance.Die = true;
        Boss.Instance.InCombat = false;
        Boss.Instance.StageDuration = false;
        Player.CanOpenPause = false;
        BaseSingleTon<EventManager>.Instance.ExecuteEvent(EventId.BossDie, Player.Instance);
        StartCoroutine(Boss.Instance.ClearAndClose(true));
        // Re-enters the player's Static state ten times, at 0, 50, 100 … 450 ms. The ids are
        // recorded so that Close can delete these tasks.
        for (int i = 0; i < 10; i++)
        {
            TimeTasks.Add(TimeManager.Timer.AddTimeTask((a) => { Player.StateDic[State.Static].OnEnter(); }, i * 50));
        }

        // This fade tween goes into GameManager.Tweens, not into this class's Tweens, so Close
        // does not kill it.
        if (BaseSingleTon<BattleManager>.Instance.SceneMask != null)
            GameManager.Tweens.Add(BaseSingleTon<BattleManager>.Instance.SceneMask.GetComponent<SpriteRenderer>()
                .DOFade(0, 1f));
        BattlePanel.Instance.Hide();
        // Level 66 skips the big-blast sound and the shield effect. Unparenting the effect
        // detaches it from the boss's transform.
        if (BaseSingleTon<BattleManager>.Instance._currentLevelId != 66)
        {
            AudioMgr.PlaySound(EnumBind.BigBlast, AudioMgr.AudioType.Sound);
            Boss.Instance.ShieldBigDes.SetActive(true);
            Boss.Instance.ShieldBigDes.transform.SetParent(null);
        }

        Boss.Instance.FaZhen.transform.DOScale(0, 0.25f);
        Boss.Instance.Collider2.enabled = false;
        // Starts the defeat sequence without waiting, so BattleAfter ends after one frame.
        StartCoroutine(Common());
        yield return null;
    }

    /// <summary>
    /// Defeat timeline: the death animation is forced at frame 5 and rechecked up to 1250 ms. At
    /// 3000 ms the boss vanishes. 300 ms later the screen darkens and time slows. After the fade
    /// plus 300 ms, the verdict banner shows. 3000 ms (no hit) or 2000 ms later everything is
    /// restored, and after another 800 ms NextAction fires.
    /// </summary>
    public virtual IEnumerator Common()
    {
        if (BaseSingleTon<BattleManager>.Instance.ReStarting)
        {
            yield break;
        }

        // Five frames later, plays "Stand_defeat" if the recorded animation was Stand, otherwise
        // the spine's death animation.
        TimeManager.Timer.AddFrameTask((a) =>
        {
            if (Boss.Instance.SpineAnimNameRecord == "Stand")
            {
                Boss.Instance.Spine.SetAnimForce("Stand_defeat");
            }
            else
            {
                Boss.Instance.Spine.SetAnimForce(Boss.Instance.Spine.GetDeath());
            }
        }, 5);
        // Rechecks at i²×50 ms, that is 0, 50, 200, 450, 800 and 1250 ms. It reapplies the defeat
        // animation only when something else has replaced it.
        for (var i = 0; i < 6; i++)
        {
            TimeTasks.Add(TimeManager.Timer.AddTimeTask((a) =>
            {
                if (Boss.Instance.SpineAnimNameRecord == "Stand")
                {
                    if (Boss.Instance.Spine.Anim.AnimationName != "Stand_defeat")
                    {
                        Boss.Instance.Spine.SetAnimForce("Stand_defeat");
                    }
                }
                else
                {
                    if (Boss.Instance.Spine.Anim.AnimationName != Boss.Instance.Spine.GetDeath())
                    {
                        Boss.Instance.Spine.SetAnimForce(Boss.Instance.Spine.GetDeath());
                    }
                }
            }, Mathf.Pow(i, 2) * 50));
        }

        // Only level 0 shakes the boss, for 3 seconds.
        if (BaseSingleTon<BattleManager>.Instance._currentLevelId == 0)
            Boss.Instance.transform.DOShakePosition(3f, new Vector3(0.1f, 0.1f));
        // Adds 3 to the camera focus height when this object's name contains the checked string
        // and the boss's x scale is above 1.75, otherwise 0. For example, boss y 2 gives a focus y
        // of 5.5 (2 + 0.5 + 3).
        var temp = name.Contains("萃香") && Boss.Instance.transform.localScale.x > 1.75f ? 3 : 0;
        if (GameManager.Instance.CurTaskId > 100 && GameManager.Instance.CurTaskId < 200 &&
            !BaseSingleTon<SaveManager>.Instance.CurSave1Data.Crystal.Contains(GameManager.Instance.CurTaskId))
        {
            // The fourth argument is 7 for a no-hit clear and 6 otherwise.
            CameraFollow.Instance.Focus1(new Vector3(transform.position.x, transform.position.y + 0.5f + temp, 0),
                4f, 0.3f,
                Player.AllStageNoHit == 1 ? 7f : 6f, 0.8f);
        }
        else
        {
            CameraFollow.Instance.Focus1(new Vector3(transform.position.x, transform.position.y + 0.5f + temp, 0), 4f,
                0.3f,
                Player.AllStageNoHit == 1 ? 7f : 6f, 0.8f);
        }

        // The small shake set now is cleared and replaced by the big shake in the 3000 ms task
        // below.
        GamepadShakeMgr.SetVibration(EnumBind.BossSmallShake);
        CameraShakeMgr.SetVibration(EnumCameraShakeData.A3);
        TimeManager.Timer.AddTimeTask((a) =>
        {
            MonoSingleton<GamepadShakeMgr>.Instance.ClearAllShake();
            MonoSingleton<CameraShakeMgr>.Instance.ClearAllShake();
            GamepadShakeMgr.SetVibration(EnumBind.BossBigShake);
            CameraShakeMgr.SetVibration(EnumCameraShakeData.A4);
            // The Youmu subclass plays its vanish clip. Other bosses turn the Animator off, then
            // shrink Facade to zero over 0.3 s.
            if (this is BossPerformance_Youmu)
            {
                Boss.Instance.Animator.Play("Boss消失");
            }
            else
            {
                Boss.Instance.Animator.enabled = false;
                Boss.Instance.Facade.transform.DOScale(0f, 0.3f);
            }

            EventMgr.ExecuteEvent(EventName.BossDes);
            EventMgr.ExecuteEvent(EventName.DesPlayerSummon);
            TimeManager.Timer.AddTimeTask((b) =>
            {
                UIMgr.Instance.DefeatMask.color = new Color(0f, 0f, 0f, 0f);
                UIMgr.Instance.DefeatMask.gameObject.SetActive(true);
                // SetUpdate(true) runs these tweens on unscaled time, so they still progress as
                // timeScale drops to 0.25. The later steps use AddUnscaledTimeTask for the same
                // reason.
                DOTween.To(() => Time.timeScale, d => Time.timeScale = d, 0.25f, 0.35f).SetUpdate(true);
                // The rest of the chain starts only when the mask has reached 0.6 alpha.
                UIMgr.Instance.DefeatMask.DOFade(0.6f, 0.5f).SetUpdate(true).onComplete += () =>
                {
                    TimeManager.Timer.AddUnscaledTimeTask((g) =>
                    {
                        AudioMgr.PlaySound(Player.AllStageNoHit == 1 ? EnumBind.WanMeiJueZhuo : EnumBind.JueZhuo,
                            AudioMgr.AudioType.Sound);
                        // Spawns the verdict banner under the UI root (the perfect version for a
                        // no-hit clear) and destroys it after 5 seconds.
                        Destroy(Instantiate(
                                BaseSingleTon<AssetManager>.Instance.LoadAssetSync<GameObject>(
                                    DataMgr.AssetPathDic[Player.AllStageNoHit == 1 ? "完美决着" : "决着"],
                                    AssetLoadType.Permanent),
                                UIMgr.Instance.transform)
                            , 5);
                        // The banner holds for 3000 ms on a no-hit clear and 2000 ms otherwise.
                        TimeManager.Timer.AddUnscaledTimeTask((f) =>
                        {
                            MonoSingleton<GamepadShakeMgr>.Instance.ClearAllShake();
                            UIMgr.Instance.DefeatMask.DOFade(0, 0.35f).SetUpdate(true).onComplete += () =>
                            {
                                UIMgr.Instance.DefeatMask.gameObject.SetActive(false);
                            };
                            // Brings timeScale back to 1 over 0.35 s of real time.
                            DOTween.To(() => Time.timeScale, d => Time.timeScale = d, 1, 0.35f).SetUpdate(true);
                            TimeManager.Timer.AddUnscaledTimeTask((h) =>
                            {
                                // Skipped if a restart began during the sequence, so a restarted
                                // battle is not advanced.
                                if (!PausePanel.Instance.Restarting && !BaseSingleTon<BattleManager>.Instance.ReStarting)
                                {
                                    BaseSingleTon<BattleManager>.Instance.UsedTime =
                                        BattlePanel.Instance.UsedTime;
                                    BattlePanel.Instance.ResetUsedTime();
                                    if (!NotLast)
                                    {
                                        BaseSingleTon<BattleManager>.Instance.BattleAfter = true;
                                    }

                                    EventMgr.ExecuteEvent(EventName.NextAction);
                                }
                            }, 800);
                        }, Player.AllStageNoHit == 1 ? 3000 : 2000);
                    }, 300);
                };
            }, 300);
        }, 3000);
    }

    /// <summary>
    /// Shared body of StageBefore_1 to StageBefore_10; only StageBefore_0 does the first-stage UI
    /// setup.
    /// </summary>
    public virtual IEnumerator StageBefore()
    {
        StartCoroutine(StageDuration());
        yield return null;
    }

    /// <summary>
    /// Enters the stage at CurrentStageIndex and allows pausing again after one second.
    /// </summary>
    public virtual IEnumerator StageDuration()
    {
        Boss.Instance.Stages[Boss.Instance.CurrentStageIndex].Enter();
        yield return new WaitForSeconds(1f);
        Player.CanOpenPause = true;
    }

    /// <summary>
    /// With 3 stages, index 2 starts BattleAfter. Index 1 waits 0.3 s and then starts
    /// "StageBetween_1" by name.
    /// </summary>
    public virtual IEnumerator StageAfter()
    {
        if (Boss.Instance.CurrentStageIndex >= Boss.Instance.Stages.Count - 1)
        {
            StartCoroutine(BattleAfter());
        }
        else
        {
            yield return new WaitForSeconds(0.3f);
            StartCoroutine("StageBetween_" + Boss.Instance.CurrentStageIndex);
        }
    }

    /// <summary>
    /// Increments the index before building the name, so from index 1 it starts "StageBefore_2".
    /// Named variants exist for 0 through 10.
    /// </summary>
    public virtual IEnumerator StageBetween()
    {
        Boss.Instance.CurrentStageIndex++;
        StartCoroutine("StageBefore_" + Boss.Instance.CurrentStageIndex);
        yield return null;
    }

    #endregion


    /// <summary>
    /// First-stage setup: frees the player, registers the boss as an enemy under this object's
    /// instance id, shows the battle panel and starts the timer.
    /// </summary>
    public virtual IEnumerator StageBefore_0()
    {
        Player.Instance.Free(true);
        BaseSingleTon<BattleManager>.Instance.AddEnemy(GetInstanceID(), Boss.Instance);
        BattlePanel.Instance.BossFade.gameObject.SetActive(false);
        BattlePanel.Instance.PlayerFade.gameObject.SetActive(true);
        BattlePanel.Instance.Show();
        BattlePanel.Instance.TimeStart = true;
        UIMgr.Instance.BattleTime.enabled = true;
        StartCoroutine(StageDuration());
        yield return null;
    }

    /// <summary>
    /// The numbered wrappers exist so that each stage step can be started by name and overridden
    /// per stage. By default each one waits for the shared implementation.
    /// </summary>
    public virtual IEnumerator StageAfter_0()
    {
        yield return StartCoroutine(StageAfter());
    }

    public virtual IEnumerator StageBetween_0()
    {
        yield return StartCoroutine(StageBetween());
    }

    public virtual IEnumerator StageBefore_1()
    {
        yield return StartCoroutine(StageBefore());
    }

    public virtual IEnumerator StageBefore_2()
    {
        yield return StartCoroutine(StageBefore());
    }

    public virtual IEnumerator StageBefore_3()
    {
        yield return StartCoroutine(StageBefore());
    }

    public virtual IEnumerator StageBefore_4()
    {
        yield return StartCoroutine(StageBefore());
    }

    public virtual IEnumerator StageBefore_5()
    {
        yield return StartCoroutine(StageBefore());
    }

    public virtual IEnumerator StageBefore_6()
    {
        yield return StartCoroutine(StageBefore());
    }

    public virtual IEnumerator StageBefore_7()
    {
        yield return StartCoroutine(StageBefore());
    }

    public virtual IEnumerator StageBefore_8()
    {
        yield return StartCoroutine(StageBefore());
    }

    public virtual IEnumerator StageBefore_9()
    {
        yield return StartCoroutine(StageBefore());
    }

    public virtual IEnumerator StageBefore_10()
    {
        yield return StartCoroutine(StageBefore());
    }

    public virtual IEnumerator StageAfter_1()
    {
        yield return StartCoroutine(StageAfter());
    }

    public virtual IEnumerator StageAfter_2()
    {
        yield return StartCoroutine(StageAfter());
    }

    public virtual IEnumerator StageAfter_3()
    {
        yield return StartCoroutine(StageAfter());
    }

    public virtual IEnumerator StageAfter_4()
    {
        yield return StartCoroutine(StageAfter());
    }

    public virtual IEnumerator StageAfter_5()
    {
        yield return StartCoroutine(StageAfter());
    }

    public virtual IEnumerator StageAfter_6()
    {
        yield return StartCoroutine(StageAfter());
    }

    public virtual IEnumerator StageAfter_7()
    {
        yield return StartCoroutine(StageAfter());
    }

    public virtual IEnumerator StageAfter_8()
    {
        yield return StartCoroutine(StageAfter());
    }

    public virtual IEnumerator StageAfter_9()
    {
        yield return StartCoroutine(StageAfter());
    }

    public virtual IEnumerator StageAfter_10()
    {
        yield return StartCoroutine(StageAfter());
    }

    public virtual IEnumerator StageBetween_1()
    {
        yield return StartCoroutine(StageBetween());
    }

    public virtual IEnumerator StageBetween_2()
    {
        yield return StartCoroutine(StageBetween());
    }

    public virtual IEnumerator StageBetween_3()
    {
        yield return StartCoroutine(StageBetween());
    }

    public virtual IEnumerator StageBetween_4()
    {
        yield return StartCoroutine(StageBetween());
    }

    public virtual IEnumerator StageBetween_5()
    {
        yield return StartCoroutine(StageBetween());
    }

    public virtual IEnumerator StageBetween_6()
    {
        yield return StartCoroutine(StageBetween());
    }

    public virtual IEnumerator StageBetween_7()
    {
        yield return StartCoroutine(StageBetween());
    }

    public virtual IEnumerator StageBetween_8()
    {
        yield return StartCoroutine(StageBetween());
    }

    public virtual IEnumerator StageBetween_9()
    {
        yield return StartCoroutine(StageBetween());
    }

    public virtual IEnumerator StageBetween_10()
    {
        yield return StartCoroutine(StageBetween());
    }

    /// <summary>
    /// Without closeAllCoroutine, only CurCoroutine is stopped. That field is separate from CurCo,
    /// which ExecutePerformance sets.
    /// </summary>
    public virtual void Close(bool closeAllCoroutine = false)
    {
        Tweens.ForEach((a) => a.Kill());
        Tweens.Clear();
        TimeTasks.ForEach((a) => { TimeManager.Timer.DeleteTimeTask(a); });
        TimeTasks.Clear();
        Boss.Instance.ChangeCollider();
        m_Tween1.Kill();
        m_Tween2.Kill();
        m_Tween3.Kill();
        if (closeAllCoroutine)
        {
            StopAllCoroutines();
        }
        else
        {
            if (CurCoroutine != null)
            {
                StopCoroutine(CurCoroutine);
            }
        }
    }

    /// <summary>
    /// Stops every coroutine on this object through Close(true) as it is destroyed.
    /// </summary>
    public virtual void OnDestroy()
    {
        m_Tween1.Kill();
        m_Tween2.Kill();
        m_Tween3.Kill();
        Close(true);
    }
}
