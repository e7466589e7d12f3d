/*
 * Schedules callbacks on four separate clocks. Game time advances by the scaled frame delta, real
 * time by the raw delta, and the frame and fixed-frame clocks by one per call. The owner must call
 * Update and FixedUpdate to move them. Each Add method converts its delay, stores the task in one
 * list under a new id from a shared counter, and returns that id for the matching Delete method.
 * Callbacks receive their own id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 计时器：游戏时间任务（受timeScale影响）、真实时间任务、帧任务和物理帧任务，由TimeManager每帧驱动
/// </summary>
public class PETimer
{
    /// <summary>
    /// 一种时钟下的任务列表，Now是这个时钟的当前值（毫秒或帧数）
    /// </summary>
    private class TaskList
    {
        private class Task
        {
            public int Id;
            public Action<int> Callback;
            /// <summary>
            /// Dest is the absolute clock value at which the task next fires, and Delay is the
            /// period added to it after each run.
            /// </summary>
            public double Dest;
            public double Delay;
            public int Count;
            public bool Deleted;
        }

        private readonly List<Task> m_Tasks = new List<Task>();
        private double m_Now;

        public void Add(int id, Action<int> callback, double delay, int count)
        {
            // Dest is measured from this list's clock. With Now at 500 and a delay of 200, the
            // task fires on the first tick that brings Now to 700 or more.
            m_Tasks.Add(new Task { Id = id, Callback = callback, Dest = m_Now + delay, Delay = delay, Count = count });
        }

        public void Delete(int id)
        {
            int index = m_Tasks.FindIndex(a => a.Id == id);
            if (index < 0) return;
            // The flag lets Tick skip a task that is already in its snapshot.
            m_Tasks[index].Deleted = true;
            m_Tasks.RemoveAt(index);
        }

        public void Tick(double delta)
        {
            m_Now += delta;
            // Runs over a copy, so callbacks may add or delete tasks; a task added now waits for
            // the next tick, a task deleted by an earlier callback does not run.
            foreach (var task in m_Tasks.FindAll(a => a.Dest <= m_Now))
            {
                if (task.Deleted) continue;
                // count 1 runs once, n runs n times, 0 repeats until deleted.
                if (task.Count == 1)
                {
                    // A one-shot task is removed before its callback runs, so deleting its own id
                    // inside the callback finds nothing.
                    Delete(task.Id);
                }
                else
                {
                    if (task.Count > 1) task.Count--;
                    // Dest steps from its old value, not from Now. If one tick moves Now from 0 to
                    // 350 with Delay 100, the task runs once and Dest becomes 200, so it runs
                    // again on the next tick.
                    task.Dest += task.Delay;
                }
                task.Callback(task.Id);
            }
        }
    }

    private readonly TaskList m_TimeTasks = new TaskList();
    private readonly TaskList m_UnscaledTimeTasks = new TaskList();
    private readonly TaskList m_FrameTasks = new TaskList();
    private readonly TaskList m_FixedFrameTasks = new TaskList();
    // Ids are shared by all lists and start at 1, so an unset int field (0) never names a task.
    private int m_Id;

    /// <param name="interval">为0时由外部调用Update/FixedUpdate驱动</param>
    public PETimer(int interval)
    {
    }

    public void Update()
    {
        // The game and real clocks count in milliseconds. A DeltaTime of 0.02 at timeScale 0.5
        // adds 10 to the game clock and 20 to the real clock.
        m_TimeTasks.Tick(TimeManager.DeltaTime * Time.timeScale * 1000);
        m_UnscaledTimeTasks.Tick(TimeManager.DeltaTime * 1000);
        m_FrameTasks.Tick(1);
    }

    public void FixedUpdate()
    {
        m_FixedFrameTasks.Tick(1);
    }

    /// <summary>
    /// 添加按游戏时间计时的任务，timeScale为0时停止计时
    /// </summary>
    /// <param name="count">执行次数，0为一直执行</param>
    /// <returns>任务id</returns>
    public int AddTimeTask(Action<int> callback, double delay, TimeUnit timeUnit = TimeUnit.Millisecond, int count = 1)
    {
        m_TimeTasks.Add(++m_Id, callback, ToMilliseconds(delay, timeUnit), count);
        return m_Id;
    }

    /// <summary>
    /// 添加按真实时间计时的任务
    /// </summary>
    public int AddUnscaledTimeTask(Action<int> callback, double delay, TimeUnit timeUnit = TimeUnit.Millisecond, int count = 1)
    {
        m_UnscaledTimeTasks.Add(++m_Id, callback, ToMilliseconds(delay, timeUnit), count);
        return m_Id;
    }

    /// <summary>
    /// 添加帧任务，frames帧之后执行
    /// </summary>
    public int AddFrameTask(Action<int> callback, int frames = 1, int count = 1)
    {
        // For frame tasks the delay is a number of Update calls, so frames = 1 fires on the next
        // Update.
        m_FrameTasks.Add(++m_Id, callback, frames, count);
        return m_Id;
    }

    public void DeleteTimeTask(int id)
    {
        m_TimeTasks.Delete(id);
    }

    public void DeleteUnscaledTimeTask(int id)
    {
        m_UnscaledTimeTasks.Delete(id);
    }

    public void DeleteFrameTask(int id)
    {
        m_FrameTasks.Delete(id);
    }

    public void DeleteFixedFrameTask(int id)
    {
        m_FixedFrameTasks.Delete(id);
    }

    /// <summary>
    /// Millisecond and any other value fall through unchanged. For example, 1.5 seconds becomes
    /// 1500.
    /// </summary>
    private static double ToMilliseconds(double delay, TimeUnit timeUnit)
    {
        switch (timeUnit)
        {
            case TimeUnit.Second:
                return delay * 1000;
            case TimeUnit.Minute:
                return delay * 60000;
            case TimeUnit.Hour:
                return delay * 3600000;
            case TimeUnit.Day:
                return delay * 86400000;
            default:
                return delay;
        }
    }
}
