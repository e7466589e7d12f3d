/*
 * Thin wrappers that pass messages to Unity's Debug log at info, warning and error levels.
 */
using UnityEngine;

/// <summary>
/// 日志
/// </summary>
public static class LogUtil
{
    public static void Log(object message)
    {
        Debug.Log(message);
    }

    public static void Warning(string message)
    {
        Debug.LogWarning(message);
    }

    public static void Error(string message)
    {
        Debug.LogError(message);
    }
}
