/*
 * Start-up procedure. On entering, it closes all panels and applies the saved settings. It then
 * tries a maker shortcut, or shows the language panel, or shows the logo. When the language panel
 * is shown, m_WaitLanguage carries that state from OnEnter to OnUpdate, which polls until the
 * panel is inactive and then shows the logo. OnExit clears the flag.
 */
using UnityEngine;

/// <summary>
/// 启动流程：配置表在第一次用到时才加载，这里不用预先加载。先应用上次保存的设置（亮度、音量、分辨率）。
/// 制作用的便捷通道（小游戏制作、制作幕间、制作Boss）用当前存档直接进入目标；
/// 否则需要时先选语言，再显示Logo，Logo之后的介绍界面会自己切换到主界面关卡(-2)
/// </summary>
public class StartPrucedure : BaseGamePrucedure
{
    /// <summary>
    /// 等语言选择界面关闭后再显示Logo
    /// </summary>
    private bool m_WaitLanguage;

    public override void OnEnter(params object[] args)
    {
        base.OnEnter(args);
        // 先关闭所有界面：UI里激活着的界面（报纸界面要在Awake里登记实例）不能接收启动时的输入
        UIMgr.Instance.CloseOther(null);
        ApplySetting();
        var gameManager = BaseMonoSingleTon<GameManager>.Instance;
        // The shortcut is tried only when one of the three maker flags is set. If EnterShortcut
        // returns false because there is no save, start-up goes on as normal.
        if ((gameManager.MiniGame || gameManager.IntermisiionMake || gameManager.BossMake) && EnterShortcut(gameManager))
        {
            return;
        }
        if (gameManager.ShowLanguagePanel)
        {
            m_WaitLanguage = true;
            LanguageSelectPanel.Instance.Show();
            // Returning here delays the logo until OnUpdate sees that the language panel has been
            // deactivated.
            return;
        }
        LogoPanel.Instance.Show();
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        // 确认语言后界面淡出隐藏
        if (m_WaitLanguage && !LanguageSelectPanel.Instance.gameObject.activeSelf)
        {
            m_WaitLanguage = false;
            LogoPanel.Instance.Show();
        }
    }

    public override void OnExit()
    {
        base.OnExit();
        m_WaitLanguage = false;
    }

    /// <summary>
    /// 应用存档里的设置：亮度遮罩（同设置界面的算法）、音效和音乐音量，再用分辨率界面应用分辨率、全屏和垂直同步
    /// </summary>
    private void ApplySetting()
    {
        var setting = BaseSingleTon<SaveManager>.Instance.SettingData.Current;
        var range = PausePanel.Instance.Range;
        // The mask alpha falls linearly from range.y at brightness 0 to range.x at brightness 1.
        // With range (0, 0.8) and brightness 0.25, alpha is 0.8 - 0.8 * 0.25 = 0.6.
        UIMgr.Instance.BrightnessMask.color = new Color(0, 0, 0, range.y - (range.y - range.x) * setting.Brightness);
        AudioMgr.SoundVolume = setting.SoundVolume;
        AudioMgr.MusicVolume = setting.BGMVolume;
        MainMenuPanel.Instance.ResolutionPanel.SetData();
    }

    /// <summary>
    /// 用上次的存档直接进入：小游戏、幕间或目标任务(TaskID)的第一个关卡；没有存档时走正常启动
    /// </summary>
    private bool EnterShortcut(GameManager gameManager)
    {
        var saveManager = BaseSingleTon<SaveManager>.Instance;
        // Selects the slot that Save2.CurIndex points to before checking that its data exists.
        saveManager.SetCurSaveData(saveManager.Save2.CurIndex);
        if (saveManager.CurSave1Data == null)
        {
            LogUtil.Warning("没有存档，不能使用便捷通道");
            return false;
        }
        GameManager.StatisticsMgr = saveManager.CurSave2Data.StatisticsMgr;
        // MiniGame takes precedence over IntermisiionMake. Only when neither is set does the code
        // go to TaskID, which covers BossMake.
        if (gameManager.MiniGame)
        {
            MiniGameMgr.Instance.Play(0);
        }
        else if (gameManager.IntermisiionMake)
        {
            BaseSingleTon<BattleManager>.Instance.GotoIntermission(false);
        }
        else
        {
            gameManager.GotoTargetTask(gameManager.TaskID);
        }
        return true;
    }
}
