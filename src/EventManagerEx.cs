/*
 * Keeps one combined delegate per EventId and invokes it with the arguments given to Dispatch.
 * Listeners and dispatchers must agree on the Action type: Dispatch casts with as, so a mismatch
 * silently calls nothing.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 带类型参数的事件，以EventId为键，监听者的参数类型需与派发时一致
/// </summary>
public class EventManagerEx : BaseSingleTon<EventManagerEx>
{
    private readonly Dictionary<EventId, Delegate> m_Events = new();

    public void AddListener(EventId eventId, Action handler) => Add(eventId, handler);
    public void AddListener<T1>(EventId eventId, Action<T1> handler) => Add(eventId, handler);
    public void AddListener<T1, T2>(EventId eventId, Action<T1, T2> handler) => Add(eventId, handler);

    public void RemoveListener(EventId eventId, Action handler) => Remove(eventId, handler);
    public void RemoveListener<T1>(EventId eventId, Action<T1> handler) => Remove(eventId, handler);
    public void RemoveListener<T1, T2>(EventId eventId, Action<T1, T2> handler) => Remove(eventId, handler);

    private void Add(EventId eventId, Delegate handler)
    {
        m_Events.TryGetValue(eventId, out Delegate old);
        // Delegate.Combine with a null old value returns the handler itself, while combining a
        // different Action type under the same id throws ArgumentException.
        m_Events[eventId] = Delegate.Combine(old, handler);
    }

    private void Remove(EventId eventId, Delegate handler)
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
