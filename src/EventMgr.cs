/*
 * Forwards registration and execution of string-named events to the OldEventManager singleton. The
 * overload with startIndex first drops the leading arguments.
 */
using System;

/// <summary>
/// 以字符串为键的事件（由OldEventManager保存）：同名可注册多个，执行时全部调用，返回最后一个的返回值
/// </summary>
public static class EventMgr
{
    public static void RegisterEvent(string eventName, Func<object[], object> func)
    {
        BaseSingleTon<OldEventManager>.Instance.RegisterEvent(eventName, func);
    }

    public static void UnRegisterEvent(string eventName, Func<object[], object> func)
    {
        BaseSingleTon<OldEventManager>.Instance.UnRegisterEvent(eventName, func);
    }

    public static object ExecuteEvent(string eventName, params object[] args)
    {
        return BaseSingleTon<OldEventManager>.Instance.ExecuteEvent(eventName, args);
    }

    /// <summary>
    /// 从第startIndex个参数起传给事件，参数为null时原样传null
    /// </summary>
    public static object ExecuteEvent(string eventName, object[] args, int startIndex)
    {
        // A startIndex of zero or less, or a null array, is passed through unchanged.
        if (args != null && startIndex > 0)
        {
            // With three args and startIndex 1, rest holds args[1] and args[2]. A startIndex
            // beyond the length gives an empty array rather than an exception.
            object[] rest = new object[Math.Max(0, args.Length - startIndex)];
            Array.Copy(args, Math.Min(startIndex, args.Length), rest, 0, rest.Length);
            args = rest;
        }
        return BaseSingleTon<OldEventManager>.Instance.ExecuteEvent(eventName, args);
    }
}
