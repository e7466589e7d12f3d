/*
 * Loads Addressables assets by address. Async loads go to AssetsMgr with Permanent mapped to Long
 * and every other type mapped to Temp. Sync loads keep their own handle per address and type in
 * one of two dictionaries. OnClear releases the temp sync handles and tells AssetsMgr to drop its
 * temp resources, while long handles stay loaded; the other IMonoManager hooks do nothing.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using Object = UnityEngine.Object;

/// <summary>
/// 资源管理器：按地址加载Addressables资源，异步加载交给AssetsMgr（Permanent对应常用资源Long，Temp对应临时资源），
/// 切换关卡时（OnClear）释放临时资源
/// </summary>
public class AssetManager : BaseSingleTon<AssetManager>, IMonoManager
{
    /// <summary>
    /// 同步加载的句柄，key与AssetsMgr相同：地址_类型名
    /// </summary>
    private readonly Dictionary<string, AsyncOperationHandle> m_TempSyncDic = new Dictionary<string, AsyncOperationHandle>();
    private readonly Dictionary<string, AsyncOperationHandle> m_LongSyncDic = new Dictionary<string, AsyncOperationHandle>();

    private static ResType ToResType(AssetLoadType type)
    {
        return type == AssetLoadType.Permanent ? ResType.Long : ResType.Temp;
    }

    public Task<T> LoadAssetAsync<T>(string address, AssetLoadType type = AssetLoadType.Temp) where T : Object
    {
        return AssetsMgr.LoadAsync<T>(address, ToResType(type));
    }

    /// <summary>
    /// 回调式异步加载，onLoaded可以为空（只预加载）
    /// </summary>
    public void LoadAssetAsync<T>(string address, Action<T> onLoaded, AssetLoadType type = AssetLoadType.Temp) where T : Object
    {
        AssetsMgr.LoadAsync<T>(address, onLoaded == null ? null : new UnityEngine.Events.UnityAction<T>(onLoaded), ToResType(type));
    }

    /// <summary>
    /// 同步加载：等待句柄完成；加载失败时返回空
    /// </summary>
    public T LoadAssetSync<T>(string address, AssetLoadType type = AssetLoadType.Temp) where T : Object
    {
        // Any type other than Temp, Permanent included, uses the long dictionary, which matches
        // how ToResType splits the types.
        var dic = type == AssetLoadType.Temp ? m_TempSyncDic : m_LongSyncDic;
        // Example: address "UI/Main" loaded as a Sprite gives the key "UI/Main_Sprite", so the
        // same address loaded as another type gets a separate handle.
        string keyName = address + "_" + typeof(T).Name;
        // A repeated sync load reuses the stored handle, so each key starts one load until it
        // fails or OnClear empties the temp dictionary.
        if (!dic.TryGetValue(keyName, out var handle))
        {
            handle = Addressables.LoadAssetAsync<T>(address);
            dic.Add(keyName, handle);
        }
        var result = handle.Convert<T>().WaitForCompletion();
        // The failed handle is removed from the dictionary so that the next call for this key
        // starts a fresh load.
        if (handle.Status == AsyncOperationStatus.Failed)
        {
            dic.Remove(keyName);
        }
        return result;
    }

    public void OnInit()
    {
    }

    public void Update()
    {
    }

    public void FixedUpdate()
    {
    }

    public void LateUpdate()
    {
    }

    /// <summary>
    /// 释放临时资源（切换关卡时），常用资源一直保留
    /// </summary>
    public void OnClear()
    {
        foreach (var handle in m_TempSyncDic.Values)
        {
            Addressables.Release(handle);
        }
        m_TempSyncDic.Clear();
        AssetsMgr.ClearAllTempRes();
    }
}
