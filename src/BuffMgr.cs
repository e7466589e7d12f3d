/*
 * Records which buffs each Prop instance granted so they can be withdrawn together. RemovePropBuff
 * raises one BuffRemove event for each key of the prop's inner dictionary, then drops the prop's
 * entry; a prop with no entry is ignored. Prop defines no equality of its own, so a lookup matches
 * only the same Prop object.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 道具实例
/// </summary>
[System.Serializable]
public class Prop
{
    /// <summary>
    /// 对应的道具ID
    /// </summary>
    public int UniqueID;

    /// <summary>
    /// 道具实例ID
    /// </summary>
    public int ID;

    public Prop() { }
    public Prop(int id, int uniqueId)
    {
        ID = id;
        UniqueID = uniqueId;
    }
}

/// <summary>
/// Buff管理，Buff通过唯一ID进行查找
/// </summary>
public class BuffMgr : Singleton<BuffMgr>
{
    /// <summary>
    /// 道具ID和Buff对应关系
    /// </summary>
    public Dictionary<Prop, Dictionary<int, Vector2Int>> PropAndBuffDic = new Dictionary<Prop, Dictionary<int, Vector2Int>>();
    
    /// <summary>
    /// 移除道具Buff，根据道具ID查找字典，然后移除相应的BuffID
    /// </summary>
    /// <param name="prop"></param>
    public void RemovePropBuff(Prop prop)
    {
        if(PropAndBuffDic.ContainsKey(prop))
        {
            foreach (var item in PropAndBuffDic[prop])
            {
                EventManager.Instance.ExecuteEvent(EventId.BuffRemove, item.Key);
            }
            // The entry is dropped only after every key has been announced.
            PropAndBuffDic.Remove(prop);
        }
    }
}
