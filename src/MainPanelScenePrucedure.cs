/*
 * Shows the main menu on entry after turning player input back on, and hides the menu on exit.
 */
using UnityEngine;

/// <summary>
/// 主界面流程：进入时显示主界面，离开时（新游戏、继续游戏已自己关闭主界面）确保主界面关闭
/// </summary>
public class MainPanelScenePrucedure : BaseGamePrucedure
{
    public override void OnEnter(params object[] args)
    {
        base.OnEnter(args);
        // 从暂停菜单返回时GameManager.Back关闭了操作，回到主界面时恢复
        BaseMonoSingleTon<GameManager>.Instance.CanOparte = true;
        MainMenuPanel.Instance.Show();
    }

    public override void OnExit()
    {
        base.OnExit();
        MainMenuPanel.Instance.Hide();
    }
}
