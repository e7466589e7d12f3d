/*
 * Buff that never requests its own removal; while IsSleep is true, OnCalc returns early and adds
 * nothing, but the effect stays added.
 */
using UnityEngine;

public class PermanentBuff : BaseBuff
{
    /// <summary> 是否睡眠 </summary>
    public bool IsSleep { get; set; }
    
    public PermanentBuff(RowCfgBuff rowCfgBuff, IBuffOwner owner, Prop prop = null, int parentBuffUniqueId = -1) : base(rowCfgBuff, owner, prop, parentBuffUniqueId){}

    /// <summary> 计算Buff </summary>
    public override void OnCalc(IBuffOwner owner, ref BuffData buffData)
    {
        if (IsSleep) return;
        base.OnCalc(owner, ref buffData);
    }
}
