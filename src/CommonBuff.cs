/*
 * Timed buff: applies its effect, waits the configured duration in seconds inside the coroutine,
 * then requests its own removal by firing BuffRemove with its UniqueId.
 */
using UnityEngine;
using System.Collections;

public class CommonBuff : BaseBuff
{
    readonly float _duration;
    public CommonBuff(RowCfgBuff rowCfgBuff, IBuffOwner owner, Prop prop = null, int parentBuffUniqueId = -1) : base(rowCfgBuff, owner, prop, parentBuffUniqueId)
    {
        _duration = rowCfgBuff.duration;
    }

    public override IEnumerator OnAdd()
    {
        BuffEffect?.OnAdd();
        yield return new WaitForSeconds(_duration);
        BaseSingleTon<EventManager>.Instance.ExecuteEvent(EventId.BuffRemove, UniqueId);
    }
}
