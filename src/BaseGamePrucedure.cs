using UnityEngine;
/// <summary>
/// 游戏流程状态
/// </summary>
public abstract class BaseGamePrucedure : IFsmState
{
    /// <summary>
    /// 初始化状态
    /// </summary>
    public virtual void OnInit()
    {
    }

    /// <summary>
    /// 进入状态
    /// </summary>
    public virtual void OnEnter(params object[] args)
    {
    }

    /// <summary>
    /// 离开状态
    /// </summary>
    public virtual void OnExit()
    {
    }

    /// <summary>
    /// 状态更新
    /// </summary>
    public virtual void OnUpdate()
    {
    }

    /// <summary>
    /// 状态更新结束
    /// </summary>
    public virtual void OnLateUpdate()
    {
    }

    /// <summary>
    /// 状态 FixedUpdate
    /// </summary>
    public virtual void OnFixedUpdate()
    {
    }

    /// <summary>
    /// 暂停状态
    /// </summary>
    public virtual void OnPause()
    {
    }

    /// <summary>
    /// 恢复状态
    /// </summary>
    public virtual void OnResume()
    {
    }
}
