/*
 * Drives a boss stage's skill loop and its interrupts. While the stage is active, Update checks an
 * optional early-exit condition and a list of break conditions that cut the current skill short.
 * BeforeSkill picks and runs one skill, waits out its time, exits it and calls itself again. Two
 * counters steer the pick: CurCD toggles the rage state and CurSpecialSkillCD releases a special
 * skill. Named events registered in Start expose these counters to the event system.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NewBossStageBase : BossStageBase
{
    /// <summary>
    /// Checked every active frame; AlreadyExit makes sure the next stage is entered only once.
    /// </summary>
    [FieldName("提前进入下一阶段的条件")]
    public string NextCondition;

    [Header("中断数据数组")] public List<BreakData> BreakDatas;

    [FieldName("多少个技能后进入爆气")]
    public Vector2Int EnterCD;
    
    [FieldName("多少个技能后退出爆气")]
    public Vector2Int ExitCD;
    
    [FieldName("当前曝气CD，放一个非状态技能减少一次CD，CD为0时进入或退出爆气")]
    public int CurCD;
    
    [FieldName("进入曝气技能")]
    public BossSkillBase EnterBaoQiSkill;
    
    [FieldName("退出曝气技能")]
    public BossSkillBase ExitBaoQiSkill;
    
    [FieldName("特殊技能CD")]
    public int SpecialSkillCD;
    
    [FieldName("当前特殊技能CD，放一个非特殊技能减1，CD为0时释放特殊技能")]
    public int CurSpecialSkillCD;

    [FieldName("随机抽取特殊技能")]
    public bool RandomSpecialSkill;

    /// <summary>
    /// Position in the sequential special pool. It only increases, and modulo by the pool size is
    /// applied when reading it.
    /// </summary>
    private int m_SpecialSkillIndex;
    
    [Header("特殊技能池子")]
    public List<KappaSkill> SpecialSkills;

    [Header("技能中断后释放的特殊技能数组")]
    public List<KappaSkill> SpecialSkills1;

    protected override void Update()
    {
        // Nothing runs while m_Duration is false, including the base update.
        if (!m_Duration) return;
        base.Update();
        if (!string.IsNullOrEmpty(NextCondition))
            if (ToolFun.ExecuteJudgeEvents(NextCondition) && !AlreadyExit)
            {
                AlreadyExit = true;
                Boss.Instance.EnterNextStage();
            }

        if (BreakDatas != null && BreakDatas.Count > 0)
        {
            if (CanBreak)
            {
                // Walking backward lets later entries win and keeps RemoveAt from shifting entries
                // still to be checked. CanBreak is cleared on the first match, so at most one
                // break fires until it is set again.
                for (var i = BreakDatas.Count-1; i >=0; i--)
                {
                    if (ToolFun.ExecuteJudgeEvents(BreakDatas[i].BreakCondition))
                    {
                        CanBreak = false;
                        // Zeroing SkillTime ends the wait loop in BeforeSkill early.
                        Boss.Instance.SkillTime = 0;
                        Boss.Instance.SkipSkillAfterDelay = true;
                        ToolFun.ExecuteEvents(BreakDatas[i].BreakEvent);
                        // A repeatable entry stays in the list; a one-shot entry is removed and
                        // Update returns.
                        if (BreakDatas[i].Repeatable)
                        {
                            break;
                        }
                        BreakDatas.RemoveAt(i);
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Priority: forced special skill (99 picks at random), then rage toggle when CurCD &lt;= 0,
    /// then the special pool when its CD is out. If no skill is picked, the loop ends. Each skill
    /// restarts BeforeSkill as a nested coroutine.
    /// </summary>
    public override IEnumerator BeforeSkill()
    {
        BossSkillBase skill = null;
        // -1 means no forced skill. 99 draws from SpecialSkills1 at random, and any other value
        // indexes it directly.
        if (Boss.Instance.SpecialSkillIndex != -1)
        {
            if (Boss.Instance.SpecialSkillIndex == 99)
            {
                skill = SpecialSkills1[UnityEngine.Random.Range(0, SpecialSkills1.Count)];
            }
            else
            {
                skill = SpecialSkills1[(Boss.Instance.SpecialSkillIndex)];
            }
        }
        else if (CurCD <= 0)
        {
            // State 1 leaves rage and becomes 0; any other state enters rage and becomes 1. CurCD
            // is not changed here; the CD events below are the shown ways to change it.
            skill = (Boss.Instance.BaoQiState == 1 ? ExitBaoQiSkill : EnterBaoQiSkill);
            Boss.Instance.BaoQiState = Boss.Instance.BaoQiState == 1 ? 0 : 1;
        }
        else if (CurSpecialSkillCD <= 0)
        {
            // The CD refills even if the pool is empty; in that case no skill is picked and the
            // loop stops.
            CurSpecialSkillCD = SpecialSkillCD;
            if (SpecialSkills != null && SpecialSkills.Count > 0)
            {
                if (RandomSpecialSkill)
                {
                    skill = SpecialSkills[UnityEngine.Random.Range(0, SpecialSkills.Count)];
                }
                else
                {
                    // For example, index 5 with 3 skills picks SpecialSkills[2].
                    skill = SpecialSkills[m_SpecialSkillIndex % SpecialSkills.Count];
                    m_SpecialSkillIndex += 1;
                }
            }
        }

        if (skill != null)
        {
            m_CurrentSkill = skill;
            float extraTime = m_CurrentSkill.GetExtraTime();
            m_CurrentSkill.Enter();
            // Time counts down in 0.1 s steps: 1.25 runs about 13 ticks, down to -0.05, which is
            // roughly 1.3 s. A break that zeroes SkillTime ends the wait within one tick.
            Boss.Instance.SkillTime =
                m_CurrentSkill.TotalDurationTime + Boss.Instance.PreheatTimeUsed + extraTime; //赋值一个技能时间
            //等待条件达成
            while (Boss.Instance.SkillTime > 0)
            {
                Boss.Instance.SkillTime -= 0.1f;
                yield return new WaitForSeconds(0.1f);
            }

            // Then polls every 0.05 s until the boss allows the loop to continue.
            while (!Boss.Instance.CanContinue)
            {
                yield return new WaitForSeconds(0.05f);
            }

            //执行离开逻辑，循环
            yield return StartCoroutine(m_CurrentSkill.Exit());
            yield return new WaitForSeconds(m_CurrentSkill.SkillAfterDelay);
            //进入下一个技能
            yield return StartCoroutine(BeforeSkill());
        }
    }

    protected virtual void Start()
    {
        // Each registration is matched in OnDestroy by an UnRegisterEvent call with the same
        // handler.
        EventMgr.RegisterEvent("CD", CDEvent);
        EventMgr.RegisterEvent("重置退出爆气CD", ResetExitCDEvent);
        EventMgr.RegisterEvent("重置进入爆气CD", ResetEnterCDEvent);
        EventMgr.RegisterEvent("爆气", BaoQiEvent);
       
    }

    object CDEvent(object[] arg)
    {
        // Passes CurCD and a setter for it to the shared event template.
        return ToolFun.EventTemplate(CurCD, arg, (x) => { CurCD = x; }, OwnerType.None);
    }
    
    object ResetExitCDEvent(object[] arg)
    {
        // Unity's integer Random.Range excludes the max, so ExitCD (3, 6) gives 3, 4 or 5; equal
        // bounds return that value.
        CurCD = UnityEngine.Random.Range(ExitCD.x, ExitCD.y);
        return null;
    }
    
    
    object ResetEnterCDEvent(object[] arg)
    {
        CurCD = UnityEngine.Random.Range(EnterCD.x, EnterCD.y);
        return null;
    }
    
    object BaoQiEvent(object[] arg)
    {
        // Uses the same template for the boss's BaoQiState.
        return ToolFun.EventTemplate(Boss.Instance.BaoQiState, arg, (x) => { Boss.Instance.BaoQiState = x; },OwnerType.None);
    }
    
    
    protected virtual void OnDestroy()
    {
        EventMgr.UnRegisterEvent("CD", CDEvent);
        EventMgr.UnRegisterEvent("重置退出爆气CD", ResetExitCDEvent);
        EventMgr.UnRegisterEvent("重置进入爆气CD", ResetEnterCDEvent);
        EventMgr.UnRegisterEvent("爆气", BaoQiEvent);
    }
   

    /// <summary>
    /// One interrupt: a condition checked each frame, the event run when it holds, and whether the
    /// entry stays for later frames.
    /// </summary>
    [System.Serializable]
    public struct BreakData
    {
        [FieldName("技能中断条件")]
        public string BreakCondition;

        [FieldName("技能中断事件")]
        public string BreakEvent;

        [FieldName("可重复生效")]
        public bool Repeatable;
    }
}
