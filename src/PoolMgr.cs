using System;
using UnityEngine;

/// <summary>
/// 按池名取出、回收对象。池名是特效枚举名（EnumEffect）或资源名（DataMgr.AssetPathDic的key），也可以直接是资源地址
/// </summary>
public static class PoolMgr
{
    private static string ToAddress(string poolName)
    {
        if (Enum.TryParse(poolName, out EnumEffect effect) && DataMgr.EffectPathDic.TryGetValue(effect, out var effectPath))
        {
            return effectPath;
        }
        return DataMgr.AssetPathDic.TryGetValue(poolName, out var path) ? path : poolName;
    }

    public static GameObject Spawn(string poolName)
    {
        return BaseSingleTon<ObjectPoolManager>.Instance.Spawn(ToAddress(poolName));
    }

    public static void Recycle(GameObject go, string poolName)
    {
        BaseSingleTon<ObjectPoolManager>.Instance.Recycle(go);
    }
}
