/*
 * Fires configured effects when any of up to ten game events is raised for a matching owner type,
 * then stays inactive for a cooldown. The constructor turns the trigger string into two parallel
 * lists of owner types and event ids. OnAdd registers one fixed handler per position with
 * EventManager, and OnRemove unregisters them in the same order. Each handler forwards its
 * position to OnEvent, which checks the event's owner, runs OnTrigger and starts RecoverCooldown
 * on GameManager. OnTrigger checks optional conditions and then adds buffs, changes properties or
 * runs other scripted events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public sealed class BuffEffectTrigger : BaseBuffEffect
{
    // 属性
    readonly float _cooldown;

    // 触发效果
    private string _triggerEffect;
    // 触发条件
    private string _conditions;

    /// <summary>
    /// Cleared by OnEvent after a trigger and set again by RecoverCooldown after _cooldown seconds;
    /// while it is false, every incoming event is ignored.
    /// </summary>
    bool _isEnable = true;

    /// <summary>
    /// eventIds[i] and owners[i] describe the same entry, and position i also selects the handler
    /// OnEvent0 through OnEvent9.
    /// </summary>
    List<int> eventIds = new List<int>();
    List<OwnerType> owners = new List<OwnerType>();

    public BuffEffectTrigger(string buffEffect, float cooldown, string triggerEffect, string conditions)
    {
        //"触发，拥有者，事件id，拥有者，事件id，拥有者，事件id
        var totalEvents = ToolFun.Split((buffEffect.Replace("触发，", "").Replace("触发,", "")));
        // Each entry is an owner name followed by an event name, split on the full-width comma
        // when present, otherwise on the ASCII comma.
        foreach (var totalEvent in totalEvents)
        {
            var events = totalEvent.Split(totalEvent.Contains("，") ? '，' : ',');
            // The owner name maps through OwnerTypeDic to an enum member name, which Enum.Parse
            // turns into an OwnerType; an unknown name throws here, at construction.
            owners.Add((OwnerType)System.Enum.Parse(typeof(OwnerType), DataMgr.OwnerTypeDic[events[0]]));
            eventIds.Add(DataMgr.EventIdDic[events[1]]);
        }

        _cooldown = cooldown;
        _triggerEffect = triggerEffect;
        _conditions = conditions;
    }

    public override void OnAdd()
    {
        base.OnAdd();
        // index counts down from Count while Count - index counts up from 0. With three ids, index
        // values 3, 2 and 1 register eventIds[0], [1] and [2] on OnEvent0 to OnEvent2, and index
        // reaching 0 returns. Positions past the tenth get no handler.
        int index = eventIds.Count;
        BaseSingleTon<EventManager>.Instance.RegisterEvent((EventId)eventIds[eventIds.Count - index], OnEvent0);
        index--;
        if (index <= 0)
        {
            return;
        }
        BaseSingleTon<EventManager>.Instance.RegisterEvent((EventId)eventIds[eventIds.Count - index], OnEvent1);
        index--;
        if (index <= 0)
        {
            return;
        }
        BaseSingleTon<EventManager>.Instance.RegisterEvent((EventId)eventIds[eventIds.Count - index], OnEvent2);
        index--;
        if (index <= 0)
        {
            return;
        }
        BaseSingleTon<EventManager>.Instance.RegisterEvent((EventId)eventIds[eventIds.Count - index], OnEvent3);
        index--;
        if (index <= 0)
        {
            return;
        }
        BaseSingleTon<EventManager>.Instance.RegisterEvent((EventId)eventIds[eventIds.Count - index], OnEvent4);
        index--;
        if (index <= 0)
        {
            return;
        }
        BaseSingleTon<EventManager>.Instance.RegisterEvent((EventId)eventIds[eventIds.Count - index], OnEvent5);
        index--;
        if (index <= 0)
        {
            return;
        }
        BaseSingleTon<EventManager>.Instance.RegisterEvent((EventId)eventIds[eventIds.Count - index], OnEvent6);
        index--;
        if (index <= 0)
        {
            return;
        }
        BaseSingleTon<EventManager>.Instance.RegisterEvent((EventId)eventIds[eventIds.Count - index], OnEvent7);
        index--;
        if (index <= 0)
        {
            return;
        }
        BaseSingleTon<EventManager>.Instance.RegisterEvent((EventId)eventIds[eventIds.Count - index], OnEvent8);
        index--;
        if (index <= 0)
        {
            return;
        }
        BaseSingleTon<EventManager>.Instance.RegisterEvent((EventId)eventIds[eventIds.Count - index], OnEvent9);
    }


    public override void OnRemove()
    {
        // Unregisters with the same order and the same handlers as OnAdd, so each delegate matches
        // the one registered for its position.
        int index = eventIds.Count;
        BaseSingleTon<EventManager>.Instance.UnRegisterEvent((EventId)eventIds[eventIds.Count - index], OnEvent0);
        index--;
        if (index <= 0)
        {
            return;
        }
        BaseSingleTon<EventManager>.Instance.UnRegisterEvent((EventId)eventIds[eventIds.Count - index], OnEvent1);
        index--;
        if (index <= 0)
        {
            return;
        }
        BaseSingleTon<EventManager>.Instance.UnRegisterEvent((EventId)eventIds[eventIds.Count - index], OnEvent2);
        index--;
        if (index <= 0)
        {
            return;
        }
        BaseSingleTon<EventManager>.Instance.UnRegisterEvent((EventId)eventIds[eventIds.Count - index], OnEvent3);
        index--;
        if (index <= 0)
        {
            return;
        }
        BaseSingleTon<EventManager>.Instance.UnRegisterEvent((EventId)eventIds[eventIds.Count - index], OnEvent4);
        index--;
        if (index <= 0)
        {
            return;
        }
        BaseSingleTon<EventManager>.Instance.UnRegisterEvent((EventId)eventIds[eventIds.Count - index], OnEvent5);
        index--;
        if (index <= 0)
        {
            return;
        }
        BaseSingleTon<EventManager>.Instance.UnRegisterEvent((EventId)eventIds[eventIds.Count - index], OnEvent6);
        index--;
        if (index <= 0)
        {
            return;
        }
        BaseSingleTon<EventManager>.Instance.UnRegisterEvent((EventId)eventIds[eventIds.Count - index], OnEvent7);
        index--;
        if (index <= 0)
        {
            return;
        }
        BaseSingleTon<EventManager>.Instance.UnRegisterEvent((EventId)eventIds[eventIds.Count - index], OnEvent8);
        index--;
        if (index <= 0)
        {
            return;
        }
        BaseSingleTon<EventManager>.Instance.UnRegisterEvent((EventId)eventIds[eventIds.Count - index], OnEvent9);
        base.OnRemove();

    }

    /// <summary>
    /// Separate methods give each position its own delegate to register and unregister, and they
    /// fix the index that OnEvent uses to compare owners.
    /// </summary>
    private void OnEvent0(object[] obj)
    {
        OnEvent(0, obj);
    }
    private void OnEvent1(object[] obj)
    {
        OnEvent(1, obj);
    }
    private void OnEvent2(object[] obj)
    {
        OnEvent(2, obj);
    }
    private void OnEvent3(object[] obj)
    {
        OnEvent(3, obj);
    }
    private void OnEvent4(object[] obj)
    {
        OnEvent(4, obj);
    }
    private void OnEvent5(object[] obj)
    {
        OnEvent(5, obj);
    }
    private void OnEvent6(object[] obj)
    {
        OnEvent(6, obj);
    }
    private void OnEvent7(object[] obj)
    {
        OnEvent(7, obj);
    }
    private void OnEvent8(object[] obj)
    {
        OnEvent(8, obj);
    }
    private void OnEvent9(object[] obj)
    {
        OnEvent(9, obj);
    }

    private void OnEvent(int index, object[] obj)
    {
        // Events without arguments and events arriving during cooldown are dropped.
        if (obj.Length < 1 || !_isEnable) return;

        // The first argument must be an IBuffOwner whose owner type equals the one configured for
        // this position.
        if (!(obj[0] is IBuffOwner owner)) return;

        if (owner.Owner != owners[index]) return;


        OnTrigger(owner);

        // The cooldown starts even when OnTrigger returns early because its conditions fail.
        _isEnable = false;

        // The coroutine runs on the GameManager singleton and re-enables the trigger after
        // _cooldown seconds.
        BaseMonoSingleTon<GameManager>.Instance.StartCoroutine(RecoverCooldown(_cooldown));
    }


    public void OnTrigger(IBuffOwner owner)
    {
        // Conditions are optional: a null or empty string skips ToolFun.ExecuteJudgeEvents and the
        // effects run.
        if (!string.IsNullOrEmpty(_conditions) && !ToolFun.ExecuteJudgeEvents(_conditions))
        {
            return;
        }

        // Brackets are removed, and entries are separated by the full-width full stop 。.
        var totalEvents = _triggerEffect.Replace("【", "").Replace("】", "").Split('。');
        foreach (var totalEvent in totalEvents)
        {

            var events = totalEvent.Split(totalEvent.Contains("，") ? '，' : ',');
            if (events[0] == "Buff")
            {
                // Buff entries are Buff, owner name, buff id. The new buff is added at once,
                // without delay, and carries this buff's UniqueId as its last argument.
                BaseSingleTon<EventManager>.Instance.ExecuteEvent(EventId.BuffAdd, new object[] { DataMgr.OwnerTypeDic[events[1]], int.Parse(events[2]), null, BaseBuff.UniqueId });
            }
            else if(events[0] == "属性")
            {
                var type = DataMgr.PropertyDic[events[1]];

                // Property ids below 100 are applied as an immediate addition to the owner field;
                // ids of 100 or more only log an error and change nothing.
                if (DataMgr.PropertyIdDic[events[1]] < 100)
                {
                    switch (type)
                    {
                        case EnumProperty.SnowflakeFragment:
                            BaseBuff.Owner.SnowflakeFragment += Convert.ToInt32(events[2]);
                            break;
                        case EnumProperty.CurHP:
                            BaseBuff.Owner.CurHP += ToolFun.TortabexToFloat(events[2]);
                            break;
                        case EnumProperty.CurExp:
                            BaseBuff.Owner.CurExp += ToolFun.TortabexToFloat(events[2]);
                            break;
                        case EnumProperty.CurLevel:
                            BaseBuff.Owner.CurLevel += Convert.ToInt32(events[2]);
                            break;
                        case EnumProperty.InvincibleTime:
                            BaseBuff.Owner.InvincibleTime += ToolFun.TortabexToFloat(events[2]);
                            break;
                        case EnumProperty.SpecialInvincibleTime:
                            BaseBuff.Owner.SpecialInvincibleTime += ToolFun.TortabexToFloat(events[2]);
                            break;
                        case EnumProperty.Coin:
                            BaseBuff.Owner.Coin += Convert.ToInt32(events[2]);
                            break;
                        case EnumProperty.Energy:
                            BaseBuff.Owner.Energy += ToolFun.TortabexToFloat(events[2]);
                            break;
                    }
                }
                else
                {
                    Debug.LogError("触发类Buff效果的持续类属性计算，请通过创建Buff的方式实现");
                }
            }
            else
            {
                // Any other entry goes to ToolFun.ExecuteEvents with a null id list, so no task
                // ids are kept for later cancelling.
                ToolFun.ExecuteEvents(totalEvent, null);
            }
        }

    }

    IEnumerator RecoverCooldown(float delay)
    {
        // WaitForSeconds uses scaled game time, so the cooldown stretches or stalls with
        // Time.timeScale.
        yield return new WaitForSeconds(delay);
        _isEnable = true;
    }
}
