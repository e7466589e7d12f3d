/*
 * Spawns bullets, effects and other objects from ObjectPoolManager, taking bullet and effect
 * addresses from DataMgr's path tables, and hands them back to the same pool when recycled.
 */
using UnityEngine;

/// <summary>
/// 通过对象池生成子弹、特效和界面对象，资源地址取自DataMgr的路径表
/// </summary>
public static class AssetUtil
{
    public static Bullet SpawnBulletSync(EnumBullet id)
    {
        return BaseSingleTon<ObjectPoolManager>.Instance.Spawn(DataMgr.BulletPathDic[id]).GetComponent<Bullet>();
    }

    /// <summary>
    /// 在pos处生成特效，lifeTime秒后回收；None（没有配置特效）不生成
    /// </summary>
    public static async void SpawnEffectAsync(EnumEffect id, Vector3 pos, float lifeTime = 2f, Transform parent = null)
    {
        if (id == EnumEffect.None)
        {
            return;
        }
        // The method returns to its caller at this await, so position, parent and the recycle
        // timer are applied only once the pool hands back the object.
        var go = await BaseSingleTon<ObjectPoolManager>.Instance.SpawnAsync(DataMgr.EffectPathDic[id]);
        go.transform.position = pos;
        if (parent != null)
        {
            // Passing true keeps the world position that was just set.
            go.transform.SetParent(parent, true);
        }
        // 与其它特效回收一样按秒换算成毫秒
        TimeManager.Timer.AddTimeTask(a => Recycle(go), lifeTime * 1000, TimeUnit.Millisecond, 1);
    }

    public static void Recycle(Bullet bullet)
    {
        BaseSingleTon<ObjectPoolManager>.Instance.Recycle(bullet.gameObject);
    }

    public static void Recycle(GameObject go)
    {
        BaseSingleTon<ObjectPoolManager>.Instance.Recycle(go);
    }

    public static T InstantiateSync<T>(string address) where T : Component
    {
        return BaseSingleTon<ObjectPoolManager>.Instance.Spawn(address).GetComponent<T>();
    }
}
