/*
 * Caches Addressables load handles so that repeated requests for the same asset share one handle
 * instead of starting new loads. The three LoadAsync overloads build a string key from the asset
 * name or names plus the type name. They pick one of two static dictionaries by ResType, then
 * either reuse the stored handle or start a load and store it. The Release methods rebuild the
 * same key to release and remove one entry, while the Clear methods release every handle in one or
 * both dictionaries and then unload unused assets. A release must use the same names, type and
 * ResType as the load, or the key will not match.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Events;
using UnityEngine.ResourceManagement.AsyncOperations;

public class AssetsMgr
{
    /// <summary>
    /// Handles for Temp loads, keyed like "Hero_GameObject" (name "Hero", T GameObject); each entry
    /// keeps its load alive until released.
    /// </summary>
    private static Dictionary<string, AsyncOperationHandle> m_TempResDic = new Dictionary<string, AsyncOperationHandle>();
    /// <summary>
    /// Same keying as the Temp dictionary, but chosen by ResType.Long; the two are never searched
    /// together.
    /// </summary>
    private static Dictionary<string, AsyncOperationHandle> m_LongResDic = new Dictionary<string, AsyncOperationHandle>();

    /// <summary>
    /// 回调式资源加载
    /// 温馨提示：每次加载的资源，会在“资源管理器”Addressables Groups窗口Read-Only Asset中的LZ4中占内存，不要加载太多资源
    /// </summary>
    /// <param name="callBack">加载事件</param>
    /// <param name="name">资源名字</param>
    /// <param name="type">类型  临时非常用  Temp 常用  Long</param>
    public static void LoadAsync<T>(string name, UnityAction<T> callBack, ResType type = ResType.Temp) where T : UnityEngine.Object
    {
        if (string.IsNullOrEmpty(name))//当传入的加载名字为空时，调用回调为空，注销回调事件
        {
            // For a reference type, default is null, so the caller still gets one callback, with
            // null.
            callBack?.Invoke(default);
            return;
        }
        string keyName = name + "_" + typeof(T).Name;//以传入加载资源的名字与类型来确认字段存储在字典中的唯一的key
        var dic = type == ResType.Temp ? m_TempResDic : m_LongResDic;//根据传入的枚举类型选择储存在常用与非常用资源 
        AsyncOperationHandle<T> handle;
        if (dic.ContainsKey(keyName))//当字典中含有keyname时，即存储资源在字典中含有该资源时，直接返回资源，判断资源是否加载完成，完成则直接注销资源回调，未完成则调用Completed委托，等待执行完成，执行回调
        {
            handle = dic[keyName].Convert<T>();
            if (handle.IsDone)
            {
                callBack?.Invoke(handle.Result);
                return;
            }
            // The load is still running, so the callback waits for it; on failure this caller gets
            // no callback at all.
            handle.Completed += obj =>
            {
                if (obj.Status == AsyncOperationStatus.Succeeded)
                {
                    callBack?.Invoke(obj.Result);
                }
            };
            return;
        }
        // A new load starts only when no handle exists for this name and type.
        handle = Addressables.LoadAssetAsync<T>(name);
        handle.Completed += obj =>
        {
            if (obj.Status == AsyncOperationStatus.Succeeded)
            {
                callBack?.Invoke(obj.Result);
            }
            else
            {
                Debug.LogWarning(keyName + "资源加载失败");
                // Failed handles are dropped so a later call with the same key tries a fresh load
                // rather than reusing the failure.
                if (dic.ContainsKey(keyName))
                    dic.Remove(keyName);
            }
        };
        // The entry is added before the load finishes, so calls made while it is in flight take
        // the shared-handle branch above.
        dic.Add(keyName, handle);
    }

    public static void LoadAsync<T>(Addressables.MergeMode mode, Action<T> callBack, ResType type = ResType.Temp, params string[] keys)
    {
        if (keys == null || keys.Length == 0)
            return;
        List<string> keyList = new List<string>(keys);
        // Keys "a","b" with T Sprite give "a_b_Sprite"; "b","a" gives a different entry even
        // though the assets are the same.
        string keyName = "";
        foreach (var key in keyList)
            keyName += key + "_";
        keyName += typeof(T).Name;//以传入加载资源的名字与类型来确认字段存储在字典中的唯一的key
        var dic = type == ResType.Temp ? m_TempResDic : m_LongResDic;
        AsyncOperationHandle<IList<T>> handle;

        if (dic.ContainsKey(keyName))//当字典中含有keyname时，即存储资源在字典中含有该资源时，直接返回资源，判断资源是否加载完成，完成则直接注销资源回调，未完成则调用Completed委托，等待执行完成，执行回调
        {
            handle = dic[keyName].Convert<IList<T>>();
            if (handle.IsDone)
            {
                // On a cache hit the per-asset callback is replayed once for every item already in
                // the result list.
                foreach (T o in handle.Result)
                    callBack?.Invoke(o);
            }
            else
            {
                handle.Completed += obj =>
                {
                    if (obj.Status == AsyncOperationStatus.Succeeded)
                    {
                        foreach (T o in handle.Result)
                            callBack?.Invoke(o);
                    }
                };

            }

            return;
        }
        // Addressables calls callBack once per asset as each loads; mode decides whether the keys'
        // locations are unioned or intersected.
        handle = Addressables.LoadAssetsAsync<T>(keyList, callBack, mode);
        handle.Completed += obj =>
        {
            if (obj.Status == AsyncOperationStatus.Failed)
            {
                Debug.LogError("资源加载失败" + keyName);
                if (dic.ContainsKey(keyName))
                    dic.Remove(keyName);
            }
        };
        dic.Add(keyName, handle);
    }

    /// <summary>
    /// 异步资源加载
    /// 温馨提示：每次加载的资源，会在“资源管理器”Addressables Groups窗口Read-Only Asset中的LZ4中占内存，不要加载太多资源
    /// </summary>
    /// <param name="name">资源名字</param>
    /// <param name="type">类型  临时非常用  Temp 常用  Long</param>
    public static async Task<T> LoadAsync<T>(string name, ResType type = ResType.Temp) where T : UnityEngine.Object
    {
        if (string.IsNullOrEmpty(name))//当传入的加载名字为空时，返回空
            return default;
        string keyName = name + "_" + typeof(T).Name;//以传入加载资源的名字与类型来确认字段存储在字典中的唯一的key
        var dic = type == ResType.Temp ? m_TempResDic : m_LongResDic;//根据传入的枚举类型选择储存在常用与非常用资源 
        AsyncOperationHandle<T> handle;
        if (dic.ContainsKey(keyName))//当字典中含有keyname时，即存储资源在字典中含有该资源时，直接返回资源，判断资源是否加载完成，完成则直接返回资源，未完成则await资源加载，再返回资源
        {
            handle = dic[keyName].Convert<T>();
            if (handle.IsDone)
            {
                return handle.Result;
            }
            else
            {
                // Awaiting the shared handle lets overlapping awaits for one key finish together;
                // only success returns the asset.
                await handle.Task;
                if (handle.Status == AsyncOperationStatus.Succeeded)
                {
                    return handle.Result;
                }
                return default;
            }
        }
        handle = Addressables.LoadAssetAsync<T>(name);
        // Stored before awaiting so a concurrent call for the same key awaits this handle instead
        // of loading again.
        dic.Add(keyName, handle);
        await handle.Task;
        return handle.Result;
    }

    /// <summary>
    /// 释放资源并从字典中移除
    /// </summary>
    /// <param name="name">资源名字</param>
    /// <param name="type">类型  临时非常用  Temp 常用  Long</param>
    public static void Release<T>(string name, ResType type = ResType.Long)
    {
        var dic = type == ResType.Temp ? m_TempResDic : m_LongResDic;
        string keyName = name + "_" + typeof(T).Name;
        if (dic.ContainsKey(keyName))
        {
            Addressables.Release<T>(dic[keyName].Convert<T>());
            dic.Remove(keyName);
        }
    }

    /// <summary>
    /// 释放资源并从字典中移除
    /// </summary>
    /// <param name="type">类型  临时非常用  Temp 常用  Long</param>
    /// <param name="keys">资源名字</param>
    public static void Release<T>(ResType type = ResType.Long, params string[] keys)
    {
        // The key is built exactly as in the multi-key load, so names must come in the same order.
        List<string> keyList = new List<string>(keys);
        string keyName = "";
        foreach (var key in keyList)
            keyName += key + "_";
        keyName += typeof(T).Name;
        var dic = type == ResType.Temp ? m_TempResDic : m_LongResDic;
        if (dic.ContainsKey(keyName))
        {
            Addressables.Release(dic[keyName]);
            dic.Remove(keyName);
        }
    }


    /// <summary>
    /// 释放所有资源
    /// </summary>
    public static void ClearAll()
    {
        // Each clear method runs ClearUnused, so this unloads and collects twice.
        ClearAllTempRes();
        ClearAllLongRes();
    }


    /// <summary>
    /// 清空临时资源并释放无用的内存
    /// </summary>
    public static void ClearAllTempRes()
    {
        // Each handle is released once, and then the whole dictionary is emptied, so no stale
        // handle can be reused afterwards.
        foreach (var item in m_TempResDic)
            Addressables.Release(item.Value);

        m_TempResDic.Clear();
        ClearUnused();
    }

    /// <summary>
    /// 清空常用资源并释放无用的内存
    /// </summary>
    public static void ClearAllLongRes()
    {
        foreach (var item in m_LongResDic)
            Addressables.Release(item.Value);

        m_LongResDic.Clear();
        ClearUnused();
    }


    /// <summary>
    /// 释放无用资源
    /// </summary>
    public static void ClearUnused()
    {
        // Unloads assets that nothing references anymore, which only covers handles already
        // released above.
        Resources.UnloadUnusedAssets();//释放未被使用的已缓存的 Asset。
        GC.Collect();//回收被垃圾回收器释放和重新分配的内存
    }

}
