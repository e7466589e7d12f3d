using UnityEngine;

/// <summary>
/// 对象池对象
/// </summary>
public interface IPoolObj
{
    /// <summary>
    /// 回收时间,超过时间则释放对象
    /// </summary>
    float RecycledTime { get; set; }

    /// <summary>
    /// 从对象池取出对象时触发
    /// </summary>
    void OnSpawn();

    /// <summary>
    /// 回收到对象池时触发
    /// </summary>
    void OnRecycle();
}
/// <summary>
/// Spawn and recycle only toggle the active state; overrides should call base to keep that.
/// </summary>
public abstract class BasePoolObj : MonoBehaviour, IPoolObj
{
    /// <summary>
    /// Only stored here; nothing in this class reads it.
    /// </summary>
    public float RecycledTime { get; set; }

    public virtual  void OnSpawn()
    {
        gameObject.SetActive(true);
    }

    public virtual void OnRecycle()
    {
        gameObject.SetActive(false);
    }
}
