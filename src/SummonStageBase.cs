/*
 * Runs one stage of a summon. Enter records the stage index and starts OnEnter, which resets the
 * Summon's stage flags, moves it to the start point while Inv is set, runs the opening skill or
 * skills once, and then starts Duration. Duration cycles loop skills or skill groups, in order or
 * by a random index list, until its coroutine is stopped. Every skill run takes the same steps:
 * Enter, count Summon.SkillTime down in 0.1 s steps, wait for CanContinue, run the skill's Exit
 * here, then wait its SkillAfterDelay. Exit ends the current skill with stageEnd set and plays the
 * end animation.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SummonStageBase : MonoBehaviour
{
    [FieldName("所属召唤物")]
    public Summon Summon;
    [FieldName("阶段结束时的Spine动画，不填则用呼吸动画")]
    public string StageEndSpineAnim;

    [FieldName("无敌阶段")]
    public bool IsInvincible;

    [FieldName("阶段开始时的世界坐标，高优先级")]
    public Vector2 StartPosWorld;
    [FieldName("阶段开始时的屏幕坐标")]
    public Vector2 StartPosView;

    [FieldName("移动到起始点用时，高优先级")]
    public float MoveTime;
    [FieldName("移动到起始点速度")]
    public float MoveSpeed;
    [FieldName("阶段开始延时")]
    public float EnterDelay;

    [FieldName("随机抽取循环技能或循环技能组")]
    public bool Random;

    [FieldName("起手技能")]
    public SummonSkillBase StartSkill;

    [Header("循环技能")]
    public List<SummonSkillBase> LoopSkills;

    [Header("起手技能组")]
    public List<SummonSkillBase> StartSkills;

    [Header("循环技能组")]
    public List<Data> LoopSkillGroups;


    [HideInInspector]
    public bool AI;
    [HideInInspector]
    public SummonSkillBase m_CurrentSkill;

    protected Tween m_MoveTween1;
    protected Tween m_MoveTween2;

    [HideInInspector]
    public int Stage;

    private bool m_Duration;

    public virtual void Enter()
    {
        Stage = Summon.CurrentStageIndex;
        m_Duration = true;

        StartCoroutine(OnEnter());
    }

    protected virtual IEnumerator OnEnter()
    {
        // Clears the flags left by the previous stage before any movement starts.
        Summon.Nexting = false;
        Summon.JiPoStage = false;
        Summon.CameraAdjust = false;
        Summon.CanContinue = true;
        // Inv is set while moving to the start point and cleared once there.
        Summon.Inv = true;
        Summon.InvincibleStage = IsInvincible;

        yield return StartCoroutine(MoveToFirstPoint());

        Summon.StageDuration = true;
        Summon.Inv = false;

        if (StartSkill != null)
        {
            m_CurrentSkill = StartSkill;
            float extraTime = m_CurrentSkill.GetExtraTime();
            m_CurrentSkill.Enter();
            // For example, a 5 s duration, 0.5 s preheat and no extra time gives 5.5 s, which is
            // about 55 waits of 0.1 s.
            Summon.SkillTime = m_CurrentSkill.TotalDurationTime + Summon.PreheatTimeUsed + extraTime;
            while (Summon.SkillTime > 0)
            {
                Summon.SkillTime -= 0.1f;
                yield return new WaitForSeconds(0.1f);
            }
            while (!Summon.CanContinue)
            {
                yield return new WaitForSeconds(0.05f);
            }
            // Started on this stage so the skill's own StopAllCoroutines cannot end it.
            yield return StartCoroutine(StartSkill.Exit(true, false));
            yield return new WaitForSeconds(m_CurrentSkill.SkillAfterDelay);
        }
        else if(StartSkills != null&&StartSkills.Count>0)
        {
            foreach (SummonSkillBase base2 in StartSkills)
            {
                m_CurrentSkill = base2;
                float extraTime = m_CurrentSkill.GetExtraTime();
                m_CurrentSkill.Enter();
                Summon.SkillTime = m_CurrentSkill.TotalDurationTime + Summon.PreheatTimeUsed + extraTime;
                while (Summon.SkillTime > 0)
                {
                    Summon.SkillTime -= 0.1f;
                    yield return new WaitForSeconds(0.1f);
                }
                while (!Summon.CanContinue)
                {
                    yield return new WaitForSeconds(0.05f);
                }
                yield return StartCoroutine(m_CurrentSkill.Exit(true, false));
                yield return new WaitForSeconds(m_CurrentSkill.SkillAfterDelay);
            }
        }

        // 释放技能
        StartCoroutine(Duration());

        // Duration was started without waiting, so OnEnter finishes here while the loop keeps
        // running.
        yield return null;
    }

    /// <summary>
    /// The loops have no exit condition of their own and run until the stage's coroutines are
    /// stopped.
    /// </summary>
    public virtual IEnumerator Duration()
    {
        if (!AI)
        {
            if (LoopSkills != null && LoopSkills.Count > 0)
            {
                int randomListIndex = 0;
                List<int> indexList = new List<int>();
                while (LoopSkills != null && LoopSkills.Count > 0)
                {
                    // A new index list is drawn each time the position wraps back to 0.
                    if (Random && randomListIndex == 0)
                    {
                        indexList = ToolFun.GetRandomIndexList(LoopSkills.Count);
                    }
                    // Without Random, 3 skills run in the order 0, 1, 2, 0, and so on.
                    m_CurrentSkill = LoopSkills[Random ? indexList[randomListIndex] : randomListIndex];
                    randomListIndex = (randomListIndex + 1) % LoopSkills.Count;
                    float extraTime = m_CurrentSkill.GetExtraTime();
                    m_CurrentSkill.Enter();
                    Summon.SkillTime = m_CurrentSkill.TotalDurationTime + Summon.PreheatTimeUsed + extraTime;
                    while (Summon.SkillTime > 0)
                    {
                        Summon.SkillTime -= 0.1f;
                        yield return new WaitForSeconds(0.1f);
                    }
                    while (!Summon.CanContinue)
                    {
                        yield return new WaitForSeconds(0.05f);
                    }
                    yield return StartCoroutine(m_CurrentSkill.Exit(true, false));
                    yield return new WaitForSeconds(m_CurrentSkill.SkillAfterDelay);
                }
            }
            else if (LoopSkillGroups != null && LoopSkillGroups.Count > 0)
            {
                int randomListIndex = 0;
                List<int> indexList = new List<int>();
                while (LoopSkillGroups != null && LoopSkillGroups.Count > 0)
                {
                    if (Random && randomListIndex == 0)
                    {
                        indexList = ToolFun.GetRandomIndexList(LoopSkillGroups.Count);
                    }
                    // The group is chosen the same way as a single loop skill. Its skills then run
                    // in list order.
                    List<SummonSkillBase> list = LoopSkillGroups[Random ? indexList[randomListIndex] : randomListIndex].SummonSkills;

                    // The group index moves on once per group, so each group runs once per pass.
                    randomListIndex = (randomListIndex + 1) % LoopSkillGroups.Count;
                    foreach (SummonSkillBase summonSkillBase in list)
                    {
                        m_CurrentSkill = summonSkillBase;
                        float extraTime = m_CurrentSkill.GetExtraTime();
                        m_CurrentSkill.Enter();
                        Summon.SkillTime = m_CurrentSkill.TotalDurationTime + Summon.PreheatTimeUsed + extraTime;
                        while (Summon.SkillTime > 0)
                        {
                            Summon.SkillTime -= 0.1f;
                            yield return new WaitForSeconds(0.1f);
                        }
                        while (!Summon.CanContinue)
                        {
                            yield return new WaitForSeconds(0.05f);
                        }
                        yield return StartCoroutine(m_CurrentSkill.Exit(true, false));
                        yield return new WaitForSeconds(m_CurrentSkill.SkillAfterDelay);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Ends the current skill with stageEnd true, so StopAnim leaves the end animation to this
    /// method.
    /// </summary>
    public virtual IEnumerator Exit()
    {
        Summon.CameraAdjust = false;
        Summon.StageDuration = false;

        if (m_CurrentSkill != null)
        {
            yield return StartCoroutine(m_CurrentSkill.Exit(true, true));
        }

        // An empty StageEndSpineAnim falls back to the breath animation.
        if (string.IsNullOrEmpty(StageEndSpineAnim))
        {
            Summon.Spine.SetAnimForce(Summon.Spine.GetBreath());
        }
        else
        {
            Summon.Spine.SetAnimForce(StageEndSpineAnim);
        }

        m_MoveTween1.Kill();
        m_MoveTween2.Kill();
        // Stops OnEnter and Duration, so no further skill is entered.
        StopAllCoroutines();
        Summon.Performance.Close(true);
        m_Duration = true;
    }

    /// <summary>
    /// With neither start position set, only EnterDelay is waited.
    /// </summary>
    public virtual IEnumerator MoveToFirstPoint()
    {
        Summon.Move = false;
        // 根据条件，平滑移动至下一个点
        if (StartPosView != Vector2.zero || StartPosWorld != Vector2.zero)
        {
            Vector2 pos = StartPosWorld != Vector2.zero ?
            new Vector2(StartPosWorld.x == 9999 ? Summon.transform.position.x : StartPosWorld.x,
                StartPosWorld.y == 9999 ? Summon.transform.position.y : StartPosWorld.y) :
            ToolFun.屏幕坐标转世界坐标(StartPosView);
            // Targets within 0.6 units are not moved to, and then no delay is waited at all.
            if (Vector2.Distance(pos, Summon.transform.position) > 0.6f)
            {
                Summon.Move = true;
                Summon.Spine.SetAnimForce(Summon.Spine.GetMove());
                float moveTime = MoveTime != 0 ? MoveTime : Vector2.Distance(pos, Summon.transform.position) / MoveSpeed;
                // 调整面向
                Summon.transform.eulerAngles = new Vector3(0, pos.x - transform.position.x > 0 ? 180 : 0, 0);
                Summon.Spine.transform.localEulerAngles = Vector3.zero;
                m_MoveTween1 = Summon.transform.DOMove(new Vector3(pos.x, pos.y), moveTime).SetUpdate(UpdateType.Fixed);
                m_MoveTween1.SetEase(Ease.Linear);
                // Waits the longer of the two. EnterDelay 1 s with a 2.5 s move waits 2.5 s.
                yield return new WaitForSeconds(Mathf.Max(EnterDelay, moveTime));
                Summon.Move = false;
            }
        }
        else
        {
            yield return new WaitForSeconds(EnterDelay);
        }
    }

    /// <summary>
    /// One loop group, whose skills run back to back.
    /// </summary>
    [System.Serializable]
    public struct Data
    {
        [Header("技能组")]
        public List<SummonSkillBase> SummonSkills;
    }
}
