/*
 * Lazily resolves one scene instance of T under a lock. It reuses a cached instance or adopts the
 * only one found in the scene. If several exist, it destroys all of their GameObjects and creates
 * a fresh instance on a GameObject named after the type, which is kept across scene loads.
 * OnDestroy clears the cache, so the next access resolves the instance again.
 */
using UnityEngine;

/// <summary>
/// 单例模式
/// </summary>
/// <typeparam name="T">单例类的类型</typeparam>
public class MonoSingleton<T> : TortabexMono where T : MonoBehaviour
{
    private static T m_Instance = default(T);

    //static物体初始化位置是依赖文件顺序的，这里Instance却做到的懒汉式返回，是因为默认实例化为null，只有在使用时才会实例化

    private static readonly object m_Lock = new object();//线程锁对象
    /// <summary>
    /// 单例模式实例
    /// </summary>
    public static T Instance
    {
        get
        {
            lock (m_Lock)
            {
                if (m_Instance != null)
                    return m_Instance;
                T[] instances = FindObjectsOfType<T>();
                if (instances.Length > 0)
                {
                    if (instances.Length == 1)
                    {
                        m_Instance = instances[0];
                        // The adopted object is renamed after the type so that a later lookup by
                        // name can find it.
                        m_Instance.gameObject.name = typeof(T).Name;
                        return m_Instance;
                    }
                    else
                    {
                        Debug.LogWarning("class " + typeof(T).Name + " more than one,Destroying all copies");
                        foreach (MonoBehaviour t in instances)
                        {
                            Destroy(t.gameObject);
                        }
                    }
                }

                string go_name = typeof(T).Name;
                GameObject go = GameObject.Find(go_name);
                if (go == null)
                    go = new GameObject(go_name);
                m_Instance = go.AddComponent<T>();
                // Only a host set up here is marked to survive scene loads; an instance adopted
                // from the scene stays tied to its scene.
                DontDestroyOnLoad(go);

                Debug.Log("Add New MonoSingleton:" + go_name);
                return m_Instance;
            }
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        m_Instance = default(T);
    }
}
