/*
 * Routes events keyed by EventId to multicast handlers kept in one dictionary; ExecuteEvent passes
 * its argument array to every handler combined under that id.
 */
using System;
using System.Collections.Generic;

public class EventManager : BaseSingleTon<EventManager>
{

    private readonly Dictionary<EventId, Action<object[]>> _eventDict = new();

    public void RegisterEvent(EventId eventId, Action<object[]> func)
    {
        // Combining with += keeps earlier handlers, so registering one delegate twice makes it run
        // twice.
        if (_eventDict.ContainsKey(eventId))
            _eventDict[eventId] += func;
        else
            _eventDict.Add(eventId, func);
    }

    public void UnRegisterEvent(EventId eventId, Action<object[]> func)
    {
        if (_eventDict.ContainsKey(eventId))
            _eventDict[eventId] -= func;
    }

    public void ExecuteEvent(EventId eventId, params object[] objs)
    {
        if (_eventDict.ContainsKey(eventId))
            _eventDict[eventId]?.Invoke(objs);
    }

    public void RemoveEvent(EventId eventId)
    {
        if (_eventDict.ContainsKey(eventId))
        {
            _eventDict.Remove(eventId);
        }
    }

    public void RemoveAllEvents()
    {
        _eventDict.Clear();
    }
}
