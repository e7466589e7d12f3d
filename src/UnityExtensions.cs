/*
 * Extension methods for Unity objects, transforms and vectors, most of them thin wrappers over
 * ToolFun or Unity's own calls so callers can write them in extension form. In several of them the
 * receiver (self or owner) is only the caller and goes unused; the value acted on is another
 * argument. The transform helpers change local pose, scale or children in place, while SetZ
 * returns a new vector.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Unity类型(物体、组件、向量)的扩展
/// </summary>
public static class UnityExtensions
{
    /// <summary>
    /// 事件参数转浮点数(与区域设置无关)
    /// </summary>
    public static float ParseFloat(this object self, object value) => ToolFun.TortabexToFloat(value);

    /// <summary>
    /// The receiver is ignored: the clone is made from original under parent, keeping its world
    /// pose when worldPositionStays is true.
    /// </summary>
    public static T Instantiate<T>(this Object self, T original, Transform parent, bool worldPositionStays) where T : Object
    {
        return Object.Instantiate(original, parent, worldPositionStays);
    }

    /// <summary>
    /// 安全销毁go(为空时什么也不做)
    /// </summary>
    public static void DestroySafe(this Object self, GameObject go) => ToolFun.DesSafe(go);

    /// <summary>
    /// 安全销毁go本身，owner只是调用者
    /// </summary>
    public static void DestroySafe(this GameObject go, Object owner) => ToolFun.DesSafe(go);

    /// <summary>
    /// 安全停止协程(为空时什么也不做)
    /// </summary>
    public static void StopCoroutineSafe(this Coroutine coroutine, MonoBehaviour owner)
    {
        // A null coroutine or a destroyed or missing owner makes this do nothing, so it can be
        // called for a coroutine that was never started.
        if (coroutine != null && owner != null)
        {
            owner.StopCoroutine(coroutine);
        }
    }

    public static GameObject ShowEffect(this GameObject prefab, Vector3 pos, bool autoDes = true) => ToolFun.ShowEffect(prefab, pos, autoDes);

    public static void 特效淡入淡出(this GameObject go, bool fadeIn, float time, bool autoDes = true, bool isRealTime = false)
    {
        ToolFun.特效淡入淡出(go, fadeIn, time, autoDes, isRealTime);
    }

    public static T GetOrAddComponent<T>(this GameObject go) where T : Component
    {
        T component = go.GetComponent<T>();
        // A component is added only when none of type T is present, so repeated calls return the
        // same instance.
        return component != null ? component : go.AddComponent<T>();
    }

    /// <summary>
    /// 重置本地位置、旋转和缩放
    /// </summary>
    public static void LocalIdentity(this Transform trans)
    {
        trans.localPosition = Vector3.zero;
        trans.localRotation = Quaternion.identity;
        trans.localScale = Vector3.one;
    }

    /// <summary>
    /// 水平镜像：flip为true时朝向镜像(x缩放为负)，为false时朝向原向(x缩放为正)
    /// </summary>
    public static void FlipHorizontal(this Transform trans, bool flip = true)
    {
        Vector3 scale = trans.localScale;
        // Only the sign of x changes: a scale x of 2 becomes -2 when flip is true and stays 2 when
        // it is false.
        scale.x = flip ? -Mathf.Abs(scale.x) : Mathf.Abs(scale.x);
        trans.localScale = scale;
    }

    /// <summary>
    /// 销毁所有子物体
    /// </summary>
    public static void DesChildren(this Transform trans)
    {
        // Children are detached first, so childCount is right at once for a list rebuilt in the
        // same frame; Destroy itself only takes effect at the end of the frame.
        for (int i = trans.childCount - 1; i >= 0; i--)
        {
            // Going from the last child down keeps the remaining indices valid while each child is
            // detached.
            Transform child = trans.GetChild(i);
            child.SetParent(null);
            Object.Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Vector3 is a struct, so v itself is unchanged and the caller must use the returned value.
    /// </summary>
    public static Vector3 SetZ(this Vector3 v, float z) => new Vector3(v.x, v.y, z);

    public static void SibilingIndex(this Transform trans, int index) => trans.SetSiblingIndex(index);

    /// <summary>
    /// 在子物体中(包含隐藏物体)查找指定名字的transform
    /// </summary>
    public static Transform FindTransInChildrens(this Transform trans, string name) => trans.FindTransWithNameInChildren(name, true);

    /// <summary>
    /// 自己和子物体(包含隐藏物体)的指定组件
    /// </summary>
    public static List<T> GetTsInChildrenIncludeHide<T>(this Transform trans) => trans.GetTsInChildren<T>(true);
}
