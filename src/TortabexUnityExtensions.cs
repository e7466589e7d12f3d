/*
 * Provides extension methods that search a transform hierarchy depth-first for components, names
 * or tags. The single-result searches look at the node itself, then at each child's subtree in
 * order, and return the first match. The "InAll" variants repeat that search from each ancestor in
 * turn, up to the root. Unless containHidden is true, an inactive child is skipped together with
 * all its descendants. A result whose ToString gives "null" or "Null" is treated as not found, and
 * the search goes on.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Unity扩展
/// </summary>
public static class TortabexUnityExtensions
{
    /// <summary>
    /// 在顶层父物体和子物体的指定组件
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="trans"></param>
    /// <param name="containHidden">包含隐藏物体</param>
    /// <returns></returns>
    public static List<T> GetTsInChildren<T>(this Transform trans, bool containHidden = false) 
    {
        List<T> tList = new List<T>();
        //自己身上的
        if (trans.GetComponent<T>() != null)
        {
            // The root is always checked, whether it is active or not. Only one component per
            // object is collected, because GetComponent returns a single match.
            tList.Add(trans.GetComponent<T>());
        }
        //遍历子物体
        GetTsInChildren<T>(trans, tList, containHidden);
        return tList;
    }

    /// <summary>
    /// This overload checks only the descendants and appends to the list the caller passes in, so
    /// the root's own component is never added here.
    /// </summary>
    public static void GetTsInChildren<T>(this Transform trans,List<T> ts, bool containHidden = false)
    {
        foreach (Transform t in trans)
        {
            // Here visibility is judged by activeInHierarchy, while the single-result searches
            // below use activeSelf.
            if (containHidden || t.gameObject.activeInHierarchy)
            {
                if(t.GetComponent<T>() !=null)
                {
                    ts.Add(t.GetComponent<T>());
                }
                // The search goes into a child's subtree only when that child itself passed the
                // visibility check.
                GetTsInChildren(t, ts, containHidden);
            }
        }
    }
    /// <summary>
    /// 在顶层父物体和子物体的指定组件
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="trans"></param>
    /// <param name="containHidden">包含隐藏物体</param>
    /// <returns></returns>
    public static T GetTInAll<T>(this Transform trans, bool containHidden = false, bool logError = true) where T : class
    {
        //先在自己身上找
        T t = trans.GetTInChildren<T>(containHidden);
        if(t !=null && t.ToString() != "null" && t.ToString() != "Null")
        {
            return t;
        }
        // Each step up searches the parent's whole subtree again, including the branch already
        // searched, and stops at the nearest ancestor that has a match.
        while (trans.parent != null)
        {
            //再去父物体找
            t = trans.parent.GetTInChildren<T>(containHidden);
            if (t != null && t.ToString() != "null" && t.ToString() != "Null")
            {
                return t;
            }
            trans = trans.parent;
        }
        return null;
    }
    /// <summary>
    /// 在顶层父物体和子物体的指定组件
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="trans"></param>
    /// <param name="containHidden">包含隐藏物体</param>
    /// <returns></returns>
    public static T GetTInAll<T>(this GameObject go, bool containHidden = false, bool logError = true) where T : class
    {
        // This forwards to the Transform version with the same flags.
        return go.transform.GetTInAll<T>(containHidden, logError);
    }
    /// <summary>
    /// 在子物体中查找指定组件
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="trans"></param>
    /// <returns></returns>
    public static T GetTInChildren<T>(this Transform trans, bool containHidden = false) where T : class
    {
        //自己身上的
        T t = trans.GetComponent<T>();
        // On the root, components are accepted without any visibility check.
        if (t != null && t.ToString() != "null" && t.ToString() != "Null")
        {
            return t;
        }
        //遍历子物体
        foreach (Transform son in trans)
        {
            if (containHidden || son.gameObject.activeSelf)
            {
                // The child's subtree is searched completely before the next sibling, so the first
                // match in depth-first order wins.
                t = son.GetTInChildren<T>(containHidden);
                if (t != null && t.ToString() != "null" && t.ToString() != "Null")
                {
                    return t;
                }
            }
        }
        return null;
    }
    /// <summary>
    /// 在顶层父物体和子物体 查找 指定名字的transform本身
    /// </summary>
    /// <param name="trans"></param>
    /// <param name="containHidden">包含隐藏物体</param>
    /// <returns></returns>
    public static Transform FindTransWithNameInAll(this Transform trans,string name, bool containHidden = false, bool logError = true)
    {
        //先在自己身上找
        Transform t = trans.FindTransWithNameInChildren(name, containHidden);
        // The same upward walk as GetTInAll, but it matches the transform name exactly.
        if (t != null && t.ToString() != "null" && t.ToString() != "Null")
        {
            return t;
        }
        while (trans.parent != null)
        {
            //再去父物体找
            t = trans.parent.FindTransWithNameInChildren(name, containHidden);
            if (t != null && t.ToString() != "null" && t.ToString() != "Null")
            {
                return t;
            }
            trans = trans.parent;
        }
        return null;
    }
    /// <summary>
    /// 在顶层父物体和子物体 查找 指定Tag的transform本身
    /// </summary>
    /// <param name="trans"></param>
    /// <param name="containHidden">包含隐藏物体</param>
    /// <returns></returns>
    public static Transform FindTransWithTagInAll(this Transform trans, string name, bool containHidden = false, bool logError = true)
    {
        //先在自己身上找
        Transform t = trans.FindTransWithTagInChildren(name, containHidden);
        // The same upward walk, but it compares the tag string given in name with each transform's
        // tag.
        if (t != null && t.ToString() != "null" && t.ToString() != "Null")
        {
            return t;
        }
        while (trans.parent != null)
        {
            //再去父物体找
            t = trans.parent.FindTransWithTagInChildren(name, containHidden);
            if (t != null && t.ToString() != "null" && t.ToString() != "Null")
            {
                return t;
            }
            trans = trans.parent;
        }
        return null;
    }
    /// <summary>
    /// 在子物体中查找 指定名字的transform本身
    /// </summary>
    /// <param name="trans"></param>
    /// <param name="containHidden"></param>
    /// <returns></returns>
    public static Transform FindTransWithNameInChildren(this Transform trans,string name, bool containHidden = false)
    {
        //自己的名字就是
        if (trans.name == name)
        {
            return trans;
        }

        foreach (Transform son in trans)
        {
            // A hidden child stops the search down that branch, even if a visible descendant
            // deeper in it has the name.
            if (son.gameObject.activeSelf || containHidden)
            {
                Transform t = son.FindTransWithNameInChildren(name, containHidden);
                if (t != null)
                {
                    return t;
                }

            }
        }
        return null;
    }

    /// <summary>
    /// 在子物体中查找 指定Tag的transform本身
    /// </summary>
    /// <param name="trans"></param>
    /// <param name="containHidden"></param>
    /// <returns></returns>
    public static Transform FindTransWithTagInChildren(this Transform trans, string tag, bool containHidden = false)
    {
        //自己的标签就是
        if (trans.tag == tag)
        {
            return trans;
        }

        foreach (Transform son in trans)
        {
            if (son.gameObject.activeSelf || containHidden)
            {
                // An empty result from one child's subtree moves on to the next sibling, and null
                // is returned only when every visible branch has been searched.
                Transform t = son.FindTransWithTagInChildren(tag, containHidden);
                if (t != null)
                {
                    return t;
                }

            }
        }
        return null;
    }

}
