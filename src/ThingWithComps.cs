/*
 * Thing that holds components keyed by type and forwards lifecycle and frame calls to each of
 * them. Components are created once, by OnCreateComps on the first ResetData. They are
 * re-initialised on every ResetData, including after pool reuse, and on recycle only enabled ones
 * get OnDisable.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 带组件（ThingComp）的物体：组件在第一次ResetData时创建，每次ResetData重新初始化，回收时禁用
/// </summary>
public class ThingWithComps : Thing
{
    public Dictionary<Type, ThingComp> compDict = new Dictionary<Type, ThingComp>();
    private bool m_CompsCreated;

    /// <summary>
    /// 创建组件并放入compDict（此时Awake已执行）
    /// </summary>
    protected virtual void OnCreateComps()
    {
    }

    public T TryGetComp<T>() where T : ThingComp
    {
        // Looks up the exact key typeof(T). It returns null when the key is absent or when the
        // stored component is not a T.
        compDict.TryGetValue(typeof(T), out ThingComp comp);
        return comp as T;
    }

    public override void ResetData()
    {
        base.ResetData();
        if (!m_CompsCreated)
        {
            // The flag lives on the object, so a pooled object that gets ResetData again reuses
            // its components instead of building new ones.
            m_CompsCreated = true;
            OnCreateComps();
        }
        foreach (var comp in compDict.Values)
        {
            comp.OnInit();
        }
    }

    public override void OnRecycle()
    {
        base.OnRecycle();
        foreach (var comp in compDict.Values)
        {
            // Only components whose Enable is set receive OnDisable.
            if (comp.Enable) comp.OnDisable();
        }
    }

    protected virtual void Update()
    {
        // The frame forwards in Update, LateUpdate and FixedUpdate call every component without
        // checking Enable.
        foreach (var comp in compDict.Values)
        {
            comp.OnUpdate();
        }
    }

    protected virtual void LateUpdate()
    {
        foreach (var comp in compDict.Values)
        {
            comp.OnLateUpdate();
        }
    }

    protected virtual void FixedUpdate()
    {
        foreach (var comp in compDict.Values)
        {
            comp.OnFixedUpdate();
        }
    }
}
