/*
 * Schedules delayed changes to the buff owner's properties, delayed buff additions and other
 * scripted events from one effect string, and cancels whatever is still pending when the buff is
 * removed. OnAdd parses the string into entries, hands each to TimeManager.Timer or to
 * ToolFun.ExecuteEvents, and records every returned task id in DelayTask. OnRemove deletes those
 * ids, so the two calls work as a pair.
 */
using System;
using System.Collections.Generic;

public class BuffEffectPropertyBuff : BaseBuffEffect
{
    string m_TotalEventStr;

    public BuffEffectPropertyBuff(string totalEventStr)
    {
        m_TotalEventStr = totalEventStr;
    }

    /// <summary>
    /// Holds task ids from both AddTimeTask and ToolFun.ExecuteEvents; OnRemove relies on it
    /// containing every id this effect created.
    /// </summary>
    public List<int> DelayTask = new List<int>();

    public override void OnAdd()
    {
        base.OnAdd();

        // The fixed prefix and the 【】 brackets are stripped before ToolFun.Split breaks the text
        // into entries.
        var totalEvents = ToolFun.Split((m_TotalEventStr.Replace("效果，计时，", "").Replace("【", "").Replace("】", "")));

        foreach (var totalEvent in totalEvents)
        {
            // Fields are split on the full-width comma when the entry contains one, otherwise on
            // the ASCII comma.
            var events = totalEvent.Split(totalEvent.Contains("，") ? '，' : ',');


            if (DataMgr.PropertyDic.ContainsKey(events[0]))
            {
                var type = DataMgr.PropertyDic[events[0]];
                // The value stays a string and is parsed only when the timer fires, so a malformed
                // value fails then, not here.
                var m_Value = events[1];
                // Property entries are name, value, delay in seconds; for example "1.5" becomes
                // 1500 ms, and the int cast drops any fraction of a millisecond.
                var m_DelayTime = (int)(1000 * ToolFun.TortabexToFloat(events[2]));
                DelayTask.Add(TimeManager.Timer.AddTimeTask((a) =>
                {
                    switch (type)
                    {
                        case EnumProperty.SnowflakeFragment:
                            BaseBuff.Owner.SnowflakeFragment += Convert.ToInt32(m_Value);
                            break;
                        case EnumProperty.CurHP:
                            BaseBuff.Owner.CurHP += ToolFun.TortabexToFloat(m_Value);
                            break;
                        case EnumProperty.CurExp:
                            BaseBuff.Owner.CurExp += ToolFun.TortabexToFloat(m_Value);
                            break;
                        case EnumProperty.CurLevel:
                            BaseBuff.Owner.CurLevel += Convert.ToInt32(m_Value);
                            break;
                        case EnumProperty.InvincibleTime:
                            BaseBuff.Owner.InvincibleTime += ToolFun.TortabexToFloat(m_Value);
                            break;
                        case EnumProperty.SpecialInvincibleTime:
                            BaseBuff.Owner.SpecialInvincibleTime += ToolFun.TortabexToFloat(m_Value);
                            break;
                        case EnumProperty.Coin:
                            BaseBuff.Owner.Coin += Convert.ToInt32(m_Value);
                            break;
                        case EnumProperty.Energy:
                            BaseBuff.Owner.Energy += ToolFun.TortabexToFloat(m_Value);
                            break;
                    }
                }, m_DelayTime, TimeUnit.Millisecond, 1));
            }
            else
            if (events[0] == "Buff")
            {
                // Buff entries are Buff, owner name, buff id, delay; the owner and id are looked
                // up and parsed only when the timer fires.
                var m_DelayTime = (int)(1000 * ToolFun.TortabexToFloat(events[3]));
                DelayTask.Add(TimeManager.Timer.AddTimeTask((a) =>
                {
                    BaseSingleTon<EventManager>.Instance.ExecuteEvent(EventId.BuffAdd, new object[] { DataMgr.OwnerTypeDic[events[1]], int.Parse(events[2]), null, BaseBuff.UniqueId});
                }, m_DelayTime, TimeUnit.Millisecond, 1));
            }
            else
            {
                List<int> eventIds = new List<int>();
                ToolFun.ExecuteEvents(totalEvent, eventIds);
                DelayTask.AddRange(eventIds);
            }
        }

    }

    public override void OnRemove()
    {
        DelayTask.ForEach(a =>
        {
            TimeManager.Timer.DeleteTimeTask(a);

        });
        // Clearing keeps a later OnRemove from deleting the same ids again.
        DelayTask.Clear();

        base.OnRemove();
    }
}
