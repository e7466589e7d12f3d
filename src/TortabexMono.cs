/*
 * MonoBehaviour base that keeps the tweens and timer task ids its subclasses start, so they can be
 * cleaned up. ClearTasks deletes both kinds of timer task and stops coroutines. OnDestroy does the
 * same and also kills the tweens.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 游戏的MonoBehaviour基类：记录自己开启的动画和计时任务，销毁时一并清理
/// </summary>
public class TortabexMono : MonoBehaviour
{
    /// <summary>
    /// 自己开启的动画
    /// </summary>
    protected List<Tween> Tweens = new List<Tween>();
    /// <summary>
    /// 受timeScale影响的计时任务id
    /// </summary>
    protected List<int> DelayTasks = new List<int>();
    /// <summary>
    /// 不受timeScale影响的计时任务id
    /// </summary>
    protected List<int> DelayUnscaledTasks = new List<int>();

    /// <summary>
    /// 删除还没执行的计时任务并停止协程，动画不受影响
    /// </summary>
    public void ClearTasks()
    {
        DelayTasks.ForEach(a =>
        {
            // Scaled ids must be passed to DeleteTimeTask and unscaled ids to
            // DeleteUnscaledTimeTask, which is why they are kept in separate lists.
            TimeManager.Timer.DeleteTimeTask(a);
        });
        DelayTasks.Clear();
        DelayUnscaledTasks.ForEach(a =>
        {
            TimeManager.Timer.DeleteUnscaledTimeTask(a);
        });
        DelayUnscaledTasks.Clear();
        // StopAllCoroutines stops every coroutine on this behaviour, including ones not tied to a
        // timer task.
        StopAllCoroutines();
    }

    public virtual void OnDestroy()
    {
        // A subclass that overrides OnDestroy must call base for this cleanup to run.
        ClearTasks();
        Tweens.ForEach(a =>
        {
            a.Kill();
        });
        Tweens.Clear();
    }
}
