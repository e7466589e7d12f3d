using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// .NET类型(字符串、集合)的扩展
/// </summary>
public static class DotNetExtensions
{
    /// <summary>
    /// 叠加值：所有buff给的值之和，没有值时为0
    /// </summary>
    public static float GetFloatStackValue(this IEnumerable<string> values)
    {
        float sum = 0;
        if (values == null) return sum;
        foreach (var value in values)
        {
            sum += ToolFun.TortabexToFloat(value);
        }
        return sum;
    }

    /// <summary>
    /// 叠加值：所有buff给的整数值之和，没有值时为0
    /// </summary>
    public static int GetIntStackValue(this IEnumerable<string> values)
    {
        int sum = 0;
        if (values == null) return sum;
        foreach (var value in values)
        {
            sum += (int)Math.Round(ToolFun.TortabexToFloat(value));
        }
        return sum;
    }

    public static float TortabexToFloat(this string str) => ToolFun.TortabexToFloat(str);

    public static bool IsQueue(this object[] arg) => ToolFun.IsQueue(arg);

    public static string PathAdd(this string path, string addStr) => ToolFun.PathAdd(path, addStr);

    public static Vector2 ViewStringToScreenV2(this string str) => ToolFun.ViewStringToScreenV2(str);

    public static bool StringToBool(this string str) => ToolFun.StringToBool(str);

    public static Color StringToColor(this string str) => ToolFun.StringToColor(str);

    public static Vector2 StringToV2(this string str) => ToolFun.StringToV2(str);

    public static void ExecuteEvents(this string eventStr, List<int> taskID = null) => ToolFun.ExecuteEvents(eventStr, taskID);

    /// <summary>
    /// 按逗号切分，如"&lt;color=red&gt;,好的,&lt;/color&gt;"切成前缀、文字、后缀
    /// </summary>
    public static List<string> SplitTortabex(this string str)
    {
        // As for dialogue events: the ASCII comma when there is one, or else the full-width one,
        // so full-width commas in the text itself stay whole.
        return new List<string>(str.Split(str.Contains(",") ? ',' : '，'));
    }

    /// <summary>
    /// 遍历(字典、数组、栈等)
    /// </summary>
    public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
    {
        foreach (var item in source)
        {
            action(item);
        }
    }

    /// <summary>
    /// 取值，没有这个键时为默认值
    /// </summary>
    public static TV TryGetValue<TK, TV>(this Dictionary<TK, TV> dict, TK key)
    {
        return key != null && dict.TryGetValue(key, out var value) ? value : default(TV);
    }

    /// <summary>
    /// 移除，没有这个键时什么也不做，可重复调用
    /// </summary>
    public static void RemoveSafe<TK, TV>(this Dictionary<TK, TV> dict, TK key)
    {
        if (dict != null && key != null)
        {
            dict.Remove(key);
        }
    }

    /// <summary>
    /// 移除，没有这一项时什么也不做，可重复调用
    /// </summary>
    public static void RemoveSafe<T>(this List<T> list, T item)
    {
        list?.Remove(item);
    }

    /// <summary>
    /// 原地随机打乱
    /// </summary>
    public static void Shuffle<T>(this IList<T> list)
    {
        // Fisher-Yates, drawing from Unity's random as the rest of the game does.
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            T temp = list[i];
            list[i] = list[j];
            list[j] = temp;
        }
    }
}
