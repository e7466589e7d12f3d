/*
 * Keeps a stack of target transforms for each target id and tracks how far the top target moves
 * each frame. GetTarget returns the top of the stack, or null when the id has none.
 */
using System.Collections.Generic;
using UnityEngine;
public class TargetBuffer : MonoSingleton<TargetBuffer>
{
    public static Dictionary<EnumTargetId, Stack<Transform>> TargetTransStack = new Dictionary<EnumTargetId, Stack<Transform>>();
    public static Dictionary<EnumTargetId, Vector3> TargetDeltaDict = new Dictionary<EnumTargetId, Vector3>();
    static Dictionary<EnumTargetId, Vector3> m_TargetOldPosDict = new Dictionary<EnumTargetId, Vector3>();
    static TargetBuffer()
    {
        print(Instance);
    }
    public static Transform GetTarget(EnumTargetId targetId)
    {
        if (TargetTransStack.ContainsKey(targetId) && TargetTransStack[targetId] != null && TargetTransStack[targetId].Count>0)
        {
            return TargetTransStack[targetId].Peek();
        }
        else
        {
            return null;
        }
    }
    /// <summary>
    /// Pops tops that are destroyed or inactive, dropping their stored position, and removes
    /// emptied stacks after the pass. The delta is the position change since the previous Update:
    /// (1, 2) followed by (1.5, 2) gives (0.5, 0).
    /// </summary>
    void Update()
    {
        var del = new List<EnumTargetId>();
        DotNetExtensions.ForEach(TargetTransStack, (a) =>
        {
            while (a.Value != null && a.Value.Count > 0 &&
             (a.Value.Peek() == null || a.Value.Peek().gameObject == null || a.Value.Peek().gameObject.activeInHierarchy == false))
            {
                a.Value.Pop();
                if (m_TargetOldPosDict.ContainsKey(a.Key))
                {
                    m_TargetOldPosDict.Remove(a.Key);
                }
            }
            if (a.Value != null && a.Value.Count == 0)
            {
                del.Add(a.Key);
            }
        });
        del.ForEach((a) =>
        {
            TargetTransStack.Remove(a);
        });
        DotNetExtensions.ForEach(TargetTransStack, (a) =>
        {
            if (m_TargetOldPosDict.ContainsKey(a.Key))
            {
                TargetDeltaDict[a.Key] = a.Value.Peek().position - m_TargetOldPosDict[a.Key];
            }
            m_TargetOldPosDict[a.Key] = a.Value.Peek().position;
        });
    }
    /// <summary>
    /// Besides wiping all three dictionaries, fires the "重新添加目标" event.
    /// </summary>
    public static void Clear()
    {
        TargetTransStack.Clear();
        TargetDeltaDict.Clear();
        m_TargetOldPosDict.Clear();
        EventMgr.ExecuteEvent("重新添加目标");
    }
}
