/*
 * Runs the pause menu, a panel with up to four nested pages tracked in m_PageIndex: 0 closed, 1
 * main buttons, 2 settings sliders, 3 key settings, 4 resolution. Init wires InputMgr events and
 * button callbacks once, and every handler then branches on m_PageIndex. m_CurBtns and m_CurIndexY
 * hold the list being navigated and the cursor, and MoveV re-highlights from them. DelayShow
 * freezes time and audio, loads the saved slider values and opens page one; DelayHide undoes this
 * and may bring BattlePanel back. The restart, return and help-mode paths either reload the level
 * through FsmManager or run BattleManager.ReStart, and set m_HideCd to -1 so the panel can close
 * at once.
 */
using System;
using System.Threading.Tasks;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PausePanel : PanelBase
{
    /// <summary>
    /// Played on every page transition: ShowPageOne, ShowPageTwo and HidePageTwo.
    /// </summary>
    [EnumName("页面切换音效")] public EnumAudioClip ChangePageClip;
    /// <summary>
    /// Anim and LeftTopAnim are always given the same state name ("0-1", "1-2", "2-1" or "1-0"), so
    /// both corners animate in step.
    /// </summary>
    [FieldName("右下动画组件")] public Animator Anim;
    [FieldName("左上动画组件")] public Animator LeftTopAnim;
    /// <summary>
    /// Opened as page 4. While it is active, MoveH and MoveV ignore input.
    /// </summary>
    [FieldName("分辨率设置界面")] public ResolutionPanel ResolutionPanel;
    /// <summary>
    /// Opened as page 3. While it is active, MoveH and MoveV ignore input, and Back first cancels
    /// any pending key capture.
    /// </summary>
    [FieldName("按键设置界面")] public KeySettingPanel KeySettingPanel;

    /// <summary>
    /// Init binds callbacks by position: 0 continue, 1 restart, 2 settings, 3 return. The list
    /// therefore needs at least four entries, and element 3 also gets its Type set in DelayShow.
    /// </summary>
    [Header("页面1按钮")] public System.Collections.Generic.List<TortabexButton> Page1Btns;

    /// <summary>
    /// Indices 0 to 2 are the brightness, sound and BGM rows that MoveH adjusts, 3 opens key
    /// settings and 4 opens resolution. The list therefore needs at least five entries.
    /// </summary>
    [Header("页面2按钮")] public System.Collections.Generic.List<TortabexButton> Page2Btns;

    /// <summary>
    /// Points at Page1Btns or Page2Btns; it is assigned by ShowPageOne, ShowPageTwo and HidePageTwo
    /// before navigation or Click read it.
    /// </summary>
    private System.Collections.Generic.List<TortabexButton> m_CurBtns;

    /// <summary>
    /// Update rewrites raycastTarget every frame, and that value also serves as the restart-allowed
    /// flag read by MoveV and the R key.
    /// </summary>
    [FieldName("重开按钮")] public Image ReStartBtn;

    /// <summary>
    /// Added per horizontal step and clamped to 0..1. With Step 0.1 and a value of 0.95, one step
    /// right gives 1.0 rather than 1.05.
    /// </summary>
    [FieldName("滑动条步长")] public float Step;

    /// <summary>
    /// x is the mask alpha at full brightness and y the alpha at zero. Change1 interpolates between
    /// them.
    /// </summary>
    [FieldName("亮度调整透明度范围")] public Vector2 Range;

    [FieldName("亮度滑动条")] public Slider Brightness;

    [FieldName("音效滑动条")] public Slider Sound;

    [FieldName("BGM滑动条")] public Slider BGM;

    [HideInInspector] public GameObject XuanYan;

    /// <summary>
    /// 0 closed, 1 main, 2 settings, 3 key settings, 4 resolution. Back and the page methods move
    /// between these values.
    /// </summary>
    [HideInInspector] public int m_PageIndex = 0;

    /// <summary>
    /// Cursor into m_CurBtns, also set by mouse hover. On page 2 it selects which slider MoveH
    /// changes.
    /// </summary>
    private int m_CurIndexY = 0;

    /// <summary>
    /// Set to 0.4 on show and decremented in Update. HidePageOne refuses to close while it is
    /// positive, and restart paths set it to -1 to bypass that.
    /// </summary>
    private float m_HideCd;

    /// <summary>
    /// Assigned in Init; other code reaches the panel through it.
    /// </summary>
    public static PausePanel Instance;

    //重置该属性，用于放置背包无选项使用
    [HideInInspector]
    public bool Restarting = false;

    /// <summary>
    /// Visible only on page 1, under the condition computed in Update.
    /// </summary>
    public GameObject TipBtn;

    /// <summary>
    /// Visible only on page 1 during boss combat or ZZZP1 once task 1's state is above 0, which is
    /// the same gate OpenFukaDaoJuPage uses.
    /// </summary>
    public GameObject 背包;

    /// <summary>
    /// Type 2 while OpenCap is on, otherwise 1. It is shown only on page 2.
    /// </summary>
    public TortabexButton Egg;

    /// <summary>
    /// Uses += throughout, so each call adds another set of subscriptions and button callbacks.
    /// </summary>
    public override void Init()
    {
        base.Init();

        Instance = this;
        // The panel starts hidden and only appears through Show.
        gameObject.SetActive(false);

        // Short and long presses route to the same handlers, so holding a direction keeps
        // stepping.
        InputMgr.HAction += MoveH;
        InputMgr.VAction += MoveV;

        InputMgr.HActionLong += MoveH;
        InputMgr.VActionLong += MoveV;

        // Start, East and the right mouse button all go back one level through Back.
        InputMgr.StartD += Back;
        InputMgr.EastD += Back;
        InputMgr.Mouse1D += Back;
        InputMgr.NorthD += Skip;
        InputMgr.SouthD += Click;

        InputMgr.ChangeSkillD +=OpenTc;

        InputMgr.ReleaseSkillD += OpenFukaDaoJuPage;


        // temp is copied per iteration so each lambda captures its own index rather than the loop
        // variable's final value.
        for (int i = 0; i < Page1Btns.Count; i++)
        {
            var temp = i;
            Page1Btns[temp].EnterAction += (flag =>
            {
                m_CurIndexY = temp;
                // Hovering with the mouse moves the cursor, and MoveV(0) then redraws the
                // highlight without stepping. Other call modes only record the index.
                if (flag == CallMode.Mouse)
                    MoveV(0);
            });
        }

        Page1Btns[0].ClickAction += Continue;
        Page1Btns[1].ClickAction += ReStartBattle;
        Page1Btns[2].ClickAction += Setting;
        Page1Btns[3].ClickAction += BackToMainOrIntermission;

        for (int i = 0; i < Page2Btns.Count; i++)
        {
            var temp = i;
            Page2Btns[temp].EnterAction += (flag =>
            {
                m_CurIndexY = temp;
                if (flag == CallMode.Mouse)
                    MoveV(0);
            });
        }

        // Rows 0 to 2 get no click handler; they are changed horizontally by MoveH.
        Page2Btns[3].ClickAction += OpenKeySettingPage;
        Page2Btns[4].ClickAction += OpenResolutionPage;
    }

    /// <summary>
    /// Acts only on page 2. Rows 0 to 2 nudge a slider by dir * Step; rows 3 and 4 sit side by
    /// side, so right moves from 3 to 4 and left from 4 to 3.
    /// </summary>
    private void MoveH(int dir)
    {
        //符卡使用界面打开时 禁止刷新处理
        if (FuKaDaoJuPanel.Instance.gameObject.activeInHierarchy)
            return;

        if (UIMgr.NeedReturn(gameObject, (int)UIMgr.Ignore.NavigateAndClick)) return;

        if (KeySettingPanel.gameObject.activeInHierarchy ||
            ResolutionPanel.gameObject.activeInHierarchy)
            return;

        if (m_PageIndex == 2)
        {
            switch (m_CurIndexY)
            {
                case 0:
                    Brightness.value = Mathf.Clamp01(Brightness.value + dir * Step);
                    break;
                case 1:
                    Sound.value = Mathf.Clamp01(Sound.value + dir * Step);
                    break;
                case 2:
                    BGM.value = Mathf.Clamp01(BGM.value + dir * Step);
                    break;
                case 3:
                    // Pressing left on row 3, or right on row 4, does nothing.
                    if (dir > 0)
                    {
                        m_CurIndexY = 4;
                        MoveV(0);
                    }

                    break;
                case 4:
                    if (dir < 0)
                    {
                        m_CurIndexY = 3;
                        MoveV(0);
                    }

                    break;
            }
        }
    }

    /// <summary>
    /// After hiding, the player returns from Static to Normal only when no dialogue panel is open
    /// and no performance is running. Otherwise the player stays held in Static.
    /// </summary>
    public override void Hide()
    {
        base.Hide();
        if ( Player.Instance != null &&
            Player.CurrentState.State == State.Static)
            if (!DialoguePanel.Instance.gameObject.activeInHierarchy
                && !Player.IsPerformancing)
            {
                Player.StateDic[State.Normal].OnEnter();
            }
    }

    /// <summary>
    /// dir 0 only refreshes the highlight. The new index is m_CurIndexY - dir passed through
    /// ToolFun.MapIndex with the list count.
    /// </summary>
    private void MoveV(int dir)
    {
        //符卡使用界面打开时 禁止刷新处理
        if (FuKaDaoJuPanel.Instance.gameObject.activeInHierarchy)
            return;

        // NeedReturn is skipped for dir 0, so refresh calls from the page methods still redraw.
        if (dir != 0 && UIMgr.NeedReturn(gameObject, (int)UIMgr.Ignore.NavigateAndClick)) return;

        if (KeySettingPanel.gameObject.activeInHierarchy ||
            ResolutionPanel.gameObject.activeInHierarchy)
            return;

        m_CurIndexY = ToolFun.MapIndex(m_CurIndexY - dir, m_CurBtns.Count);
        // A disabled restart button is stepped over once more in the same direction. On page 1,
        // from index 0 with dir -1, the cursor goes to 1; if that is "战斗重启" and not clickable, it
        // goes on to 2. With dir 0 the second step does not move, so a refresh can leave the
        // cursor on it.
        if (m_CurBtns[m_CurIndexY].name == "战斗重启" && !ReStartBtn.raycastTarget)
        {
            m_CurIndexY = ToolFun.MapIndex(m_CurIndexY - dir, m_CurBtns.Count);
        }

        // Exactly one button, the one at the cursor, is entered; every other button is exited.
        for (var i = 0; i < m_CurBtns.Count; i++)
        {
            if (i == m_CurIndexY)
                m_CurBtns[i].Enter();
            else
                m_CurBtns[i].Exit();
        }
    }

    /// <summary>
    /// Steps back one level: page 1 closes the panel, page 2 returns to page 1, page 3 cancels key
    /// capture or closes, and page 4 closes resolution. Page 0 does nothing.
    /// </summary>
    private void Back(float obj)
    {
        //符卡使用界面打开时 禁止刷新处理
        if (FuKaDaoJuPanel.Instance.gameObject.activeInHierarchy)
            return;

        if (UIMgr.NeedReturn(gameObject, (int)UIMgr.Ignore.NavigateAndClick)) return;
        //符卡使用界面打开时 禁止刷新处理
        if (FuKaDaoJuPanel.Instance.gameObject.activeInHierarchy)
            return;

        if (m_PageIndex == 1)
        {
            HidePageOne();
        }
        else if (m_PageIndex == 2)
        {
            HidePageTwo();
        }
        else if (m_PageIndex == 3)
        {
            // While a rebind or its cooldown is pending, Back only cancels it and sets Delay to
            // 0.2. A further Back while Delay is still above 0 takes this branch again instead of
            // closing.
            if (KeySettingPanel.InTheSetting || KeySettingPanel.KeySettingCd > 0 || KeySettingPanel.Delay > 0)
            {
                KeySettingPanel.KeySettingCd = 0;
                KeySettingPanel.InTheSetting = false;
                KeySettingPanel.Delay = 0.2f;
            }
            else
                CloseKeySettingPage();
        }
        else if (m_PageIndex == 4)
        {
            CloseResolutionPage();
        }
    }

    /// <summary>
    /// Fires the highlighted button's Click, which runs the ClickAction callbacks bound in Init.
    /// </summary>
    private void Click(float obj)
    {
        //符卡使用界面打开时 禁止刷新处理
        if (FuKaDaoJuPanel.Instance.gameObject.activeInHierarchy)
            return;

        if (UIMgr.NeedReturn(gameObject, (int)UIMgr.Ignore.NavigateAndClick)) return;
        m_CurBtns[m_CurIndexY].Click();
    }

    private void Skip(float obj)
    {
    }

    private void Continue(CallMode obj)
    {
        ////符卡使用界面打开时 禁止刷新处理
        if (FuKaDaoJuPanel.Instance.gameObject.activeInHierarchy)
            return;

        if (UIMgr.NeedReturn(gameObject, (int)UIMgr.Ignore.NavigateAndClick)) return;

        // Closes the menu, subject to the m_HideCd check inside HidePageOne.
        HidePageOne();    
    }

    /// <summary>
    /// 重开
    /// </summary>
    /// <param name="obj"></param>
    public void ReStartBattle(CallMode obj)
    {
        //符卡使用界面打开时 禁止刷新处理
        if (FuKaDaoJuPanel.Instance.gameObject.activeInHierarchy && obj != CallMode.Special)
            return;

        // This only returns when FuKaDaoJuPanel is closed and the mode is not Special, because the
        // open-panel case already returned above unless the mode was Special.
        if (UIMgr.NeedReturn(gameObject, (int)UIMgr.Ignore.NavigateAndClick)
            && !FuKaDaoJuPanel.Instance.gameObject.activeInHierarchy
            && obj != CallMode.Special)
            return;

        // The same conditions Update uses to enable ReStartBtn. If none of the branches match, the
        // call does nothing.
        if ((Boss.Instance != null && Boss.Instance.InCombat) ||
            (BattleManager.Instance.IsIntermission == false && BattleManager.Instance.BattleAfter))
        {
            // Counted before any confirmation, so cancelling the dialog still counts as a restart.
            GameManager.StatisticsMgr.ReStartTimes++;
            AudioMgr.MusicVolumeRate = .999f;
           
            //播放的胜利台词时
            if (BattleManager.Instance.BattleAfter)
            {
                // After a victory the level is reloaded, not restarted in place, and only once the
                // player confirms.
                DynamicPanel.Instance.ShowComfirm(100026, () =>
                {
                    Restarting = true;
                    // -1 lets HidePageOne close immediately, even inside the opening cooldown.
                    m_HideCd = -1;
                    HidePageOne();
                    Player.StateDic[State.Static].OnEnter();
                    DialoguePanel.Instance.Hide();
                    var level = BattleManager.Instance._currentLevelId;
                    LoadingPanel.Instance.Type = 1;
                    // The current level id is captured and the same level's config is passed back
                    // to ChangeScenePrucedure, so the scene change reloads that level.
                    BattleManager.Instance.Skip = true;
                    FsmManager.Instance.ChangeState<ChangeScenePrucedure>("GamePrucedure", false,
                        ConfigManager.Instance.cfgLevel[level]);
                });
            }
            else
            {
                Restarting = true;
                m_HideCd = -1;
                Boss.Instance.InCombat = false;
                GameManager.Instance.CanOparte = false;
                // The coroutine runs on GameManager, so it does not depend on this panel staying
                // active after HidePageOne hides it.
                GameManager.Instance.StartCoroutine(BattleManager.Instance.ReStart());
                HidePageOne();              
            }
        }
		else if (BattleManager.Instance.ZZZP1)
        {
            // The ZZZP1 restart also hides BattlePanel, and it does not touch Boss.
            BattlePanel.Instance.Hide();
            Restarting = true;
            m_HideCd = -1;
            GameManager.Instance.CanOparte = false;
            GameManager.Instance.StartCoroutine(BattleManager.Instance.ReStart());
            HidePageOne();
        }
    }

    private void Setting(CallMode obj)
    {
        //符卡使用界面打开时 禁止刷新处理
        if (FuKaDaoJuPanel.Instance.gameObject.activeInHierarchy)
            return;

        // Opens page 2 without the NeedReturn check that the other buttons use.
        ShowPageTwo();
    }

    /// <summary>
    /// Works only from page 1. Every confirmed path bumps StepIndex, puts the player into Static
    /// and calls GameManager.Back with an Intermission value.
    /// </summary>
    private void BackToMainOrIntermission(CallMode obj)
    {
        //符卡使用界面打开时 禁止刷新处理
        if (FuKaDaoJuPanel.Instance.gameObject.activeInHierarchy)
            return;

        if (UIMgr.NeedReturn(gameObject, (int)UIMgr.Ignore.NavigateAndClick)) return;
        if (m_PageIndex != 1) return;
        BattlePanel.Instance.ResetUsedTime();
        XuanYan.DestroySafe(this);

        if (GameManager.Instance.BossMake)
        {
            if (GameManager.Instance.BW)
            {
                // With BossMake and BW, the current level reloads immediately, with no
                // confirmation, after the BGM is closed.
                BattleManager.Instance.ReStarting = true;
                LoadingPanel.Instance.Type = 0;
                EventMgr.ExecuteEvent(EventName.BGMClose);
                FsmManager.Instance.ChangeState<ChangeScenePrucedure>("GamePrucedure", false,
                    ConfigManager.Instance.cfgLevel[GameManager.Instance.CurLevel]);
            }
            else
            {
                // With BossMake but not BW, inside an intermission this does nothing.
                if ( !BattleManager.Instance.IsIntermission)
                    DynamicPanel.Instance.ShowComfirm(100022, () =>
                    {
                        GameManager.Instance.StepIndex++;
                        Player.StateDic[State.Static].OnEnter();
                        GameManager.Instance.Back((int)Intermission.主线);
                    });
            }
        }
        else
        {
            if (BattleManager.Instance.IsIntermission)
                DynamicPanel.Instance.ShowComfirm(100023, () =>
                {
                    GameManager.Instance.StepIndex++;
                    Player.StateDic[State.Static].OnEnter();
                    GameManager.Instance.Back((int)Intermission.中间区);
                });
            else
            {
                // Task 1 takes the same 中间区 route as the intermission case, which matches
                // Page1Btns[3] getting Type 2 for task 1 in DelayShow.
                if (GameManager.Instance.CurTaskId == 1)
                    DynamicPanel.Instance.ShowComfirm(100023, () =>
                    {
                        GameManager.Instance.StepIndex++;
                        Player.StateDic[State.Static].OnEnter();
                        GameManager.Instance.Back((int)Intermission.中间区);
                    });
                else
                    DynamicPanel.Instance.ShowComfirm(100022, () =>
                    {
                        // 哆来咪返回 is 1 only for task 201. 主线关返回 covers tasks 1 to 7, but task 1 is
                        // caught above, so here it is effectively 2 to 7; task 5 gives 0 and 1,
                        // and task 201 gives 1 and 0.
                        GameManager.Instance.哆来咪返回 = GameManager.Instance.CurTaskId == 201 ? 1 : 0;
                        GameManager.Instance.主线关返回 =
                            (GameManager.Instance.CurTaskId >= 1 && GameManager.Instance.CurTaskId <= 7) ? 1 : 0;
                        GameManager.Instance.StepIndex++;
                        Dranelor.IntermissionManager.Instance.BattleSceneBack = true;
                        Player.StateDic[State.Static].OnEnter();
                        GameManager.Instance.Back((int)Intermission.主线);
                    });

            }
        }
    }

    /// <summary>
    /// Refuses to open while CanOpenPauseTime is positive. DelayShow repeats that check.
    /// </summary>
    public override void Show(Action hideEvent = null)
    {
        //临时调整
        if (Player.Instance.CanOpenPauseTime > 0) return;
        // Type follows OpenCap: 2 when it is on, 1 when it is off.
        Egg.Type = SaveManager.Instance.CurSave3Data.OpenCap ? 2 : 1;
        UIMgr.Instance.BgmNameGo.gameObject.SetActive(false);
        base.Show(hideEvent);
    }

    protected override void DelayShow(Action hideEvent = null)
    {
        //临时调整
        if (Player.Instance.CanOpenPauseTime > 0) return;

        // SayMgr is hidden by scaling it to zero, and DelayHide restores it to one.
        SayMgr.Instance.transform.localScale = Vector3.zero;
        Player.Instance.PauseOpen = true;

        // Type 2 in an intermission or on task 1, otherwise 1.
        Page1Btns[3].Type = BattleManager.Instance.IsIntermission || GameManager.Instance.CurTaskId == 1 ? 2 : 1;
        UIMgr.Instance.BattleTime.enabled = false;
        // Sliders are loaded from the saved settings, so the menu always opens showing the stored
        // values.
        Brightness.value = SaveManager.Instance.SettingData.Current.Brightness;
        Sound.value = SaveManager.Instance.SettingData.Current.SoundVolume;
        BGM.value = SaveManager.Instance.SettingData.Current.BGMVolume;
        XuanYan.DestroySafe(this);
        base.DelayShow(hideEvent);
        // Sets the opening cooldown, resets the cursor to 0 before ShowPageOne redraws, and then
        // stops scaled time.
        m_HideCd = 0.4f;
        m_CurIndexY = 0;
        // With timeScale at 0, the later timers use AddUnscaledTimeTask and the tweens use
        // SetUpdate(true) so they still advance.
        Time.timeScale = 0;
        AudioMgr.Pause();
        EventMgr.ExecuteEvent(EventName.Pause);
        BattlePanel.Instance.Hide();
        if (DialogueMgr.Instance.DialogueFrame != null)
        {
            DialogueMgr.Instance.DialogueFrame.gameObject.SetActive(false);
            // Hides the frame again at 0, 50, 100 and 150 ms of unscaled time, so it stays hidden
            // even if it is re-enabled during that window.
            for (int i = 0; i < 4; i++)
            {
                TimeManager.Timer.AddUnscaledTimeTask((a) =>
                {
                    DialogueMgr.Instance.DialogueFrame.gameObject.SetActive(false);
                },50*i,TimeUnit.Millisecond);
            }
              
        }
      
        FadeIn(true);
        ShowPageOne();
    }

    /// <summary>
    /// Reverses DelayShow: time, battle timer, audio and the Pause/Resume event.
    /// </summary>
    protected override void DelayHide()
    {
        SayMgr.Instance.transform.localScale = Vector3.one;
        base.DelayHide();
        Time.timeScale = 1;
        UIMgr.Instance.BattleTime.enabled = true;
        AudioMgr.Resume();
        EventMgr.ExecuteEvent(EventName.Resume);

        // BattlePanel comes back during ZZZ play, when no boss exists but a player does, or in an
        // active boss fight. It is held back while a dialogue, a camera performance or a restart
        // is running.
        if ((ZZZMgr.Instance != null && ZZZMgr.Instance.ZZZStart) ||
            (Boss.Instance == null && Player.Instance != null) ||
            (Boss.Instance != null && Boss.Instance.InCombat && Player.Instance.BattleStart))
        {
            if (!DialoguePanel.Instance.gameObject.activeInHierarchy &&
                !CameraFollow.Instance.Performance &&
                !BattleManager.Instance.ReStarting)
            {
                // BossFade shows only when a boss is in combat and its current stage does not set
                // DontShowBossUI.
                BattlePanel.Instance.BossFade.gameObject.SetActive(Boss.Instance != null &&
                                                                   Boss.Instance.InCombat &&
                                                                   !Boss.Instance.Stages[
                                                                           Boss.Instance.CurrentStageIndex]
                                                                       .DontShowBossUI);
                BattlePanel.Instance.Show();
            }
        }

        FadeOut(true);
        Player.Instance.PauseOpen = false;
    }

    /// <summary>
    /// Keeps m_CurIndexY as it is; DelayShow has already reset it to 0.
    /// </summary>
    private void ShowPageOne()
    {
        AudioMgr.PlaySound(ChangePageClip, AudioMgr.AudioType.Sound);
        m_PageIndex = 1;
        Anim.Play("0-1");
        LeftTopAnim.Play("0-1");
        m_CurBtns = Page1Btns;
        MoveV(0);
    }

    public void ShowPageTwo()
    {
        AudioMgr.PlaySound(ChangePageClip, AudioMgr.AudioType.Sound);
        m_PageIndex = 2;
        Anim.Play("1-2");
        LeftTopAnim.Play("1-2");
        m_CurBtns = Page2Btns;
        // Page 2 always opens on row 0, the brightness slider.
        m_CurIndexY = 0;
        MoveV(0);
    }

    public void OpenKeySettingPage(CallMode obj)
    {
        //符卡使用界面打开时 禁止刷新处理
        if (FuKaDaoJuPanel.Instance.gameObject.activeInHierarchy)
            return;

        AudioMgr.PlaySound(ClickClip, AudioMgr.AudioType.Sound);
        // KeySettingPanel stays in front until Back on page 3 calls CloseKeySettingPage.
        m_PageIndex = 3;
        KeySettingPanel.Show();
    }

    public void OpenResolutionPage(CallMode obj)
    {
        //符卡使用界面打开时 禁止刷新处理
        if (FuKaDaoJuPanel.Instance.gameObject.activeInHierarchy)
            return;

        AudioMgr.PlaySound(ClickClip, AudioMgr.AudioType.Sound);
        m_PageIndex = 4;
        ResolutionPanel.Show();
    }

    /// <summary>
    /// Does nothing when the menu is already closed or the opening cooldown is still running.
    /// </summary>
    public void HidePageOne()
    {
        if (m_PageIndex == 0) return;
        if (m_HideCd > 0) return;
        m_PageIndex = 0;
        Anim.Play("1-0");
        LeftTopAnim.Play("1-0");
        if (DialogueMgr.Instance.DialogueFrame != null)
        {
            // Re-enables the "对话框" child only for a non-bubble frame whose init has finished. The
            // fade runs unscaled while time is frozen.
            if (!DialogueMgr.Instance.m_IsBubbleType && DialogueMgr.Instance.InitFinish &&
                DialogueMgr.Instance.DialogueFrame.transform.Find("对话框") != null)
                DialogueMgr.Instance.DialogueFrame.transform.Find("对话框").gameObject.SetActive(true);
            DialogueMgr.Instance.DialogueFrame.GetComponent<PanelFade>().FadeIn(-1, Time.timeScale == 0);
        }
       
        Hide();
    }

    private void HidePageTwo()
    {
        // Does nothing if already on page 1.
        if (m_PageIndex == 1) return;

        AudioMgr.PlaySound(ChangePageClip, AudioMgr.AudioType.Sound);

        m_PageIndex = 1;
        Anim.Play("2-1");
        LeftTopAnim.Play("2-1");

        // Leaving the settings page saves player data through SavePlayerData(true, false, false).
        SaveManager.Instance.SavePlayerData(true, false, false);

        m_CurBtns = Page1Btns;
        // Cursor 2 lands on the Settings button on page 1.
        m_CurIndexY = 2;
        MoveV(0);
    }

    private void CloseKeySettingPage()
    {
        KeySettingPanel.Hide();
        // m_CurBtns and the cursor are untouched, so page 2's row selection is kept.
        m_PageIndex = 2;
    }

    public void CloseResolutionPage()
    {
        ResolutionPanel.Hide();
        m_PageIndex = 2;
    }

    public void Change1()
    {
        // Alpha is y - (y - x) * value. With Range (0, 0.8) and brightness 0.25 the alpha is 0.8 -
        // 0.8 * 0.25 = 0.6, and full brightness gives 0.
        UIMgr.Instance.BrightnessMask.color = new Color(0, 0, 0, Range.y - (Range.y - Range.x) * Brightness.value);
        SaveManager.Instance.SettingData.Current.Brightness = Brightness.value;
    }

    public void Change2()
    {
        // Applies the value live and stores it in the current settings. Writing it to disk happens
        // in HidePageTwo.
        AudioMgr.SoundVolume = Sound.value;
        SaveManager.Instance.SettingData.Current.SoundVolume = Sound.value;
    }

    public void Change3()
    {
        AudioMgr.MusicVolume = BGM.value;
        SaveManager.Instance.SettingData.Current.BGMVolume = BGM.value;
    }

    /// <summary>
    /// Recomputes ReStartBtn, TipBtn, Egg and 背包 every frame, so their state follows the battle
    /// flags without any event wiring.
    /// </summary>
    private void Update()
    {
        ReStartBtn.raycastTarget = Boss.Instance != null && Boss.Instance.InCombat ||
                                   !BattleManager.Instance.IsIntermission && BattleManager.Instance.BattleAfter ||
                                   BattleManager.Instance.ZZZP1;
        ReStartBtn.color = Boss.Instance != null && Boss.Instance.InCombat ||
                           !BattleManager.Instance.IsIntermission && BattleManager.Instance.BattleAfter ||
                           BattleManager.Instance.ZZZP1
            ? Color.white
            : Color.gray;

        // Counts down the cooldown that HidePageOne checks.
        m_HideCd -= TimeManager.DeltaTime;
        // Uses CallMode.Mouse, so the FuKaDaoJuPanel and NeedReturn guards in ReStartBattle still
        // apply.
        if (Input.GetKeyDown(KeyCode.R) && ReStartBtn.raycastTarget)
        {
            ReStartBattle(CallMode.Mouse);
        }

        // Shown on page 1 when intermission entries exist, or outside an intermission on a
        // non-zero level.
        TipBtn.SetActive(m_PageIndex == 1 &&
                         (SaveManager.Instance.CurSave3Data.IntermissionTcs.Count > 0 ||
                          (!BattleManager.Instance.IsIntermission &&
                           BattleManager.Instance._currentLevelId != 0)));

        Egg.gameObject.SetActive(m_PageIndex == 2);

        背包.SetActive((Boss.Instance != null && Boss.Instance.InCombat || BattleManager.Instance.ZZZP1) &&
                       m_PageIndex == 1 && SaveManager.Instance.CurSave1Data.TaskStateDic[1].State > 0);
    }

    /// <summary>
    /// Bound to ChangeSkillD. On page 1 it raises ShowTC for a non-zero level or once
    /// CurrentIntermission is above 1, and inside an intermission also requires IntermissionTcs to
    /// be non-empty. On page 2 it toggles HelpMode.
    /// </summary>
    public void OpenTc(float dir)
    {
        //符卡使用界面打开时 禁止刷新处理
        if (FuKaDaoJuPanel.Instance.gameObject.activeInHierarchy)
            return;

        if (UIMgr.NeedReturn(gameObject, (int)UIMgr.Ignore.NavigateAndClick)) return;

        if (m_PageIndex == 1)
        {
            if (BattleManager.Instance._currentLevelId != 0
                || SaveManager.Instance.CurSave1Data.CurrentIntermission > 1)
            {
                if (BattleManager.Instance.IsIntermission)
                {
                    if (SaveManager.Instance.CurSave3Data.IntermissionTcs.Count > 0)
                    {
                        EventMgr.ExecuteEvent(EventName.ShowTC, "通用弹窗预制体");
                    }
                }
                else
                {
                    EventMgr.ExecuteEvent(EventName.ShowTC, "通用弹窗预制体");
                }
            }
        }
        else if (m_PageIndex == 2)
        {
            Debug.Log(66666);
            HelpMode(0);
        }
    }

    /// <summary>
    /// Bound to ReleaseSkillD. It opens FuKaDaoJuPanel only from page 1, in boss combat or ZZZP1,
    /// once task 1's state is above 0.
    /// </summary>
    public void OpenFukaDaoJuPage(float obj)
    {
        if (UIMgr.NeedReturn(gameObject, (int)UIMgr.Ignore.NavigateAndClick)) return;

        if (m_PageIndex != 1) return;
        if ((Boss.Instance != null && Boss.Instance.InCombat) ||
            BattleManager.Instance.ZZZP1)
        {
            if (m_PageIndex == 1 && SaveManager.Instance.CurSave1Data.TaskStateDic[1].State > 0)
            {
                FuKaDaoJuPanel.Instance.Show();
            }
        }
    }

    /// <summary>
    /// 帮助模式
    /// </summary>
    public async void HelpMode(float obj)
    {
        if (SaveManager.Instance.CurSave3Data.OpenCap)
        {
            BattleManager.Instance.DieTimes = 0;
            if (BattleManager.Instance.IsIntermission)
            {
                Egg.Type = 1;
                SaveManager.Instance.CurSave3Data.OpenCap = false;
                // Turning off inside an intermission swaps the skeleton back to NormalAnim and
                // re-initialises it, with no confirmation.
                Player.Spine.Anim.skeletonDataAsset = Player.Instance.NormalAnim;
                Player.Spine.Anim.Initialize(true);
                DialoguePanel.Instance.ChangeTache();
            }
            else
            {
                if (BattleManager.Instance.BattleBefore)
                {
                    DynamicPanel.Instance.ShowComfirm(100209, () =>
                    {
                        ShowMask();
                        Egg.Type = 1;
                        SaveManager.Instance.CurSave3Data.OpenCap = false;
                        FsmManager.Instance.ChangeState<ChangeScenePrucedure>("GamePrucedure", false,
                            ConfigManager.Instance.cfgLevel[BattleManager.Instance._currentLevelId]);
                        DialoguePanel.Instance.ChangeTache();
                    });
                }
                else
                {
                    DynamicPanel.Instance.ShowComfirm(100210, () =>
                    {
                        AudioMgr.MusicVolumeRate = .999f;
                        if (BattleManager.Instance.BattleAfter)
                        {
                            ShowMask();
                            Restarting = true;
                            m_HideCd = -1;
                            Egg.Type = 1;
                            SaveManager.Instance.CurSave3Data.OpenCap = false;
                            Hide();
                            Player.StateDic[State.Static].OnEnter();
                            DialoguePanel.Instance.Hide();
                            var level = BattleManager.Instance._currentLevelId;
                            LoadingPanel.Instance.Type = 1;
                            BattleManager.Instance.Skip = true;
                            FsmManager.Instance.ChangeState<ChangeScenePrucedure>("GamePrucedure", false,
                                ConfigManager.Instance.cfgLevel[level]);
                        }
                        else
                        {
                            Egg.Type = 1;
                            SaveManager.Instance.CurSave3Data.OpenCap = false;
                            Hide();
                            GameManager.Instance.StartCoroutine(BattleManager.Instance.ReStart());
                            DialoguePanel.Instance.ChangeTache();
                        }
                    });
                }
            }
        }
        else
        {
            BattleManager.Instance.DieTimes = 0;
            // Only the first time it is enabled, a tutorial popup is shown and CapTip is latched,
            // so later enables skip straight to the else branch.
            if (!SaveManager.Instance.CurSave3Data.CapTip)
            {
                SaveManager.Instance.CurSave3Data.CapTip = true;
                EventMgr.ExecuteEvent(EventName.ShowTC,"暂停教程弹窗_帮助模式");
                
                do
                {
                    // Task.Delay counts real time, so this once-a-second poll keeps running while
                    // timeScale is 0 and continues after the popup closes.
                    await Task.Delay(1000);
                } while (DynamicPanel.Instance.ExistTC);
                

                DynamicPanel.Instance.ShowComfirm(100201, () =>
                {
                    // Delayed on the unscaled timer, so it still fires while the game is paused.
                    TimeManager.Timer.AddUnscaledTimeTask((a) =>
                    {
                        if (BattleManager.Instance.IsIntermission)
                        {
                            Egg.Type = 2;
                            SaveManager.Instance.CurSave3Data.OpenCap = true;
                            SaveManager.Instance.CurSave3Data.UsedCap = true;
                            // Swaps to ChickenAnim, and this branch has no confirmation.
                            Player.Spine.Anim.skeletonDataAsset = Player.Instance.ChickenAnim;
                            Player.Spine.Anim.Initialize(true);
                            DialoguePanel.Instance.ChangeTache();
                        }
                        else
                        {
                            if (BattleManager.Instance.BattleBefore)
                            {
                                ShowMask();
                                DynamicPanel.Instance.ShowComfirm(100207, () =>
                                {
                                    Egg.Type = 2;
                                    SaveManager.Instance.CurSave3Data.OpenCap = true;
                                    SaveManager.Instance.CurSave3Data.UsedCap = true;
                                    FsmManager.Instance.ChangeState<ChangeScenePrucedure>("GamePrucedure", false,
                                        ConfigManager.Instance.cfgLevel[BattleManager.Instance._currentLevelId]);
 
                                    DialoguePanel.Instance.ChangeTache();
                                });
                                
                            }
                            else
                            {
                                DynamicPanel.Instance.ShowComfirm(100208, () =>
                                {
                                    AudioMgr.MusicVolumeRate = .999f;
                                    if (BattleManager.Instance.BattleAfter)
                                    {
                                        ShowMask();
                                        Restarting = true;
                                        m_HideCd = -1;
                                        Egg.Type = 2;
                                        SaveManager.Instance.CurSave3Data.OpenCap = true;
                                        SaveManager.Instance.CurSave3Data.UsedCap = true;
                                        Hide();
                                        Player.StateDic[State.Static].OnEnter();
                                        DialoguePanel.Instance.Hide();
                                        var level = BattleManager.Instance._currentLevelId;
                                        LoadingPanel.Instance.Type = 1;
                                        BattleManager.Instance.Skip = true;
                                        FsmManager.Instance.ChangeState<ChangeScenePrucedure>("GamePrucedure", false,
                                            ConfigManager.Instance.cfgLevel[level]);

                                    }
                                    else
                                    {
                                        Egg.Type = 2;
                                        SaveManager.Instance.CurSave3Data.OpenCap = true;
                                        SaveManager.Instance.CurSave3Data.UsedCap = true;
                                        Hide();
                                        GameManager.Instance.StartCoroutine(BattleManager.Instance.ReStart());
                                        DialoguePanel.Instance.ChangeTache();
                                    }
                                });
                            }
                        }
                    }, 350);
                });
            }
            else
            {
                // The repeat-enable path mirrors the first-time branches without the tutorial or
                // the delay.
                if (BattleManager.Instance.IsIntermission)
                {
                    Egg.Type = 2;
                    SaveManager.Instance.CurSave3Data.OpenCap = true;
                    SaveManager.Instance.CurSave3Data.UsedCap = true;
                    Player.Spine.Anim.skeletonDataAsset = Player.Instance.ChickenAnim;
                    Player.Spine.Anim.Initialize(true);
                    DialoguePanel.Instance.ChangeTache();
                }
                else
                {
                    if (BattleManager.Instance.BattleBefore)
                    {
                        DynamicPanel.Instance.ShowComfirm(100207, () =>
                        {
                            ShowMask();
                            Egg.Type = 2;
                            SaveManager.Instance.CurSave3Data.OpenCap = true;
                            SaveManager.Instance.CurSave3Data.UsedCap = true;
                            FsmManager.Instance.ChangeState<ChangeScenePrucedure>("GamePrucedure", false,
                                ConfigManager.Instance.cfgLevel[BattleManager.Instance._currentLevelId]);

                            DialoguePanel.Instance.ChangeTache();
                        });
                       
                    }
                    else
                    {
                        DynamicPanel.Instance.ShowComfirm(100208, () =>
                        {
                            AudioMgr.MusicVolumeRate = .999f;
                            if (BattleManager.Instance.BattleAfter)
                            {
                                ShowMask();
                                Restarting = true;
                                m_HideCd = -1;
                                Egg.Type = 2;
                                SaveManager.Instance.CurSave3Data.OpenCap = true;
                                SaveManager.Instance.CurSave3Data.UsedCap = true;
                                Hide();
                                Player.StateDic[State.Static].OnEnter();
                                DialoguePanel.Instance.Hide();
                                var level = BattleManager.Instance._currentLevelId;
                                LoadingPanel.Instance.Type = 1;
                                BattleManager.Instance.Skip = true;
                                FsmManager.Instance.ChangeState<ChangeScenePrucedure>("GamePrucedure", false,
                                    ConfigManager.Instance.cfgLevel[level]);
                            }
                            else
                            {
                                Egg.Type = 2;
                                SaveManager.Instance.CurSave3Data.OpenCap = true;
                                SaveManager.Instance.CurSave3Data.UsedCap = true;
                                Hide();
                                GameManager.Instance.StartCoroutine(BattleManager.Instance.ReStart());
                                DialoguePanel.Instance.ChangeTache();
                            }
                        });
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fades a black mask in over 0.25 s with SetUpdate(true) so it runs while paused, then
    /// schedules the fade-out and deactivation on the unscaled timer.
    /// </summary>
    public void ShowMask()
    {
        UIMgr.Instance.Maaask.color = new Color(0, 0, 0, 0);
        UIMgr.Instance.Maaask.gameObject.SetActive(true);
        UIMgr.Instance.Maaask.DOFade(1, 0.25f).SetUpdate(true);
        TimeManager.Timer.AddUnscaledTimeTask((a) =>
        {
            UIMgr.Instance.Maaask.DOFade(0, 0.5f).SetUpdate(true);
            UIMgr.Instance.Maaask.gameObject.SetActive(false);
        }, 2000);
    }
}
