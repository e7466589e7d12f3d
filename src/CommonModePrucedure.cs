/*
 * Battle procedure that starts the battle manager after base entry and stops it after base exit.
 */
using UnityEngine;

public class CommonModePrucedure : BaseModePrucedure
{
    public override void OnEnter(params object[] args)
    {
        base.OnEnter(args);
        BaseSingleTon<BattleManager>.Instance.OnEnter(false, false);
    }

    public override void OnExit()
    {
        base.OnExit();
        BaseSingleTon<BattleManager>.Instance.OnExit();
    }
}
