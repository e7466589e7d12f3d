/*
 * Base for plain-class components owned by a ThingWithComps. SetData must be called before OnInit,
 * because OnInit calls compData.Reset. Usable gates OnEnable, so a component marked unusable stays
 * disabled even when its parent enables it.
 */
using UnityEngine;

public abstract class ThingComp
{
    protected CompData compData;
    public bool Usable;

    protected ThingWithComps parent;

    public bool Enable;

    /// <summary>
    /// 初始化
    /// </summary>
    public virtual void OnInit()
    {
        compData.Reset();
        Enable = false;
        Usable = true;
    }

    /// <summary>
    /// 激活组件，由父物体调用
    /// </summary>
    public virtual void OnEnable()
    {
        if (!Usable)
        {
            return;
        }
        Enable = true;
    }
    /// <summary>
    /// 禁用组件，由父物体调用
    /// </summary>
    public virtual void OnDisable()
    {
        Enable = false;
    }

    public virtual void OnUpdate()
    {

    }

    public virtual void OnLateUpdate()
    {

    }

    public virtual void OnFixedUpdate()
    {

    }

    public void SetData(ThingWithComps owner, CompData data)
    {
        parent = owner;
        compData = data;
    }
}
