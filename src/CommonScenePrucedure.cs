/*
 * Scene procedure that starts the battle manager on entering and stops it on leaving, after base
 * handling.
 */
using UnityEngine;

public class CommonScenePrucedure : BaseModePrucedure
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
