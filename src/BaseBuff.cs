/*
 * Builds a buff from a config row. The constructor assigns a unique id, resolves a per-prop level,
 * uses the first comma-separated token of buffEffect to choose an effect through
 * BuffEffectFactory, and parses removeEvent into paired owner-type and event-id lists. AddEvent
 * binds up to ten slot handlers; when an event arrives, the handler checks its slot's owner type
 * and fires BuffRemove with UniqueId. OnAdd and OnRemove forward to the effect, and OnRemove also
 * unbinds the events. OnCalc applies the effect only when Conditions is empty or passes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary> 增益Buff基类 </summary>
public abstract class BaseBuff
{
    /// <summary> 等级 </summary>
    public int Level;
    /// <summary> 配置Id </summary>
    public int BuffId;
    /// <summary> 唯一Id </summary>
    public int UniqueId;
    /// <summary> 父级Buff唯一Id </summary>
    public int FromBuffUniqueId = -1;

    public Prop Prop;
    /// <summary>
    /// Effects reach this through BuffEffect.BaseBuff, for example to find the owner's Mono and its
    /// children.
    /// </summary>
    public IBuffOwner Owner;

    /// <summary> Buff效果 </summary>
    protected BaseBuffEffect BuffEffect;
    /// <summary> 触发条件 </summary>
    public string Conditions;
    /// <summary> 冲突Buff列表 </summary>
    public List<int> ConflictBuffIdList;
    /// <summary> 优先级 </summary>
    public int Priority;
    /// <summary> 是否是触发型 </summary>
    public bool IsTrigger;

    /// <summary> 事件监听 </summary>
    /// <param name="rowCfgBuff"></param>
    /// <param name="owner">Owner</param>
    /// <param name="prop">属性来源</param>
    /// <param name="parentBuffUniqueId"> 父级buffId </param>
    protected BaseBuff(RowCfgBuff rowCfgBuff, IBuffOwner owner, Prop prop = null, int parentBuffUniqueId = -1)
    {
        BuffId = rowCfgBuff.id;
        // This value is also used as the key of this buff's entry in PropAndBuffDic below.
        UniqueId = BaseSingleTon<SaveManager>.Instance.CurSave3Data.UniqueIDIndex; // 获取全局唯一ID
        Prop = prop;
        FromBuffUniqueId = parentBuffUniqueId;
        Owner = owner;
        
        Conditions = rowCfgBuff.conditions;
        ConflictBuffIdList = rowCfgBuff.conflictBuffList;
        Priority = rowCfgBuff.priority;
        
        // prop != null 是为了在玩家身上显示BUFF特效
        if (prop != null)
        {
            // 检查字典中是否已有该道具
            if (Singleton<BuffMgr>.Instance.PropAndBuffDic.ContainsKey(prop))
            {
                // Looks for an existing entry with this config id among the prop's buffs; if one
                // is found, its stored level is reused (the last match wins) and no entry is
                // added.
                var haveBuff = false;
                Singleton<BuffMgr>.Instance.PropAndBuffDic[prop].ForEach(a =>
                {
                    if (a.Value.x == BuffId)
                    {
                        haveBuff = true;
                        Level = a.Value.y;
                    }
                });

                if (!haveBuff)
                {
                    // The level is the second token of the raw buffEffect, split on the full-width
                    // comma when present and otherwise on the ASCII comma; for example, "X，5"
                    // gives 5. int.Parse throws if that token is not a number.
                    var level = int.Parse(rowCfgBuff.buffEffect.Split(rowCfgBuff.buffEffect.Contains("，")
                        ? '，'
                        : ',')[1]);
                    Singleton<BuffMgr>.Instance.PropAndBuffDic[prop][UniqueId] = new Vector2Int(BuffId, level);
                    Level = level;
                }
            }
            else
            {
                var level = int.Parse(rowCfgBuff.buffEffect.Split(rowCfgBuff.buffEffect.Contains("，")
                    ? '，'
                    : ',')[1]);
                // The first buff seen for this prop creates the inner dictionary, keyed by
                // UniqueId and holding (BuffId, level).
                Singleton<BuffMgr>.Instance.PropAndBuffDic[prop] = new Dictionary<int, Vector2Int>()
                {
                    {UniqueId, new Vector2Int(BuffId, level)}
                };
                Level = level;
            }
        }
        
        // Full-width brackets are stripped before splitting, and the first token selects the
        // branch below.
        string buffEffect = rowCfgBuff.buffEffect.Replace("【", "").Replace("】", "");
        string[] buffEffectSplits = buffEffect.Split(buffEffect.Contains("，") ? '，' : ',');
        string triggerEffect = rowCfgBuff.triggerEffect;
        switch (buffEffectSplits[0])
        {
            case "效果":
                // The effect type is looked up from the second token; the factory also gets all
                // tokens and the raw config string.
                var enumBuffEffectType1 = DataMgr.BuffEffectTypeDic[buffEffectSplits[1]];
                BuffEffect = BuffEffectFactory.Create(enumBuffEffectType1, EnumProperty.None,
                    null, buffEffectSplits, null, null, 0f, null, null, 
                    rowCfgBuff.buffEffect);
                break;
            // 触发
            case "触发":
                // Trigger buffs pass the bracket-stripped string, triggerEffect, cooldown and
                // conditions, but no split tokens.
                IsTrigger = true;
                BuffEffect = BuffEffectFactory.Create(EnumBuffEffectType.Trigger, EnumProperty.None,
                    null, null, buffEffect, triggerEffect, rowCfgBuff.coolDown,
                    rowCfgBuff.conditions, null, null);
                break;
            case "成长":
                // Growth buffs hand the whole config row to the factory.
                BuffEffect = BuffEffectFactory.Create(EnumBuffEffectType.DynamicBuff, EnumProperty.None,
                    null, null, null, null, 0f, null, rowCfgBuff,
                    null);
                break;
            default:
                // Any other first token is treated as a property name; ids of 100 or more create
                // an AgentProperty effect and lower ids a BaseProperty effect, with the second
                // token as the value.
                var property = DataMgr.PropertyDic[buffEffectSplits[0]];
                var propertyTypeId = DataMgr.PropertyIdDic[buffEffectSplits[0]];
                BuffEffect = BuffEffectFactory.Create(propertyTypeId >= 100 ? EnumBuffEffectType.AgentProperty
                        : EnumBuffEffectType.BaseProperty, property,
                    buffEffectSplits[1], null, null, null, 0f, null, null, null);
                break;
        }
        
        // The back-reference must be set before any effect method runs, because effects read Owner
        // and other fields through it.
        BuffEffect.BaseBuff = this;
        
        // 如果有移除事件
        if (string.IsNullOrEmpty(rowCfgBuff.removeEvent)) return;
        // Strips the "条件" prefix and the brackets, then splits into events, each of the form
        // "owner,event".
        var events = ToolFun.Split(rowCfgBuff.removeEvent.Replace("条件，", "").Replace("条件,", "")
            .Replace("【", "").Replace("】", ""));
        foreach (string @event in events)
        {
            string[] removeEventSplits = @event.Split(@event.Contains("，") ? '，' : ',');
            // owners[i] and eventIds[i] are appended together so they stay paired by index, which
            // OnEvent relies on.
            owners.Add((OwnerType)System.Enum.Parse(typeof(OwnerType), DataMgr.OwnerTypeDic[removeEventSplits[0]]));
            eventIds.Add(DataMgr.EventIdDic[removeEventSplits[1]]);
        }

        // Events are registered only when removeEvent is non-empty, which matches the Count > 0
        // guard in OnRemove.
        AddEvent();
    }
    
    /// <summary> 注册移除buff事件 </summary>
    private List<int> eventIds= new List<int>();
    /// <summary> buff移除事件归属 </summary>
    private List<OwnerType> owners = new List<OwnerType>();
    
    /// <summary> 监听事件 </summary>
    public void AddEvent()
    {
        // count runs down, so eventIds.Count - count gives 0, 1, 2 and so on; with 3 events,
        // OnEvent0 to OnEvent2 are registered and then it returns. The first call comes before any
        // check, so at least one entry is required, and entries past the tenth are never
        // registered.
        int count = eventIds.Count;
        BaseSingleTon<EventManager>.Instance.RegisterEvent((EventId)eventIds[eventIds.Count-count], OnEvent0);
        if (--count <= 0) return;
            BaseSingleTon<EventManager>.Instance.RegisterEvent((EventId)eventIds[eventIds.Count-count], OnEvent1);
        if (--count <= 0) return;
            BaseSingleTon<EventManager>.Instance.RegisterEvent((EventId)eventIds[eventIds.Count-count], OnEvent2);
        if (--count <= 0) return;
            BaseSingleTon<EventManager>.Instance.RegisterEvent((EventId)eventIds[eventIds.Count-count], OnEvent3);
        if (--count <= 0) return;
            BaseSingleTon<EventManager>.Instance.RegisterEvent((EventId)eventIds[eventIds.Count-count], OnEvent4);
        if (--count <= 0) return;
            BaseSingleTon<EventManager>.Instance.RegisterEvent((EventId)eventIds[eventIds.Count-count], OnEvent5);
        if (--count <= 0) return;
            BaseSingleTon<EventManager>.Instance.RegisterEvent((EventId)eventIds[eventIds.Count-count], OnEvent6);
        if (--count <= 0) return;
        BaseSingleTon<EventManager>.Instance.RegisterEvent((EventId)eventIds[eventIds.Count-count], OnEvent7);
        if (--count <= 0) return;
        BaseSingleTon<EventManager>.Instance.RegisterEvent((EventId)eventIds[eventIds.Count - count], OnEvent8);
        if (--count <= 0) return;
        BaseSingleTon<EventManager>.Instance.RegisterEvent((EventId)eventIds[eventIds.Count - count], OnEvent9);
    }
    /// <summary> 移除监听事件 </summary>
    public void RemoveEvent()
    {
        // Mirrors AddEvent slot by slot, so each handler is unregistered from the same event id it
        // was registered to.
        int count = eventIds.Count;
        BaseSingleTon<EventManager>.Instance.UnRegisterEvent((EventId)eventIds[eventIds.Count-count], OnEvent0);
        if (--count <= 0) return;
        BaseSingleTon<EventManager>.Instance.UnRegisterEvent((EventId)eventIds[eventIds.Count-count], OnEvent1);
        if (--count <= 0) return;
        BaseSingleTon<EventManager>.Instance.UnRegisterEvent((EventId)eventIds[eventIds.Count-count], OnEvent2);
        if (--count <= 0) return;
        BaseSingleTon<EventManager>.Instance.UnRegisterEvent((EventId)eventIds[eventIds.Count-count], OnEvent3);
        if (--count <= 0) return;
        BaseSingleTon<EventManager>.Instance.UnRegisterEvent((EventId)eventIds[eventIds.Count-count], OnEvent4);
        if (--count <= 0) return;
        BaseSingleTon<EventManager>.Instance.UnRegisterEvent((EventId)eventIds[eventIds.Count-count], OnEvent5);
        if (--count <= 0) return;
        BaseSingleTon<EventManager>.Instance.UnRegisterEvent((EventId)eventIds[eventIds.Count-count], OnEvent6);
        if (--count <= 0) return;
        BaseSingleTon<EventManager>.Instance.UnRegisterEvent((EventId)eventIds[eventIds.Count-count], OnEvent7);
        if (--count <= 0) return;
        BaseSingleTon<EventManager>.Instance.UnRegisterEvent((EventId)eventIds[eventIds.Count-count], OnEvent8);
        if (--count <= 0) return;
        BaseSingleTon<EventManager>.Instance.UnRegisterEvent((EventId)eventIds[eventIds.Count-count], OnEvent9);
    }

    /// <summary>
    /// Each wrapper fixes the slot index that OnEvent uses to read owners.
    /// </summary>
    private void OnEvent0(object[] obj) => OnEvent(0, obj);
    private void OnEvent1(object[] obj) => OnEvent(1, obj);
    private void OnEvent2(object[] obj) => OnEvent(2, obj);
    private void OnEvent3(object[] obj) => OnEvent(3, obj);
    private void OnEvent4(object[] obj) => OnEvent(4, obj);
    private void OnEvent5(object[] obj) => OnEvent(5, obj);
    private void OnEvent6(object[] obj) => OnEvent(6, obj);
    private void OnEvent7(object[] obj) => OnEvent(7, obj);
    private void OnEvent8(object[] obj) => OnEvent(8, obj);
    private void OnEvent9(object[] obj) => OnEvent(9, obj);
    
    
    /// <summary>
    /// 监听移除事件
    /// </summary>
    /// <param name="index">对应的OwnerType下标</param>
    private void OnEvent(int index, object[] obj)
    {
        // The first argument must be an IBuffOwner whose owner type matches this slot's entry; on
        // a match, removal is requested through BuffRemove instead of being done here.
        if (obj.Length < 1) return;
        if (!(obj[0] is IBuffOwner owner)) return;
        if (owner.Owner != owners[index]) return;
        BaseSingleTon<EventManager>.Instance.ExecuteEvent(EventId.BuffRemove, UniqueId);
    }

    /// <summary> 添加Buff </summary>
    public virtual IEnumerator OnAdd()
    {
        // The base OnAdd applies the effect and finishes at once; subclasses override it to change
        // when removal is requested.
        BuffEffect?.OnAdd(); yield break;
    }
    
    /// <summary> 移除Buff </summary>
    public virtual void OnRemove()
    {
        if (eventIds.Count > 0)
        {
            // Guarded because AddEvent ran only when removeEvent was set.
            RemoveEvent();
        }
        BuffEffect?.OnRemove();
    }
    
    /// <summary> 计算Buff </summary>
    public virtual void OnCalc(IBuffOwner owner, ref BuffData buffData)
    {
        // An empty Conditions always applies the effect; otherwise ToolFun.ExecuteJudgeEvents must
        // pass.
        if (!string.IsNullOrEmpty(Conditions) && !ToolFun.ExecuteJudgeEvents(Conditions)) return;
        BuffEffect.OnCalc(ref owner, ref buffData);
    }
}
