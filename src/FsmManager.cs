/*
 * Creates named state machines on first request and ticks every one of them in each Update,
 * FixedUpdate and LateUpdate it receives.
 */
using System.Collections.Generic;

/// <summary>
/// 状态机管理器：按名字保存状态机，由GameManager的Mono调用链驱动
/// </summary>
public class FsmManager : BaseSingleTon<FsmManager>, IMonoManager
{
    private readonly Dictionary<string, FsmBase> _fsmDict = new Dictionary<string, FsmBase>();

    /// <summary>
    /// 获取状态机，第一次获取时创建
    /// </summary>
    public T GetFsm<T>(string fsmName) where T : FsmBase, new()
    {
        if (!_fsmDict.TryGetValue(fsmName, out var fsm))
        {
            fsm = new T();
            _fsmDict.Add(fsmName, fsm);
        }
        // The cast throws if the name was first created with a different FsmBase type.
        return (T)fsm;
    }

    /// <summary>
    /// 切换指定状态机的状态
    /// </summary>
    public void ChangeState<T>(string fsmName, bool pause, params object[] args) where T : IFsmState
    {
        // The machine must already exist through GetFsm; an unknown name throws
        // KeyNotFoundException.
        _fsmDict[fsmName].ChangeState<T>(pause, args);
    }

    public void OnInit()
    {
    }

    public void Update()
    {
        foreach (var fsm in _fsmDict.Values)
        {
            fsm.Update();
        }
    }

    public void FixedUpdate()
    {
        foreach (var fsm in _fsmDict.Values)
        {
            fsm.FixedUpdate();
        }
    }

    public void LateUpdate()
    {
        foreach (var fsm in _fsmDict.Values)
        {
            fsm.LateUpdate();
        }
    }

    /// <summary>
    /// GameManager销毁时清空所有状态机
    /// </summary>
    public void OnClear()
    {
        // After clearing, GetFsm returns fresh machines whose states must be registered again with
        // ResetStateList.
        _fsmDict.Clear();
    }
}
