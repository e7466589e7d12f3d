/*
 * Runs summon performances as coroutines started by name, so subclass overrides of the virtual
 * stage methods are reached through ExecutePerformance. Close kills the tracked tweens, deletes
 * timer tasks by id, calls Summon.ChangeCollider(0) and stops coroutines; OnDestroy calls it with
 * every coroutine stopped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class SummonPerformanceBase : MonoBehaviour
{
    protected string CurCoStr;
    [HideInInspector]
    public Coroutine CurCo;
    public  Summon Summon;
    /// <summary>
    /// 这是控制器里面所拥有单独功能的tween
    /// </summary>
    protected Tween m_Tween1;
    protected Tween m_Tween2;
    protected Tween m_Tween3;
    protected Coroutine CurCoroutine;
    /// <summary>
    /// 执行演出
    /// </summary>
    /// <param name="performanceName">演出名</param>
    public void ExecutePerformance(string performanceName)
    {
        CurCoStr = performanceName;
        CurCo = StartCoroutine(performanceName);
    }

    public void StopPerformance(string performanceName)
    {
        // Stopping by name only reaches coroutines started with the string overload, as
        // ExecutePerformance does, and stops every one of that name.
        StopCoroutine(performanceName);
    }


    //下面的演出可自动重写
    public virtual IEnumerator StageBefore()
    {
        // StageDuration runs as its own coroutine, so this stage ends after one frame without
        // waiting for it.
        StartCoroutine(StageDuration());
        yield return null;
    }

    public virtual IEnumerator StageDuration()
    {
        Summon.Stages[0].Enter();
        yield return new WaitForSeconds(1f);
    }

    public virtual IEnumerator StageAfter()
    {
        yield break;
    }


    public virtual IEnumerator StageBetween()
    {
        yield return null;
    }

    public List<Tween> Tweens = new List<Tween>();
    [HideInInspector]
    public List<int> TimeTasks = new List<int>();
    public virtual void Close(bool closeAllCoroutine = false)
    {
        Tweens.ForEach(a => a.Kill());
        Tweens.Clear();
        TimeTasks.ForEach(a => TimeManager.Timer.DeleteTimeTask(a));
        TimeTasks.Clear();
        Summon.ChangeCollider(0);
        m_Tween1.Kill();
        m_Tween2.Kill();
        m_Tween3.Kill();
        // Without closeAllCoroutine, only coroutines named in the last ExecutePerformance call are
        // stopped.
        if (closeAllCoroutine)
            StopAllCoroutines();
        else
            if (CurCo != null && !string.IsNullOrEmpty(CurCoStr))
            StopCoroutine(CurCoStr);
    }

    private void OnDestroy()
    {
        Close(true);
    }
}
