/*
 * Menu panel whose buttons mostly just show a tip through DynamicPanel. 剧情关卡 hides the panel and
 * switches the state machine to a scene change for level 1. Showing fades the panel in and, after
 * 500 ms, re-enters the player's Normal state.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class MuJianPanel : PanelBase
{
    public static MuJianPanel Instance;

    public override void Init()
    {
        base.Init();
        Instance = this;
        gameObject.SetActive(false);
    }
    public void 音乐鉴赏()
    {
        DynamicPanel.Instance.ShowTip("打开音乐鉴赏界面");
    }
    public void 漫画鉴赏()
    {
        DynamicPanel.Instance.ShowTip("打开漫画鉴赏界面");
    }
    public void 符卡道具鉴赏()
    {
        DynamicPanel.Instance.ShowTip("打开符卡道具鉴赏界面");
    }
    public void 符卡道具配置()
    {
        DynamicPanel.Instance.ShowTip("打开符卡道具配置界面");
    }
    public void 剧情关卡()
    {
        Hide();
        int id = 1;
        // Level id 1 resolves to a scene id and then an asset path. The path, the
        // CommonScenePrucedure type and the id are passed as the change-state arguments.
        string sceneId = BaseSingleTon<ConfigManager>.Instance.cfgLevel[id].sceneId;
        string path = DataMgr.AssetPathDic[sceneId];
        BaseSingleTon<FsmManager>.Instance.ChangeState<ChangeScenePrucedure>("GamePrucedure", false, new object[] { path, typeof(CommonScenePrucedure), id });
    }
    public void 挑战关卡()
    {
        DynamicPanel.Instance.ShowTip("开发中");
    }
    public void 勇者模式()
    {
        DynamicPanel.Instance.ShowTip("开发中");
    }
    public void CG鉴赏(int id)
    {
        DynamicPanel.Instance.ShowTip($"打开{id}号CD鉴赏界面");
    }
    protected override void DelayShow(Action hideEvent = null)
    {
        base.DelayShow(hideEvent);
        FadeIn(false);
        // One-shot timer that runs once, 500 ms after the fade-in starts.
        TimeManager.Timer.AddTimeTask((a) =>
        {
            Player.StateDic[State.Normal].OnEnter();
        }, 500, TimeUnit.Millisecond, 1);
    }
    protected override void DelayHide()
    {
        base.DelayHide();
        FadeOut(false);
    }
}
