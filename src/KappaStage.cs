/*
 * Runs one boss stage that moves the boss to its next stage after enough 陆行无人机 events, and
 * meanwhile chains skills that toggle the 爆气 state or fire special skills. Start subscribes three
 * EventMgr handlers and OnDestroy removes them. Each handler ignores the event unless this object
 * is the boss's current stage. Enter resets counters and shared KappaConfig state, then
 * BeforeSkill picks, runs and awaits one skill before calling itself again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
///  Kappa阶段脚本
/// </summary>
public class KappaStage : BossStageBase
{
    [FieldName("打死几个陆行无人机进入下一阶段")]
    public int Count;
    [HideInInspector]
    public int m_CurCount;
    [FieldName("特殊技能CD")]
    public int SpecialSkillCD;
    [FieldName("随机")]
    public bool RandomSpecialSkill;
    [Header("特殊技能池子")]
    public List<KappaSkill> SpecialSkills;
    [FieldName("多少个技能后进入爆气")]
    public Vector2Int EnterCD;
    [FieldName("多少个技能后退出爆气")]
    public Vector2Int ExitCD;
    [FieldName("当前CD，放一个非状态技能减少一次CD，CD为0时进入或退出爆气")]
    public int CurCD;

    private int m_SpecialSkillIndex;

    /// <summary>
    /// Stays at this large negative value until Enter sets it to 0.
    /// </summary>
    int m_CurDesCount = -999999;

    // Use this for initialization
    void Start()
    {
        
        EventMgr.RegisterEvent("当前阶段无人机击毁数量", 当前阶段无人机击毁数量判断改变);
        EventMgr.RegisterEvent("陆行无人机", 陆行无人机出现);
        EventMgr.RegisterEvent("无人机4击破", 无人机4存活数量减少);
    }

    public override void Enter()
    {
        if (Count == 0)
        {
            // With Count at 0 the counter starts far below zero, so the 陆行无人机 handler would need
            // thousands of events before it reaches Count.
            m_CurCount = -9999;
        }
        m_CurDesCount = 0;
        // The shared 爆气 state and special-skill counter are cleared here so they are already in
        // place when base.Enter runs.
        KappaConfig.Instance.BaoQiState = 0;
        KappaConfig.Instance.CurSpecialSkillCD = 0;
        base.Enter();
    }

    object 陆行无人机出现(object[] arg)
    {
        if (Boss.Instance.Stages[Boss.Instance.CurrentStageIndex] != this)
        {
            return null;
        }
        m_CurCount++;
        if(m_CurCount >= Count)
        {
            // Pushing the counter far negative keeps further events in this stage from calling
            // EnterNextStage again.
            m_CurCount = -999;
            Boss.Instance.EnterNextStage();
        }
        return null;

    }

    object 当前阶段无人机击毁数量判断改变(object[] arg)
    {
        if(Boss.Instance.Stages[Boss.Instance.CurrentStageIndex] != this)
        {
            return null;
        }

        

        // Hands the current destroyed count, plus a setter that writes back into m_CurDesCount, to
        // ToolFun.EventTemplate and returns whatever it returns.
        return ToolFun.EventTemplate(m_CurDesCount, arg, (int x) =>
        {
            m_CurDesCount = x;
        });
    }

    object 无人机4存活数量减少(object[] arg)
    {
        if (Boss.Instance.Stages[Boss.Instance.CurrentStageIndex] != this)
        {
            return null;
        }
        m_CurDesCount += 1;
        return null;
    }

    public override IEnumerator BeforeSkill()
    {
        BossSkillBase skill = null;
        if (CurCD <= 0)
        {
            // When CurCD is used up, this picks the exit skill while 爆气 is on (state 1) and the
            // enter skill otherwise, then flips the state.
            skill = KappaConfig.Instance.BaoQiState == 1 ? KappaConfig.Instance.ExitBaoQiSkill : KappaConfig.Instance.EnterBaoQiSkill;
            KappaConfig.Instance.BaoQiState = KappaConfig.Instance.BaoQiState == 1 ? 0 : 1;

        }
        else if(KappaConfig.Instance.CurSpecialSkillCD >= SpecialSkillCD)
        {
            KappaConfig.Instance.CurSpecialSkillCD = 0;
            if (SpecialSkills != null && SpecialSkills.Count > 0) { 
                if (RandomSpecialSkill)
                {
                    skill = SpecialSkills[UnityEngine.Random.Range(0, SpecialSkills.Count)];
                }
                else
                {
                    // Round-robin pick: with 3 skills and index 4 this takes skill 1, and the
                    // index keeps growing while the modulo wraps it.
                    skill = SpecialSkills[m_SpecialSkillIndex % SpecialSkills.Count];
                    m_SpecialSkillIndex++;
                }
            }
        }
        if(skill != null)
        {
            m_CurrentSkill = skill;
            var extraTime = m_CurrentSkill.GetExtraTime();
            m_CurrentSkill.Enter();
            // The wait covers skill duration, preheat and extra time; since SkillTime lives on
            // Boss.Instance, other code that changes it shortens or stretches the loop below.
            Boss.Instance.SkillTime = m_CurrentSkill.TotalDurationTime + Boss.Instance.PreheatTimeUsed + extraTime;
            while (Boss.Instance.SkillTime > 0)
            {
                Boss.Instance.SkillTime -= 0.1f;
                yield return new WaitForSeconds(0.1f);
            }
            while(Boss.Instance.CanContinue == false)
            {
                yield return new WaitForSeconds(0.05f);
            }
            yield return StartCoroutine(m_CurrentSkill.Exit(true));
            yield return new WaitForSeconds(m_CurrentSkill.SkillAfterDelay);
            // Chains the next choice; when neither branch yields a skill the coroutine simply
            // ends.
            yield return StartCoroutine(BeforeSkill());
        }
    }

    public override IEnumerator Exit()
    {
        // Conveyors are closed before and again after the base exit sequence finishes.
        ConveyorManager.Instance.Close();
        yield return StartCoroutine(base.Exit());
        ConveyorManager.Instance.Close();


    }

    private void OnDestroy()
    {
        EventMgr.UnRegisterEvent("当前阶段无人机击毁数量", 当前阶段无人机击毁数量判断改变);
        EventMgr.UnRegisterEvent("陆行无人机", 陆行无人机出现);
        EventMgr.UnRegisterEvent("无人机4击破", 无人机4存活数量减少);
    }
}
