/*
 * Passes entering and leaving the mini-game stage to MiniGameMgr, after the base procedure's own
 * enter and exit steps.
 */
using UnityEngine;

/// <summary>
/// 小游戏流程
/// </summary>
public class MiniGameScenePrucedure : BaseGamePrucedure
{
    public override void OnEnter(params object[] args)
    {
        base.OnEnter(args);
        MiniGameMgr.Instance.OnEnter();
    }

    public override void OnExit()
    {
        base.OnExit();
        MiniGameMgr.Instance.OnExit();
    }
}
