/*
 * Changes a buff's level in response to configured events and swaps in the buff that matches the
 * new level. The constructor parses the effect string into level-up and level-down pairs of target
 * owner type and event id, plus a list of buff ids indexed by level. OnAdd registers one fixed
 * handler per pair, OnLevelUpN or OnLevelDownN, so each handler knows its pair index N, and
 * OnRemove unregisters the same delegates. Each handler calls LevelChange, which checks the
 * event's target, replaces the previously added buff and records the level in BuffMgr's
 * PropAndBuffDic.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 动态Buff
/// </summary>
public sealed class BuffEffectDynamicBuff : BaseBuffEffect
{
    /// <summary>
    /// The up lists are parallel: index N of levelUpEventIds and levelUpEventOwners form the pair
    /// that OnLevelUpN handles.
    /// </summary>
    private List<int> levelUpEventIds = new();       // 升级时的触发事件Id
    private List<OwnerType> levelUpEventOwners = new(); // 升级时的触发事件Id对应的目标
    /// <summary>
    /// The down lists are parallel in the same way, and OnLevelDownN handles pair N.
    /// </summary>
    private List<int> levelDownEventIds = new();     // 降级时的触发事件Id
    private List<OwnerType> levelDownEventOwners = new(); // 降级时的触发事件Id对应的目标

    /// <summary>
    /// Indexed by level: LevelChange adds buffIDs[BaseBuff.Level], so every level that can be
    /// reached needs an entry.
    /// </summary>
    private List<int> buffIDs;                       // 等级Id

    /// <summary>
    /// -1 means no buff has been added yet, so the first LevelChange removes nothing.
    /// </summary>
    private int curBuffUniqueId = -1;               // 当前添加的BuffUniqueId

    // 构造函数
    
    public BuffEffectDynamicBuff(RowCfgBuff rowCfg)
    {
        // The brackets 【 】 are stripped before splitting. Index 1 holds the starting level, index
        // 2 the level-up pairs and index 3 the level-down pairs.
        string[] param = ToolFun.Split(rowCfg.buffEffect.Replace("【", "").Replace("】", ""));
        BaseBuff.Level = int.Parse(param[1]);
        var levelUpStr = ToolFun.Split(param[2]);
        foreach (var t in levelUpStr)
        {
            // Each pair is split on the full-width comma if it has one, otherwise on the ASCII
            // comma; item 0 is an owner-type name and item 1 an event name.
            var item = t.Split(t.Contains("，") ? '，' : ',');
            // OwnerTypeDic maps the config name to an enum member name, which Enum.Parse turns
            // into an OwnerType. A name missing from either dictionary, or an invalid member,
            // throws.
            levelUpEventOwners.Add((OwnerType)System.Enum.Parse(typeof(OwnerType), DataMgr.OwnerTypeDic[item[0]]));
            levelUpEventIds.Add(DataMgr.EventIdDic[item[1]]);
        }

        var levelDownStr = ToolFun.Split(param[3]);
        foreach (var t in levelDownStr)
        {
            var item = t.Split(t.Contains("，") ? '，' : ',');
            levelDownEventOwners.Add((OwnerType)System.Enum.Parse(typeof(OwnerType), DataMgr.OwnerTypeDic[item[0]]));
            levelDownEventIds.Add(DataMgr.EventIdDic[item[1]]);
        }

        buffIDs = new List<int>();
        // buffIDs is read from param[3] with square brackets removed and split on either comma,
        // and each entry is parsed as an int.
        var str = param[3].Replace("[", "").Replace("]", "");
        var splitStr = str.Split(str.Contains("，") ? '，' : ',');
        foreach (var t in splitStr)
        {
            buffIDs.Add(int.Parse(t));
        }
    }

    public override void OnAdd()
    {
        base.OnAdd();
        LevelUpRegisterEvent();
        LevelDownRegisterEvent();
    }

    public override void OnRemove()
    {
        LevelUpUnRegisterEvent();
        LevelDownUnRegisterEvent();
        base.OnRemove();
    }

    #region 提升降低等级注册相关函数

    /// <summary>
    /// Handlers are bound one per pair, in order: Count - num walks 0, 1, 2 as num counts down, so
    /// pair 0 gets OnLevelUp0. With 3 pairs, handlers 0 to 2 are registered and the method returns.
    /// Only ten handlers exist, so pairs past the tenth are never registered, and an empty list
    /// throws on the first index.
    /// </summary>
    private void LevelUpRegisterEvent()
    {
        var num = levelUpEventIds.Count;
        BaseSingleTon<EventManager>.Instance.RegisterEvent((EventId)levelUpEventIds[levelUpEventIds.Count - num], OnLevelUp0);
        num--;
        if (num <= 0)
        {
            return;
        }
        BaseSingleTon<EventManager>.Instance.RegisterEvent((EventId)levelUpEventIds[levelUpEventIds.Count - num], OnLevelUp1);
        num--;
        if (num <= 0)
        {
            return;
        }
        BaseSingleTon<EventManager>.Instance.RegisterEvent((EventId)levelUpEventIds[levelUpEventIds.Count - num], OnLevelUp2);
        num--;
        if (num <= 0)
        {
            return;
        }
        BaseSingleTon<EventManager>.Instance.RegisterEvent((EventId)levelUpEventIds[levelUpEventIds.Count - num], OnLevelUp3);
        num--;
        if (num <= 0)
        {
            return;
        }
        BaseSingleTon<EventManager>.Instance.RegisterEvent((EventId)levelUpEventIds[levelUpEventIds.Count - num], OnLevelUp4);
        num--;
        if (num <= 0)
        {
            return;
        }
        BaseSingleTon<EventManager>.Instance.RegisterEvent((EventId)levelUpEventIds[levelUpEventIds.Count - num], OnLevelUp5);
        num--;
        if (num <= 0)
        {
            return;
        }
        BaseSingleTon<EventManager>.Instance.RegisterEvent((EventId)levelUpEventIds[levelUpEventIds.Count - num], OnLevelUp6);
        num--;
        if (num <= 0)
        {
            return;
        }
        BaseSingleTon<EventManager>.Instance.RegisterEvent((EventId)levelUpEventIds[levelUpEventIds.Count - num], OnLevelUp7);
        num--;
        if (num <= 0)
        {
            return;
        }
        BaseSingleTon<EventManager>.Instance.RegisterEvent((EventId)levelUpEventIds[levelUpEventIds.Count - num], OnLevelUp8);
        num--;
        if (num <= 0)
        {
            return;
        }
        BaseSingleTon<EventManager>.Instance.RegisterEvent((EventId)levelUpEventIds[levelUpEventIds.Count - num], OnLevelUp9);
    }

    /// <summary>
    /// Same pattern as LevelUpRegisterEvent, applied to the level-down pairs and the OnLevelDown
    /// handlers.
    /// </summary>
    private void LevelDownRegisterEvent()
    {
        var num = levelDownEventIds.Count;
        BaseSingleTon<EventManager>.Instance.RegisterEvent((EventId)levelDownEventIds[levelDownEventIds.Count - num], OnLevelDown0);
        num--;
        if (num <= 0)
        {
            return;
        }
        BaseSingleTon<EventManager>.Instance.RegisterEvent((EventId)levelDownEventIds[levelDownEventIds.Count - num], OnLevelDown1);
        num--;
        if (num <= 0)
        {
            return;
        }
        BaseSingleTon<EventManager>.Instance.RegisterEvent((EventId)levelDownEventIds[levelDownEventIds.Count - num], OnLevelDown2);
        num--;
        if (num <= 0)
        {
            return;
        }
        BaseSingleTon<EventManager>.Instance.RegisterEvent((EventId)levelDownEventIds[levelDownEventIds.Count - num], OnLevelDown3);
        num--;
        if (num <= 0)
        {
            return;
        }
        BaseSingleTon<EventManager>.Instance.RegisterEvent((EventId)levelDownEventIds[levelDownEventIds.Count - num], OnLevelDown4);
        num--;
        if (num <= 0)
        {
            return;
        }
        BaseSingleTon<EventManager>.Instance.RegisterEvent((EventId)levelDownEventIds[levelDownEventIds.Count - num], OnLevelDown5);
        num--;
        if (num <= 0)
        {
            return;
        }
        BaseSingleTon<EventManager>.Instance.RegisterEvent((EventId)levelDownEventIds[levelDownEventIds.Count - num], OnLevelDown6);
        num--;
        if (num <= 0)
        {
            return;
        }
        BaseSingleTon<EventManager>.Instance.RegisterEvent((EventId)levelDownEventIds[levelDownEventIds.Count - num], OnLevelDown7);
        num--;
        if (num <= 0)
        {
            return;
        }
        BaseSingleTon<EventManager>.Instance.RegisterEvent((EventId)levelDownEventIds[levelDownEventIds.Count - num], OnLevelDown8);
        num--;
        if (num <= 0)
        {
            return;
        }
        BaseSingleTon<EventManager>.Instance.RegisterEvent((EventId)levelDownEventIds[levelDownEventIds.Count - num], OnLevelDown9);
    }

    /// <summary>
    /// Must remove exactly the delegates that LevelUpRegisterEvent added, pairing the same ids with
    /// the same handlers, or stale handlers could stay registered after removal.
    /// </summary>
    private void LevelUpUnRegisterEvent()
    {
        var num = levelUpEventIds.Count;
        BaseSingleTon<EventManager>.Instance.UnRegisterEvent((EventId)levelUpEventIds[levelUpEventIds.Count - num], OnLevelUp0);
        num--;
        if (num <= 0)
        {
            return;
        }
        BaseSingleTon<EventManager>.Instance.UnRegisterEvent((EventId)levelUpEventIds[levelUpEventIds.Count - num], OnLevelUp1);
        num--;
        if (num <= 0)
        {
            return;
        }
        BaseSingleTon<EventManager>.Instance.UnRegisterEvent((EventId)levelUpEventIds[levelUpEventIds.Count - num], OnLevelUp2);
        num--;
        if (num <= 0)
        {
            return;
        }
        BaseSingleTon<EventManager>.Instance.UnRegisterEvent((EventId)levelUpEventIds[levelUpEventIds.Count - num], OnLevelUp3);
        num--;
        if (num <= 0)
        {
            return;
        }
        BaseSingleTon<EventManager>.Instance.UnRegisterEvent((EventId)levelUpEventIds[levelUpEventIds.Count - num], OnLevelUp4);
        num--;
        if (num <= 0)
        {
            return;
        }
        BaseSingleTon<EventManager>.Instance.UnRegisterEvent((EventId)levelUpEventIds[levelUpEventIds.Count - num], OnLevelUp5);
        num--;
        if (num <= 0)
        {
            return;
        }
        BaseSingleTon<EventManager>.Instance.UnRegisterEvent((EventId)levelUpEventIds[levelUpEventIds.Count - num], OnLevelUp6);
        num--;
        if (num <= 0)
        {
            return;
        }
        BaseSingleTon<EventManager>.Instance.UnRegisterEvent((EventId)levelUpEventIds[levelUpEventIds.Count - num], OnLevelUp7);
        num--;
        if (num <= 0)
        {
            return;
        }
        BaseSingleTon<EventManager>.Instance.UnRegisterEvent((EventId)levelUpEventIds[levelUpEventIds.Count - num], OnLevelUp8);
        num--;
        if (num <= 0)
        {
            return;
        }
        BaseSingleTon<EventManager>.Instance.UnRegisterEvent((EventId)levelUpEventIds[levelUpEventIds.Count - num], OnLevelUp9);
    }

    /// <summary>
    /// Mirror of LevelDownRegisterEvent, unregistering each down pair's handler by the same index
    /// walk.
    /// </summary>
    private void LevelDownUnRegisterEvent()
    {
        var num = levelDownEventIds.Count;
        BaseSingleTon<EventManager>.Instance.UnRegisterEvent((EventId)levelDownEventIds[levelDownEventIds.Count - num], OnLevelDown0);
        num--;
        if (num <= 0)
        {
            return;
        }
        BaseSingleTon<EventManager>.Instance.UnRegisterEvent((EventId)levelDownEventIds[levelDownEventIds.Count - num], OnLevelDown1);
        num--;
        if (num <= 0)
        {
            return;
        }
        BaseSingleTon<EventManager>.Instance.UnRegisterEvent((EventId)levelDownEventIds[levelDownEventIds.Count - num], OnLevelDown2);
        num--;
        if (num <= 0)
        {
            return;
        }
        BaseSingleTon<EventManager>.Instance.UnRegisterEvent((EventId)levelDownEventIds[levelDownEventIds.Count - num], OnLevelDown3);
        num--;
        if (num <= 0)
        {
            return;
        }
        BaseSingleTon<EventManager>.Instance.UnRegisterEvent((EventId)levelDownEventIds[levelDownEventIds.Count - num], OnLevelDown4);
        num--;
        if (num <= 0)
        {
            return;
        }
        BaseSingleTon<EventManager>.Instance.UnRegisterEvent((EventId)levelDownEventIds[levelDownEventIds.Count - num], OnLevelDown5);
        num--;
        if (num <= 0)
        {
            return;
        }
        BaseSingleTon<EventManager>.Instance.UnRegisterEvent((EventId)levelDownEventIds[levelDownEventIds.Count - num], OnLevelDown6);
        num--;
        if (num <= 0)
        {
            return;
        }
        BaseSingleTon<EventManager>.Instance.UnRegisterEvent((EventId)levelDownEventIds[levelDownEventIds.Count - num], OnLevelDown7);
        num--;
        if (num <= 0)
        {
            return;
        }
        BaseSingleTon<EventManager>.Instance.UnRegisterEvent((EventId)levelDownEventIds[levelDownEventIds.Count - num], OnLevelDown8);
        num--;
        if (num <= 0)
        {
            return;
        }
        BaseSingleTon<EventManager>.Instance.UnRegisterEvent((EventId)levelDownEventIds[levelDownEventIds.Count - num], OnLevelDown9);
    }

    #endregion

    #region 提升降低等级的Event

    /// <summary>
    /// Each handler fixes its pair index because the event passes only its arguments; up handlers
    /// ask for one level above the current one.
    /// </summary>
    private void OnLevelUp0(object[] obj) { LevelChange(BaseBuff.Level + 1, obj, 0); }
    private void OnLevelUp1(object[] obj) { LevelChange(BaseBuff.Level + 1, obj, 1); }
    private void OnLevelUp2(object[] obj) { LevelChange(BaseBuff.Level + 1, obj, 2); }
    private void OnLevelUp3(object[] obj) { LevelChange(BaseBuff.Level + 1, obj, 3); }
    private void OnLevelUp4(object[] obj) { LevelChange(BaseBuff.Level + 1, obj, 4); }
    private void OnLevelUp5(object[] obj) { LevelChange(BaseBuff.Level + 1, obj, 5); }
    private void OnLevelUp6(object[] obj) { LevelChange(BaseBuff.Level + 1, obj, 6); }
    private void OnLevelUp7(object[] obj) { LevelChange(BaseBuff.Level + 1, obj, 7); }
    private void OnLevelUp8(object[] obj) { LevelChange(BaseBuff.Level + 1, obj, 8); }
    private void OnLevelUp9(object[] obj) { LevelChange(BaseBuff.Level + 1, obj, 9); }

    /// <summary>
    /// Down handlers ask for one level below the current one. The level is not bounded here, so
    /// buffIDs must cover whatever level results.
    /// </summary>
    private void OnLevelDown0(object[] obj) { LevelChange(BaseBuff.Level - 1, obj, 0); }
    private void OnLevelDown1(object[] obj) { LevelChange(BaseBuff.Level - 1, obj, 1); }
    private void OnLevelDown2(object[] obj) { LevelChange(BaseBuff.Level - 1, obj, 2); }
    private void OnLevelDown3(object[] obj) { LevelChange(BaseBuff.Level - 1, obj, 3); }
    private void OnLevelDown4(object[] obj) { LevelChange(BaseBuff.Level - 1, obj, 4); }
    private void OnLevelDown5(object[] obj) { LevelChange(BaseBuff.Level - 1, obj, 5); }
    private void OnLevelDown6(object[] obj) { LevelChange(BaseBuff.Level - 1, obj, 6); }
    private void OnLevelDown7(object[] obj) { LevelChange(BaseBuff.Level - 1, obj, 7); }
    private void OnLevelDown8(object[] obj) { LevelChange(BaseBuff.Level - 1, obj, 8); }
    private void OnLevelDown9(object[] obj) { LevelChange(BaseBuff.Level - 1, obj, 9); }
    #endregion

    /// <summary>
    /// 等级改变
    /// </summary>
    /// <param name="newLevel"></param>
    /// <param name="obj"></param>
    private void LevelChange(int newLevel, object[] obj, int index)
    {
        // Events without arguments are ignored, and obj[0] must be the IBuffOwner the event
        // concerns.
        if (obj.Length <= 0)
        {
            return;
        }

        if (!(obj[0] is IBuffOwner target))
        {
            return;
        }
        
        // The direction decides which owner list applies. For a level-up from 1 to 2 on pair 0,
        // target.Owner must equal levelUpEventOwners[0] or nothing changes.
        if (newLevel > BaseBuff.Level)
        {
            if (target.Owner != levelUpEventOwners[index])
            {
                return;
            }
        }
        else
        {
            
            if (target.Owner != levelDownEventOwners[index])
            {
                return;
            }
        }

        BaseBuff.Level = newLevel;
        // Only one level buff is active at a time, so the buff added for the previous level is
        // removed first.
        if (curBuffUniqueId != -1)
        {
            BaseSingleTon<EventManager>.Instance.ExecuteEvent(EventId.BuffRemove, curBuffUniqueId);
        }

        // Adds buffIDs[newLevel] to this buff's owner and passes this buff's unique id as the last
        // argument.
        BaseSingleTon<EventManager>.Instance.ExecuteEvent(EventId.BuffAdd, BaseBuff.Owner.Owner, buffIDs[BaseBuff.Level], null, BaseBuff.UniqueId);
        // Takes the most recently issued id, UniqueIDIndex minus 1, as the id of the buff just
        // added so the next change can remove it. This relies on BuffAdd issuing that id during
        // the call.
        curBuffUniqueId = BaseSingleTon<SaveManager>.Instance.CurSave3Data.UniqueIDIndex - 1;

        // Without a Prop there is nothing to record in BuffMgr.
        if (BaseBuff.Prop == null)
        {
            return;
        }

        // PropAndBuffDic maps a Prop to a dictionary from buff unique id to (BuffId, Level). An
        // existing inner dictionary is updated in place; a missing or null one is replaced by a
        // new dictionary holding this entry.
        if (Singleton<BuffMgr>.Instance.PropAndBuffDic.ContainsKey(BaseBuff.Prop) &&
            Singleton<BuffMgr>.Instance.PropAndBuffDic[BaseBuff.Prop] != null)
        {
            Singleton<BuffMgr>.Instance.PropAndBuffDic[BaseBuff.Prop][BaseBuff.UniqueId] =
                new Vector2Int(BaseBuff.BuffId, BaseBuff.Level);
        }
        else
        {
            Singleton<BuffMgr>.Instance.PropAndBuffDic[BaseBuff.Prop] = new Dictionary<int, Vector2Int>()
            {
                {BaseBuff.UniqueId , new Vector2Int(BaseBuff.BuffId, BaseBuff.Level)}
            };
        }
    }
}
