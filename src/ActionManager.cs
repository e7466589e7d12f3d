/*
 * Runs one performance chain at a time from the performance table. TryExecuteAction stores the
 * callback and raises the version, then Execute looks up each row and skips any row whose
 * conditions fail. After the row's delay, Run fires the row's event script and moves on either by
 * timer or by waiting for the NextAction event. Delayed callbacks remember the version they were
 * scheduled under, so finishing early or starting a new chain turns them into no-ops.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 演出管理器：执行演出表（CfgPerformances）里从某个id开始、由nextID连起来的演出链。
/// 每个演出先等delay秒，conditionList不满足时跳过；然后执行事件【actionType，customParams...】；
/// duration大于0时过duration秒执行下一个，否则等“执行下一个演出事件”（对话、漫画、视频等结束时发出）。
/// nextID没有对应演出时演出链结束，回调onComplete（关卡演出为BattleManager.OnActionComplete）
/// </summary>
public class ActionManager : BaseSingleTon<ActionManager>
{
    /// <summary>
    /// 正在执行演出链，执行时不接受新的演出链
    /// </summary>
    public bool Playing;

    private RowCfgPerformances m_Current;
    private Action m_OnComplete;
    private bool m_IsQueue;
    /// <summary>
    /// 当前演出在等“执行下一个演出事件”
    /// </summary>
    private bool m_WaitNext;
    /// <summary>
    /// 每条演出链一个版本号，旧演出链的延时回调不再执行
    /// </summary>
    private int m_Version;

    public ActionManager()
    {
        // Registered once in the constructor. The handler only advances a step whose duration is 0
        // or less, because that is when m_WaitNext is set.
        EventMgr.RegisterEvent(EventName.NextAction, NextActionEvent);
    }

    /// <summary>
    /// 执行演出链；正在执行时或演出不存在时不执行
    /// </summary>
    /// <param name="isQueue">由事件队列发起，演出链结束时推进ToolFun.QueueIndex</param>
    public void TryExecuteAction(int actionId, Action onComplete, bool isQueue = false)
    {
        if (Playing)
        {
            LogUtil.Warning($"演出{m_Current?.id}执行中，不执行演出{actionId}");
            return;
        }
        // Only the first id is checked here; a missing nextID further along ends the chain through
        // Execute and Finish instead.
        if (Find(actionId) == null)
        {
            LogUtil.Log("没有演出:" + actionId);
            return;
        }
        m_Version++;
        m_OnComplete = onComplete;
        m_IsQueue = isQueue;
        Playing = true;
        Execute(actionId);
    }

    /// <summary>
    /// 结束当前演出链（跳过剩下的演出）并回调
    /// </summary>
    public void ActionQueueExecuteFinish()
    {
        if (!Playing)
        {
            return;
        }
        // Raising the version before Finish makes every pending delay or duration timer of the
        // skipped steps do nothing when it fires.
        m_Version++;
        Finish();
    }

    private static RowCfgPerformances Find(int id)
    {
        // This scans a freshly built list of all rows on every call, so each step costs one pass
        // over the whole table.
        return BaseSingleTon<ConfigManager>.Instance.cfgPerformances.AllConfigs.Find(a => a.id == id);
    }

    private void Execute(int id)
    {
        var row = Find(id);
        if (row == null)
        {
            Finish();
            return;
        }
        m_Current = row;
        m_WaitNext = false;
        if (!string.IsNullOrEmpty(row.conditionList) && !ToolFun.ExecuteJudgeEvents(row.conditionList))
        {
            // A failed condition moves straight to nextID without waiting for this row's delay;
            // each skipped row adds one level of recursion.
            Execute(row.nextID);
            return;
        }
        Delay(row.delay, () => Run(row));
    }

    private void Run(RowCfgPerformances row)
    {
        LogUtil.Log("执行演出:" + row.id);
        // 先定好怎样进入下一个演出，事件里立刻发出的“执行下一个演出事件”也能推进
        m_WaitNext = row.duration <= 0;
        if (!m_WaitNext)
        {
            Delay(row.duration, () => Execute(row.nextID));
        }
        if (!string.IsNullOrEmpty(row.actionType))
        {
            var parts = new List<string> { row.actionType };
            parts.AddRange(row.customParams);
            // 事件里的延时任务记到GameManager里，切换关卡时一起清理
            ToolFun.ExecuteEvents("【" + string.Join("，", parts) + "】", GameManager.DelayTimeTask);
        }
    }

    private void Delay(float seconds, Action action)
    {
        if (seconds <= 0)
        {
            action();
            return;
        }
        // Example: a timer scheduled at version 3 fires after ActionQueueExecuteFinish has raised
        // the version to 4, so 3 != 4 and the action is dropped.
        int version = m_Version;
        GameManager.DelayTimeTask.Add(TimeManager.Timer.AddTimeTask(a =>
        {
            if (version == m_Version && Playing)
            {
                action();
            }
        }, seconds * 1000, TimeUnit.Millisecond, 1));
    }

    private object NextActionEvent(object[] arg)
    {
        if (!Playing || !m_WaitNext)
        {
            return null;
        }
        // The flag is cleared before Execute, so a second NextAction raised during the same step
        // cannot advance the chain twice.
        m_WaitNext = false;
        Execute(m_Current.nextID);
        return null;
    }

    private void Finish()
    {
        Playing = false;
        m_Current = null;
        m_WaitNext = false;
        // Playing is already false and the callback is taken out and cleared before it is invoked,
        // so a TryExecuteAction made inside the callback is accepted and keeps its own callback.
        var onComplete = m_OnComplete;
        m_OnComplete = null;
        if (m_IsQueue)
        {
            ToolFun.QueueIndex += 1;
        }
        onComplete?.Invoke();
    }
}
