/*
 * Base class for bullet property components attached to a Bullet. At init it decides whether the
 * component starts enabled or waits on a condition. A conditional subclass copies its settings
 * into the protected fields before base.OnInit, then calls CheckCondition each update. When the
 * text condition passes Judge, or the given level exceeds the trigger level, BanComp turns off
 * other components in the bullet's compDict and OnEnable runs. TryGetComp maps property ids to
 * component types for that removal.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BaseBulletPropertyComp : ThingComp
{
    #region 参数
    protected Bullet bullet;

    /// <summary>
    /// Level-based condition. CheckCondition compares its int value against the level the caller
    /// passes.
    /// </summary>
    protected TriggerLevel _triggerLevel = TriggerLevel.None;

    /// <summary>
    /// True when the component waits on a text condition or trigger level instead of starting
    /// enabled. BanComp's _removeNormalAll branch uses it to find the always-on components.
    /// </summary>
    public bool ConditionComp;
    
    /// <summary>
    /// Text condition evaluated by Judge. The removal fields pick what BanComp turns off:
    /// _removeAll wins over _removeNormalAll, and both win over the _removes list.
    /// </summary>
    protected string _condition;
    protected bool _removeAll;
    protected bool _removeNormalAll;
    protected List<BulletPropertyId> _removes;

    #endregion

    public override void OnInit()
    {
        base.OnInit();
        bullet = (Bullet)parent;
        // Subclasses must set _condition and _triggerLevel before calling base.OnInit. Otherwise
        // this sees the defaults and the component is treated as unconditional and enabled at
        // once.
        ConditionComp = !string.IsNullOrEmpty(_condition) || _triggerLevel != TriggerLevel.None;
        if (ConditionComp == false)
        {
            //默认打开
            OnEnable();
        }
    }

    /// <summary>
    /// True only while the bullet's GameObject is active in the hierarchy, the bullet is not
    /// destroyed, and this component is both enabled and usable.
    /// </summary>
    public bool IsActive()
    {
        return bullet.gameObject.activeInHierarchy == true && bullet.isDestoryed == false && Enable && Usable;
    }
    
    /// <summary>
    /// Conditional subclasses call this every update with their own type and a level (0 for
    /// text-conditioned ones). It stops evaluating while the component is on or after another
    /// component's BanComp has made it unusable.
    /// </summary>
    protected virtual void CheckCondition(Type type,float level = 0)
    {
        if(true){
            if(bullet.isDestoryed) 
                return;
            if(Enable) 
                return;
            if(Usable == false) 
                return;
            if(bullet.JuanRu)
                return;
        }
        //尝试打开当前Comp
        if (string.IsNullOrEmpty(_condition) == false && Judge(_condition) ||
            level > (int)_triggerLevel)
        {
            if (level > (int)_triggerLevel)
            {
                LogUtil.Log("55555555555555555555555");
            }
            // && binds tighter than ||, so the component opens when a non-empty text condition
            // passes Judge, or separately when level exceeds the trigger level's int value (level
            // 3 against 2 opens it). Others are banned first, so their OnDisable resets
            // (gravityScale and isMovable for the gravity components) happen before this
            // component's OnEnable sets its own state.
            BanComp(type);
            OnEnable();
            return;
        }
    }
    /// <summary>
    /// 禁用其他条目
    /// </summary>
    /// <param name="self"></param>
    private  void BanComp(Type self)
    {
        if (_removeAll)
        {
            // Every other component type on the bullet becomes unusable, so its own CheckCondition
            // can no longer open it, and it is disabled if currently on.
            foreach (KeyValuePair<Type, ThingComp> bullet in bullet.compDict)
            {
                if (bullet.Value.GetType() != self)
                {
                    bullet.Value.Usable = false;
                    if (bullet.Value.Enable)
                    {
                        bullet.Value.OnDisable();
                    }
                }
            }
        }
        else if(_removeNormalAll)
        {
            foreach (KeyValuePair<Type, ThingComp> bullet in this.bullet.compDict)
            {
                // Only components that were enabled unconditionally (ConditionComp false) are
                // turned off; other conditional components stay usable. Every value in compDict is
                // cast to BaseBulletPropertyComp here.
                if (((BaseBulletPropertyComp)bullet.Value).ConditionComp == false)
                {
                    bullet.Value.Usable = false;
                    if (bullet.Value.Enable)
                    {
                        bullet.Value.OnDisable();
                    }
                }
            }
        }
        else
        {
            // With neither flag set, only the components listed in _removes are affected. A null
            // or empty list changes nothing, and ids whose component is not found are skipped.
            if (_removes == null || _removes.Count == 0) return;
            foreach (var removeTarget in _removes)
            {
                //尝试搜索并关闭组件
                ThingComp comp;
                if ((comp = TryGetComp(removeTarget)) != null)
                {
                    comp.Usable = false;
                    if (comp.Enable)
                        comp.OnDisable();
                }
            }
        }
    }
    /// <summary>
    /// Maps a BulletPropertyId to its component type and looks it up in the bullet's compDict,
    /// casting the result. Ids without a case return null. BanComp uses this overload for each
    /// _removes entry.
    /// </summary>
    public BaseBulletPropertyComp TryGetComp(BulletPropertyId id)
    {
        switch (id)
        {
            case BulletPropertyId.Sub: return (BaseBulletPropertyComp)bullet.compDict.TryGetValue(typeof(BulletPropertySubComp));
            case BulletPropertyId.Accelerating: return (BaseBulletPropertyComp)bullet.compDict.TryGetValue(typeof(BulletPropertyAcceleratingComp));
            case BulletPropertyId.Tracking: return (BaseBulletPropertyComp)bullet.compDict.TryGetValue(typeof(BulletPropertyTrackingComp));
            case BulletPropertyId.Reflection: return (BaseBulletPropertyComp)bullet.compDict.TryGetValue(typeof(BulletPropertyReflectionComp));
            case BulletPropertyId.Inserting: return (BaseBulletPropertyComp)bullet.compDict.TryGetValue(typeof(BulletPropertyInsertingComp));
            case BulletPropertyId.Gravity: return (BaseBulletPropertyComp)bullet.compDict.TryGetValue(typeof(BulletPropertyGravityComp));
            case BulletPropertyId.GravityMidway: return (BaseBulletPropertyComp)bullet.compDict.TryGetValue(typeof(BulletPropertyGravityMidwayComp));
            case BulletPropertyId.Destory: return (BaseBulletPropertyComp)bullet.compDict.TryGetValue(typeof(BulletPropertyDestoryComp));
            case BulletPropertyId.Luck: return (BaseBulletPropertyComp)bullet.compDict.TryGetValue(typeof(BulletPropertyLuckComp));
            case BulletPropertyId.Scale: return (BaseBulletPropertyComp)bullet.compDict.TryGetValue(typeof(BulletPropertyScaleComp));
            case BulletPropertyId.DamageLerp: return (BaseBulletPropertyComp)bullet.compDict.TryGetValue(typeof(BulletPropertyDamageLerpComp));
            case BulletPropertyId.SelfRotationShow: return (BaseBulletPropertyComp)bullet.compDict.TryGetValue(typeof(BulletPropertySelfRotationShowComp));
            case BulletPropertyId.SelfRotationLogic: return (BaseBulletPropertyComp)bullet.compDict.TryGetValue(typeof(BulletPropertySelfRotationLogicComp));
            case BulletPropertyId.WeightThrow: return (BaseBulletPropertyComp)bullet.compDict.TryGetValue(typeof(BulletPropertyWeightThrowComp));
            
            
            case BulletPropertyId.Sub_1: return (BaseBulletPropertyComp)bullet.compDict.TryGetValue(typeof(BulletPropertySubComp_1));
            
            case BulletPropertyId.Accelerating_1: return (BaseBulletPropertyComp)bullet.compDict.TryGetValue(typeof(BulletPropertyAcceleratingComp_1));
            case BulletPropertyId.Tracking_1: return (BaseBulletPropertyComp)bullet.compDict.TryGetValue(typeof(BulletPropertyTrackingComp_1));
            case BulletPropertyId.Reflection_1: return (BaseBulletPropertyComp)bullet.compDict.TryGetValue(typeof(BulletPropertyReflectionComp_1));
            case BulletPropertyId.Inserting_1: return (BaseBulletPropertyComp)bullet.compDict.TryGetValue(typeof(BulletPropertyInsertingComp_1));
            case BulletPropertyId.Gravity_1: return (BaseBulletPropertyComp)bullet.compDict.TryGetValue(typeof(BulletPropertyGravityComp_1));
            case BulletPropertyId.GravityMidway_1: return (BaseBulletPropertyComp)bullet.compDict.TryGetValue(typeof(BulletPropertyGravityMidwayComp_1));
            case BulletPropertyId.Destory_1: return (BaseBulletPropertyComp)bullet.compDict.TryGetValue(typeof(BulletPropertyDestoryComp_1));
            case BulletPropertyId.Luck_1: return (BaseBulletPropertyComp)bullet.compDict.TryGetValue(typeof(BulletPropertyLuckComp_1));
            case BulletPropertyId.Scale_1: return (BaseBulletPropertyComp)bullet.compDict.TryGetValue(typeof(BulletPropertyScaleComp_1));
            case BulletPropertyId.DamageLerp_1: return (BaseBulletPropertyComp)bullet.compDict.TryGetValue(typeof(BulletPropertyDamageLerpComp_1));
            case BulletPropertyId.SelfRotationShow_1: return (BaseBulletPropertyComp)bullet.compDict.TryGetValue(typeof(BulletPropertySelfRotationShowComp_1));
            case BulletPropertyId.SelfRotationLogic_1: return (BaseBulletPropertyComp)bullet.compDict.TryGetValue(typeof(BulletPropertySelfRotationLogicComp_1));
            
        }
        return null;
    }
    /// <summary>
    /// Same lookup for BulletPropertyId_2 ids, covering the _2 component variants.
    /// </summary>
    public BaseBulletPropertyComp TryGetComp(BulletPropertyId_2 id)
    {
        switch (id)
        {
            case BulletPropertyId_2.Sub_2: return (BaseBulletPropertyComp)bullet.compDict.TryGetValue(typeof(BulletPropertySubComp_2));
            case BulletPropertyId_2.Accelerating_2: return (BaseBulletPropertyComp)bullet.compDict.TryGetValue(typeof(BulletPropertyAcceleratingComp_2));
            case BulletPropertyId_2.Tracking_2: return (BaseBulletPropertyComp)bullet.compDict.TryGetValue(typeof(BulletPropertyTrackingComp_2));
            case BulletPropertyId_2.Reflection_2: return (BaseBulletPropertyComp)bullet.compDict.TryGetValue(typeof(BulletPropertyReflectionComp_2));
            case BulletPropertyId_2.Inserting_2: return (BaseBulletPropertyComp)bullet.compDict.TryGetValue(typeof(BulletPropertyInsertingComp_2));
            case BulletPropertyId_2.Gravity_2: return (BaseBulletPropertyComp)bullet.compDict.TryGetValue(typeof(BulletPropertyGravityComp_2));
            case BulletPropertyId_2.Scale_2: return (BaseBulletPropertyComp)bullet.compDict.TryGetValue(typeof(BulletPropertyScaleComp_2));
        }
        return null;
    }

    /// <summary>
    /// Treats the string as an AND of clauses split on '。'. Each clause has its brackets stripped
    /// and is split on the full-width comma if it contains one, else on ','. If the first field is
    /// a key in DataMgr.EnumBulletConditionDic, the clause is checked here. Otherwise the whole
    /// unstripped clause goes to ToolFun.ExecuteJudgeEvents. Every clause is evaluated, even after
    /// one fails.
    /// </summary>
    public bool Judge(string condition)
    {
        bool result = true;
        string[] results = condition.Split( '。');
        foreach (string item in results)
        {
            string[] fuhao = item.Replace("[", "")
               .Replace("]", "")
               .Replace("【", "")
               .Replace("】", "").Split(item.Contains("，") ? '，' :',');
            if (DataMgr.EnumBulletConditionDic.ContainsKey(fuhao[0]))
            {
                EnumBulletCondition e = DataMgr.EnumBulletConditionDic[fuhao[0]];
                switch (e)
                { 
                    case EnumBulletCondition.DistanceWithPlayer:
                        // DistanceWithPlayer clauses need at least three fields: name, operator
                        // and value. The bullet's distance to Player.Heart is compared with the
                        // value; with > and 5, a distance of 7 passes and 3 fails.
                        float my = Vector3.Distance(bullet.transform.position, Player.Heart.transform.position);
                        float tortabex = ToolFun.TortabexToFloat(fuhao[2]);

                        // continue moves to the next clause, so a passing comparison leaves result
                        // as it is. A failing one breaks out to result = false. An unrecognised
                        // operator also continues, so that clause counts as passed.
                        switch (fuhao[1])
                        {
                            case "大于" or ">":
                                if (my > tortabex)
                                    continue;
                                break;
                            case "小于" or "<":
                                if (my <  tortabex)
                                    continue;
                                break;
                            case "等于" or "==" or "=":
                                if (my == tortabex)
                                    continue;
                                break;
                            case "大于等于" or ">=":
                                if (my >= tortabex)
                                    continue;
                                break;
                            case "小于等于" or "<=":
                                if (my <= tortabex)
                                    continue;
                                break;
                            default:
                                continue;
                        }
                        result = false;
                        break;
                    // Other recognised condition kinds are not checked here and count as passed.
                    default:
                        break;
                }
                continue;
            }
            
            if (ToolFun.ExecuteJudgeEvents(item) == false)
                result = false;
        }

        return result;
    }
}
