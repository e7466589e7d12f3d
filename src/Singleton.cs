/*
 * Lazily creates one T through its parameterless constructor on the first access to Instance,
 * under a lock, and returns that same object afterwards.
 */
using UnityEngine;

/// <summary>
/// 所有单例的基类,用法 public class TestClass ：Singleton《TestClass》
/// </summary>
public class Singleton<T> where T : new()
{
    private static T m_Instance;
    private static readonly object m_Lock = new object();
    /// <summary>
    /// 获取当前类的单例对象
    /// </summary>
    public static T Instance
    {
        get
        {
            lock (m_Lock)
            {
                if (m_Instance == null)
                {
                    m_Instance = new T();
                }
                    return m_Instance;
            }

        }
    }
}
