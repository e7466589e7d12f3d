/*
 * Two singleton accessors: one finds or creates a Unity component on demand, the other builds a
 * plain object once, on first access.
 */
using UnityEngine;

public class BaseMonoSingleTon<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            // A destroyed component compares equal to null in Unity, so it is looked up or created
            // again.
            if (_instance != null)
            {
                return _instance;
            }
            _instance = FindObjectOfType<T>();
            if (_instance != null)
            {
                return _instance;
            }
            var go = new GameObject(typeof(T).ToString());
            _instance = go.AddComponent<T>();
            return _instance;
        }
    }
}
public class BaseSingleTon<T> where T : class, new() {
    public static T Instance => Inner.InternalInstance;

    static class Inner {
        /// <summary>
        /// Created when Inner is first touched, and only Instance touches it.
        /// </summary>
        internal static readonly T InternalInstance = new T();
    }
}
