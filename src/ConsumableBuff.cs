/*
 * One-shot buff: applies its effect and, in the same coroutine step, fires BuffRemove with its own
 * UniqueId.
 */
using System.Collections;
using UnityEngine;

public class ConsumableBuff : BaseBuff
{
    public ConsumableBuff(RowCfgBuff rowCfgBuff, IBuffOwner owner, Prop prop = null, int parentBuffUniqueId = -1) : base(rowCfgBuff, owner, prop, parentBuffUniqueId)
    {
    }

    public override IEnumerator OnAdd()
    {
        BuffEffect?.OnAdd();
        BaseSingleTon<EventManager>.Instance.ExecuteEvent(EventId.BuffRemove, UniqueId);
        yield break;
    }
}
