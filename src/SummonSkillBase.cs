/*
 * Runs one summon skill as a chain of points. Enter picks the movement range and starts OnEnter,
 * which handles each PointData in turn: Move tweens the Summon to the point, then PointOhterLogic
 * sets facing, starts Spine, Animation, Performance and Flux playback, fires events and emitters,
 * and waits out the stay time. Most state lives on the shared Summon component. Its flags
 * SkillDuration, CanContinue, Move, CommonState and SkillTime are written here, and the stage loop
 * reads CanContinue and SkillTime. Timer ids are kept in lists so Clear and Exit can delete them.
 * Exit undoes the skill: it clears timers and tweens, stops emitters, calls StopAnim and can stop
 * this component's coroutines.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine;
using System.Linq;
using DG.Tweening;
using System;
using Flux;
using System.Collections;
using Spine.Unity;

/// <summary>
/// Driven by SummonStageBase, which calls Enter, counts Summon.SkillTime down, and then runs Exit
/// as a coroutine on the stage component.
/// </summary>
public class SummonSkillBase : MonoBehaviour
{
    /// <summary>
    /// Read only at the end of OnEnter, after every point has finished.
    /// </summary>
    [FieldName("点位全部结束自动下一技能")]
    public bool AutoNext;
    /// <summary>
    /// When AutoNext is set, Summon.SkillTime is lowered to this value if it is smaller, which
    /// shortens the stage countdown. For example, 4.3 s remaining and a delay of 1 leaves 1 s.
    /// </summary>
    [FieldName("等待多久下一技能，不会超过技能总时长")]
    public float AutoNextDelay;
    /// <summary>
    /// Checked in StopAnim only when the exit is not a stage end.
    /// </summary>
    [FieldName("技能结束不进入呼吸")]
    public bool SkillFinishDontAutoBreath;
    /// <summary>
    /// Copied to the Summon after each point's actions start, and reset to false at the start of
    /// every move and on Exit.
    /// </summary>
    [FieldName("点位停留期间自动朝向主角，高优先级")]
    public bool AutoAdjustDirInStayTime;
    [FieldName("不自动设置朝向")]
    public bool DontAutoSetDir;
    /// <summary>
    /// When true, the move animation is forced only for the first point's move, so later moves keep
    /// the attack animation running.
    /// </summary>
    [FieldName("全程播放攻击动画")]
    public bool FullAttackAnim;
    /// <summary>
    /// Only used at the first point, after the before-delay.
    /// </summary>
    [FieldName("播放预热特效")]
    public bool OpenPreheatEffect;

    [Header("时间设置")]
    [FieldName("技能持续时长")]
    public float TotalDurationTime;
    [FieldName("技能开始延时")]
    public float SkillBeforeDelay;
    [FieldName("技能结束延时")]
    public float SkillAfterDelay;
    [Header("释法动画名")]
    public List<string> AttackAnims;

    [Header("AI设置")]
    public List<PointData> AI;
    [FieldName("X活动范围")]
    public Vector2 MoveRange;

    [HideInInspector]
    public int Stage;

    /// <summary>
    /// True from OnEnter until the end of Exit.
    /// </summary>
    protected bool m_Duration;

    /// <summary>
    /// Non-null only after a point played a legacy Animation clip; StopAnim uses it to undo that
    /// clip. ResetData clears it.
    /// </summary>
    protected string CurAnimName;
    protected string CurCoName;
    protected string CurFluxName;

    /// <summary>
    /// Holds the current point-to-point move. Clear and OnDestroy kill it.
    /// </summary>
    protected Tween MoveTween1;
    protected Tween MoveTween2;

    /// <summary>
    /// Event timer ids for the current point. They are deleted before the next point's events are
    /// fired and again on Exit.
    /// </summary>
    protected List<int> Tasks = new List<int>();
    protected List<int> TaskAs = new List<int>();
    protected List<int> TaskBs = new List<int>();
    /// <summary>
    /// Ids of the delayed Spine animation timers. Clear deletes them and empties the list.
    /// </summary>
    [HideInInspector]
    public List<int> DelayTask = new List<int>();

    /// <summary>
    /// 时间任务集
    /// </summary>
    public static List<int> TimeTasks = new List<int>();

    [HideInInspector]
    public Summon Summon;

    bool m_Follow;

    /// <summary>
    /// Must run before OnEnter, since every later step reads the Summon found here in the parents.
    /// </summary>
    public virtual void Enter()
    {
        Summon = GetComponentInParent<Summon>();

        if (MoveRange != Vector2.zero)
        {
            Summon.CurMoveRange = MoveRange;
        }
        else
        {
            Summon.CurMoveRange = Summon.MoveRange;
        }

        Summon.AsTarget = true;

        StartCoroutine(OnEnter());
    }

    /// <summary>
    /// Each point's move is timed, and that time is passed on so the first point can subtract it
    /// from SkillBeforeDelay.
    /// </summary>
    protected virtual IEnumerator OnEnter()
    {
        m_Duration = true;
        Stage = Boss.Instance.CurrentStageIndex;
        ResetData();

        int pointIndex = 0;
        
        foreach (PointData pointData in AI)
        {
            float time = Time.time;

            yield return StartCoroutine(Move(pointData, pointIndex));

            yield return StartCoroutine(PointOhterLogic(pointData, pointIndex, Time.time - time));

            pointIndex++;
        }
        if (AutoNext)
        {
            // The stage loop decrements the same SkillTime value, so lowering it here also ends
            // the stage's wait early.
            Summon.SkillTime = Mathf.Min(AutoNextDelay, Summon.SkillTime);
            yield return new WaitForSeconds(Summon.SkillTime);
        }
    }

    /// <summary>
    /// Clear runs first so timers and tweens left over from an earlier run of this skill are
    /// removed.
    /// </summary>
    protected void ResetData()
    {
        Clear();

        CurCoName = null;
        CurAnimName = null;
        CurFluxName = null;

        Summon.SkillDuration = true;
        Summon.CanContinue = true;
        Summon.AutoAdjustDirInStayTime = false;
        Summon.AutoAdjustDirInPoint = false;
        Summon.DontAutoSetDir = DontAutoSetDir;
    }

    /// <summary>
    /// Resets the direction flags so the Summon doesn't turn toward the player while it travels.
    /// </summary>
    protected IEnumerator Move(PointData pointData, int pointIndex)
    {
        Summon.Move = false;
        Summon.AutoAdjustDirInStayTime = false;
        Summon.AutoAdjustDirInPoint = false;
        // 根据条件，平滑移动至下一个点
        float moveTime = 0;
        // Nothing moves when ViewPos, WorldPos and Offset are all zero; moveTime then stays 0.
        if (pointData.ViewPos != Vector2.zero || pointData.WorldPos != Vector2.zero || pointData.Offset != Vector2.zero)
        {
            // WorldPos takes priority over ViewPos. A coordinate of exactly 9999 keeps the
            // Summon's current value on that axis, so WorldPos (9999, 2) from (5, -1) gives (5,
            // 2).
            Vector2 pos = pointData.WorldPos != Vector2.zero ?
            new Vector2(pointData.WorldPos.x == 9999 ? Summon.transform.position.x : pointData.WorldPos.x,
            pointData.WorldPos.y == 9999 ? Summon.transform.position.y : pointData.WorldPos.y) :
            pointData.ViewPos != Vector2.zero ? ToolFun.屏幕坐标转世界坐标(pointData.ViewPos) : Vector2.zero;
            // OnlyX takes the y of Boss.Instance, and OnlyY takes its x.
            if (pointData.OnlyX)
            {
                pos = new Vector2(pos.x, Boss.Instance.transform.position.y);
            }
            else if (pointData.OnlyY)
            {
                pos = new Vector2(Boss.Instance.transform.position.x, pos.y);
            }
            // A non-zero Offset replaces any target chosen above. It is measured from this
            // component's own transform, not from the Summon.
            if (pointData.Offset != Vector2.zero)
            {
                pos = (Vector2)transform.position + pointData.Offset;
            }

            // Targets within 0.6 units are skipped entirely, with no animation change and no wait.
            if (Vector2.Distance(pos, Summon.transform.position) > 0.6f)
            {
                if (pointIndex == 0 || !FullAttackAnim)
                {
                    Summon.Spine.SetAnimForce(Summon.Spine.GetMove());
                }

                Summon.Move = true;
                // A non-zero MoveTime wins. Otherwise the time is distance over MoveSpeed, for
                // example 3 units at speed 2 gives 1.5 s.
                moveTime = pointData.MoveTime != 0 ? pointData.MoveTime : Vector2.Distance(pos, Summon.transform.position) / pointData.MoveSpeed;
                // 调整面向
                Summon.transform.eulerAngles = new Vector3(0, pos.x - transform.position.x > 0 ? 180 : 0, 0);
                // The root is given y 180 when the target is to the right and 0 otherwise. The
                // Spine child's local rotation is zeroed so only the root sets the facing.
                Summon.Spine.transform.localEulerAngles = Vector3.zero;
                // The tween runs in fixed update, and the coroutine waits the same time rather
                // than waiting for the tween to complete.
                MoveTween1 = Summon.transform.DOMove(pos, moveTime).SetUpdate(UpdateType.Fixed);
                // Ease.Unset falls back to Linear.
                MoveTween1.SetEase(pointData.Curve == Ease.Unset ? Ease.Linear : pointData.Curve);

                yield return new WaitForSeconds(moveTime);
                print(moveTime);
                Summon.Move = false;
            }
        }
    }

    protected IEnumerator PointOhterLogic(PointData pointData, int pointIndex, float moveTime)
    {
        // Dir1 0 keeps the current facing, 999 faces the player, -1 sets y to 0, and any other
        // value sets 180.
        if (pointData.Dir1 != 0)
        {
            Summon.Spine.transform.localEulerAngles = Vector3.zero;
            if (pointData.Dir1 == 999)
            {
                Summon.transform.eulerAngles = new Vector3(0, Player.Instance.transform.position.x > Summon.transform.position.x ? 180 : 0, 0);
            }
            else
            {
                Summon.transform.eulerAngles = new Vector3(0, pointData.Dir1 == -1 ? 0 : 180, 0);
            }
        }

        // 根据条件，播放spine动画
        if (pointIndex == 0)
        {
            // Waits out what is left of SkillBeforeDelay, never a negative time. A delay of 1 s
            // after a 0.4 s move waits 0.6 s.
            yield return new WaitForSeconds(moveTime > SkillBeforeDelay ? 0 : SkillBeforeDelay - moveTime);
            if (OpenPreheatEffect)
            {
                Summon.Spine.SetAnimForce(Summon.Spine.GetBreath());
                AudioMgr.PlaySound(Summon.PreheatClip, AudioMgr.AudioType.EnemyAttack);
                // Turning the effect off then on restarts it even if it was still active.
                Summon.PreheatEffect.SetActive(false);
                Summon.PreheatEffect.SetActive(true);
                yield return new WaitForSeconds(Summon.PreheatTimeUsed);
            }
            m_Follow = true;
        }

        // Prevents restarting the attack animations when one of them is already playing.
        bool playAttackAnim = true;
        AttackAnims.ForEach(a =>
        {
            if (Summon.Spine.Anim.AnimationName == a)
            {
                playAttackAnim = false;
            }
        });

        if (playAttackAnim)
        {
            List<string> animQueue = new List<string>(AttackAnims);
            Summon.Spine.SetAnimQueue(animQueue);
        }

        // SpineAnims takes priority over SpineAnimsNew. Either one starts after SpineAnimsDelay
        // seconds, converted to milliseconds for the timer, and its id goes into DelayTask so
        // Clear can cancel it.
        if (pointData.SpineAnims != null&&pointData.SpineAnims.Count>0)
        {
            DelayTask.Add(
            TimeManager.Timer.AddTimeTask(a =>
            {
                Summon.CommonState = false;
                List<string> animQueue = new List<string>(pointData.SpineAnims);

                // A LoopTimes of 0 is passed on as 999999.
                Summon.Spine.SetAnimQueue(animQueue, true, null, pointData.Mode, pointData.SpineAnims, Summon.Spine.Breath, null, pointData.LoopTimes == 0 ? 999999 : pointData.LoopTimes);

                if (pointData.Dir != 0)
                {
                    Summon.Spine.Trans.eulerAngles = new Vector3(0, pointData.Dir == -1 ? 0 : 180, 0);
                }
            }, pointData.SpineAnimsDelay * 1000, TimeUnit.Millisecond));
        }
        else if(pointData.SpineAnimsNew != null && pointData.SpineAnimsNew.Count > 0)
        {
            DelayTask.Add(TimeManager.Timer.AddTimeTask(a =>
            {
                Summon.CommonState = false;
                if (pointData.Dir != 0)
                {
                    Summon.Spine.Trans.eulerAngles = new Vector3(0, pointData.Dir == -1 ? 0 : 180, 0);
                }
                StartCoroutine(PlayAnimQueue(pointData.SpineAnimsNew, pointData.Mode));
            }, pointData.SpineAnimsDelay * 1000, TimeUnit.Millisecond));
        }
        else
        {
            // No point animation was scheduled, so the Summon goes back to its common state.
            Summon.CommonState = true;
        }

        // The clip is stopped before it is played, so it restarts from the beginning. CurAnimName
        // lets StopAnim undo it.
        if (!string.IsNullOrEmpty(pointData.AnimName))
        {
            Summon.Move = true;
            CurAnimName = pointData.AnimName;
            Summon.Animation.enabled = true;
            Summon.Animation.Stop();
            Summon.Animation.Play(pointData.AnimName);
        }

        if (!string.IsNullOrEmpty(pointData.AnimNameCo))
        {
            Summon.Move = true;
            CurCoName = pointData.AnimNameCo;
            Summon.Performance.ExecutePerformance(pointData.AnimNameCo);
        }

        // Every child of Summon.Flux whose name matches AnimFlux is stopped and played again.
        if (!string.IsNullOrEmpty(pointData.AnimFlux))
        {
            Summon.Move = true;
            foreach (Transform trans in Summon.Flux.transform)
            {
                if (trans.name == pointData.AnimFlux)
                {
                    CurFluxName = pointData.AnimFlux;
                    trans.GetComponent<FSequence>().Stop();
                    trans.GetComponent<FSequence>().Play();
                }
            }
        }

        // 根据条件，播放多余逻辑
        for (int i = 0; i < Tasks.Count; i++)
        {
            // Deletes the previous point's event timers, then hands the same list to
            // ExecuteEvents.
            TimeManager.Timer.DeleteTimeTask(Tasks[i]);
        }
        ToolFun.ExecuteEvents(pointData.EventStr, Tasks);

        //路线发射器
        if (pointData.Emitters != null)
        {
            // Inactive emitters are skipped.
            pointData.Emitters.ForEach(emitter =>
            {
                if (emitter != null && emitter.gameObject.activeInHierarchy)
                {
                    emitter.StartShoot();
                }
            });
        }

        Summon.AutoAdjustDirInStayTime = AutoAdjustDirInStayTime;

        // Sets the per-point direction flag; it stays set until the next move or Exit clears it.
        if (pointData.AutoAdjustDirInStayTime)
        {
            Summon.AutoAdjustDirInPoint = true;
        }

        // 点位停留时间
        if (string.IsNullOrEmpty(pointData.NextConditionStr))
        {
            // With no condition, the point simply waits its full StayTime.
            yield return new WaitForSeconds(pointData.StayTime);
        }
        else
        {
            // Polls the condition every 0.2 s for at most StayTime. For example, 1 s gives at most
            // 5 checks. A condition of "0" never ends the wait early.
            float stayTime = pointData.StayTime;
            while (stayTime > 0)
            {
                if (!string.IsNullOrEmpty(pointData.NextConditionStr) && pointData.NextConditionStr != "0" && ToolFun.ExecuteJudgeEvents(pointData.NextConditionStr))
                {
                    print("分身条件满足 进入后续逻辑");
                    stayTime = 0;
                }
                else
                {
                    stayTime -= 0.2f;
                }
                yield return new WaitForSeconds(0.2f);
            }
        }
        // After the stay, waits while Summon.CanContinue is false, checking every 0.2 s.
        while (!Summon.CanContinue)
        {
            yield return new WaitForSeconds(0.2f);
        }
        yield return null;
    }

    /// <summary>
    /// Entries written as "name-seconds" play name and wait the parsed time. Plain names wait for
    /// the Spine duration from GetDuration.
    /// </summary>
    public IEnumerator PlayAnimQueue(List<string> anims, SpineAnimQueueMode mode)
    {
        switch (mode)
        {
            case SpineAnimQueueMode.LoopLast:
                for (int i = 0; i < anims.Count; i++)
                {
                    string anim = anims[i];
                    if (anim.Contains("-"))
                    {
                        // The second argument is true only for the last entry.
                        Summon.Spine.SetAnimForce(anim.Split('-')[0], i == anims.Count - 1, true);
                        yield return new WaitForSeconds(ToolFun.TortabexToFloat(anim.Split('-')[1]));
                    }
                    else
                    {
                        Summon.Spine.SetAnimForce(anim, i == anims.Count - 1, true);
                        yield return new WaitForSeconds(Summon.Spine.GetDuration());
                    }
                }
                break;
            // Every entry is played once, with false as the second argument.
            case SpineAnimQueueMode.LoopNone:
                for (int i = 0; i < anims.Count; i++)
                {
                    string anim = anims[i];
                    if (anim.Contains("-"))
                    {
                        Summon.Spine.SetAnimForce(anim.Split('-')[0], false, true);
                        yield return new WaitForSeconds(ToolFun.TortabexToFloat(anim.Split('-')[1]));
                    }
                    else
                    {
                        Summon.Spine.SetAnimForce(anim, false, true);
                        yield return new WaitForSeconds(Summon.Spine.GetDuration());
                    }
                }
                break;
            case SpineAnimQueueMode.LoopAll:
                for (int i = 0; i < anims.Count; i++)
                {
                    string anim = anims[i];
                    if (anim.Contains("-"))
                    {
                        Summon.Spine.SetAnimForce(anim.Split('-')[0], false, true);
                        yield return new WaitForSeconds(ToolFun.TortabexToFloat(anim.Split('-')[1]));
                    }
                    else
                    {
                        Summon.Spine.SetAnimForce(anim, false, true);
                        yield return new WaitForSeconds(Summon.Spine.GetDuration());
                    }
                    if (i == anims.Count - 1)
                    {
                        // Setting i to -1 makes the loop restart at 0. The queue repeats until
                        // this component's coroutines are stopped.
                        i = -1;
                    }
                   
                }
                break;
        }
    }

    /// <summary>
    /// stageEnd changes how StopAnim picks the final animation. stopAllCoroutines ends OnEnter and
    /// any running PlayAnimQueue.
    /// </summary>
    public virtual IEnumerator Exit(bool stopAllCoroutines = true, bool stageEnd = false)
    {
        Summon.SkillDuration = false;
        Summon.AutoAdjustDirInStayTime = false;
        Summon.AutoAdjustDirInPoint = false;
        // Keeps only the y rotation, so facing is kept while any x or z tilt is removed.
        Summon.transform.eulerAngles = new Vector3(0, Summon.transform.eulerAngles.y, 0);

        Clear();
        Summon.Performance.Close();
        for (int i = 0; i < Tasks.Count; i++)
        {
            TimeManager.Timer.DeleteTimeTask(Tasks[i]);
        }


        // Stops the emitters of every point, not only the current one.
        AI.ForEach(pointData =>
        {
            //路线发射器
            if (pointData.Emitters != null)
            {
                pointData.Emitters.ForEach(emitter =>
                {
                    if (emitter != null && emitter.gameObject.activeInHierarchy)
                    {
                        emitter.StopShoot();
                    }
                });
            }
        });

        StopAnim(stageEnd);
        if (stopAllCoroutines)
        {
            // The stage starts Exit on its own component, so stopping this component's coroutines
            // does not cut Exit short.
            StopAllCoroutines();
        }

        m_Duration = false;

        // Waits in 0.1 s steps until the Summon allows the next step.
        while (!Summon.CanContinue)
        {
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// TimeTasks is static, so clearing it deletes timers registered by every skill instance.
    /// </summary>
    public virtual void Clear()
    {
        MoveTween1.Kill();
        MoveTween2.Kill();

        TimeTasks.ForEach(a =>
        {
            TimeManager.Timer.DeleteTimeTask(a);
        });
        TimeTasks.Clear();

        DelayTask.ForEach(a =>
        {
            TimeManager.Timer.DeleteTimeTask(a);
        });

        DelayTask.Clear();
    }

    /// <summary>
    /// Added by the stage to the skill time; returns 0 unless overridden.
    /// </summary>
    public virtual float GetExtraTime()
    {
        return 0;
    }

    /// <summary>
    /// Pauses rather than stops the active Flux sequence.
    /// </summary>
    public virtual void StopAnim(bool stageEnd = false)
    {
        if (!string.IsNullOrEmpty(CurFluxName))
        {
            foreach (Transform trans in Summon.Flux.transform)
            {
                if (trans.name != CurFluxName)
                {
                    continue;
                }
                trans.GetComponent<FSequence>().Pause();
            }
        }
        // Undoing a legacy clip moves the Summon to the Facade's world position, then calls
        // LocalIdentity on the Facade.
        if (!string.IsNullOrEmpty(CurAnimName))
        {
            Summon.Animation.Stop();
            Summon.Animation.enabled = false;
            Summon.transform.position = Summon.Facade.transform.position;
            Summon.Facade.transform.LocalIdentity();
        }

        Summon.CommonState = true;

        // Records the Spine animation that was playing when the skill ended.
        Summon.SpineAnimNameRecord = Summon.Spine.Anim.AnimationName;

        if (!stageEnd)
        {
            if (!SkillFinishDontAutoBreath)
            {
                Summon.Spine.SetAnimForce(Summon.Spine.GetBreath());
            }
        }
        else
        {
            // At a stage end, breath is set only when the current stage has no end animation of
            // its own.
            if (string.IsNullOrEmpty(Summon.Stages[Summon.CurrentStageIndex].StageEndSpineAnim))
            {
                Summon.Spine.SetAnimForce(Summon.Spine.GetBreath());
            }
        }
    }

    /// <summary>
    /// Kills the move tweens so they don't keep driving a destroyed object.
    /// </summary>
    private void OnDestroy()
    {
        MoveTween1.Kill();
        MoveTween2.Kill();
    }
}
