/*
 * Tracks whether a mini game is running and which one, and keeps the intermission BGM name across
 * it. Play saves the BGM name before switching state, and Back restores it before returning to
 * intermission, so Play must come first. OnEnter and OnExit toggle Playing, hiding the scene mask
 * or the rocket panel.
 */
using Dranelor;
using UnityEngine;
using DG.Tweening;
using Spine;

public class MiniGameMgr : MonoSingleton<MiniGameMgr> {

    // 当前小游戏
    public int CurGameIndex = -1;

    // 恢复之前的BGM
    public string CurTrainBGMName = "-1";

    public bool Playing;

    private bool m_Back;

    void Start(){
        // 获取当前小游戏
        EventMgr.RegisterEvent("当前小游戏", CurGameIndexkEvent);
    }

    // 获取当前小游戏
    private object CurGameIndexkEvent(object[] arg) {
        // Passes the current index and a setter for CurGameIndex to ToolFun.EventTemplate and
        // returns its result.
        return ToolFun.EventTemplate(CurGameIndex, arg, (int x)=> { CurGameIndex = x; }, OwnerType.None);
    }


    public async void OnEnter() {
        m_Back = false;  
        Playing = true;
        if (UIMgr.Instance.SceneMask.gameObject.activeInHierarchy) {
            UIMgr.Instance.SceneMask.gameObject.SetActive(false);
        }
    }

    public void OnExit() {
        Playing = false;
        RocketPanel.Instance.Hide();
    }

    // 启动小游戏
    public void Play(int index) {
        // 暂存状态
        CurTrainBGMName = IntermissionManager.Instance.CurTrainBGMName;
        CurGameIndex = index;
        // Only index 0 starts a scene change; any other index is stored but starts nothing.
        switch (CurGameIndex) {
            case 0:
                FsmManager.Instance.ChangeState<ChangeScenePrucedure>("GamePrucedure",false,BaseSingleTon<ConfigManager>.Instance.cfgLevel[5555]);
                break;
        }
    }

    // 退出小游戏
    public void  Back() {
        // 恢复暂存状态
        IntermissionManager.Instance.CurTrainBGMName = CurTrainBGMName;
        IntermissionManager.Instance.NeedRandomNPCPatch = false;
        BattleManager.Instance.GotoIntermission(false);
    }
}
