/*
 * Holds one instance per state type and forwards Update, LateUpdate and FixedUpdate to the current
 * state. ChangeState leaves the old state through OnExit or OnPause and enters the new one through
 * OnEnter, or through OnResume if it was paused. ResetStateList must run first, because changing
 * to an unregistered type throws.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 有限状态机：按状态类型保存状态，同一时刻只有一个当前状态，Update系列方法转给当前状态
/// </summary>
public class FsmBase
{
    private readonly Dictionary<Type, IFsmState> _states = new Dictionary<Type, IFsmState>();
    /// <summary>
    /// 被暂停（而非退出）的状态，再次切换到它时调用OnResume而不是OnEnter
    /// </summary>
    private readonly HashSet<IFsmState> _pausedStates = new HashSet<IFsmState>();

    public IFsmState CurrentState { get; private set; }

    /// <summary>
    /// 重置状态列表，并对每个状态调用OnInit
    /// </summary>
    public void ResetStateList(List<IFsmState> states)
    {
        _states.Clear();
        _pausedStates.Clear();
        CurrentState = null;
        foreach (var state in states)
        {
            // A second state of the same type replaces the first in the lookup, though both still
            // get OnInit.
            _states[state.GetType()] = state;
            state.OnInit();
        }
    }

    /// <summary>
    /// 切换状态
    /// </summary>
    /// <param name="pause">true：暂停当前状态（OnPause）而不是退出它（OnExit）；现有调用都传false（“不是主角死亡”）</param>
    /// <param name="args">传给新状态OnEnter的参数</param>
    public void ChangeState<T>(bool pause, params object[] args) where T : IFsmState
    {
        ChangeState(typeof(T), pause, args);
    }

    public void ChangeState(Type stateType, bool pause, params object[] args)
    {
        if (!_states.TryGetValue(stateType, out var next))
        {
            throw new Exception($"状态机中没有状态:{stateType}");
        }
        var last = CurrentState;
        // 新状态先记为当前状态，OnEnter里再次切换时退出的是它
        CurrentState = next;
        if (last != null)
        {
            if (pause)
            {
                last.OnPause();
                _pausedStates.Add(last);
            }
            else
            {
                last.OnExit();
            }
        }
        // A resumed state receives no args. Changing to the current state itself without pause
        // runs its OnExit and then its OnEnter.
        if (_pausedStates.Remove(next))
        {
            next.OnResume();
        }
        else
        {
            next.OnEnter(args);
        }
    }

    public void Update()
    {
        CurrentState?.OnUpdate();
    }

    public void LateUpdate()
    {
        CurrentState?.OnLateUpdate();
    }

    public void FixedUpdate()
    {
        CurrentState?.OnFixedUpdate();
    }
}
