/*
 * Polls achievement conditions about once a second and shows newly unlocked achievements one at a
 * time. CheckAchievementUnlock records each passing ID that is not yet unlocked in the save and
 * queues it. Update then dequeues at most one ID per AchievementShowInterval and hands it to
 * DynamicPanel.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;

public class AchievementMgr : MonoSingleton<AchievementMgr>
{
    // 成就解锁队列
    private Queue<int> m_AchievementQueue = new Queue<int>();

    // 成就显示间隔
    [FieldName("成就显示间隔")]
    public float AchievementShowInterval = 1.5f;

    // 当前显示间隔
    private float m_AchievementShowInterval;

    // 检测频率
    private float m_CheckCD = 1;

    // 当前检测CD
    private float m_CurCheckCD;

    // 检测成就是否达成
    public void CheckAchievementUnlock()
    {
        BaseSingleTon<ConfigManager>.Instance.cfgAchievement.AllConfigs.ForEach(a =>
        {
            if (a.id == 0) return;
            // 已经解锁过，不要重复解锁
            if (BaseSingleTon<SaveManager>.Instance.CurSave2Data.UnlockedAchievementIDs.Contains(a.id)) return;

            // 解锁成就加入解锁成就队列
            if (ToolFun.ExecuteJudgeEvents(a.conditionStr))
            {
                BaseSingleTon<SaveManager>.Instance.CurSave2Data.UnlockedAchievementIDs.Add(a.id);
                m_AchievementQueue.Enqueue(a.id);
            }
        });
    }

    void Update()
    {
        if (BaseSingleTon<SaveManager>.Instance.CurSave2Data == null) return;

        m_CurCheckCD += TimeManager.DeltaTime;
        // The threshold is the literal 1, not m_CheckCD, and the timer resets to 0, which drops
        // any overshoot.
        if(m_CurCheckCD > 1) 
        {
        	m_CurCheckCD = 0;
            CheckAchievementUnlock();
        }

        // 减少显示间隔
        m_AchievementShowInterval -= TimeManager.DeltaTime;

        // 成就解锁队列中存在未演出成就，并且当前没有显示的成就,则执行演出内容
        if (m_AchievementQueue.Count > 0 && m_AchievementShowInterval < 0)
        {
            // The interval keeps falling while the queue is empty, so the next unlock shows at
            // once. With three queued at 1.5 seconds, they appear at about 0, 1.5 and 3 seconds.
            int con = m_AchievementQueue.Dequeue();
            m_AchievementShowInterval = AchievementShowInterval;
            DynamicPanel.Instance.ShowAchievementFrame(con);

        }
    }
}
