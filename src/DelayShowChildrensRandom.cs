/*
 * Reveals this object's direct children one at a time after random delays, starting again each
 * time the object is enabled. OnEnable hides every child, collects the children in m_Items, and
 * schedules one timer task per child through TimeManager.Timer. The task IDs go into the inherited
 * DelayTasks or DelayUnscaledTasks list. Each task calls Show, which turns on a random child that
 * is still hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;

/// <summary>
/// 延时显示子物体(随机)
/// </summary>
public class DelayShowChildrensRandom : TortabexMono
{
    [FieldName("随机等待的时间的范围，X，Y一致时则是等待固定时长后显示")]
    public Vector2 RandomRange = new Vector2(0, 1);
    [FieldName("不受时间缩放影响")]
    public bool Unscaled;
    /// <summary>
    /// Holds the children that are still hidden; Show removes each child as it reveals it, so the
    /// list empties after the last timer fires.
    /// </summary>
    List<GameObject> m_Items;

    void OnEnable()
    {
        m_Items = new List<GameObject>();
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(false);
            m_Items.Add(child.gameObject);
        }

        //延时显示
        if (Unscaled)
        {
            for (int i = 0; i < m_Items.Count; i++)
            {
                // The delay is drawn between the smaller and larger of RandomRange.x and .y, so
                // swapped bounds still work. A range of (0, 1) gives 0 to 1000 ms, and the call is
                // given a count of 1.
                DelayUnscaledTasks.Add(TimeManager.Timer.AddUnscaledTimeTask((a) =>
                {
                    Show();
                }, UnityEngine.Random.Range(Mathf.Min(RandomRange.x, RandomRange.y), Mathf.Max(RandomRange.x, RandomRange.y)) * 1000f, TimeUnit.Millisecond, 1));
            }
        }
        else
        {
            for (int i = 0; i < m_Items.Count; i++)
            {
                DelayTasks.Add(TimeManager.Timer.AddTimeTask((a) =>
                {
                    Show();
                }, UnityEngine.Random.Range(Mathf.Min(RandomRange.x, RandomRange.y), Mathf.Max(RandomRange.x, RandomRange.y)) * 1000f, TimeUnit.Millisecond, 1));
            }
        }
    }

    void Show()
    {
        // The timer that fires does not pick the child; any remaining child may be shown, so the
        // reveal order is shuffled independently of the delays.
        int RandomIndex = UnityEngine.Random.Range(0, m_Items.Count);
        m_Items[RandomIndex].SetActive(true);
        m_Items.RemoveAt(RandomIndex);
    }
}
