/*
 * Keeps one pool per asset address in _poolDict and records in _ownerDict which pool made each
 * instance. GetPool creates pools on demand and loads their prefab. Create instantiates an object
 * and registers its owner. Spawn reuses the newest idle object or creates a new one. Recycle parks
 * objects under a lazily created root that survives scene loads. Update prunes expired idle
 * objects, and OnClear empties both dictionaries.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// 对象池管理器：每个资源地址一个池，回收的对象隐藏后放在常驻的池根节点下。
/// 预加载表给出池的创建数量和释放规则：缓存超过expiredTime秒的对象每隔releaseInterval秒最多释放maxReleaseCount个，
/// 至少保留minCacheNum个；没有预加载的池不释放。切换关卡时（OnClear）清空所有池
/// </summary>
public class ObjectPoolManager : BaseSingleTon<ObjectPoolManager>, IMonoManager
{
    private class Pool
    {
        public string Address;
        public GameObject Prefab;
        /// <summary>
        /// Idle is used as a stack: Spawn takes from the end, while Recycle and Preload append,
        /// each entry stamped with the unscaled time it went idle.
        /// </summary>
        public readonly List<(GameObject go, float time)> Idle = new List<(GameObject, float)>();
        public int MinCacheNum;
        public float ExpiredTime;
        public int MaxReleaseCount;
        public float ReleaseInterval;
        /// <summary>
        /// Only Preload sets these release fields; a pool created through Spawn keeps
        /// ReleaseInterval 0, which Update skips.
        /// </summary>
        public float NextReleaseTime;
    }

    private readonly Dictionary<string, Pool> _poolDict = new Dictionary<string, Pool>();
    /// <summary>
    /// 池生成的对象（InstanceID）所属的池
    /// </summary>
    private readonly Dictionary<int, Pool> _ownerDict = new Dictionary<int, Pool>();
    private Transform m_Root;

    private Transform Root
    {
        get
        {
            // Unity's null check also catches a root object that was destroyed, in which case a
            // new one is made.
            if (m_Root == null)
            {
                var go = new GameObject("ObjectPool");
                Object.DontDestroyOnLoad(go);
                m_Root = go.transform;
            }
            return m_Root;
        }
    }

    private Pool GetPool(string address, GameObject prefab = null)
    {
        if (!_poolDict.TryGetValue(address, out var pool))
        {
            pool = new Pool { Address = address };
            _poolDict.Add(address, pool);
        }
        // A pool whose prefab reference is null loads it again; SpawnAsync passes an already
        // loaded prefab here, so no synchronous load happens.
        if (pool.Prefab == null)
        {
            pool.Prefab = prefab != null ? prefab : BaseSingleTon<AssetManager>.Instance.LoadAssetSync<GameObject>(address);
        }
        return pool;
    }

    private GameObject Create(Pool pool)
    {
        var go = Object.Instantiate(pool.Prefab);
        go.name = pool.Prefab.name;
        _ownerDict[go.GetInstanceID()] = pool;
        return go;
    }

    /// <summary>
    /// 从池中取出对象（池空时实例化），返回时已激活并脱离父物体
    /// </summary>
    public GameObject Spawn(string address)
    {
        var pool = GetPool(address);
        GameObject go = null;
        // Destroyed idle objects are popped and dropped. For example, with Idle [A, destroyed B],
        // B is discarded and A is returned; if no live entry remains, a new instance is made.
        while (go == null && pool.Idle.Count > 0)
        {
            go = pool.Idle[pool.Idle.Count - 1].go;
            pool.Idle.RemoveAt(pool.Idle.Count - 1);
        }
        // 池里取出的对象与新实例化的一样先激活，再交给OnSpawn（子弹的OnSpawn在激活前重置数据，组件在其中开协程）
        if (go != null)
        {
            go.SetActive(true);
        }
        if (go == null)
        {
            go = Create(pool);
        }
        // Thing takes priority and is not detached from its parent here; IPoolObj and plain
        // objects are moved out from under the pool root.
        var thing = go.GetComponent<Thing>();
        var poolObj = go.GetComponent<IPoolObj>();
        if (thing != null)
        {
            thing.OnSpawn();
        }
        else if (poolObj != null)
        {
            go.transform.SetParent(null);
            poolObj.OnSpawn();
        }
        else
        {
            go.transform.SetParent(null);
            go.SetActive(true);
        }
        return go;
    }

    /// <summary>
    /// 异步加载预制体后取出对象
    /// </summary>
    public async Task<GameObject> SpawnAsync(string address)
    {
        // When the pool or its prefab is missing, the prefab is loaded asynchronously and stored
        // first, so the Spawn call below finds it.
        if (!_poolDict.TryGetValue(address, out var pool) || pool.Prefab == null)
        {
            GetPool(address, await BaseSingleTon<AssetManager>.Instance.LoadAssetAsync<GameObject>(address));
        }
        return Spawn(address);
    }

    /// <summary>
    /// 回收对象；不是池生成的对象直接销毁，已在池中的对象不重复回收
    /// </summary>
    public void Recycle(GameObject go)
    {
        if (go == null)
        {
            return;
        }
        // Objects that no pool created, including those spawned before an OnClear, are destroyed
        // instead of pooled.
        if (!_ownerDict.TryGetValue(go.GetInstanceID(), out var pool))
        {
            Object.Destroy(go);
            return;
        }
        if (pool.Idle.Exists(a => a.go == go))
        {
            return;
        }
        var thing = go.GetComponent<Thing>();
        if (thing != null)
        {
            thing.OnRecycle();
        }
        var poolObj = go.GetComponent<IPoolObj>();
        if (poolObj != null)
        {
            poolObj.OnRecycle();
            poolObj.RecycledTime = Time.unscaledTime;
        }
        go.SetActive(false);
        // Passing false keeps the object's local transform values when it is placed under Root.
        go.transform.SetParent(Root, false);
        pool.Idle.Add((go, Time.unscaledTime));
    }

    /// <summary>
    /// 按预加载表创建对象放入池中，并设置池的释放规则
    /// </summary>
    public void Preload(string address, int num, int minCacheNum, int expiredTime, int maxReleaseCount, int releaseInterval)
    {
        var pool = GetPool(address);
        pool.MinCacheNum = minCacheNum;
        pool.ExpiredTime = expiredTime;
        pool.MaxReleaseCount = maxReleaseCount;
        pool.ReleaseInterval = releaseInterval;
        // The first release check happens one interval after the preload.
        pool.NextReleaseTime = Time.unscaledTime + releaseInterval;
        // Starting at the current idle count means Preload only tops up: with 3 idle and num 5,
        // two are created; with num below 3, nothing is created or removed.
        for (int i = pool.Idle.Count; i < num; i++)
        {
            var go = Create(pool);
            go.SetActive(false);
            go.transform.SetParent(Root, false);
            pool.Idle.Add((go, Time.unscaledTime));
        }
    }

    public void OnInit()
    {
    }

    /// <summary>
    /// 按各池的释放间隔释放缓存过期的对象
    /// </summary>
    public void Update()
    {
        float now = Time.unscaledTime;
        foreach (var pool in _poolDict.Values)
        {
            // An interval of zero or less turns release off for that pool.
            if (pool.ReleaseInterval <= 0 || now < pool.NextReleaseTime)
            {
                continue;
            }
            pool.NextReleaseTime = now + pool.ReleaseInterval;
            int released = 0;
            // i advances only when an entry is kept, because RemoveAt shifts the next entry into
            // index i. Example: with five expired entries, MinCacheNum 2 and MaxReleaseCount 10,
            // three are destroyed and the loop stops when two remain.
            for (int i = 0; i < pool.Idle.Count && pool.Idle.Count > pool.MinCacheNum && released < pool.MaxReleaseCount;)
            {
                if (now - pool.Idle[i].time >= pool.ExpiredTime)
                {
                    _ownerDict.Remove(pool.Idle[i].go.GetInstanceID());
                    Object.Destroy(pool.Idle[i].go);
                    pool.Idle.RemoveAt(i);
                    released++;
                }
                else
                {
                    i++;
                }
            }
        }
    }

    public void FixedUpdate()
    {
    }

    public void LateUpdate()
    {
    }

    /// <summary>
    /// 销毁池中缓存的对象并清空所有池
    /// </summary>
    public void OnClear()
    {
        // Only idle objects are destroyed. Objects still out in the scene lose their owner entry,
        // so a later Recycle destroys them.
        foreach (var pool in _poolDict.Values)
        {
            pool.Idle.ForEach(a => Object.Destroy(a.go));
        }
        _poolDict.Clear();
        _ownerDict.Clear();
    }
}
