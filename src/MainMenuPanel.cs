/*
 * Drives the title screen as a small state machine: m_Step records the current screen and each
 * StepX_Y method is one transition between the idle title, the main button menu, the save slot
 * page and the settings page. Input events bound once in Init feed Back, MoveV, MoveH and the
 * confirm handler, which all read m_Step, m_CurBtnListY and m_CurIndex_Y to decide what to do.
 * Moving into a deeper page pushes the focused button onto m_OldBtnStack_Y, and coming back pops
 * it to restore focus. Every transition goes through CanEnterStep, which arms the m_ChangeCD
 * cooldown that Update counts down. Update also returns to the idle title after IdleCD seconds
 * without input and leaves it on any key.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Dranelor;
using static MainMenuPanel;

/// <summary>
/// 界面链接
/// 0. 主界面                 无存档 = 》 1 |
///                          有存档 = 》 4 | 6 |
/// 1. 无存档主界面            进入界面 = 》 2 |
/// 2. 无存档主界面主界面回退   回退界面 = 》 0 |
/// 3. 存档界面               回退界面 = 》 4 |
/// 4. 有存档主界面            进入界面 = 》 0 | 3 | 5 |
/// 5. 设置界面                回退界面 = 》 6 |
/// 6. 有存档主界面回退        回退界面 = 》 0 |
/// UI大小 1920 * 1080
/// </summary>
public class MainMenuPanel : PanelBase
{
    /// <summary>
    /// Update shows DLC1 while the folder derived from the streaming assets path is absent and DLC2
    /// while it exists; the check runs every frame.
    /// </summary>
    [FieldName("未购买DLC")]
    public GameObject DLC1;
    [FieldName("已购买DLC")]
    public GameObject DLC2;

    // 界面节点
    /// <summary>
    /// 当前处于那个界面
    /// </summary>
    public int m_Step = -1;

    /// <summary>
    /// 按钮连接
    /// </summary>
    [Header("按钮组相关")]
    [Header("主界面按钮组1")]
    public List<TortabexButton> MainBtnList1;

    /// <summary>
    /// Used as the main menu list when a current save exists (HaveCurSave); its five entries are
    /// wired by index in InitButtonEvent as continue, load, settings, thanks and quit.
    /// </summary>
    [Header("主界面按钮组2")]
    public List<TortabexButton> MainBtnList2;

    [Header("存档界面1按钮组")]
    public List<TortabexButton> SaveBtnList1;

    [Header("存档界面2按钮组")]
    public List<TortabexButton> SaveBtnList2;

    [Header("设置界面按钮组")]
    public List<TortabexButton> SettingBtnList;

    /// <summary>
    /// Index of the focused button in m_CurBtnListY; MoveV keeps it in range and the EnterAction
    /// handlers overwrite it on mouse hover.
    /// </summary>
    [HideInInspector]
    public int m_CurIndex_Y;

    /// <summary>
    /// The button list that vertical input currently walks; it is null on the idle title, and MoveV
    /// and the confirm handler do nothing while it is null or empty.
    /// </summary>
    [HideInInspector]
    public List<TortabexButton> m_CurBtnListY;
    /// <summary>
    /// Holds the button that had focus before each page change, so the return transitions can find
    /// it by reference, refocus it and pop it.
    /// </summary>
    private Stack<TortabexButton> m_OldBtnStack_Y = new Stack<TortabexButton>();

    [Header("主界面")]

    #region 主界面

    // 主界面动态UI

    [FieldName("底部提示的动画组件")]
    public Animator BottomTipAnim;

    [EnumName("按下任意键音效")]
    public EnumAudioClip Enter;

    [FieldName("点击动画的时长")]
    public float ClickDelay;

    /// <summary>
    /// Seconds of no input after which Update calls Back(0) on the main menu steps 1, 4 and 6,
    /// which returns to the idle title.
    /// </summary>
    [FieldName("触发闲置的时长")]
    public float IdleCD;

    /// <summary>
    /// Cooldown armed by every successful CanEnterStep; while the countdown in m_ChangeCD is above
    /// zero, new steps, the confirm button and the Quit, key and resolution openers are refused.
    /// </summary>
    [FieldName("页面切换CD")]
    public float ChangeCD;
    /// <summary>
    /// Decremented every frame in Update and may go below zero; only "&gt; 0" is tested.
    /// </summary>
    private float m_ChangeCD;
    #endregion

    [Header("存档界面")]
    #region 存档界面

    [FieldName("存档界面")]
    public PanelFade SavePanel;

    [FieldName("存档界面父物体")]
    public RectTransform SavePanelTrans;

    /// <summary>
    /// ClickSaveItem tweens the chosen slot to this point's anchoredPosition while the other slots
    /// are hidden.
    /// </summary>
    [FieldName("单个存档物体的时候的目标点")]
    public RectTransform SaveItemTargetPoint;
    /// <summary>
    /// Position of the chosen slot before ClickSaveItem moved it; SavePageTwoBack tweens the slot
    /// back here.
    /// </summary>
    private Vector2 m_SaveItemOldPos = DefaultDef.Vector2;

    /// <summary>
    /// The x, y and z components are used as three separate Y positions, one per save slot, by
    /// OpenSavePanel.
    /// </summary>
    [FieldName("存档元素Y坐标")]
    public Vector3 SaveItemY;

    /// <summary>
    /// UpdateSaveUI renews entries 0 to 2, so the list needs at least three items.
    /// </summary>
    [Header("存档元素数组")]
    public List<SavePanelItem> SavePanelItems;

    /// <summary>
    /// 当前焦点的存档索引
    /// </summary>
    int m_CurSaveIndex;

    /// <summary>
    /// True while the second save page (continue, delete, back for one slot) is open; the page one
    /// EnterAction handlers ignore hover while it is set.
    /// </summary>
    [HideInInspector]
    public bool m_SavePanel2;

    /// <summary>
    /// 存档界面是否显示中
    /// </summary>
    public bool haveSavePanel => SavePanel != null && SavePanel.gameObject.activeInHierarchy;

    #endregion

    [Header("设置界面")]
    #region 设置界面

    [FieldName("黄色方块父物体")]
    public List<Transform> YelloweParents;

    [FieldName("亮度滑动条")]
    public Slider Brightness;

    [FieldName("音效滑动条")]
    public Slider Sound;

    [FieldName("音乐滑动条")]
    public Slider BGM;

    /// <summary>
    /// While this panel or the resolution panel is active, Back, MoveV, MoveH and the confirm
    /// handler all return early, so input stays with the sub panel.
    /// </summary>
    [FieldName("按键设置界面")]
    public KeySettingPanel keySettingPanel;

    [FieldName("分辨率设置界面")]
    public ResolutionPanel ResolutionPanel;

    /// <summary>
    /// 有进度条的当前索引 0 - 亮度 1 - 音效 2 - BGM
    /// </summary>
    int m_CurSettingPanelLineIndex;
    #endregion

    // 动画组件
    Animator m_MainPanelUIAnim;
    /// <summary>
    /// Both animators are fetched in DelayShow: the UI animator from this object and the background
    /// one from the main camera.
    /// </summary>
    Animator m_MainPanelBGAnim;

    /// <summary>
    /// Set in Init to the latest initialised instance; nothing here clears it.
    /// </summary>
    public static MainMenuPanel Instance;

    /// <summary>
    /// Hides the panel, binds input and wires buttons; each call adds every handler again, so it
    /// must run once per instance.
    /// </summary>
    public override void Init()
    {
        base.Init();
        Instance = this;

        //主界面关掉
        gameObject.SetActive(false);
        // 输入绑定
        InputMgr.StartD += Back;
        InputMgr.EastD += Back;
        InputMgr.Mouse1D += Back;
        // Select does two things: on the second save page with the help toggle visible it flips
        // help mode, otherwise on main menu steps 1, 4 and 6 it opens the local DLC folder if it
        // exists and the store page if not.
        InputMgr.SelectD += (a) => {
            if (UIMgr.NeedReturn(gameObject)) return;
            // m_CurBtnListY is SaveBtnList2 here, so its first button's parent is the page that
            // holds the 帮助模式 toggle.
            if(m_SavePanel2&&m_CurBtnListY[0].transform.parent.Find("帮助模式").gameObject.activeInHierarchy)
            {
                HelpMode();
                return;
            }
            if (m_Step == 1 || m_Step == 4 || m_Step == 6)
            {
                // The DLC folder path is built by replacing the data folder part of the streaming
                // assets path with a sibling folder name, the same test Update uses for DLC1 and
                // DLC2.
                if (System.IO.Directory.Exists(Application.streamingAssetsPath.Replace("Touhou\u00A0Hero\u00A0of\u00A0Ice\u00A0Fairy_Data/StreamingAssets", "DLC - Supporter Pack")))
                    UIMgr.Instance.OpenURL(Application.streamingAssetsPath.Replace("Touhou\u00A0Hero\u00A0of\u00A0Ice\u00A0Fairy_Data/StreamingAssets", "DLC - Supporter Pack"));
                else
                {
                    UIMgr.Instance.OpenSteamPage(0);
                }
            }
        };
        
        
        // Confirm clicks the focused button, but not while the staff panel is open, UIMgr says to
        // yield, the step cooldown is running, or a settings sub panel is open.
        InputMgr.SouthD += (a) => {
            if (StaffPanel.Instance.gameObject.activeInHierarchy) return;
            if (UIMgr.NeedReturn(gameObject)) return;
            if (m_ChangeCD > 0) return;
            if (!ResolutionPanel.gameObject.activeInHierarchy && !keySettingPanel.gameObject.activeInHierarchy)
                if (m_CurBtnListY != null && m_CurBtnListY.Count > 0) m_CurBtnListY[m_CurIndex_Y].Click();
        };
        // Short and long presses share the same handlers, so holding a direction repeats the
        // single step move.
        InputMgr.HAction += MoveH;
        InputMgr.VAction += MoveV;
        InputMgr.HActionLong += MoveH;
        InputMgr.VActionLong += MoveV;

        InitButtonEvent();
    }

    /// <summary>
    /// Shows the tutorial only on the save page (step 3) and only when DynamicPanel reports none
    /// already exists.
    /// </summary>
    void OpenTeaching(float obj)
    {
        if (UIMgr.NeedReturn(gameObject)) return;
        if(m_Step == 3)
        {
            if (!DynamicPanel.Instance.ExistTeaching)
            {
                DynamicPanel.Instance.ShowTeaching();
            }
        }
    }

    /// <summary>
    /// Buttons are wired by fixed index, so each list must have at least as many entries as the
    /// highest index used here: five in MainBtnList2, four in SaveBtnList1, three in SaveBtnList2
    /// and six in SettingBtnList.
    /// </summary>
    public void InitButtonEvent()
    {
        // 主界面2  有存档
        // Continue（继续游戏）
        MainBtnList2[0].ClickAction += (a) =>
        {
            // Save2.CurIndex is not -1 whenever this button is visible, because Step0 and Step2_1
            // show it only when HaveCurSave is true.
            ContinueGame(SaveManager.Instance.Save2.CurIndex);
        };
        // LoadSave （进入存档界面1）
        MainBtnList2[1].ClickAction += (a) =>
        {
            // With any usable save it opens the slot page; with none it starts a new game in the
            // slot held by m_CurSaveIndex.
            if (HaveSave1())
            {
                Step1_2();
            }
            else
            {
                NewGame();
            }
        };
        // Setting（进入设置）
        MainBtnList2[2].ClickAction += (a) =>
        {
            Step1_3();
        };
        // Thanks（感谢名单页面）
        MainBtnList2[3].ClickAction += (a) =>
        {
            OpenThanksPanel();
        };
        // Quit
        MainBtnList2[4].ClickAction += (a) => { Quit(); };

        // 1.0 Enter
        MainBtnList2[0].EnterAction += (a) => {
            // Enter handlers only set the index on mouse hover; with keyboard or pad focus they
            // also call MoveV(0) so every other button in the list is told Exit.
            m_CurIndex_Y = 0;
            if (a == CallMode.Key) { MoveV(0); }
        };

        // 1.1 Enter
        MainBtnList2[1].EnterAction += (a) => {
            // When the active list has four entries or fewer the index is one lower, e.g. button 2
            // of this list maps to index 1 in a four item list.
            m_CurIndex_Y = m_CurBtnListY.Count > 4 ? 1 : 0;
            if (a == CallMode.Key) { MoveV(0); }
        };

        // 1.2 Enter
        MainBtnList2[2].EnterAction += (a) => {
            m_CurIndex_Y = m_CurBtnListY.Count > 4 ? 2 : 1;
            if (a == CallMode.Key) { MoveV(0); }
        };

        // 1.3 Enter
        MainBtnList2[3].EnterAction += (a) => {
            m_CurIndex_Y = m_CurBtnListY.Count > 4 ? 3 : 2;
            if (a == CallMode.Key) { MoveV(0); }
        };

        // 1.4 Enter
        MainBtnList2[4].EnterAction += (a) => {
            m_CurIndex_Y = m_CurBtnListY.Count > 4 ? 4 : 3;
            if (a == CallMode.Key) { MoveV(0); }
        };

        // 存档按钮1、2、3进入存档2
        SaveBtnList1[0].ClickAction += (a) => { ClickSaveItem();};
        // All three slot buttons call the same method; the slot is taken from m_CurIndex_Y, which
        // the slot's EnterAction has already set.
        SaveBtnList1[1].ClickAction += (a) => { ClickSaveItem(); };
        SaveBtnList1[2].ClickAction += (a) => { ClickSaveItem(); };

        // 存档4、返回，返回1、1-1
        SaveBtnList1[3].ClickAction += (a) => { Step2_1(); };

        // 存档1界面

        // 存档物体EnterAction
        SaveBtnList1[0].EnterAction += (a) => {
            // Hover on page one is ignored while page two is open, so hidden slot buttons cannot
            // steal the focus index.
            if(!m_SavePanel2)
            {
                m_CurIndex_Y = 0;
                EnterSaveItem(0);
                if (a == CallMode.Key) { MoveV(0); }
            }
        };
        SaveBtnList1[1].EnterAction += (a) => {
            if (!m_SavePanel2)
            {
                m_CurIndex_Y = 1;
                EnterSaveItem(1);
                if (a == CallMode.Key) { MoveV(0); }
            }
        };
        SaveBtnList1[2].EnterAction += (a) => {
            if (!m_SavePanel2)
            {
                m_CurIndex_Y = 2;
                EnterSaveItem(2);
                if (a == CallMode.Key) { MoveV(0); }
            }
        };
        // 返回EnterAction
        SaveBtnList1[3].EnterAction += (a) => { if (!m_SavePanel2) { m_CurIndex_Y = 3; if (a == CallMode.Key) { MoveV(0); } }; };

        // 存档界面2
        SaveBtnList2[0].ClickAction += (a) => { ContinueGame(-1); };
        // Delete and back act on m_CurSaveIndex, the slot chosen on page one.
        SaveBtnList2[1].ClickAction += (a) => { DelCurSave(); };
        SaveBtnList2[2].ClickAction += (a) => { SavePageTwoBack(); };

        // 存档物体EnterAction
        SaveBtnList2[0].EnterAction += (a) => {
            // These guards mirror page one: page two buttons only take focus while m_SavePanel2 is
            // set.
            if (m_SavePanel2)
            {
                m_CurIndex_Y = 0; 
                if (a == CallMode.Key) { MoveV(0); } 
            }
        };
        SaveBtnList2[1].EnterAction += (a) => {
            if (m_SavePanel2)
            { 
                m_CurIndex_Y = 1; 
                if (a == CallMode.Key) { MoveV(0); } 
            } 
        };
        SaveBtnList2[2].EnterAction += (a) => {
            if (m_SavePanel2)
            {
                m_CurIndex_Y = 2; 
                if (a == CallMode.Key) { MoveV(0); } 
            } 
        };

        // ExitAction
        SaveBtnList1[0].ExitAction += (a) => { ExitSaveItem(0); };
        // ExitSaveItem has an empty body, so these subscriptions have no effect yet.
        SaveBtnList1[1].ExitAction += (a) => { ExitSaveItem(1); };
        SaveBtnList1[2].ExitAction += (a) => { ExitSaveItem(2); };

        //设置界面
        SettingBtnList[3].ClickAction += (a) => { OpenKeySettingPanel(); };
        // Buttons 3 to 5 open the key panel, the resolution panel and go back; buttons 0 to 2 are
        // the three slider rows.
        SettingBtnList[4].ClickAction += (a) => { OpenResolutionPanel(); };
        SettingBtnList[5].ClickAction += (a) => { Step3_1(); };

        // Slider rows first clear all highlight squares, then light their own, and record the row
        // so MoveH knows which slider to change.
        SettingBtnList[0].EnterAction += (a) => { SettingExit();  SettingEnter(0); m_CurSettingPanelLineIndex = 0; m_CurIndex_Y = 0; if (a == CallMode.Key) { MoveV(0); } };
        SettingBtnList[1].EnterAction += (a) => { SettingExit(); SettingEnter(1); m_CurSettingPanelLineIndex = 1; m_CurIndex_Y = 1; if (a == CallMode.Key) { MoveV(0); } };
        SettingBtnList[2].EnterAction += (a) => { SettingExit(); SettingEnter(2); m_CurSettingPanelLineIndex = 2; m_CurIndex_Y = 2; if (a == CallMode.Key) { MoveV(0); } };
        // Non slider rows set m_CurSettingPanelLineIndex to -1, which makes MoveH a no-op.
        SettingBtnList[3].EnterAction += (a) => { SettingExit(); m_CurSettingPanelLineIndex = -1; m_CurIndex_Y = 3; if (a == CallMode.Key) { MoveV(0); } };
        SettingBtnList[4].EnterAction += (a) => { SettingExit(); m_CurSettingPanelLineIndex = -1; m_CurIndex_Y = 4; if (a == CallMode.Key) { MoveV(0); } };
        SettingBtnList[5].EnterAction += (a) => { SettingExit(); m_CurSettingPanelLineIndex = -1; m_CurIndex_Y = 5; if (a == CallMode.Key) { MoveV(0); } };
    }

    /// <summary>
    /// 打开感谢界面
    /// </summary>
    private void OpenThanksPanel()
    {
        // Step 7 is matched by no case in Back, Update or the Select handler, so the main menu
        // stays frozen while the staff panel is open.
        m_Step = 7;
        StaffPanel.Instance.Show();
    }

    /// <summary>
    /// 返回
    /// </summary>
    void Back(float dir)
    {
        // Back is bound to several inputs and also called by Update on idle, so every guard here
        // applies to both.
        if (StaffPanel.Instance.gameObject.activeInHierarchy) return;
        // Uses the UIMgr check with extra arguments, unlike the other handlers.
        if (UIMgr.NeedReturn(gameObject, 5, true)) return;
        if (ResolutionPanel.gameObject.activeInHierarchy || keySettingPanel.gameObject.activeInHierarchy) return;
        // Steps 1, 4 and 6 are the three ways of being on the main menu, and all return to the
        // idle title; step 3 goes back one page within the save screen or to the menu; step 5
        // leaves settings.
        switch (m_Step)
        {
            case 1:
            case 4:
            case 6:
                Step1_0();
                break;
            case 3:
                if(!m_SavePanel2)
                Step2_1();
                else
                    SavePageTwoBack();
                break;
            case 5:
                Step3_1();
                break;
            default:
                break;
        }
    }


    /// <summary>
    /// 垂直移动
    /// </summary>
    void MoveV(int dir)
    {
        // A positive dir moves focus to a lower index because it is subtracted, e.g. index 2 with
        // dir 1 becomes 1.
        if (StaffPanel.Instance.gameObject.activeInHierarchy) return;

        // dir 0 is the refresh used after focus changes in code, and skips the UIMgr check so
        // those refreshes still run.
        if (dir != 0)
            if (UIMgr.NeedReturn(gameObject)) return;
        if (m_CurBtnListY == null || m_CurBtnListY.Count <= 0)
        {
            return;
        }

        if (keySettingPanel.gameObject.activeInHierarchy||ResolutionPanel.gameObject.activeInHierarchy)
        {
            return;
        }
        // MapIndex receives the raw target and the list length and its result becomes the new
        // focus.
        m_CurIndex_Y = ToolFun.MapIndex(m_CurIndex_Y - dir, m_CurBtnListY.Count);

        // Exactly one button gets Enter and the rest get Exit, so the visual highlight always
        // matches m_CurIndex_Y.
        for (int i = 0; i < m_CurBtnListY.Count; i++)
        {
            if (i == m_CurIndex_Y) m_CurBtnListY[i].Enter();
            else m_CurBtnListY[i].Exit();
        }
    }

    void MoveH(int dir)
    {
        if (StaffPanel.Instance.gameObject.activeInHierarchy) return;
        // Horizontal input only changes sliders and only on the settings page.
        if (m_Step != 5) return;  // 只能在设置界面的时候用

        if (dir != 0)
            if (UIMgr.NeedReturn(gameObject)) return;

        if (keySettingPanel.gameObject.activeInHierarchy || ResolutionPanel.gameObject.activeInHierarchy)
        {
            return;
        }

        // Each press moves the slider by one fifth, clamped to 0..1, e.g. 0.8 plus one step gives
        // 1.0 and a further step stays at 1.0.
        switch (m_CurSettingPanelLineIndex)
        {
            case 0:
                Brightness.value = Mathf.Clamp01(Brightness.value + dir * 0.2f);
                break;
            case 1:
                Sound.value = Mathf.Clamp01(Sound.value + dir * 0.2f);
                break;
            case 2:
                BGM.value = Mathf.Clamp01(BGM.value + dir * 0.2f);
                break;
            default:
                break;
        }
    }
    public override void Show(System.Action hideEvent = null)
    {
        // Clears battle progress counters each time the title screen is shown, before the base
        // class runs its show logic.
        BattleManager.Instance.Step = 0;
        BattleManager.Instance.DieTimes = 0;
        BattleManager.Instance.DieTimes1 = 0;
        EventMgr.ExecuteEvent(EventName.PlayMusic, "BGM_主界面");
        base.Show(hideEvent);
    }
    protected override void DelayShow(System.Action hideEvent = null)
    {
        // Closes all other panels and looks up the animators on every show, since Step0 plays on
        // them right away.
        IntermissionManager.Instance.BattleSceneBack = false;
        UIMgr.Instance.CloseOther(this);
        m_MainPanelBGAnim = Camera.main.GetComponent<Animator>();
        m_MainPanelUIAnim = GetComponent<Animator>();
        base.DelayShow(hideEvent);
        HideEvent = hideEvent;
        // The scene mask is hidden only after the fade in finishes.
        FadeIn(false, null,
            () => {
                UIMgr.Instance.SceneMask.gameObject.SetActive(false);
            }, false);

        // Forcing -1 keeps CanEnterStep from rejecting step 0 as the step already active when the
        // panel is reopened.
        m_Step = -1;
        Step0();
    }

    protected override void DelayHide()
    {
        // The scene mask fades to transparent over half a second while the panel fades out and the
        // menu music stops.
        UIMgr.Instance.SceneMask.DOFade(0, 0.5f);
        base.DelayHide();
        FadeOut(false);
        EventMgr.ExecuteEvent(EventName.BGMClose, null);
    }

    /// <summary>
    /// 能否进入step
    /// </summary>
    /// <param name="step">要进入的step</param>
    /// <returns></returns>
    public bool CanEnterStep(int step)
    {
        // A refused call returns false and leaves both the step and the cooldown as they were; an
        // accepted one commits the new step before the caller does anything else.
        if (m_Step == step || m_ChangeCD > 0) return false;
        m_ChangeCD = ChangeCD;
        m_Step = step;
        return true;
    }

    /// <summary>
    /// 主界面01
    /// </summary>
    public void Step0()
    {
        // Resets the idle title: no button list, page one state and an empty focus stack, with the
        // continue button shown only if a current save exists.
        if (!CanEnterStep(0)) return;
        m_CurIndex_Y = 0;
        m_CurBtnListY = null;
        m_SavePanel2 = false;
        m_OldBtnStack_Y.Clear();
        MainBtnList2[0].gameObject.SetActive(HaveCurSave());
        m_MainPanelUIAnim.Play("主界面0");
        m_MainPanelBGAnim.Play("盖子0");
        BottomTipAnim.Play("呼吸");
    }

    /// <summary>
    /// 主界面02
    /// </summary>
    public void Step0_1()
    {
        if (!CanEnterStep(1)) return;
        // Picks the menu list by whether a current save exists, then restores focus from the stack
        // top if there is one, or starts at the first button.
        m_CurBtnListY = HaveCurSave() ? MainBtnList2 : MainBtnList1;
        if (HaveSave1())
        {
            MainBtnList2[1].Type = 2;
        }
        else
        {
            MainBtnList1[0].Type = 1;
        }
        if (m_OldBtnStack_Y != null && m_OldBtnStack_Y.Count > 0)
        {
            for (int i = 0; i < m_CurBtnListY.Count; i++)
            {
                // Compares by reference, so a button missing from the chosen list leaves
                // m_CurIndex_Y unchanged before MoveV(0).
                if (m_CurBtnListY[i] == m_OldBtnStack_Y.Peek())
                {
                    m_CurIndex_Y = i;
                    break;
                }
            }
            DynamicPanel.Instance.EnterCD = 0.5f;
            MoveV(0);
            // The entry is popped only after use, so the stack stays balanced with the push in
            // Step1_0.
            m_OldBtnStack_Y.Pop();
        }
        else
        {
            m_CurIndex_Y = 0;
            DynamicPanel.Instance.EnterCD = 0.5f;
            MoveV(0);
        }
        AudioMgr.PlaySound(Enter);
        BottomTipAnim.Play("点击");
        // The menu animations start after ClickDelay seconds, converted to milliseconds for the
        // timer, so the bottom tip click animation plays first.
        TimeManager.Timer.AddTimeTask(o => {
            m_MainPanelUIAnim.Play("主界面0-1");
            m_MainPanelBGAnim.Play("盖子0-1");
        }, ClickDelay * 1000,TimeUnit.Millisecond);
    }

    /// <summary>
    /// 主界面02 - 回退 01
    /// </summary>
    public void Step1_0()
    {
        // Requires a non-null list, since the focused button is pushed before the list is cleared;
        // Back only reaches here from steps 1, 4 and 6, where a list is set.
        if (!CanEnterStep(2)) return;
        AudioMgr.PlaySound(BackClip);
        // 记录上一个按钮
        m_OldBtnStack_Y.Push(m_CurBtnListY[m_CurIndex_Y]);
        // With the list null, MoveV and the confirm handler do nothing on the idle title.
        m_CurBtnListY = null;
        m_MainPanelUIAnim.Play("主界面1-0");
        m_MainPanelBGAnim.Play("盖子1-0");
        BottomTipAnim.Play("呼吸");
    }

    /// <summary>
    /// 主界面01 - 进入 02
    /// 主界面
    /// </summary>
    public void Step1_2()
    {
        // Focus on the slot page starts at the current save index, then MoveV(0) applies it.
        if (!CanEnterStep(3)) return;
        m_OldBtnStack_Y.Push(m_CurBtnListY[m_CurIndex_Y]);
        m_CurBtnListY = SaveBtnList1;
        // Save2.CurIndex can be -1 when HaveSave1 is true only through the page one save list, so
        // MoveV receives -1 and passes it to MapIndex.
        m_CurIndex_Y = SaveManager.Instance.Save2.CurIndex;
        DynamicPanel.Instance.EnterCD = 0.5f;
        MoveV(0);
        m_MainPanelUIAnim.Play("主界面1-2");
        m_MainPanelBGAnim.Play("盖子1-2");
        // 打开存档界面
        OpenSavePanel();
    }

    /// <summary>
    /// 主界面02 - 进入 主界面001
    /// 主界面
    /// </summary>
    public void Step2_1()
    {
        // Same focus restore as Step0_1, plus refreshing the continue button, since a save may
        // have been deleted on the slot page.
        if (!CanEnterStep(4)) return;
        AudioMgr.PlaySound(BackClip);
        MainBtnList2[0].gameObject.SetActive(HaveCurSave());
        m_CurBtnListY = HaveCurSave() ? MainBtnList2 : MainBtnList1;
        if (HaveSave1()) { 
            MainBtnList2[1].Type = 2;
        }
        else
        {
            MainBtnList1[0].Type = 1;
        }
        if (m_OldBtnStack_Y != null && m_OldBtnStack_Y.Count > 0)
        {
            for (int i = 0; i < m_CurBtnListY.Count; i++)
            {
                if (m_CurBtnListY[i] == m_OldBtnStack_Y.Peek())
                {
                    m_CurIndex_Y = i;
                    break;
                }
            }
            DynamicPanel.Instance.EnterCD = 0.5f;
            MoveV(0);
            m_OldBtnStack_Y.Pop();
        }
        // The slot page fades out after focus is restored on the menu list.
        CloseSavePanel();
        m_MainPanelUIAnim.Play("主界面2-1");
        m_MainPanelBGAnim.Play("盖子2-1");
    }

    /// <summary>
    /// 主界面02 - 进入 03
    /// </summary>
    public void Step1_3()
    {
        // Pushes the focused menu button so Step3_1 can restore it on the way back.
        if (!CanEnterStep(5)) return;
        m_OldBtnStack_Y.Push(m_CurBtnListY[m_CurIndex_Y]);
        m_CurBtnListY = SettingBtnList;
        // Only pointer or pad input resets focus to the first row; with the keyboard m_CurIndex_Y
        // carries over from the menu list.
        if (!InputMgr.IsKeyboard)
        {
            m_CurIndex_Y = 0;
            DynamicPanel.Instance.EnterCD = 0.5f;
        }
        MoveV(0);
        m_MainPanelUIAnim.Play("主界面1-3");
        m_MainPanelBGAnim.Play("盖子1-3");
        // Sliders are loaded from the stored settings and then each Renew snaps them to a fifth
        // and pushes them to the display and audio.
        Brightness.value = SaveManager.Instance.SettingData.Current.Brightness;
        Sound.value = SaveManager.Instance.SettingData.Current.SoundVolume;
        BGM.value = SaveManager.Instance.SettingData.Current.BGMVolume;
        BrightnessRenew();
        SoundVolumeRenew();
        BGMVolumeRenew();
    }

    /// <summary>
    /// 主界面02 - 回退 主界面
    /// </summary>
    public void Step3_1()
    {
        // Leaves settings with the same focus restore as the other return paths, then writes the
        // player data so the slider values are kept.
        if (!CanEnterStep(6)) return;
        AudioMgr.PlaySound(BackClip);
        m_CurBtnListY = HaveCurSave() ? MainBtnList2 : MainBtnList1;
        if (HaveSave1())
        {
            MainBtnList2[1].Type = 2;
        }
        else
        {
            MainBtnList1[0].Type = 1;
        }
        if (m_OldBtnStack_Y != null && m_OldBtnStack_Y.Count > 0)
        {
            for (int i = 0; i < m_CurBtnListY.Count; i++)
            {
                if (m_CurBtnListY[i] == m_OldBtnStack_Y.Peek())
                {
                    m_CurIndex_Y = i;
                    break;
                }
            }
            DynamicPanel.Instance.EnterCD = 0.5f;
            MoveV(0);
            m_OldBtnStack_Y.Pop();
        }
        m_MainPanelUIAnim.Play("主界面3-1");
        m_MainPanelBGAnim.Play("盖子3-1");
        SaveManager.Instance.SavePlayerData(true, false, false);
    }

    /// <summary>
    /// A current save exists when Save2.CurIndex is anything but -1.
    /// </summary>
    public bool HaveCurSave()
    {
        return SaveManager.Instance.Save2.CurIndex != -1;
    }

    /// <summary>
    /// True when any non-null page one entry has an Index other than 3, and otherwise falls back to
    /// the current save test; an empty list goes straight to the fallback.
    /// </summary>
    public bool HaveSave1()
    {
        if (SaveManager.Instance.Save1.Save1Datas.Count>0)
        {
            foreach (var item in SaveManager.Instance.Save1.Save1Datas)
            {
                if (item != null && item.Index != 3)
                {
                    return true;
                }
            }
        }
        return SaveManager.Instance.Save2.CurIndex != -1;
    }

    #region 存档界面一

    /// <summary>
    /// Resets page one before fading in: the page two buttons hidden, back and all three slots
    /// shown, slots placed at their Y positions and every avatar returned to InitPos and
    /// InitRotate.
    /// </summary>
    public void OpenSavePanel()
    {
        SaveMask.SetActive(false);
        UpdateSaveUI();
        m_SavePanel2 = false;
        // Children are found by name under SavePanel, so renaming them in the scene breaks these
        // lookups.
        SavePanel.transform.Find("按钮组").gameObject.SetActive(false);
        SavePanel.transform.Find("返回").gameObject.SetActive(true);
        SavePanel.transform.Find("存档元素1").gameObject.SetActive(true);
        SavePanel.transform.Find("存档元素2").gameObject.SetActive(true);
        SavePanel.transform.Find("存档元素3").gameObject.SetActive(true);
        // Slot 1 uses SaveItemY.x, slot 2 .y and slot 3 .z, each at X 0.
        SavePanel.transform.Find("存档元素1").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, SaveItemY.x);
        SavePanel.transform.Find("存档元素2").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, SaveItemY.y);
        SavePanel.transform.Find("存档元素3").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, SaveItemY.z);
        SavePanel.transform.Find("存档元素1/有档/展开小头像/展开小头像").GetComponent<RectTransform>().anchoredPosition = InitPos;
        SavePanel.transform.Find("存档元素1/有档/展开小头像/展开小头像").GetComponent<RectTransform>().localEulerAngles = InitRotate;
        SavePanel.transform.Find("存档元素2/有档/展开小头像/展开小头像").GetComponent<RectTransform>().anchoredPosition = InitPos;
        SavePanel.transform.Find("存档元素2/有档/展开小头像/展开小头像").GetComponent<RectTransform>().localEulerAngles = InitRotate;
        SavePanel.transform.Find("存档元素3/有档/展开小头像/展开小头像").GetComponent<RectTransform>().anchoredPosition = InitPos;
        SavePanel.transform.Find("存档元素3/有档/展开小头像/展开小头像").GetComponent<RectTransform>().localEulerAngles = InitRotate;
        SavePanel.FadeIn(-1);
    }

    public void CloseSavePanel()
    {
        SavePanel.FadeOut(-1);
    }

    void UpdateSaveUI()
    {
        // Slot indices 0 to 2 are passed to Renew, matching the three slot objects.
        for (int i = 0; i < 3; i++)
        {
            SavePanelItems[i].Renew(i);
        }
    }

    /// <summary>
    /// 存档对象进入
    /// </summary>
    /// <param name="index">存档索引</param>
    public void EnterSaveItem(int index)
    {
        // Stores the hovered slot; NewGame, ContinueGame, DelCurSave and SavePageTwoBack all act
        // on this value.
        m_CurSaveIndex = index;
    }

    /// <summary>
    /// 存档对象离开
    /// </summary>
    /// <param name="index">存档索引</param>
    public void ExitSaveItem(int index)
    {

    }
    /// <summary>
    /// SavePanelItem of the slot opened on page two; set by ClickSaveItem and read by HelpMode.
    /// </summary>
    SavePanelItem item;

    /// <summary>
    /// 当前选中的存档对象
    /// </summary>
    public void ClickSaveItem()
    {
        // EnterCD blocks repeat clicks; the short 0.1 second value set below prevents a double
        // activation while the page changes.
        if (DynamicPanel.Instance.EnterCD > 0) return;
        SaveMask.SetActive(true);
        DynamicPanel.Instance.EnterCD = 0.1f;
        // m_SavePanel2 is set before the save check, so the NewGame path leaves it true while the
        // panel hides.
        m_SavePanel2 = true;
        bool haveSave = false;
        // A slot has a save when any non-null page one entry has an Index equal to the focused
        // slot; otherwise a new game starts in it.
        SaveManager.Instance.Save1.Save1Datas.ForEach(a => { if (a != null && a.Index == m_CurIndex_Y) haveSave = true; });
        if (!haveSave)
        {
            NewGame();
            return;
        }
        for (int i = 0; i < 3; i++)
        {
            // Only the chosen slot stays visible; its old position is saved and it slides with its
            // avatar to the target pose over 0.25 seconds.
            m_CurBtnListY[i].gameObject.SetActive(i == m_CurIndex_Y);
            if (i == m_CurIndex_Y)
            {

                m_SaveItemOldPos = m_CurBtnListY[i].RectTrans.anchoredPosition;
                m_CurBtnListY[i].RectTrans.DOAnchorPos(SaveItemTargetPoint.anchoredPosition, 0.25f);
                m_CurBtnListY[i].transform.Find("有档/展开小头像/展开小头像").GetComponent<RectTransform>().DOAnchorPos(TargetPos, 0.25f);
                m_CurBtnListY[i].transform.Find("有档/展开小头像/展开小头像").GetComponent<RectTransform>().DOLocalRotate(TargetRotate, 0.25f);
                //开关助手
                item = m_CurBtnListY[i].GetComponent<SavePanelItem>();
            }
        }
        // Index 3 of SaveBtnList1 is the back button, hidden while page two is open.
        m_CurBtnListY[3].gameObject.SetActive(false);
        // The chosen slot is pushed so SavePageTwoBack has a stack entry to pop.
        m_OldBtnStack_Y.Push(m_CurBtnListY[m_CurIndex_Y]);
        m_CurBtnListY = SaveBtnList2;
        m_CurIndex_Y = 0;
        // Shows the page two button group, the parent of the SaveBtnList2 buttons, with focus on
        // its first button.
        m_CurBtnListY[0].transform.parent.gameObject.SetActive(true);
        //显示帮助模式
        m_CurBtnListY[0].gameObject.transform.parent.Find("帮助模式").gameObject.SetActive(true);
        // The help text, sprite, idle animation and animator flag are all set from the slot's
        // OpenCap value so the toggle starts in the saved state.
        HelpText.SetActive(item.save3Data.OpenCap);
        m_CurBtnListY[0].gameObject.transform.parent.Find("帮助模式").GetComponent<Image>().sprite = item.save3Data.OpenCap? OpenCap:CloseCap;
        if (item.save3Data.OpenCap)
        {
            m_CurBtnListY[0].gameObject.transform.parent.Find("帮助模式").GetComponent<Animator>().Play("鸡呼吸");
        }
        else
        {
            m_CurBtnListY[0].gameObject.transform.parent.Find("帮助模式").GetComponent<Animator>().Play("蛋呼吸");
        }
        m_CurBtnListY[0].gameObject.transform.parent.Find("帮助模式").GetComponent<Animator>().SetBool("openCap", item.save3Data.OpenCap);
        DynamicPanel.Instance.EnterCD = 0.5f;
        MoveV(0);
    }
    /// <summary>
    /// Sprites for the help mode toggle: OpenCap when help is on, CloseCap when it is off.
    /// </summary>
    public Sprite OpenCap;
    public Sprite CloseCap;
    /// <summary>
    /// Flips help mode for the slot on page two and renews that slot; requires ClickSaveItem to
    /// have set item.
    /// </summary>
    public void HelpMode()
    {
        // Turning help off takes effect at once and always shows CloseCap.
        if (item.save3Data.OpenCap)
        {

            item.save3Data.OpenCap = !item.save3Data.OpenCap;
            m_CurBtnListY[0].gameObject.transform.parent.Find("帮助模式").GetComponent<Image>().sprite = CloseCap;
            HelpText.SetActive(item.save3Data.OpenCap);
            if (item.save3Data.OpenCap)
            {
                m_CurBtnListY[0].gameObject.transform.parent.Find("帮助模式").GetComponent<Animator>().Play("变鸡");
            }
            else
            {
                m_CurBtnListY[0].gameObject.transform.parent.Find("帮助模式").GetComponent<Animator>().Play("变蛋");
            }
            m_CurBtnListY[0].gameObject.transform.parent.Find("帮助模式").GetComponent<Animator>().SetBool("openCap", item.save3Data.OpenCap);

        }
        else if(!item.save3Data.CapTip)
        {
            // The first time help is turned on, CapTip is set and a confirm dialog appears; only
            // after confirming does the tutorial open and, 500 ms later, help switch on.
            item.save3Data.CapTip = true;
            DynamicPanel.Instance.ShowComfirm(100202, () =>
            {
                //显示教程
                EventMgr.ExecuteEvent(EventName.ShowTC, new object[] { "暂停教程弹窗_帮助模式" });
                TimeManager.Timer.AddTimeTask(d =>
                { 
                    item.save3Data.OpenCap = !item.save3Data.OpenCap;
                    //动画及UI部分
                    m_CurBtnListY[0].gameObject.transform.parent.Find("帮助模式").GetComponent<Image>().sprite = OpenCap;
                    HelpText.SetActive(item.save3Data.OpenCap);
                    if (item.save3Data.OpenCap)
                    {
                        m_CurBtnListY[0].gameObject.transform.parent.Find("帮助模式").GetComponent<Animator>().Play("变鸡");
                    }
                    else
                    {
                        m_CurBtnListY[0].gameObject.transform.parent.Find("帮助模式").GetComponent<Animator>().Play("变蛋");
                    }
                    m_CurBtnListY[0].gameObject.transform.parent.Find("帮助模式").GetComponent<Animator>().SetBool("openCap", item.save3Data.OpenCap);
                }, 500f, TimeUnit.Millisecond, 1);
            });
        }
        else
        {
            // Once the tip has been seen, help turns on right away and shows OpenCap.
            item.save3Data.OpenCap = !item.save3Data.OpenCap;
            //动画及UI部分
            m_CurBtnListY[0].gameObject.transform.parent.Find("帮助模式").GetComponent<Image>().sprite = OpenCap;
            HelpText.SetActive(item.save3Data.OpenCap);
            if (item.save3Data.OpenCap)
            {
                m_CurBtnListY[0].gameObject.transform.parent.Find("帮助模式").GetComponent<Animator>().Play("变鸡");
            }
            else
            {
                m_CurBtnListY[0].gameObject.transform.parent.Find("帮助模式").GetComponent<Animator>().Play("变蛋");
            }
            m_CurBtnListY[0].gameObject.transform.parent.Find("帮助模式").GetComponent<Animator>().SetBool("openCap", item.save3Data.OpenCap);
        }
        // Renews the slot with its own save index so the slot view matches the new OpenCap value.
        item.Renew(item.save1Data.Index);
    }

    /// <summary>
    /// 删除当前存档
    /// </summary>
    public void DelCurSave()
    {
        Debug.Log("删除存档1");
        // Deletion waits for the confirm dialog; then the slot's data is removed, the cached
        // SavePanelItem fields are cleared, the slots are redrawn and page one returns.
        DynamicPanel.Instance.ShowComfirm(64, () => {
            Debug.Log("删除存档2");
            DelOldSave(m_CurSaveIndex);
            // This local variable shadows the item field and is taken from page one's button for
            // the same slot.
            SavePanelItem item = SaveBtnList1[m_CurSaveIndex].GetComponent<SavePanelItem>();
            item.save1Data = null;
            item.save2Data = null;
            item.save3Data = null;
            UpdateSaveUI();
            SavePageTwoBack();
        });
    }

    public void NewGame()
    {
        // Hides the menu first, then creates the four per slot data objects with the chosen slot
        // as their Index and appends them to the save lists.
        AudioMgr.PlaySound(ClickClip);
        Hide();
        SaveManager.Instance.CurSave1Data = new Save1Data();
        SaveManager.Instance.CurSave1Data.SaveVision = GameManager.Instance.Vision;
        SaveManager.Instance.CurSave2Data = new Save2Data();
        SaveManager.Instance.CurSave3Data = new Save3Data();
        SaveManager.Instance.CurSave4Data = new Save4Data();
        // Every part of the new save is tagged with m_CurSaveIndex, which is how DelOldSave and
        // the slot checks find it later.
        SaveManager.Instance.CurSave1Data.Index = m_CurSaveIndex;
        SaveManager.Instance.CurSave2Data.Index = m_CurSaveIndex;
        SaveManager.Instance.CurSave3Data.Index = m_CurSaveIndex;
        SaveManager.Instance.CurSave4Data.Index = m_CurSaveIndex;
        SaveManager.Instance.Save1.Save1Datas.Add(SaveManager.Instance.CurSave1Data);
        SaveManager.Instance.Save2.Save2Datas.Add(SaveManager.Instance.CurSave2Data);
        SaveManager.Instance.Save3.Save3Datas.Add(SaveManager.Instance.CurSave3Data);
        SaveManager.Instance.Save4.Save4Datas.Add(SaveManager.Instance.CurSave4Data);
        // The new slot becomes current, so HaveCurSave is true from now on.
        SaveManager.Instance.Save2.CurIndex = m_CurSaveIndex; 
        // Instantiate returns a new instance, so the starting data can change without touching
        // GameManager.Instance.InitData.
        SaveManager.Instance.CurSave1Data.Data = Instantiate(GameManager.Instance.InitData);
        GameManager.StatisticsMgr = SaveManager.Instance.CurSave2Data.StatisticsMgr;
        // Every starting prop and spell card is marked new, then the equipped ones are removed,
        // e.g. IDs 5, 7 and 9 with 7 equipped leave 5 and 9 marked.
        SaveManager.Instance.CurSave1Data.Data.PropsAndSpellCards.ForEach(b => { SaveManager.Instance.CurSave3Data.NewItems.Add(b.ID); });
        SaveManager.Instance.CurSave1Data.Data.CurEquipProps.ForEach(b => {
            if (SaveManager.Instance.CurSave3Data.NewItems.Contains(b.ID))
            {
                SaveManager.Instance.CurSave3Data.NewItems.Remove(b.ID);
            }
        });
        SaveManager.Instance.CurSave1Data.Data.CurEquipSpellCards.ForEach(b => {
            if (SaveManager.Instance.CurSave3Data.NewItems.Contains(b.ID))
            {
                SaveManager.Instance.CurSave3Data.NewItems.Remove(b.ID);
            }
        });
        // Marks the data as carrying the help mode fields, then saves all parts before the first
        // task starts.
        SaveManager.Instance.CurSave3Data.HaveCapData=true;
        SaveManager.Instance.SavePlayerData(true, true, true);
        GameManager.Instance.GotoTargetTask(1);
    }

    /// <summary>
    /// 删除老的游戏内容
    /// </summary>
    /// <param name="index">存档索引</param>
    public void DelOldSave(int index)
    {
        // 删除上次的游戏数据1
        List<Save1Data> save1Datas = new List<Save1Data>();
        // Matches are gathered first and removed afterwards so each list is not changed while
        // ForEach walks it; null entries are purged along with the slot's data.
        SaveManager.Instance.Save1.Save1Datas.ForEach(a => { if (a == null || a.Index == index)save1Datas.Add(a); });
        save1Datas.ForEach(a => { SaveManager.Instance.Save1.Save1Datas.Remove(a); });
        // 删除上次的游戏数据2
        List<Save2Data> save2Datas = new List<Save2Data>();
        SaveManager.Instance.Save2.Save2Datas.ForEach(a => { if (a == null || a.Index == index) save2Datas.Add(a); });
        save2Datas.ForEach(a => { SaveManager.Instance.Save2.Save2Datas.Remove(a); });
        // 删除上次的游戏数据3
        List<Save3Data> save3Datas = new List<Save3Data>();
        SaveManager.Instance.Save3.Save3Datas.ForEach(a => { if (a == null || a.Index == index) save3Datas.Add(a); });
        save3Datas.ForEach(a => { SaveManager.Instance.Save3.Save3Datas.Remove(a); });
        // 删除上次的游戏数据4
        List<Save4Data> save4Datas = new List<Save4Data>();
        SaveManager.Instance.Save4.Save4Datas.ForEach(a => { if (a == null || a.Index == index) save4Datas.Add(a); });
        save4Datas.ForEach(a => { SaveManager.Instance.Save4.Save4Datas.Remove(a); });
        // 设置当前存档为-1
        if (index == SaveManager.Instance.Save2.CurIndex)
        {
            // Deleting the current slot clears the current index, so the continue button hides on
            // the next Step0 or Step2_1.
            SaveManager.Instance.Save2.CurIndex = -1;
        }
        // All save parts are written at once after the four lists are pruned.
        SaveManager.Instance.SavePlayerData(true, true, true);
    }

    /// <summary>
    /// 继续游戏
    /// </summary>
    /// <param name="curSaveIndex">-1表示当前选中的，0 - 2表示选中的索引</param>
    public void ContinueGame(int curSaveIndex = -1)
    {
        // Resolves the slot, loads its data as current and hooks up its statistics before the
        // scene change.
        AudioMgr.PlaySound(ClickClip);
        Hide();
        // A -1 argument makes the focused slot m_CurSaveIndex current; any other value keeps
        // Save2.CurIndex as it is.
        SaveManager.Instance.Save2.CurIndex = curSaveIndex != -1 ? SaveManager.Instance.Save2.CurIndex : m_CurSaveIndex;
        m_CurSaveIndex = SaveManager.Instance.Save2.CurIndex;
        SaveManager.Instance.SetCurSaveData(m_CurSaveIndex);
        //加载统计UI
        GameManager.StatisticsMgr = SaveManager.Instance.CurSave2Data.StatisticsMgr;

        // Saves past the early intermissions go straight to the intermission; otherwise Progress
        // picks the task and level to load.
        if (SaveManager.Instance.CurSave1Data.CurrentIntermission > 1)
        {
            BattleManager.Instance.GotoIntermission(false);

        }
        else
        {
            switch (SaveManager.Instance.CurSave1Data.Progress)
            {
                case 0: // 刚开始游戏
                    GameManager.Instance.CurTaskId = 1;
                    GameManager.Instance.CurLevelIndex = 0;
                    // Progress 0 and 1 to 2 load level configs by key through the scene change
                    // procedure with task 1 and a matching level index.
                    FsmManager.Instance.ChangeState<ChangeScenePrucedure>("GamePrucedure", false, new object[] { ConfigManager.Instance.cfgLevel[-4] });
                    break;

                case 1: // 刚进入第一关
                    GameManager.Instance.CurTaskId = 1;
                    GameManager.Instance.CurLevelIndex = 1;
                    FsmManager.Instance.ChangeState<ChangeScenePrucedure>("GamePrucedure", false, new object[] { ConfigManager.Instance.cfgLevel[0] });
                    break;
                case 2: // 刚进入第二关
                    GameManager.Instance.CurTaskId = 1;
                    GameManager.Instance.CurLevelIndex = 2;
                    FsmManager.Instance.ChangeState<ChangeScenePrucedure>("GamePrucedure", false, new object[] { ConfigManager.Instance.cfgLevel[1] });
                    break;
                case 3: // 刚进入第三关
                    if (SaveManager.Instance.CurSave1Data.CurrentIntermission == 10)
                    {
                        if (SaveManager.Instance.CurSave1Data.TaskStateDic[201].State > 0)
                        {
                            SaveManager.Instance.CurSave1Data.CurrentIntermission = 8;
                        }
                        else
                        {
                            SaveManager.Instance.CurSave1Data.CurrentIntermission = 7;
                        }
                    }

                    // Progress 3 resumes through the intermission instead of loading a level.
                    BattleManager.Instance.GotoIntermission(false);
                    break;
            }
        }
    }

    #endregion

    #region 存档界面二
    
    public void SavePageTwoBack()
    {
        // Returns from page two to page one: hides the page two buttons, focuses the chosen slot,
        // shows all slots and back again, and slides the slot home.
        DynamicPanel.Instance.EnterCD = 0.1f;
        m_SavePanel2 = false;
        // m_CurBtnListY is still SaveBtnList2 here, so this hides its parent before the list is
        // switched.
        m_CurBtnListY[0].transform.parent.gameObject.SetActive(false);
        m_CurBtnListY = SaveBtnList1;
        for (int i = 0; i < m_CurBtnListY.Count; i++)
        {
            if(m_CurBtnListY[i] == m_OldBtnStack_Y.Peek())
            {
                m_CurIndex_Y = i;
                break;
            }
        }
        // Focus ends on the slot that was opened, whatever the search above found.
        m_CurIndex_Y = m_CurSaveIndex;
        DynamicPanel.Instance.EnterCD = 0.26f;
        MoveV(0);
        // Balances the push made by ClickSaveItem; calling this without that push would make Peek
        // and Pop throw on an empty stack.
        m_OldBtnStack_Y.Pop();
        m_CurBtnListY[3].gameObject.SetActive(true);
        // Slots become visible at once, but the chosen one slides back to m_SaveItemOldPos over
        // 0.25 seconds.
        for (int i = 0; i < 3; i++)
        {
            m_CurBtnListY[i].gameObject.SetActive(true);
            if (i == m_CurIndex_Y)
            {
                m_CurBtnListY[i].RectTrans.DOAnchorPos(m_SaveItemOldPos, 0.25f);
                // SaveMask is hidden only when the avatar tween completes.
                m_CurBtnListY[i].transform.Find("有档/展开小头像/展开小头像").GetComponent<RectTransform>().DOAnchorPos(InitPos, 0.25f).onComplete += () => { SaveMask.SetActive(false); };
                m_CurBtnListY[i].transform.Find("有档/展开小头像/展开小头像").GetComponent<RectTransform>().DOLocalRotate(InitRotate, 0.25f);
            }
        }
    }
    #endregion

    /// <summary>
    /// Avatar pose pairs: the Init values are the pose on page one and the Target values the pose
    /// on page two, each reached by 0.25 second tweens.
    /// </summary>
    public Vector3 InitPos;
    public Vector3 TargetPos;
    public Vector3 InitRotate;
    public Vector3 TargetRotate;

    #region 设置界面
    /// <summary>
    /// 亮度更新
    /// </summary>
    public void BrightnessRenew()
    {
        // Each slider's parent holds two halves of markers at children 0 and 1 and a label at
        // child 3; Right is indexed by Left's child count, so it needs at least as many children.
        Transform Left = Brightness.transform.parent.GetChild(0);
        Transform Right = Brightness.transform.parent.GetChild(1);

        // The slider snaps to fifths, e.g. 0.57 rounds 2.85 to 3 markers, shows 3 * 100 / 5 = 60%
        // and sets the value back to 0.6.
        int ItemCount = Mathf.RoundToInt(Brightness.value * 5);

        for (int i = 0; i < Left.childCount; i++)
        {
            Left.GetChild(i).gameObject.SetActive(i < ItemCount);
            Right.GetChild(i).gameObject.SetActive(i < ItemCount);
        }
        Brightness.transform.parent.GetChild(3).GetComponent<TextMeshProUGUI>().text = ItemCount * 100 / 5 + "%";
        Brightness.value = ItemCount * 0.2f;
        SaveManager.Instance.SettingData.Current.Brightness = Brightness.value;
        // The mask alpha runs linearly from PausePanel's Range.y at brightness 0 to Range.x at
        // brightness 1, so brighter settings give a lighter mask.
        UIMgr.Instance.BrightnessMask.color = new Color(0, 0, 0, PausePanel.Instance.Range.y - (PausePanel.Instance.Range.y - PausePanel.Instance.Range.x) * Brightness.value);
    }

    /// <summary>
    /// 音效更新
    /// </summary>
    public void SoundVolumeRenew() { 
        Transform Left = Sound.transform.parent.GetChild(0);
        Transform Right = Sound.transform.parent.GetChild(1);

        int ItemCount = Mathf.RoundToInt(Sound.value * 5);

        for (int i = 0; i < Left.childCount; i++)
        {
            Left.GetChild(i).gameObject.SetActive(i < ItemCount);
            Right.GetChild(i).gameObject.SetActive(i < ItemCount);
        }
        Sound.transform.parent.GetChild(3).GetComponent<TextMeshProUGUI>().text = ItemCount * 100 / 5 + "%";
        Sound.value = ItemCount * 0.2f;
        SaveManager.Instance.SettingData.Current.SoundVolume = Sound.value;
        // Writes the snapped value to both the stored settings and the live sound volume.
        AudioMgr.SoundVolume = Sound.value;
    }

    /// <summary>
    /// BGM更新
    /// </summary>
    public void BGMVolumeRenew()
    {
        Transform Left = BGM.transform.parent.GetChild(0);
        Transform Right = BGM.transform.parent.GetChild(1);

        // Same fifths snapping as the brightness row, applied to music volume.
        int ItemCount = Mathf.RoundToInt(BGM.value * 5);

        for (int i = 0; i < Left.childCount; i++)
        {
            Left.GetChild(i).gameObject.SetActive(i < ItemCount);
            Right.GetChild(i).gameObject.SetActive(i < ItemCount);
        }
        BGM.transform.parent.GetChild(3).GetComponent<TextMeshProUGUI>().text = ItemCount * 100 / 5 + "%";
        BGM.value = ItemCount * 0.2f;
        SaveManager.Instance.SettingData.Current.BGMVolume = BGM.value;
        AudioMgr.MusicVolume = BGM.value;
    }

    /// <summary>
    /// Lights only the highlight square of the given row; any index outside 0 to 2 turns all three
    /// off.
    /// </summary>
    public void SettingEnter(int index)
    {
        for (int i = 0; i < 3; i++)
        {
            YelloweParents[i].gameObject.SetActive(index == i);
        }
    }

    /// <summary>
    /// Needs at least three entries in YelloweParents, like SettingEnter.
    /// </summary>
    public void SettingExit()
    {
        for (int i = 0; i < 3; i++)
        {
            YelloweParents[i].gameObject.SetActive(false);
        }
    }

    public void OpenKeySettingPanel()
    {
        // Ignored while the right mouse button, which is also bound to Back, is held, or during
        // the step cooldown.
        if (Input.GetMouseButton(1)) { return; }
        if (m_ChangeCD > 0) return;
        AudioMgr.PlaySound(ClickClip);
        keySettingPanel.Show();
    }

    public void OpenResolutionPanel()
    {
        if (Input.GetMouseButton(1)) { return; }
        if (m_ChangeCD > 0) return;
        AudioMgr.PlaySound(ClickClip);
        ResolutionPanel.Show();
    }
    #endregion
    #region 退出游戏

    public GameObject SaveMask;

    [FieldName("帮助模式")]
    public GameObject HelpText;

    public void Quit()
    {
        // Operation is disabled while the quit dialog is open; confirming quits the application
        // and cancelling re-enables it.
        if (Input.GetMouseButton(1)) { return; }
        if (m_ChangeCD > 0) return;
        AudioMgr.PlaySound(ClickClip);
        GameManager.Instance.CanOparte = false;
        DynamicPanel.Instance.ShowComfirm(8, () => 
        {  
        Application.Quit(); }, true,()=> { GameManager.Instance.CanOparte = true; });
    }

    /// <summary>
    /// STEAM商店页面打开
    /// </summary>
    public void OpenUrl()
    {
        // Opens the store overlay only when the Steam manager reports it is initialised; otherwise
        // only the click sound plays.
        if (Input.GetMouseButton(1)) { return; }
        if (m_ChangeCD > 0) return;
        AudioMgr.PlaySound(ClickClip);
        if (SteamManager.Initialized)
        {
            Steamworks.SteamFriends.ActivateGameOverlayToStore(new Steamworks.AppId_t(0u), Steamworks.EOverlayToStoreFlag.k_EOverlayToStoreFlag_AddToCart);
        }
    }
    #endregion
    private void Update()
    {
        // The DLC folder test uses the same path as the Select handler and hits the file system
        // every frame.
        DLC1.SetActive(!System.IO.Directory.Exists(Application.streamingAssetsPath.Replace("Touhou\u00A0Hero\u00A0of\u00A0Ice\u00A0Fairy_Data/StreamingAssets", "DLC - Supporter Pack")));
        DLC2.SetActive(System.IO.Directory.Exists(Application.streamingAssetsPath.Replace("Touhou\u00A0Hero\u00A0of\u00A0Ice\u00A0Fairy_Data/StreamingAssets", "DLC - Supporter Pack")));
        // The step cooldown ticks down here, so transitions are possible again after ChangeCD
        // seconds.
        m_ChangeCD -= Time.deltaTime;
        // After IdleCD seconds without input, any main menu step returns to the idle title through
        // Back.
        if (InputMgr.IdleTime > IdleCD)
        {
            if (m_Step == 1 || m_Step == 4 || m_Step == 6)
            {
                Back(0);
            }
        }
        // On the idle title (step 0 or 2), any key opens the main menu unless UIMgr says this
        // panel should yield.
        if (m_Step == 0 || m_Step == 2)
        {
            if (InputMgr.InputAnyKeyDown)
            {
                if (!UIMgr.NeedReturn(gameObject))
                {
                    Step0_1();
                }
            }
        }
    }
}
