/*
 * String-keyed event registry whose handlers are Func<object[], object>, so ExecuteEvent can
 * return a value; each public method is marked Obsolete pointing to EventManager.
 */
using System;
using System.Collections.Generic;

public class OldEventManager: BaseSingleTon<OldEventManager>
{

    private readonly Dictionary<string, Func<object[], object>> m_Events = new();

    [Obsolete("用EventManager替换")]
    public void RegisterEvent(string eventName, Func<object[], object> func)
    {
        if (m_Events.ContainsKey(eventName))
            m_Events[eventName] += func;
        else
            m_Events.Add(eventName, func);
    }

    [Obsolete("用EventManager替换")]
    public void UnRegisterEvent(string eventName, Func<object[], object> func)
    {
        if (m_Events.ContainsKey(eventName))
            m_Events[eventName] -= func;
    }

    [Obsolete("用EventManager替换")]
    public object ExecuteEvent(string eventName, params object[] objs)
    {
        if(m_Events.ContainsKey(eventName)) {
            // Unregistering every handler leaves this key mapped to null, so this returns null
            // instead of invoking.
            if (m_Events[eventName] == null) return null;
            // A multicast Func runs all its handlers in order and returns only the last one's
            // result.
            return m_Events[eventName].Invoke(objs);
        }
        else {
            // An unknown name logs an error and also returns null, which callers cannot tell apart
            // from a handler that returned null.
            LogUtil.Error($"不存在名为 {eventName} 的事件，请先添加再执行");
            return null;
        }            
    }

    [Obsolete("用EventManager替换")]
    public void DelEvent(string eventName)
    {
        if (m_Events.ContainsKey(eventName))
        {
            m_Events.Remove(eventName);
        }
    }

    [Obsolete("用EventManager替换")]
    public void DelEventAll()
    {
        m_Events.Clear();
    }
}
