/*
 * Spawns pooled objects from ObjectPoolManager after turning a pool name into an asset address.
 */
using System;
using UnityEngine;

/// <summary>
/// 按池名取出、回收对象：池名是特效枚举名（ToolFun.ShowEffect）时取特效的资源地址，否则池名就是资源地址
/// </summary>
public static class PoolMgr
{
    private static string ToAddress(string poolName)
    {
        // A name that parses as an EnumEffect is looked up in DataMgr.EffectPathDic. Any other
        // name is used as the address itself.
        return Enum.TryParse(poolName, out EnumEffect effect) ? DataMgr.EffectPathDic[effect] : poolName;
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
