using System;
using System.Collections.Generic;

/// <summary>
/// 带类型参数的事件，以EventId为键，监听者的参数类型需与派发时一致
/// </summary>
public class EventManagerEx : BaseSingleTon<EventManagerEx>
{
    private readonly Dictionary<EventId, Delegate> m_Events = new();

    public void AddListener<T1, T2>(EventId eventId, Action<T1, T2> handler)
    {
        m_Events.TryGetValue(eventId, out Delegate old);
        m_Events[eventId] = Delegate.Combine(old, handler);
    }

    public void RemoveListener<T1, T2>(EventId eventId, Action<T1, T2> handler)
    {
        if (m_Events.TryGetValue(eventId, out Delegate old))
            m_Events[eventId] = Delegate.Remove(old, handler);
    }

    public void Dispatch(EventId eventId)
    {
        (Get(eventId) as Action)?.Invoke();
    }

    public void Dispatch<T1>(EventId eventId, T1 arg1)
    {
        (Get(eventId) as Action<T1>)?.Invoke(arg1);
    }

    public void Dispatch<T1, T2>(EventId eventId, T1 arg1, T2 arg2)
    {
        (Get(eventId) as Action<T1, T2>)?.Invoke(arg1, arg2);
    }

    private Delegate Get(EventId eventId)
    {
        m_Events.TryGetValue(eventId, out Delegate handler);
        return handler;
    }
}
