/*
 * Sets up the intermission stage when the procedure is entered and tears it down when it exits. On
 * entry, BattleManager is flagged as intermission first, NPCs are rerolled if needed, and the
 * default interactables of the save's current intermission config are spawned. Then
 * IntermissionManager, the patch manager and BattleManager are entered in that order, the config's
 * step is applied, music starts, and an active scene mask fades out. On exit the patch,
 * intermission and battle managers are exited, and the intermission flag is cleared last.
 */
using DG.Tweening;
using Dranelor;
using UnityEngine;

/// <summary>
/// 幕间流程：随机幕间NPC（从小游戏返回时不随机）、生成本幕间默认的交互物、还原并刷新补丁，
/// 再进入幕间的战斗管理（生成主角），更新幕间步骤并播放幕间BGM
/// </summary>
public class IntermissionPrucedure : BaseGamePrucedure
{
    public override void OnEnter(params object[] args)
    {
        base.OnEnter(args);
        var battleManager = BaseSingleTon<BattleManager>.Instance;
        var intermissionManager = BaseSingleTon<IntermissionManager>.Instance;
        var gameManager = BaseMonoSingleTon<GameManager>.Instance;
        var saveManager = BaseSingleTon<SaveManager>.Instance;
        battleManager.IsIntermission = true;
        // The flag is read here and set back to true below, so a caller that clears it before
        // entering skips exactly one reroll.
        if (intermissionManager.NeedRandomNPCPatch)
        {
            gameManager.Random();
        }
        intermissionManager.NeedRandomNPCPatch = true;

        // The config row is chosen by the save's CurrentIntermission; its stepID is passed to
        // UpdateStep below.
        var intermissionCfg = BaseSingleTon<ConfigManager>.Instance.cfgIntermission[saveManager.CurSave1Data.CurrentIntermission];
        // CreateNpcAsync is not awaited, so the interactables may still be loading while the
        // managers below run.
        intermissionCfg.defaultInteractableObjectIdList.ForEach(a => intermissionManager.CreateNpcAsync(a));
        intermissionManager.OnEnter();
        // 补丁条件在BattleManager.OnEnter重置战斗数据（如BattleSceneBack）之前判断
        BaseSingleTon<InteractPatchManager>.Instance.OnEnterReadyScene();
        battleManager.OnEnter(true);
        gameManager.UpdateStep(intermissionCfg.stepID);

        // 设置了默认BGM时播放默认BGM，否则继续播放上次的幕间BGM
        var bgm = string.IsNullOrEmpty(saveManager.CurSave3Data.DefaultBGM) ? intermissionManager.CurTrainBGMName : saveManager.CurSave3Data.DefaultBGM;
        // "-1" is treated like an empty name: no music event is sent, and CurTrainBGMName keeps
        // its previous value.
        if (!string.IsNullOrEmpty(bgm) && bgm != "-1")
        {
            // Storing the chosen name lets a later entry with no DefaultBGM fall back to it.
            intermissionManager.CurTrainBGMName = bgm;
            EventMgr.ExecuteEvent(EventName.PlayMusic, bgm);
        }

        if (UIMgr.Instance.SceneMask.gameObject.activeInHierarchy)
        {
            // After the 0.5 s fade the mask is deactivated, so the check above is false on the
            // next entry.
            UIMgr.Instance.SceneMask.DOFade(0, 0.5f).onComplete += () => { UIMgr.Instance.SceneMask.gameObject.SetActive(false); };
        }
    }

    public override void OnExit()
    {
        base.OnExit();
        BaseSingleTon<InteractPatchManager>.Instance.OnExitReadyScene();
        BaseSingleTon<IntermissionManager>.Instance.OnExit();
        BaseSingleTon<BattleManager>.Instance.OnExit();
        // The flag is cleared only after BattleManager.OnExit, so that exit still runs while
        // IsIntermission is true.
        BaseSingleTon<BattleManager>.Instance.IsIntermission = false;
    }
}
