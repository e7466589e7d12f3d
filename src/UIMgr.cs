/*
 * Scene-wide UI controller. It holds the masks, tips and managed panels, and its OnInit must run
 * after Awake to wire up the raycaster, the canvas, language changes and open-panel events.
 * Open-panel events arrive as object arrays whose second entry names the panel, and the reward
 * case grants items one at a time, waiting for each award frame to close. Update runs every frame
 * to toggle the mouse mask, format the battle timer and choose which skip tips show from battle,
 * save and game-manager state. Static helpers handle UI hit tests, world-to-UI positions and input
 * gating.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Steamworks;
using LitJson;
using UnityEngine.SceneManagement;
using Application = UnityEngine.Application;
using UnityEngine.EventSystems;
using System;
using Debug = UnityEngine.Debug;
using Rewired;
using Random = UnityEngine.Random;
using System.Threading.Tasks;
using Input = UnityEngine.Input;
using JetBrains.Annotations;
using Spine.Unity;
using Spine;

/// <summary>
/// UI管理器(用来管理所有界面的弹出,关闭以及层级关系)
/// </summary>
public class UIMgr : MonoBehaviour
{
    public Text Time111;
    /// <summary>
    /// Set in Awake, so the last UIMgr to wake is the one used; nothing shown here clears it.
    /// </summary>
    public static UIMgr Instance;

    public GameObject SceneNameGo;
    public Image SceneNameImage;
    public GameObject BgmNameGo;
    public Image BgmNameImage;
    public GameObject SkipTip;
    public GameObject SkipTip1;
    public GameObject SkipTip2;
    [FieldName("战斗时长提示")]
    public Text BattleTimeTip;
    [FieldName("战斗时长")]
    public Text BattleTime;
    public RectTransform Die;
    public Text Debug;

    [FieldName("用于遮盖场景的遮罩")]
    public Image m_SceneMask;
    public Image Mask1;
    [FieldName("临时遮罩")]
    public Image Temp;
    public Image ZhuanChangMask;
    [FieldName("用于控制亮度的遮罩")]
    public Image BrightnessMask;
    [FieldName("用于UI界面过度衔接的遮罩")]
    public Image m_PanelFadeMask;
    [FieldName("战败用的遮罩")]
    public Image DefeatMask;
    [Header("需要被管理的UI界面")]
    public List<PanelBase> Panels;
    [Header("根据不同语言控制显隐的物体")]
    public List<BindLanguage> Items;
    [HideInInspector]
    public Animator Anim;
    //1号画布
    private static Canvas m_Canvas;
    /// <summary>
    /// Copied into the static Point in OnInit, where GetPos uses it for position conversion.
    /// </summary>
    public RectTransform mPoint;
    public Tween PanelMaskTween;
    public GameObject MouseMask;
    public Image Maaask;
    public Text IntermissionLevel;

    /// <summary>
    /// Mouse position from the previous frame; Update compares against it to detect movement of
    /// more than 2 pixels.
    /// </summary>
    private Vector3 m_OldMousePos;
    private void Awake()
    {
        Instance = this;
    }


    /// <summary>
    /// 用于遮盖场景的遮罩
    /// </summary>
    public Image SceneMask
    {
        get
        {
            return m_SceneMask;
        }
        set
        {
            m_SceneMask = value;
        }
    }
    /// <summary>
    /// 用于UI界面过度衔接的遮罩
    /// </summary>
    public Image PanelFadeMask
    {
        get
        {

            return m_PanelFadeMask;
        }
        set
        {
            m_PanelFadeMask = value;
        }
    }



    /// <summary>
    /// 初始化
    /// </summary>
    public void OnInit()
    {
        // Empty text keeps the battle time tip hidden until a running timer fills it.
        BattleTime.text = "";
        // The input manager gets this canvas's GraphicRaycaster, the same component MouseInTarget
        // later fetches through m_Canvas.
        MonoSingleton<InputMgr>.Instance.Raycaster = this.GetComponent<GraphicRaycaster>();
        Anim = GetComponent<Animator>();
        // MouseInTarget reads this static canvas, so hit tests need OnInit to have run first.
        m_Canvas = this.GetComponent<Canvas>();

        //遍历每一个面板将他们都初始化一遍
        foreach (var panel in Panels)
        {
            panel.Init();
        }
        List<UIItemInit> uIItemInits = new List<UIItemInit>();
        // Gathers UIItemInit components under this transform into the list, then calls ItemInit on
        // each, after all panels are initialized.
        transform.GetTsInChildren(uIItemInits);
        uIItemInits.ForEach(a => a.ItemInit());

        //注册事件 切换语言
        BaseSingleTon<EventManager>.Instance.RegisterEvent(EventId.OnLanguageChanged, ChangeLanguage);
        // OpenPanel events go to OpenPanelEvent, which starts the async handler without awaiting
        // it.
        EventMgr.RegisterEvent(EventName.OpenPanel, OpenPanelEvent);
        Point = mPoint;
    }

    /// <summary>
    /// Synchronous adapter for the event system: it starts the async handler and returns null at
    /// once, so the caller cannot tell when a panel or reward sequence ends.
    /// </summary>
    object OpenPanelEvent(object[] arg)
    {
        RealOpenPanelEvent(arg);
        return null;
    }
    async void RealOpenPanelEvent(object[] arg)
    {
        // The queue flag is worked out from the whole argument array and copied into the Queue
        // property of the panels that have one.
        bool IsQueue = ToolFun.IsQueue(arg);
        // Any existing player is put into its Static state before any panel name is checked.
        if (Player.Instance != null) Player.StateDic[State.Static].OnEnter();
        // arg[1] holds the panel name; unknown names reach default and change nothing beyond the
        // Static state above.
        switch (arg[1].ToString())
        {
            case "报纸界面":
                // Most cases block the pause menu through CanOpenPause; the 商店, 幕间界面, 宝箱 and 奖励界面
                // cases leave it as is.
                Player.CanOpenPause = false;
                // The news text comes from arg[2], so this case needs at least three entries.
                NewsPanel.Instance.News = arg[2].ToString();
                NewsPanel.Instance.Queue = IsQueue;
                NewsPanel.Instance.Show();
                break;
            case "成就墙":
                Player.CanOpenPause = false;
                print("是否是队列:" + IsQueue);
                AchievementWallPanel.Instance.Queue = IsQueue;
                AchievementWallPanel.Instance.Show();
                break;
            case "图鉴统计":
                Player.CanOpenPause = false;
                TuJianTongJiPanel.Instance.Queue = IsQueue;
                TuJianTongJiPanel.Instance.Show();
                break;
            case "留声机":
                Player.CanOpenPause = false;
                MusicAppreciationPanel.Instance.Queue = IsQueue;
                MusicAppreciationPanel.Instance.Show();
                break;
            case "床":
                Player.CanOpenPause = false;
                MusicAppreciationPanel.Instance.Queue = IsQueue;
                MusicAppreciationPanel.Instance.Show();
                break;
            case "商店":
                StorePanel.Instance.Show();
                break;
            case "回忆":
                Player.CanOpenPause = false;
                RecallPanel.Instance.Show();
                break;
            case "回忆1":
                Player.CanOpenPause = false;
                RecallPanel1.Instance.Show();
                break;
            case "幕间界面":
                MuJianPanel.Instance.Show();
                break;
            case "时空罗盘":
                Player.CanOpenPause = false;
                CompassPanel.Instance.Queue = IsQueue;
                CompassPanel.Instance.Show();
                break;
            case "宝箱":

                AwardPanel.Instance.Queue = IsQueue;
                AwardPanel.Instance.Show();
                break;
            case "道具符卡设置":
                Player.CanOpenPause = false;
                // Any third entry, whatever its value, sets NeedAddActionIndex; this method never
                // sets it back.
                if (arg.Length >= 3)
                {
                    FuKaDaoJuPanel.Instance.NeedAddActionIndex = true;
                }
                FuKaDaoJuPanel.Instance.Queue = IsQueue;
                FuKaDaoJuPanel.Instance.Show();
                break;
            case "奖励界面":
                
                // Game time stops for rewards, which is why the mask fades use SetUpdate(true) and
                // still run while timeScale is 0.
                Time.timeScale = 0;

                // With 补发 as arg[2], awards come from config: each intermission from 1 up to one
                // below CurrentIntermission adds its awardList. For example, CurrentIntermission 4
                // gathers the lists of intermissions 1, 2 and 3.
                if (arg.Length > 2 && arg[2].ToString() == "补发")
                {
                    List<int> list = Player.Data.Knapsack;
                    List<int> awards = new List<int>();
                    for (int i = 1; i < BaseSingleTon<SaveManager>.Instance.CurSave1Data.CurrentIntermission; i++)
                    {
                        if(BaseSingleTon<ConfigManager>.Instance.cfgIntermission[i].awardList != null)
                        {
                            awards.AddRange(BaseSingleTon<ConfigManager>.Instance.cfgIntermission[i].awardList);
                        }
                    }
                    List<int> realAwards = new List<int>();
                    awards.ForEach(a =>
                    {
                        // An award already in the knapsack is dropped unless FuKaDaoJuPanel is
                        // open, and then all awards are granted again. Duplicates within the list
                        // all pass, because the check runs before anything is added.
                        if (!list.Contains(a) || FuKaDaoJuPanel.Instance.gameObject.activeInHierarchy) realAwards.Add(a);
                    });
                    // The dim mask fades in only when something will be granted, but it is faded
                    // out below in every case.
                    if (realAwards.Count > 0)
                    {
                        DynamicPanel.Instance.Mask.gameObject.SetActive(true);
                        DynamicPanel.Instance.Mask.color = new Color(0, 0, 0, 0);
                        DynamicPanel.Instance.Mask.DOFade(0.5f, 0.25f).SetUpdate(true);
                    }
                    // Each award is added and UpdateKnapsack is called before its frame shows. The
                    // loop then polls every 50 ms until the award panel closes, so awards appear
                    // one at a time.
                    foreach (int award in realAwards)
                    {
                        Player.Data.Knapsack.Add(award);
                        Player.Data.UpdateKnapsack();
                        DynamicPanel.Instance.ShowAwardFrame(award);
                        while (DynamicPanel.Instance.AwardPanel.activeInHierarchy)
                        {
                            await Task.Delay(50);
                        }
                    }
                }
                else
                {
                    List<int> list = Player.Data.Knapsack;
                    List<int> awards = new List<int>();
                    // Otherwise the entries from arg[2] onward are award ids parsed as ints, and
                    // any 对话中打开 marker is skipped.
                    for (int i = 2; i < arg.Length; i++)
                    {
                        if(arg[i].ToString() != "对话中打开") awards.Add(int.Parse(arg[i].ToString()));
                    }
                    List<int> realAwards = new List<int>();
                    awards.ForEach(a =>
                    {
                        if (!list.Contains(a) || FuKaDaoJuPanel.Instance.gameObject.activeInHierarchy) realAwards.Add(a);
                    });
                    if (realAwards.Count > 0)
                    {
                        DynamicPanel.Instance.Mask.gameObject.SetActive(true);
                        DynamicPanel.Instance.Mask.color = new Color(0, 0, 0, 0);
                        DynamicPanel.Instance.Mask.DOFade(0.5f, 0.25f).SetUpdate(true);
                    }
                    foreach (int award in realAwards)
                    {
                        Player.Data.Knapsack.Add(award);
                        Player.Data.UpdateKnapsack();
                        DynamicPanel.Instance.ShowAwardFrame(award);
                        while (DynamicPanel.Instance.AwardPanel.activeInHierarchy)
                        {
                            await Task.Delay(50);
                        }
                    }
                }
                // The queue advances unless the last argument is 对话中打开. For example, {x, 奖励界面, 12,
                // 对话中打开} grants 12 without moving QueueIndex.
                if(arg[arg.Length - 1].ToString() != "对话中打开")
                ToolFun.QueueIndex++;
                // Without FuKaDaoJuPanel open, time resumes at once and the mask fades on scaled
                // time. With it open, timeScale stays 0, the fade uses unscaled time and
                // RewardFinish is set on that panel.
                if (!FuKaDaoJuPanel.Instance.gameObject.activeInHierarchy)
                {
                    DynamicPanel.Instance.Mask.DOFade(0, 0.25f).onComplete += () =>
                    {
                        DynamicPanel.Instance.Mask.gameObject.SetActive(false);
                    };
                    Time.timeScale = 1;
                }
                else
                {
                    FuKaDaoJuPanel.Instance.RewardFinish = true;
                    DynamicPanel.Instance.Mask.DOFade(0, 0.25f).SetUpdate(true).onComplete += () =>
                    {
                        DynamicPanel.Instance.Mask.gameObject.SetActive(false);
                    };
                }
                break;
            default:
                break;
        }
    }

    private void Update()
    {
        // Mouse movement of more than 2 pixels or any held mouse button hides MouseMask; a key
        // press with no mouse activity shows it.
        if (Vector3.Distance(m_OldMousePos, Input.mousePosition) > 2 || Input.GetMouseButton(0)
            || Input.GetMouseButton(1) || Input.GetMouseButton(2))
        {
            MouseMask.SetActive(false);
        }
        else
        {
            if (Input.anyKeyDown)
            {
                MouseMask.SetActive(true);
            }
        }
        m_OldMousePos = Input.mousePosition;

        if (BattlePanel.Instance.TimeStart && !BaseSingleTon<BattleManager>.Instance.IsIntermission)
        {
            // UsedTime grows by scaled delta time only while the timer runs outside intermission.
            BattlePanel.Instance.UsedTime += Time.deltaTime;
            float s = BattlePanel.Instance.UsedTime;
            int m = Mathf.FloorToInt(BattlePanel.Instance.UsedTime);
            // Builds mm:ss.ff with zero padding. For example, UsedTime 75.5 gives 75 whole
            // seconds, minutes "01" and seconds "15.50", shown as 01:15.50.
            string m1 = m / 60 < 10 ? ("0" + m / 60) : (m / 60).ToString();
            string s1 = s % 60 < 10 ? ("0" + (s % 60).ToString("#0.00")) : (s % 60).ToString("#0.00");
            BattleTime.text = m1 + ":" + s1;
        }
        else if (!(Boss.Instance != null && Boss.Instance.Die))
        {
            BattleTime.text = "";
        }
        // The tip follows the timer: it is visible only while BattleTime is enabled and has text.
        BattleTimeTip.gameObject.SetActive(BattleTime.enabled && BattleTime.text != "");
        BattleTimeTip.enabled = BattleTime.enabled && BattleTime.text != "";

        // The fade mask blocks clicks only while it is not fully transparent.
        PanelFadeMask.raycastTarget = PanelFadeMask.color.a != 0;
        if(BaseSingleTon<BattleManager>.Instance.IsIntermission)
        {
            IntermissionLevel.gameObject.SetActive(true);
            IntermissionLevel.text = BaseSingleTon<SaveManager>.Instance.CurSave1Data.CurrentIntermission.ToString();
        }
        else
        {
            IntermissionLevel.gameObject.SetActive(false);
        }
        
        // Skip tips need a live player, pausing allowed, no intermission and no open pause panel;
        // otherwise both are hidden.
        if (Player.Instance != null && Player.Instance.gameObject != null && Player.CanOpenPause 
            && !BaseSingleTon<BattleManager>.Instance.IsIntermission && !PausePanel.Instance.gameObject.activeInHierarchy)
        {
            // Level 0 with task 1 shows SkipTip and hides SkipTip2 while no dead boss exists.
            if (BaseSingleTon<BattleManager>.Instance._currentLevelId == 0
                && BaseMonoSingleTon<GameManager>.Instance.CurTaskId == 1
                && !(Boss.Instance != null && Boss.Instance.Die))
            {
                SkipTip.SetActive(true);
                SkipTip2.SetActive(false);
            }
            else if((BaseMonoSingleTon<GameManager>.Instance.CurTaskId != 324 &&
                !BaseSingleTon<BattleManager>.Instance.AreadySkip && 
                BaseSingleTon<BattleManager>.Instance.Step < 1
                && BaseSingleTon<BattleManager>.Instance.BattleBefore
                && BaseSingleTon<SaveManager>.Instance.CurSave2Data.BattleStartLevels.Contains(
                    BaseSingleTon<BattleManager>.Instance._currentLevelId)) || BaseMonoSingleTon<GameManager>.Instance.BossMake)
            {
                // This branch only turns tips on: SkipTip when ZZZ is false, SkipTip2 when ZZZ and
                // ZZZP1 are both set.
                if (!BaseMonoSingleTon<GameManager>.Instance.ZZZ)
                {
                    SkipTip.SetActive(true);
                }
                else if (BaseMonoSingleTon<GameManager>.Instance.ZZZ && BaseSingleTon<BattleManager>.Instance.ZZZP1)
                {
                    SkipTip2.SetActive(true);
                }
            }
            else
            {
                SkipTip.SetActive(false);
                SkipTip2.SetActive(false);
            }
        }
        else
        {
            SkipTip.SetActive(false);
            SkipTip2.SetActive(false);
        }

        // SkipTip1 shows after a battle that is not finished, with zzz false, pausing allowed, no
        // intermission and the current task's saved state above 0. The task-state lookup comes
        // last, so it runs only when the earlier conditions hold.
        if(!BaseMonoSingleTon<GameManager>.Instance.zzz && !BaseSingleTon<BattleManager>.Instance.BattleFinish && Player.Instance != null && Player.Instance.gameObject != null 
            && Player.CanOpenPause
            && !BaseSingleTon<BattleManager>.Instance.IsIntermission && BaseSingleTon<BattleManager>.Instance.BattleAfter &&
            BaseSingleTon<SaveManager>.Instance.CurSave1Data.TaskStateDic[BaseMonoSingleTon<GameManager>.Instance.CurTaskId].State > 0)
        {
            SkipTip1.SetActive(true);
        }
        else
        {
            SkipTip1.SetActive(false);
        }
        
        // Level 66 always hides SkipTip1, overriding the result above.
        if(BaseSingleTon<BattleManager>.Instance._currentLevelId == 66)
        {
            SkipTip1.SetActive(false);
        }
    }

    /// <summary>
    /// 为数字赋值 用于顶出剧情细纲的时候打开的顶出界面
    /// </summary>
    /// <param name="images"></param>
    /// <param name="numbs"></param>
    public void SetNum(List<TransImage> images, List<int> numbs)
    {
        // Images and numbers are paired by index, so numbs needs at least as many entries as
        // images. Each image loads the sprite named 阶段数字 plus the number, such as 阶段数字3.
        for (int i = 0; i < images.Count; i++)
        {
            images[i].SetSpriteAsync("阶段数字" + numbs[i]); 
        }
    }
    /// <summary>
    /// 只打开自己关闭其他
    /// </summary>
    /// <param name="self"></param>
    public void CloseOther(PanelBase self)
    {
        // Hides every managed panel except self; self is not shown here.
        Panels.ForEach(a =>
        {
            if (a != self) a.Hide();
        });
    }
    /// <summary>
    /// 当语言修改时调用
    /// </summary>
    /// <param name="args"></param>
    void ChangeLanguage(params object[] args)
    {
        // Runs through the language-changed event registered in OnInit, and each BindLanguage
        // rechecks itself.
        Items.ForEach(a => a.CheckLanguage());
    }

    /// <summary>
    /// Raycasts the current mouse position against the canvas stored in OnInit. It returns true
    /// only if target itself is among the hits; a hit on a child of target does not count.
    /// </summary>
    public static bool MouseInTarget(GameObject target)
    {
        // PointerEventData是事件系统的一种类型，用在所有与指针事件相关的事件中
        // PointerEventData eventData需要传入当前的事件系统
        PointerEventData eventData = new PointerEventData(EventSystem.current);
        // 表示当前指针的位置
        eventData.position = Input.mousePosition;
        // 获取画布上的射线投射器
        GraphicRaycaster gr = m_Canvas.GetComponent<GraphicRaycaster>();
        // 声明一个用来保存射线投射到的对象（UGUI控件）的集合
        List<RaycastResult> results = new List<RaycastResult>();
        //进行射线投射（把eventData中保存的落点坐标发射出去）
        gr.Raycast(eventData, results);
     
        //上方的判断方法会吧所有（只包括Image组件或Text组件）的UGUI控件都检测一遍，
        //如果该UGUI控件能够接收射线投射，就认为是射线投射到的对象，就会把射线投射到该UGUI控件保存到results集合中
        //此时，results集合中保存的就是本次射线投射到的所有UGUI控件
        foreach (RaycastResult result in results)
        {
            if(result.gameObject == target)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Shared helper transform: GetPos moves it, so each call changes its position.
    /// </summary>
    public static RectTransform Point;
    /// <summary>
    /// 根据某个物体的world坐标去获得改物体根据UI来进行改变坐标之后的localPosition
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public static Vector2 GetPos(Vector3 pos)
    {
        // Sets Point's world position and reads back its anchoredPosition, which is relative to
        // Point's parent and anchors.
        Point.position = pos;
        return Point.anchoredPosition;
    }
    public void OpenSteamPage(int id)
    {
        // The click sound plays even without Steam; the store overlay opens with the add-to-cart
        // flag only when SteamManager is initialized, with id cast to an app id.
        AudioMgr.PlaySound(MonoSingleton<AudioMgr>.Instance.ClickClip, AudioMgr.AudioType.Sound, true);
        //打开steam的商店页面
        if (SteamManager.Initialized)
        {
            SteamFriends.ActivateGameOverlayToStore(new AppId_t((uint)id), EOverlayToStoreFlag.k_EOverlayToStoreFlag_AddToCart);
        }
    }
    /// <summary>
    /// 打开目录
    /// </summary>
    /// <param name="path">你要打开的目录的路径</param>
    public static void OpenDirectory(string path)
    {
        // Null or empty paths are ignored. Other paths have forward slashes turned into
        // backslashes and are passed to explorer.exe.
        if (string.IsNullOrEmpty(path))
        {
            return;
        }
        path = path.Replace("/", "\\");
        System.Diagnostics.Process.Start("explorer.exe", path);
    }
    public void OpenURL(string url)
    {
        // URLs go through the same explorer.exe call as directories.
        OpenDirectory(url);
    }
    public void OpenDLCURL()
    {
        // Replaces a fixed data-folder segment of the streaming-assets path with another folder
        // name; if the segment is absent, the path is unchanged.
        string url = Application.streamingAssetsPath.Replace("Touhou\u00A0Hero\u00A0of\u00A0Ice\u00A0Fairy_Data/StreamingAssets", "DLC - Supporter Pack");
        OpenURL(url);
    }

    /// <summary>
    /// Named levels for NeedReturn: NavigateAndClick runs every check, as level 5 does.
    /// </summary>
    public enum Ignore { NavigateAndClick = 5 }

    //level 5 覆盖对话框
    //level 4 否 正在切换面板
    //level 3 否
    //level 2 否 突进冷却中
    //level 1 否 攻击CD
    //level null 否 面板正在进行开打关闭动画
    public static bool NeedReturn(GameObject go, int level = 5, bool back = false, bool ignoreStack = false)
    {
        // Returns true when input on go should be ignored. The banner, lost focus, a player lock
        // and teaching block input at any level. Each later check costs one level: level 0 stops
        // after the active check, 1 adds CanOparte, 2 adds EnterCD, 3 adds BtnClickCD, and 4 or
        // more also checks the panel flags.
        if (DynamicPanel.Instance.Banner.gameObject.activeInHierarchy) return true;
        if (!Application.isFocused) return true;
        if (Player.Instance != null && Player.Instance.gameObject != null && Player.Instance.CantOparate > 0) return true;

        // back=true, or ignoreStack for the teaching stacked above the panel, lets input through
        // while teaching is shown.
        if (!back && !ignoreStack && DynamicPanel.Instance.ExistTeaching) return true;
        
        // An inactive go blocks input at every level, including 0.
        if (!go.activeInHierarchy)
        {
            return true;
        }
        level -= 1;
        if (level < 0)
        {
            return false;
        }
        if (!BaseMonoSingleTon<GameManager>.Instance.CanOparte)
        {
            return true;
        }
        level -= 1;
        if (level < 0)
        {
            return false;
        }
        if (DynamicPanel.Instance.EnterCD > 0)
        {
            return true;
        }
        level -= 1;
        if (level < 0)
        {
            return false;
        }
        if (DynamicPanel.Instance.BtnClickCD > 0)
        {
            return true;
        }
        level -= 1;
        if (level < 0)
        {
            return false;
        }
        // Blocks input while go's PanelBase is showing or hiding; a go without PanelBase passes.
        if (go.GetComponent<PanelBase>() != null)
        {
            if (go.GetComponent<PanelBase>().HideDuration || go.GetComponent<PanelBase>().ShowDuration)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Lighter gate that checks only the banner, go's activity, EnterCD and the panel show and hide
    /// flags. It skips the focus, player lock, teaching, CanOparte and BtnClickCD checks.
    /// </summary>
    public static bool NeedReturn1(GameObject go)
    {
        if (DynamicPanel.Instance.Banner.gameObject.activeInHierarchy) return true;
        if (!go.activeInHierarchy)
        {
            return true;
        }
        if (DynamicPanel.Instance.EnterCD > 0)
        {
            return true;
        }
        if (go.GetComponent<PanelBase>() != null)
        {
            if (go.GetComponent<PanelBase>().HideDuration || go.GetComponent<PanelBase>().ShowDuration)
            {
                return true;
            }
        }
        return false;
    }
}
