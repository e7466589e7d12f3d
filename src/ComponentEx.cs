/*
 * Returns the component of type T already on the object, or adds a new one marked
 * HideFlags.DontSave so Unity does not save it with the scene.
 */
using UnityEngine;

public static class ComponentEx
{
    /// <summary>
    /// 获取或者生成组件 但是不保存到store中
    /// </summary>
    public static T GetOrAddComponentDontSave<T>(this UnityEngine.Component obj) where T : UnityEngine.Component
    {
        T _component = obj.GetComponent<T>();
        if (_component != null)
        {
            return _component;
        }
        _component = obj.gameObject.AddComponent<T>();
        _component.hideFlags = HideFlags.DontSave;
        return _component;
    }
}
