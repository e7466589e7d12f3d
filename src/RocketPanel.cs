/*
 * Drives every screen of the rocket minigame's UI: the start menu, the tech upgrade page, the
 * notes viewer, the leaderboard, the in-flight HUD with its pause menu, and the results screen,
 * all held as children in Pages. Input events from InputMgr and the button Enter/Click callbacks
 * wired in InitBtn update a set of selected-index fields, and SouthD, MoveV and MoveH read those
 * fields against whichever page is active to move the highlight or click.
 * GameManagerRocket.Instance.Step selects how Change, Back and Back1 behave: 0 on the start page,
 * 1 while flying, 2 on the results. Upgrade levels, coins, best scores and rank live in
 * SaveManager's CurSave2Data, which ScienceLevel and OpenGameover modify and save. Update runs the
 * timers, the hold-to-exit progress bars and the hold-to-launch charge that calls GameStart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using LitJson;
using Spine.Unity;
using Spine.Unity.Examples;
using UnityEngine;
using UnityEngine.Scripting.APIUpdating;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;
using Random = System.Random;

public class RocketPanel : PanelBase
{
    [FieldName("最高里程")] public Text BestM;

    /// <summary>
    /// The code indexes these by fixed position: 0 start menu, 1 tech page, 2 notes, 3 leaderboard,
    /// 4 in-flight HUD, 5 results. Several checks test activeInHierarchy of two pages at once,
    /// because 1 and 3 can be shown over 5, and 2 over 4.
    /// </summary>
    [FieldName("子页面")] public List<GameObject> Pages;
    
    /// <summary>
    /// Sprite asset names for the note pages; MoveH steps CurSelectedIndexNotePage using
    /// Notes.Count and loads Notes at that index.
    /// </summary>
    [Header("教学页面图片资源名")] public List<string> Notes;

    /// <summary>
    /// Optional; when non-empty, MoveH reads Numbs at the note index plus one, not at the note
    /// index itself.
    /// </summary>
    [Header("数字图片资源名，选填")] public List<string> Numbs;
    
    /// <summary>
    /// Receives the zero-based note index as plain text in MoveH.
    /// </summary>
    [FieldName("当前页数文本")]
    public TransText CurPageIndex;
    
    [FieldName("总页数文本")]
    public TransText TotalPageIndex;
    
    [FieldName("当前记录图片")]
    public TransImage CurNoteImage;
    
    [FieldName("当前页数图片")]
    public TransImage CurPageIndexImage;
    
    [FieldName("总页数图片")]
    public TransImage TotalPageIndexImage;
    
    /// <summary>
    /// Each child is one leaderboard row whose children InitRank reads as 0 rank (colour only), 1
    /// name and 2 score; rows are filled from the sorted ranking by child index, so the ranking
    /// must have at least as many entries as there are children.
    /// </summary>
    [FieldName("排行榜元素父物体")] public Transform RankItemParent;
    
    [FieldName("玩家成绩")] public Text PlayerScore;
    
    [FieldName("玩家名字")] public Text PlayerID;
    
    [FieldName("玩家排名")] public Text PlayerRank;

    [FieldName("行驶里程文本")]
    public Text MileageText;

    [FieldName("速度文本")]
    public TransText SpeedText;

    [FieldName("分数文本")]
    public Text ScoreText;

    [FieldName("加分倍率")] public Text ScoreRate;

    [FieldName("侦察机数量")] public Text RamainCount;

    [FieldName("加分倍率动画组件")] public Animator ScoreRateAnim;

    [FieldName("加分倍率进度条")]
    public Image ScoreRateImage;

    [FieldName("燃料进度条")]
    public Image FuelImage;
    
    [FieldName("氧气进度条")]
    public Image OImage;
    
    /// <summary>
    /// Start-menu entries; a list position is the case number handled by the click switch in
    /// InitBtn: 0 tech, 1 notes, 2 leaderboard, 3 hold to exit.
    /// </summary>
    [Header("首页菜单按钮")] public List<TortabexButton> Menus;

    /// <summary>
    /// Pause-menu entries; click cases in InitBtn are 0 resume, 1 restart, 2 notes, 3 hold to exit.
    /// </summary>
    [Header("游戏界面菜单按钮")] public List<TortabexButton> Menus1;
    
    /// <summary>
    /// One entry per upgrade; the selected position is the index passed to ScienceLevel.
    /// </summary>
    [Header("科技页面选项按钮")] public List<TortabexButton> ScienceItem;

    //游戏结束后的内容

    [Header("游戏结束界面")]
    [FieldName("死亡情况")]
    public TransText DeathType;
    
    [FieldName("撞到障碍物死亡")]
    public int DeathType1 = 5245453;
    
    [FieldName("撞到边界死亡")]
    public int DeathType2 = 5245455;
    
    [FieldName("氧气耗尽死亡")]
    public int DeathType3 = 5245452;
    
    [FieldName("自爆炸死")]
    public int DeathType4 = 5245454;
    
    [FieldName("结算界面里程")]
    public Text OverPageMileageText;
    
    [FieldName("刷新里程记录的时候显示的New")]
    public GameObject New1;
    
    [FieldName("结算界面分数")]
    public Text OverPageScoreText;
    
    [FieldName("里程换算的分数")]
    public Text HuanSuanFneShu;
    
    [FieldName("结算界面历史最高分")]
    public Text OverPageBestScoreText;
    
    [FieldName("刷新分数记录的时候显示的New")]
    public GameObject New2;
    
    [FieldName("总货币")]
    public Text TotalCoin;
    
    [FieldName("新增货币")]
    public Text NewCoin;
    
    /// <summary>
    /// Results buttons as a grid read as OverPageButtons[y].Buttons[x]; InitBtn wires x0/y0
    /// leaderboard, x0/y1 tech, x1/y1 play again, x0/y2 exit to the start page.
    /// </summary>
    [Header("结算界面按钮")] public List<TortabexButtonList> OverPageButtons;
    
    /// <summary>
    /// Fixed rival entries as (text id, score). InitRank and OpenGameover add the player as id
    /// 1741010 with the saved best score; each id is the key into ConfigManager.cfgText for the
    /// displayed name.
    /// </summary>
    public List<(int,float)> RankDatas = new List<(int, float)>
    {
        (1741007,1875),
        (1741006,4125),
        (1741005,5950),
        (1741004,7825),
        (1741003,10250),
        (1741002,14750),
        (1741001,18125)
    };

    /// <summary>
    /// Indexed by the current level of upgrade 0, which runs from 0 to 4. At level 4 UpdateBtnState
    /// and UpdateSciencePage still read Cost1[4], so each Cost list needs five entries even though
    /// no purchase happens at that level.
    /// </summary>
    [Header("蓄力喷射升级消耗")] public List<float> Cost1;

    /// <summary>
    /// Same layout as Cost1; Cost2 to Cost5 belong to upgrades 1 to 4.
    /// </summary>
    [Header("超光速引擎升级消耗")] public List<float> Cost2;

    [Header("侦察兵升级消耗")] public List<float> Cost3;

    [Header("操控升级消耗")] public List<float> Cost4;

    [Header("雷达升级消耗")] public List<float> Cost5;

    /// <summary>
    /// Highlighted start-menu entry; Back and Back1 set it to the entry that opened the page being
    /// left, so returning lands on that entry.
    /// </summary>
    [HideInInspector]
    public int CurSelectedIndexStartPage;
    
    [HideInInspector]
    public int CurSelectedIndexGamePage;

    [HideInInspector]
    public int CurSelectedIndexSciencePage;
    
    [HideInInspector]
    public int CurSelectedIndexNotePage;
    
    /// <summary>
    /// Column within the current results row; MoveH moves it and MoveV resets it to 0.
    /// </summary>
    [HideInInspector]
    public int CurSelectedIndex_X_OverPage;

    /// <summary>
    /// Results row; MoveV steps it through OverPageButtons.
    /// </summary>
    [HideInInspector]
    public int CurSelectedIndex_Y_OverPage;

    /// <summary>
    /// Per upgrade, four alternative objects: Btns buy at level 0, Btns1 upgrade at levels 1 to 3,
    /// Btns2 at level 4 when the upgrade is switched on, Btns3 at level 4 when it is off.
    /// UpdateBtnState shows at most one of them.
    /// </summary>
    [Header("科技界面按钮购买")] public List<GameObject> Btns;

    [Header("科技界面按钮升级")] public List<GameObject> Btns1;

    [Header("科技界面按钮关闭")] public List<GameObject> Btns2;

    [Header("科技界面按钮开启")] public List<GameObject> Btns3;

    /// <summary>
    /// Shown when the upgrade has reached level 4.
    /// </summary>
    [Header("科技界面满级提示")] public List<GameObject> Marks;

    [FieldName("解锁文本颜色")] public Color UnlockColor;

    [FieldName("科技界面金币")] public Text ScienceCoin;

    /// <summary>
    /// UpdateSciencePage writes the same current-level cost into ScienceCost1 and ScienceCost11;
    /// the pairs for upgrades 2 to 5 follow the same pattern.
    /// </summary>
    [FieldName("科技1升级或购买消耗")] public Text ScienceCost1;
    
    [FieldName("科技1升级或购买消耗")] public Text ScienceCost11;
    
    [FieldName("科技2升级或购买消耗")] public Text ScienceCost2;
    
    [FieldName("科技2升级或购买消耗")] public Text ScienceCost22;
    
    [FieldName("科技3升级或购买消耗")] public Text ScienceCost3;
    
    [FieldName("科技3升级或购买消耗")] public Text ScienceCost33;
    
    [FieldName("科技4升级或购买消耗")] public Text ScienceCost4;
    
    [FieldName("科技4升级或购买消耗")] public Text ScienceCost44;
    
    [FieldName("科技5升级或购买消耗")] public Text ScienceCost5;
    
    [FieldName("科技5升级或购买消耗")] public Text ScienceCost55;
    
    /// <summary>
    /// Level descriptions for upgrade 0; UpdateBtnState colours Texts1[0] to Texts1[3] directly, so
    /// each of these lists needs at least four entries.
    /// </summary>
    [FieldName("科技1条目")] 
    public List<Text> Texts1;
    [FieldName("科技2条目")] 
    public List<Text> Texts2;
    [FieldName("科技3条目")] 
    public List<Text> Texts3;
    [FieldName("科技4条目")] 
    public List<Text> Texts4;
    [FieldName("科技5条目")] 
    public List<Text> Texts5;

    /// <summary>
    /// True while a hold-to-exit is pending; start or pause menu case 3 and Down set it, and Update
    /// consumes it each frame.
    /// </summary>
    private bool m_Click;
    /// <summary>
    /// Seconds held so far; Update divides it by ClickTime to get the fill. Set to 0 when a hold
    /// starts and to -99 when one ends.
    /// </summary>
    private float m_Cur;

    /// <summary>
    /// Whether the start menu is expanded. Change flips it at Step 0 and DelayShow forces it false.
    /// Start-menu clicks and navigation need it true, and the launch charge in Update needs it
    /// false.
    /// </summary>
    private bool Open;
    /// <summary>
    /// Progress fill for hold-to-exit on the start page; its parent object is the visible bar.
    /// Fill1 is the matching fill for the pause menu over the HUD.
    /// </summary>
    [FieldName("退出按钮填充")]
    public Image Fill = null;
    [FieldName("退出按钮填充")]

    public Image Fill1 = null;
    
    /// <summary>
    /// Hold duration in seconds; with 2, holding for 0.5 s gives a fill of 0.25.
    /// </summary>
    [FieldName("需要按压时长")]
    public float ClickTime;

    /// <summary>
    /// Plays the launch-charge clip loaded in DelayShow; m_Audio1 plays the hold-to-exit clip.
    /// </summary>
    private AudioSource m_Audio;
    private AudioSource m_Audio1;

    [HideInInspector] public bool A = false;

    /// <summary>
    /// Gate checked by SouthD, MoveV, MoveH, Back and Back1; set through CanOprate and forced true
    /// when the results open.
    /// </summary>
    private bool m_CanOprate = true;

    private bool m_Open1;

    /// <summary>
    /// Whether the pause menu over the HUD is open; Change flips it together with Time.timeScale.
    /// </summary>
    [HideInInspector]
    public bool Open1
    {
        get => m_Open1;
        set => m_Open1 = value;
    }

    [FieldName("加分倍率字体")] public List<Font> Fonts;

    [FieldName("侦察机父物体")] public GameObject PlaneParent;

    [FieldName("排名提升")] public Text RankUp;

    [FieldName("当前排名")] public Text CurRank;

    [FieldName("排名上升字体")] public Font RankupFont;

    [FieldName("排名下降字体")] public Font RankdownFont;

    /// <summary>
    /// Allows the hold-to-launch charge in Update; cleared when a launch fires and set again by
    /// ShowPage(0).
    /// </summary>
    [HideInInspector]
    public bool CanShoot = true;
     /// <summary>
     /// Debounce for Change: each toggle sets it to 0.5 s, and Update counts it down.
     /// </summary>
     private float m_ChangeCD = 0f;
     /// <summary>
     /// Seconds the launch input has been held; the launch fires once it passes 1 s.
     /// </summary>
     private float m_Shoot = 0f;

     public static RocketPanel Instance;

     /// <summary>
     /// Update counts this down with Time.deltaTime; while it is above zero, Back on the results
     /// page does not leave the results.
     /// </summary>
     private float m_BackDelay;

     /// <summary>
     /// Shared cooldown counted down with TimeManager.DeltaTime. Back and Back1 set it to 0.4 s and
     /// OpenScience to 0.2 s; OpenNote and OpenRank only test it.
     /// </summary>
     public float m_CD;

     /// <summary>
     /// Runs once. It adds the two AudioSources at global times sound volume, registers this panel
     /// as Instance, hides it and subscribes the input callbacks: East and right mouse go to Back,
     /// Start and North to Back1, and single and long vertical and horizontal actions go to MoveV
     /// and MoveH. InitBtn comes last because its closures index into the serialized lists.
     /// </summary>
     public override void Init()
     {
         base.Init();
         // The notes popup raises this event when it closes; CloseNote answers with Back(0).
         EventMgr.RegisterEvent("关闭小火箭记录", CloseNote);
         m_Audio = gameObject.AddComponent<AudioSource>();
         m_Audio1 = gameObject.AddComponent<AudioSource>();
         m_Audio.volume = AudioMgr.GlobalVolume * AudioMgr.SoundVolume;
         m_Audio1.volume = AudioMgr.GlobalVolume * AudioMgr.SoundVolume;
         m_Audio.playOnAwake = false;
         m_Audio1.playOnAwake = false;
         Instance = this;
         
         this.gameObject.SetActive(false);
         InputMgr.SouthD += SouthD;
         InputMgr.SouthU += SouthU;
         InputMgr.EastD += Back;
         InputMgr.Mouse1D += Back;
         InputMgr.StartD += Back1;
         InputMgr.NorthD += Back1;
         InputMgr.VAction += MoveV;
         InputMgr.VActionLong += MoveV;
         InputMgr.HAction += MoveH;
         InputMgr.HActionLong += MoveH;
         InputMgr.SelectD += Change;
         InitBtn();
     }

    /// <summary>
    /// Stops both clips so that a charge or hold sound does not keep playing after the panel is
    /// disabled.
    /// </summary>
    public override void OnDisable()
    {
        if(m_Audio!=null)m_Audio.Stop();
        if(m_Audio1!=null)m_Audio1.Stop();
        base.OnDisable();
    }

    private object CloseNote(object[] arg)
    {
        Back(0);
        return null;
    }

    /// <summary>
    /// Select-button handler that opens or closes the current menu. At Step 0 it expands or
    /// collapses the start menu, at Step 1 it pauses or resumes the flight, and otherwise it opens
    /// the leaderboard from the results. m_ChangeCD limits toggles to one per 0.5 s.
    /// </summary>
    public void Change(float obj)
    {
        print(1111111);

        if (UIMgr.NeedReturn(this.gameObject, 5))
        {
            return;
        }
        
        if (m_ChangeCD > 0)
        {
            return;
        }

        if (GameManagerRocket.Instance.Step == 0)
        {
            if (!Pages[0].gameObject.activeInHierarchy)
            {
                return;
            }
            
            m_ChangeCD = 0.5f;
            
            // Collapsing resets both selections to 0, so the next expand starts at the top entry.
            if (Open)
            {
                CurSelectedIndexGamePage = 0;
                CurSelectedIndexStartPage = 0;
                AudioMgr.PlaySound(GameManagerRocket.Instance.Config.FoldClip);
                GetComponent<Animator>().Play("收缩菜单");
            }
            else
            {
                AudioMgr.PlaySound(GameManagerRocket.Instance.Config.OpenClip);
                GetComponent<Animator>().Play("展开菜单");
                // Highlights the remembered entry and exits all the others, because each menu
                // button keeps its own Enter/Exit state.
                for (int i = 0; i < Menus.Count; i++)
                {
                    if (i == CurSelectedIndexStartPage)
                    {
                        Menus[i].Enter(CallMode.Other);
                    }
                    else
                    {
                        Menus[i].Exit(CallMode.Other);
                    }
                }
            }
            
            Open = !Open;
        }
        else if (GameManagerRocket.Instance.Step == 1)
        {
            // There is no pause while the player object is missing or reports CantPause.
            if (PlayerRocket.Instance == null || PlayerRocket.Instance.CantPause)
            {
                return;
            }
            
            if (!Pages[4].gameObject.activeInHierarchy)
            {
                return;
            }
            
            m_ChangeCD = 0.5f;
            
            // Resume path. Audio and music continue at once, but Time.timeScale returns to 1 only
            // after 400 ms of unscaled time. This matches CantOprate = 0.4, so the collapse
            // animation plays before the game moves again.
            if (Open1)
            {
                AudioMgr.Resume(true,true,true,true);
                CurSelectedIndexGamePage = 0;
                CurSelectedIndexStartPage = 0;
                AudioMgr.PlaySound(GameManagerRocket.Instance.Config.FoldClip);
                BGMManager.Instance.UnPause();
                m_InMenu = false;
                Pages[4].gameObject.GetComponent<Animator>().Play("小火箭游戏界面按钮收缩");
                GameManagerRocket.Instance.CantOprate = 0.4f;
                TimeManager.Timer.AddUnscaledTimeTask((a) =>
                {
                    Time.timeScale = 1;
                    
                }, 400, TimeUnit.Millisecond);
            }
            else
            {
                // Pause path. Music and sounds pause, the first pause entry is highlighted, and
                // Time.timeScale goes to 0. That also freezes anything using scaled time,
                // including m_BackDelay and m_Shoot in Update.
                AudioMgr.PlaySound(GameManagerRocket.Instance.Config.OpenClip);
                BGMManager.Instance.Pause();
                CurSelectedIndexGamePage = 0;
                for (int i = 0; i < Menus1.Count; i++)
                {
                    if (i == CurSelectedIndexGamePage)
                    {
                        Menus1[i].Enter(CallMode.Other);
                    }
                    else
                    {
                        Menus1[i].Exit(CallMode.Other);
                    }
                }
                AudioMgr.Pause(true,true,true,true);
                m_InMenu = true;
                Time.timeScale = 0;
                Pages[4].gameObject.GetComponent<Animator>().Play("小火箭游戏界面按钮展开");
            }
            
            Open1 = !Open1;
        }
        else
        {
            // Results stage: the leaderboard opens only when neither the tech page nor the
            // leaderboard is already shown over the results.
            if (Pages[5].gameObject.activeInHierarchy && !Pages[1].activeInHierarchy && !Pages[3].activeInHierarchy)
            {
                OpenRank();
            }
        }
    }

    [HideInInspector]
    public bool m_InMenu = false;

    public void EnterMenu()
    {
        m_InMenu = true;
    }
    
    public void ExitMenu()
    {
        m_InMenu = false;
    }
     /// <summary>
     /// Releasing confirm on the start page cancels a pending hold-to-exit, resetting the progress
     /// and hiding both bars. On other pages it does nothing; there Update cancels the hold once
     /// South drops to 0.1 or below and the pointer is not down.
     /// </summary>
     private void SouthU(float obj)
    {
        if (UIMgr.NeedReturn(this.gameObject, 5))
        {
            return;
        }
        
        if (!Pages[0].gameObject.activeInHierarchy)
        {
            return;
        }
        
        m_Click = false;
        m_Cur = 0;
        Fill.transform.parent.gameObject.SetActive(false);
        Fill1.transform.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Refreshes the tech page for upgrades 0 to 3 from the save: the coin total, the level text
    /// colours, which button variant is visible, whether buy or upgrade is clickable, and the cost
    /// label inside each button. Texts whose index is below the level get UnlockColor, so level 2
    /// gives Texts1[0] and [1] UnlockColor and [2] and [3] gray.
    /// </summary>
    public void UpdateBtnState()
    {
        int scienceLevel = BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceLevel[0];
        float realVal = BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketTotalCoin;
        ScienceCoin.text = Mathf.RoundToInt(realVal).ToString();

        // Affordability at the current level; with 300 coins and Cost1[1] = 250 at level 1, enough
        // is true. The buy and upgrade buttons both take this value, and at level 4 both are
        // hidden anyway.
        bool enough = realVal >= Cost1[scienceLevel];

        switch (scienceLevel)
        {
            case 0:
                Texts1[0].color = Color.gray;
                Texts1[1].color = Color.gray;
                Texts1[2].color = Color.gray;
                Texts1[3].color = Color.gray;
                break;
            case 1:
                Texts1[0].color = UnlockColor;
                Texts1[1].color = Color.gray;
                Texts1[2].color = Color.gray;
                Texts1[3].color = Color.gray;
                break;
            case 2:
                Texts1[0].color = UnlockColor;
                Texts1[1].color = UnlockColor;
                Texts1[2].color = Color.gray;
                Texts1[3].color = Color.gray;
                break;
            case 3:
                Texts1[0].color = UnlockColor;
                Texts1[1].color = UnlockColor;
                Texts1[2].color = UnlockColor;
                Texts1[3].color = Color.gray;
                break;
            case 4:
                Texts1[0].color = UnlockColor;
                Texts1[1].color = UnlockColor;
                Texts1[2].color = UnlockColor;
                Texts1[3].color = UnlockColor;
                break;
        }
        
        Btns[0].SetActive(scienceLevel == 0);
        Btns1[0].SetActive(scienceLevel == 1 || scienceLevel == 2 || scienceLevel == 3);
        Btns2[0].SetActive(scienceLevel == 4 && BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceOpenState[0] == 1);
        Btns3[0].SetActive(scienceLevel == 4 && BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceOpenState[0] == 0);
        Marks[0].SetActive(scienceLevel == 4);
        Btns[0].GetComponent<Button>().interactable = enough;
        Btns1[0].GetComponent<Button>().interactable = enough;
        // The cost label is found by the child path 消耗/消耗 under each button and shows the float
        // cost's default string.
        Btns[0].GetComponent<Button>().transform.Find("消耗").Find("消耗").GetComponent<Text>().text = Cost1[scienceLevel].ToString();
        Btns1[0].GetComponent<Button>().transform.Find("消耗").Find("消耗").GetComponent<Text>().text = Cost1[scienceLevel].ToString();
        
        // Same steps for upgrade 1 using Cost2 and Texts2; upgrades 2 and 3 follow below with
        // Cost3 and Cost4.
        scienceLevel = BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceLevel[1];
        enough = realVal >= Cost2[scienceLevel];
        
        switch (scienceLevel)
        {
            case 0:
                Texts2[0].color = Color.gray;
                Texts2[1].color = Color.gray;
                Texts2[2].color = Color.gray;
                Texts2[3].color = Color.gray;
                break;
            case 1:
                Texts2[0].color = UnlockColor;
                Texts2[1].color = Color.gray;
                Texts2[2].color = Color.gray;
                Texts2[3].color = Color.gray;
                break;
            case 2:
                Texts2[0].color = UnlockColor;
                Texts2[1].color = UnlockColor;
                Texts2[2].color = Color.gray;
                Texts2[3].color = Color.gray;
                break;
            case 3:
                Texts2[0].color = UnlockColor;
                Texts2[1].color = UnlockColor;
                Texts2[2].color = UnlockColor;
                Texts2[3].color = Color.gray;
                break;
            case 4:
                Texts2[0].color = UnlockColor;
                Texts2[1].color = UnlockColor;
                Texts2[2].color = UnlockColor;
                Texts2[3].color = UnlockColor;
                break;
        }
        
        Btns[1].SetActive(scienceLevel == 0);
        Btns1[1].SetActive(scienceLevel == 1 || scienceLevel == 2 || scienceLevel == 3);
        Btns2[1].SetActive(scienceLevel == 4 && BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceOpenState[1] == 1);
        Btns3[1].SetActive(scienceLevel == 4 && BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceOpenState[1] == 0);
        Marks[1].SetActive(scienceLevel == 4);
        Btns[1].GetComponent<Button>().interactable = enough;
        Btns1[1].GetComponent<Button>().interactable = enough;
        Btns[1].GetComponent<Button>().transform.Find("消耗").Find("消耗").GetComponent<Text>().text = Cost2[scienceLevel].ToString();
        Btns1[1].GetComponent<Button>().transform.Find("消耗").Find("消耗").GetComponent<Text>().text =Cost2[scienceLevel].ToString();
        
        scienceLevel = BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceLevel[2];
        enough = realVal >= Cost3[scienceLevel];
        
        switch (scienceLevel)
        {
            case 0:
                Texts3[0].color = Color.gray;
                Texts3[1].color = Color.gray;
                Texts3[2].color = Color.gray;
                Texts3[3].color = Color.gray;
                break;
            case 1:
                Texts3[0].color = UnlockColor;
                Texts3[1].color = Color.gray;
                Texts3[2].color = Color.gray;
                Texts3[3].color = Color.gray;
                break;
            case 2:
                Texts3[0].color = UnlockColor;
                Texts3[1].color = UnlockColor;
                Texts3[2].color = Color.gray;
                Texts3[3].color = Color.gray;
                break;
            case 3:
                Texts3[0].color = UnlockColor;
                Texts3[1].color = UnlockColor;
                Texts3[2].color = UnlockColor;
                Texts3[3].color = Color.gray;
                break;
            case 4:
                Texts3[0].color = UnlockColor;
                Texts3[1].color = UnlockColor;
                Texts3[2].color = UnlockColor;
                Texts3[3].color = UnlockColor;
                break;
        }
        
        Btns[2].SetActive(scienceLevel == 0);
        Btns1[2].SetActive(scienceLevel == 1 || scienceLevel == 2 || scienceLevel == 3);
        Btns2[2].SetActive(scienceLevel == 4 && BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceOpenState[2] == 1);
        Btns3[2].SetActive(scienceLevel == 4 && BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceOpenState[2] == 0);
        Marks[2].SetActive(scienceLevel == 4);
        Btns[2].GetComponent<Button>().interactable = enough;
        Btns1[2].GetComponent<Button>().interactable = enough;
        Btns[2].GetComponent<Button>().transform.Find("消耗").Find("消耗").GetComponent<Text>().text = Cost3[scienceLevel].ToString();
        Btns1[2].GetComponent<Button>().transform.Find("消耗").Find("消耗").GetComponent<Text>().text = Cost3[scienceLevel].ToString();
        
        scienceLevel = BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceLevel[3];
        enough = realVal >= Cost4[scienceLevel];
        
        switch (scienceLevel)
        {
            case 0:
                Texts4[0].color = Color.gray;
                Texts4[1].color = Color.gray;
                Texts4[2].color = Color.gray;
                Texts4[3].color = Color.gray;
                break;
            case 1:
                Texts4[0].color = UnlockColor;
                Texts4[1].color = Color.gray;
                Texts4[2].color = Color.gray;
                Texts4[3].color = Color.gray;
                break;
            case 2:
                Texts4[0].color = UnlockColor;
                Texts4[1].color = UnlockColor;
                Texts4[2].color = Color.gray;
                Texts4[3].color = Color.gray;
                break;
            case 3:
                Texts4[0].color = UnlockColor;
                Texts4[1].color = UnlockColor;
                Texts4[2].color = UnlockColor;
                Texts4[3].color = Color.gray;
                break;
            case 4:
                Texts4[0].color = UnlockColor;
                Texts4[1].color = UnlockColor;
                Texts4[2].color = UnlockColor;
                Texts4[3].color = UnlockColor;
                break;
        }
        
        Btns[3].SetActive(scienceLevel == 0);
        Btns1[3].SetActive(scienceLevel == 1 || scienceLevel == 2 || scienceLevel == 3);
        Btns2[3].SetActive(scienceLevel == 4 && BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceOpenState[3] == 1);
        Btns3[3].SetActive(scienceLevel == 4 && BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceOpenState[3] == 0);
        Marks[3].SetActive(scienceLevel == 4);
        Btns[3].GetComponent<Button>().interactable = enough;
        Btns1[3].GetComponent<Button>().interactable = enough;
        Btns[3].GetComponent<Button>().transform.Find("消耗").Find("消耗").GetComponent<Text>().text = Cost4[scienceLevel].ToString();
        Btns1[3].GetComponent<Button>().transform.Find("消耗").Find("消耗").GetComponent<Text>().text = Cost4[scienceLevel].ToString();
    }
    /// <summary>
    /// Prepares the panel before showing it. It sets the portrait sprites, starts loading the two
    /// clips and refreshes the tech buttons. It then hides the exit bars and shows only the start
    /// page with its first entry highlighted. Finally it fades in and snaps the menu to its
    /// collapsed state, with both menus marked closed.
    /// </summary>
    protected override void DelayShow(Action hideEvent = null)
    {
        D();
        
        // Clip ids 0 and EnumAudioClip.A99999 are skipped, leaving the source's clip unchanged.
        // Loading is asynchronous, so a launch charge before the callback runs plays the previous
        // clip or nothing.
        if (GameManagerRocket.Instance.Config.StartClip != 0 && GameManagerRocket.Instance.Config.StartClip!=EnumAudioClip.A99999)
        {
            BaseSingleTon<AssetManager>.Instance.LoadAssetAsync<AudioClip>(DataMgr.AudioClipPathDic[GameManagerRocket.Instance.Config.StartClip].path,(clip=>
            {
                m_Audio.clip = clip;
                // The callback sets volume to SoundVolume alone, replacing the global-times-sound
                // value set in Init.
                m_Audio.volume = AudioMgr.SoundVolume;
            }));
        }
        
        if (GameManagerRocket.Instance.Config.BackXuliClip != 0 && GameManagerRocket.Instance.Config.BackXuliClip != EnumAudioClip.A99999)
        {
            BaseSingleTon<AssetManager>.Instance.LoadAssetAsync<AudioClip>(
                DataMgr.AudioClipPathDic[GameManagerRocket.Instance.Config.BackXuliClip].path, (clip =>
                {
                    m_Audio1.clip = clip;
                    m_Audio1.volume = AudioMgr.SoundVolume;
                }));
        }

        UpdateBtnState();
        
        Fill.transform.parent.gameObject.SetActive(false);
        Fill1.transform.parent.gameObject.SetActive(false);
        
        Pages.ForEach(a=>a.SetActive(false));
        Pages[0].SetActive(true);
        CurSelectedIndexStartPage = 0;
        for (int i = 0; i < Menus.Count; i++)
        {
            if (i == CurSelectedIndexStartPage)
            {
                Menus[i].Enter(CallMode.Other);
            }
            else
            {
                Menus[i].Exit(CallMode.Other);
            }
        }
        // After the base call, HideEvent is assigned again with the same callback.
        base.DelayShow(hideEvent);
        HideEvent = hideEvent;
        FadeIn(false);
        GetComponent<Animator>().Play("瞬间收缩");
        Open = false;
        Open1 = false;
    }

    protected override void DelayHide()
    {
        base.DelayHide();
        FadeOut(false);
    }

    /// <summary>
    /// Wires the Enter and Click callbacks once. Each loop copies i into fi so every closure keeps
    /// its own index instead of the loop's final value. Enter callbacks store the index and, on
    /// mouse hover, call MoveV(0) or MoveH(0), which re-apply the highlight at the stored index
    /// without moving it.
    /// </summary>
    private void InitBtn()
    {
        for (int i = 0; i < Menus.Count; i++)
        {
            var fi = i;
            Menus[fi].EnterAction = a =>
            {
                AudioMgr.PlaySound(GameManagerRocket.Instance.Config.Selected);
                CurSelectedIndexStartPage = fi;

                if (a == CallMode.Mouse)
                {
                    MoveV(0);
                }
            };
            Menus[fi].ClickAction = a =>
            {
                // Clicks are ignored while the start menu is collapsed.
                if (Open)
                {
                    switch (CurSelectedIndexStartPage)
                    {
                        case 0:
                            // Tech and notes stay locked while the save's First flag is set;
                            // Update grays their icons on the same flag.
                            if (BaseSingleTon<SaveManager>.Instance.CurSave2Data.First)
                            {
                                return;
                            }
                            AudioMgr.PlaySound(GameManagerRocket.Instance.Config.Confirm);
                            OpenScience(true);
                            break;
                        case 1:
                            if (BaseSingleTon<SaveManager>.Instance.CurSave2Data.First)
                            {
                                return;
                            }
                            AudioMgr.PlaySound(GameManagerRocket.Instance.Config.Confirm);
                            OpenNote();
                            break;
                        case 2:
                            AudioMgr.PlaySound(GameManagerRocket.Instance.Config.Confirm);
                            OpenRank();
                            break;
                        // Exit needs a hold. This only starts the progress; Update finishes it
                        // after ClickTime seconds or cancels it on release.
                        case 3:
                            m_Click = true;
                            m_Cur = 0;
                            Fill.fillAmount = 0;
                            Fill1.fillAmount = 0;
                            Fill.transform.parent.gameObject.SetActive(true);
                            Fill1.transform.parent.gameObject.SetActive(true);
                            break;
                    }
                }
            };
        }

        for (int i = 0; i < Menus1.Count; i++)
        {
            var fi = i;
            Menus1[fi].EnterAction = a =>
            {
                AudioMgr.PlaySound(GameManagerRocket.Instance.Config.Selected);
                CurSelectedIndexGamePage = fi;

                if (a == CallMode.Mouse)
                {
                    MoveV(0);
                }
            };
            Menus1[fi].ClickAction = a =>
            {
                if (Open1)
                {
                    switch (CurSelectedIndexGamePage)
                    {
                        // Resume: Change(0) closes the pause menu because Open1 is true.
                        case 0:
                            Change(0);
                            break;
                        case 2:

                            // Notes from the pause menu stay locked while FirstGameStart is set.
                            if (BaseSingleTon<SaveManager>.Instance.CurSave2Data.FirstGameStart)
                            {
                                return;
                            }
                            
                            Pages[4].gameObject.GetComponent<Animator>().Play("小火箭游戏界面按钮收缩");
                            OpenNote();
                            AudioMgr.PlaySound(GameManagerRocket.Instance.Config.Confirm);
                            break;
                        // Restart. Change(0) first closes the pause menu and schedules timeScale
                        // back to 1. The current run is then cleared, and Step is set to 2 before
                        // GameStart begins a new run.
                        case 1:
                            Change(0);
                            CameraFollowRocket.Instance.Follow = false;
                            if (PlayerRocket.Instance)
                            {
                                PlayerRocket.Instance.Clear();
                            }

                            if (GameManagerRocket.Instance.RewardStage)
                            {
                                BGMManager.Instance.StopAllCoroutines();
                                StartCoroutine(BGMManager.Instance.Exit());
                            }

                            GameManagerRocket.Instance.Step = 2;
                            GameManagerRocket.Instance.GameStart();
                            break;
                        case 3:
                            m_Click = true;
                            m_Cur = 0;
                            Fill.fillAmount = 0;
                            Fill1.fillAmount = 0;
                            Fill.transform.parent.gameObject.SetActive(true);
                            Fill1.transform.parent.gameObject.SetActive(true);
                            break;
                    }
                }
            };
        }

        for (int i = 0; i < ScienceItem.Count; i++)
        {
            var fi = i;
            ScienceItem[fi].EnterAction = a =>
            {
                CurSelectedIndexSciencePage = fi;
                if (a == CallMode.Mouse)
                {
                    MoveV(0);
                }
                AudioMgr.PlaySound(GameManagerRocket.Instance.Config.Selected);
            };
            
            // Uses CurSelectedIndexSciencePage rather than fi; for a mouse click, the Enter
            // callback has already set it to this item.
            ScienceItem[fi].ClickAction = a =>
            {
                switch (CurSelectedIndexSciencePage)
                {
                    case 0:
                        ScienceLevel(0);
                        break;
                    case 1:
                        ScienceLevel(1);
                        break;
                    case 2:
                        ScienceLevel(2);
                        break;
                    case 3:
                        ScienceLevel(3);
                        break;
                    case 4:
                        ScienceLevel(4);
                        break;
                }
            };
        }
        
        // Hovering a results button sets both grid coordinates to its cell, and MoveH(0) then
        // highlights that cell within its row.
        OverPageButtons[0].Buttons[0].EnterAction = a =>
        {
            AudioMgr.PlaySound(GameManagerRocket.Instance.Config.Selected);
            CurSelectedIndex_X_OverPage = 0;
            CurSelectedIndex_Y_OverPage = 0;
            if (a == CallMode.Mouse)
            {
                MoveH(0);
            }
        };
        OverPageButtons[1].Buttons[0].EnterAction = a =>
        {
            AudioMgr.PlaySound(GameManagerRocket.Instance.Config.Selected);
            CurSelectedIndex_X_OverPage = 0;
            CurSelectedIndex_Y_OverPage = 1;
            if (a == CallMode.Mouse)
            {
                MoveH(0);
            }
        };
        OverPageButtons[1].Buttons[1].EnterAction = a =>
        {
            AudioMgr.PlaySound(GameManagerRocket.Instance.Config.Selected);
            CurSelectedIndex_X_OverPage = 1;
            CurSelectedIndex_Y_OverPage = 1;
            if (a == CallMode.Mouse)
            {
                MoveH(0);
            }
        };
        OverPageButtons[2].Buttons[0].EnterAction = a =>
        {
            AudioMgr.PlaySound(GameManagerRocket.Instance.Config.Selected);
            CurSelectedIndex_X_OverPage = 0;
            CurSelectedIndex_Y_OverPage = 2;
            if (a == CallMode.Mouse)
            {
                MoveH(0);
            }
        };
        
        OverPageButtons[0].Buttons[0].ClickAction = a =>
        {
            AudioMgr.PlaySound(GameManagerRocket.Instance.Config.Confirm);
            OpenRank();
        };
        OverPageButtons[1].Buttons[0].ClickAction = a =>
        {
            AudioMgr.PlaySound(GameManagerRocket.Instance.Config.Confirm);
            OpenScience(false);
        };
        // Play again starts a new run straight from the results.
        OverPageButtons[1].Buttons[1].ClickAction = a =>
        {
            AudioMgr.PlaySound(GameManagerRocket.Instance.Config.Confirm);
            GameManagerRocket.Instance.GameStart();
        };
        // Exit to the start page. It resets the camera if present, snaps the menu collapsed,
        // clears the music and calls Back(0). At Step 2 with no overlay, Back leads to
        // ClearAndBack once m_CD and m_BackDelay have run out.
        OverPageButtons[2].Buttons[0].ClickAction = a =>
        {
            AudioMgr.PlaySound(GameManagerRocket.Instance.Config.Confirm);
            if (CameraFollowRocket.Instance != null)
            {
                CameraFollowRocket.Instance.ResetPos();
            }
            
            GetComponent<Animator>().Play("瞬间收缩");
            BGMManager.Instance.Clear();
            Back(0);
        };
    }

    /// <summary>
    /// Handles a click on one upgrade, and does nothing while a popup exists. At level 4 or more it
    /// flips the on/off state (1 becomes 0, any other value becomes 1), swaps the toggle buttons,
    /// plays the matching sound and returns early, skipping the refresh and save at the end. Below
    /// level 4 it spends Cost[level] if affordable and raises the level by one.
    /// </summary>
    public void ScienceLevel(int index)
    {
        if (DynamicPanel.Instance.ExistTC)
        {
            return;
        }
        
        switch (index)
        {
            case 0:
                if (BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceLevel[0] >= 4)
                {
                    BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceOpenState[0] =
                        BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceOpenState[0] == 1 ? 0 : 1;
                    Btns[0].SetActive(false);
                    Btns1[0].SetActive(false);
                    Btns2[0].SetActive(
                        BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceOpenState[0] == 1);
                    Btns3[0].SetActive(
                        BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceOpenState[0] == 0);
                    AudioMgr.PlaySound(BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceOpenState[0] == 1
                        ? GameManagerRocket.Instance.Config.OpenScience
                        : GameManagerRocket.Instance.Config.CloseScience);
                    return;
                }
                else
                {
                    // Example: with 1200 coins at level 0 and Cost1[0] = 1000, coins drop to 200,
                    // the level becomes 1 and the charge tutorial popup shows. With too few coins
                    // nothing changes, but the refresh and save below still run.
                    if (BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketTotalCoin >= Cost1[BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceLevel[0]])
                    {
                        AudioMgr.PlaySound(GameManagerRocket.Instance.Config.BuyOrLevelUp);
                        BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketTotalCoin -= Cost1[BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceLevel[0]];
                        BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceLevel[0]++;
                        if (BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceLevel[0] == 1)
                        {
                            EventMgr.ExecuteEvent(EventName.ShowTC, new object[] { "蓄力教学弹窗" });
                        }
                    }
                }
                break;
            case 1:
                if (BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceLevel[1] >= 4)
                {
                    BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceOpenState[1] =
                        BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceOpenState[1] == 1 ? 0 : 1;
                    Btns[1].SetActive(false);
                    Btns1[1].SetActive(false);
                    Btns2[1].SetActive(
                        BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceOpenState[1] == 1);
                    Btns3[1].SetActive(
                        BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceOpenState[1] == 0);
                    AudioMgr.PlaySound(BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceOpenState[1] == 1
                        ? GameManagerRocket.Instance.Config.OpenScience
                        : GameManagerRocket.Instance.Config.CloseScience);
                    return;
                }
                else
                {
                    if (BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketTotalCoin >= Cost2[BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceLevel[1]])
                    {
                        AudioMgr.PlaySound(GameManagerRocket.Instance.Config.BuyOrLevelUp);
                        BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketTotalCoin -= Cost2[BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceLevel[1]];
                        BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceLevel[1]++;
                        // Upgrade 1 has two tutorial popups: one on reaching level 1 and one on
                        // reaching level 3.
                        if (BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceLevel[1] == 1)
                        {
                            EventMgr.ExecuteEvent(EventName.ShowTC, new object[] { "调整航向教学弹窗" });
                        }else if (BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceLevel[1] == 3)
                        {
                            EventMgr.ExecuteEvent(EventName.ShowTC, new object[] { "加速减速教学弹窗" });
                        }
                    }
                }
                break;
            case 2:
                if (BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceLevel[2] >= 4)
                {
                    BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceOpenState[2] =
                        BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceOpenState[2] == 1 ? 0 : 1;
                    Btns[2].SetActive(false);
                    Btns1[2].SetActive(false);
                    Btns2[2].SetActive(
                        BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceOpenState[2] == 1);
                    Btns3[2].SetActive(
                        BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceOpenState[2] == 0);
                    AudioMgr.PlaySound(BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceOpenState[2] == 1
                        ? GameManagerRocket.Instance.Config.OpenScience
                        : GameManagerRocket.Instance.Config.CloseScience);
                    return;
                }
                else
                {
                    if (BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketTotalCoin >= Cost3[BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceLevel[2]])
                    {
                        AudioMgr.PlaySound(GameManagerRocket.Instance.Config.BuyOrLevelUp);
                        BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketTotalCoin -= Cost3[BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceLevel[2]];
                        BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceLevel[2]++;
                    }
                }
                break;
            case 3:
                if (BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceLevel[3] >= 4)
                {
                    BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceOpenState[3] =
                        BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceOpenState[3] == 1 ? 0 : 1;
                    Btns[3].SetActive(false);
                    Btns1[3].SetActive(false);
                    Btns2[3].SetActive(
                        BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceOpenState[3] == 1);
                    Btns3[3].SetActive(
                        BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceOpenState[3] == 0);
                    AudioMgr.PlaySound(BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceOpenState[3] == 1
                        ? GameManagerRocket.Instance.Config.OpenScience
                        : GameManagerRocket.Instance.Config.CloseScience);
                    return;
                }
                else
                {
                    if (BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketTotalCoin >= Cost4[BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceLevel[3]])
                    {
                        AudioMgr.PlaySound(GameManagerRocket.Instance.Config.BuyOrLevelUp);
                        BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketTotalCoin -= Cost4[BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceLevel[3]];
                        BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceLevel[3]++;
                        if (BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceLevel[3] == 1)
                        {
                            EventMgr.ExecuteEvent(EventName.ShowTC, new object[] { "探测教学弹窗" });
                        }
                    }
                }
                break;
            case 4:
                if (BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceLevel[4] >= 4)
                {
                    BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceOpenState[4] =
                        BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceOpenState[4] == 1 ? 0 : 1;
                    Btns[4].SetActive(false);
                    Btns1[4].SetActive(false);
                    Btns2[4].SetActive(
                        BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceOpenState[4] == 1);
                    Btns3[4].SetActive(
                        BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceOpenState[4] == 0);
                    AudioMgr.PlaySound(BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceOpenState[4] == 1
                        ? GameManagerRocket.Instance.Config.OpenScience
                        : GameManagerRocket.Instance.Config.CloseScience);
                    return;
                }
                else
                {
                    if (BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketTotalCoin >= Cost5[BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceLevel[4]])
                    {
                        AudioMgr.PlaySound(GameManagerRocket.Instance.Config.BuyOrLevelUp);
                        BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketTotalCoin -= Cost5[BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceLevel[4]];
                        BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceLevel[4]++;
                    }
                }
                break;
        }
        
        // UpdateBtnState redraws upgrades 0 to 3 from the new values, then the save is written.
        UpdateBtnState();
        BaseSingleTon<SaveManager>.Instance.SavePlayerData();
    }

    /// <summary>
    /// Confirm press that clicks the highlighted button of the relevant page. The order of the
    /// checks matters: the start page wins, then tech, then the results unless the leaderboard
    /// covers them, then the HUD pause menu. The start and pause menus react only while expanded.
    /// </summary>
    public void SouthD(float obj)
    {
        if (!m_CanOprate)
        {
            return;
        }
        
        if (Pages[0].gameObject.activeInHierarchy)
        {
            if (Open)
            {
                Menus[CurSelectedIndexStartPage].Click(CallMode.Other);
            }
        }
        else if (Pages[1].gameObject.activeInHierarchy)
        {
            ScienceItem[CurSelectedIndexSciencePage].Click(CallMode.Other);
        }
        else if(Pages[5].gameObject.activeInHierarchy && !Pages[3].gameObject.activeInHierarchy)
        {
            // The results grid cell at row Y, column X receives the click.
            OverPageButtons[CurSelectedIndex_Y_OverPage].Buttons[CurSelectedIndex_X_OverPage].Click(CallMode.Other);
        }
        else if (Pages[4].gameObject.activeInHierarchy)
        {
            if (Open1)
            {
                Menus1[CurSelectedIndexGamePage].Click(CallMode.Other);
            }
        }
    }

    /// <summary>
    /// Vertical navigation, blocked while a popup exists or m_CanOprate is false. The input is
    /// subtracted, so a positive value moves toward index 0. MoveV(0) re-applies the highlight at
    /// the stored index without moving; the Enter callbacks and Back rely on this.
    /// </summary>
    public void MoveV(int obj)
    {
        if (DynamicPanel.Instance.ExistTC)
        {
            return;
        }
        
        if (!m_CanOprate)
        {
            return;
        }
        
        if (Pages[0].gameObject.activeInHierarchy)
        {
            if (Open)
            {
                // The stepped index and the entry count go to ToolFun.MapIndex, whose result
                // becomes the new selection.
                CurSelectedIndexStartPage = ToolFun.MapIndex(CurSelectedIndexStartPage - obj, Instance.Menus.Count);
                CurSelectedIndexSciencePage = 0;
                for (int i = 0; i < Menus.Count; i++)
                {
                    if (i == CurSelectedIndexStartPage)
                    {
                        Menus[i].Enter(CallMode.Other);
                    }
                    else
                    {
                        Menus[i].Exit(CallMode.Other);
                    }
                }
            }
        }
        else if (Pages[1].gameObject.activeInHierarchy)
        {
            CurSelectedIndexSciencePage = ToolFun.MapIndex(CurSelectedIndexSciencePage - obj, ScienceItem.Count);
            for (int i = 0; i < ScienceItem.Count; i++)
            {
                if (i == CurSelectedIndexSciencePage)
                {
                    ScienceItem[i].Enter(CallMode.Other);
                }
                else
                {
                    ScienceItem[i].Exit(CallMode.Other);
                }
            }
        }
        else if (Pages[5].gameObject.activeInHierarchy && !Pages[3].gameObject.activeInHierarchy)
        {
            // A vertical move on the results always lands on the first column of the new row,
            // since rows hold different numbers of buttons.
            CurSelectedIndex_X_OverPage = 0;
            CurSelectedIndex_Y_OverPage = ToolFun.MapIndex(CurSelectedIndex_Y_OverPage - obj, OverPageButtons.Count);
            //按钮处理
            for (int i = 0; i < OverPageButtons.Count; i++)
            {
                for (int j = 0; j < OverPageButtons[i].Buttons.Count; j++)
                {
                    if (i == CurSelectedIndex_Y_OverPage && j == CurSelectedIndex_X_OverPage)
                    {
                        OverPageButtons[i].Buttons[j].Enter(CallMode.Other);
                    }
                    else
                    {
                        OverPageButtons[i].Buttons[j].Exit(CallMode.Other);
                    }
                }
            }
        }else if (Pages[4].gameObject.activeInHierarchy)
        {
            if (Open1)
            {
                CurSelectedIndexGamePage = ToolFun.MapIndex(CurSelectedIndexGamePage - obj, Instance.Menus1.Count);
                CurSelectedIndexSciencePage = 0;
                for (int i = 0; i < Menus.Count; i++)
                {
                    if (i == CurSelectedIndexGamePage)
                    {
                        Menus1[i].Enter(CallMode.Other);
                    }
                    else
                    {
                        Menus1[i].Exit(CallMode.Other);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Horizontal navigation. On the notes page the input is added, so a positive value turns
    /// forward, and the page text and image are reloaded. On the results page the input is
    /// subtracted and the selection moves only within the current row.
    /// </summary>
    public void MoveH(int obj)
    {
        if (DynamicPanel.Instance.ExistTC)
        {
            return;
        }
        
        if (!m_CanOprate)
        {
            return;
        }
        
        if (Pages[2].gameObject.activeInHierarchy)
        {
            CurSelectedIndexNotePage = ToolFun.MapIndex(CurSelectedIndexNotePage + obj, Instance.Notes.Count);
            if (Numbs != null && Numbs.Count > 0)
            {
                // Numbs is optional; when present, the page-number image comes from Numbs at the
                // note index plus one.
                CurPageIndexImage.SetSpriteAsync(Numbs[CurSelectedIndexNotePage + 1], false, AssetLoadType.Permanent);
            }
            CurPageIndex.text = CurSelectedIndexNotePage.ToString();
            CurNoteImage.SetSpriteAsync(Notes[CurSelectedIndexNotePage], false, AssetLoadType.Permanent);
        }else if (Pages[5].gameObject.activeInHierarchy)
        {
            CurSelectedIndex_X_OverPage = ToolFun.MapIndex(CurSelectedIndex_X_OverPage - obj, OverPageButtons[CurSelectedIndex_Y_OverPage].Buttons.Count);
            for (int i = 0; i < OverPageButtons[CurSelectedIndex_Y_OverPage].Buttons.Count; i++)
            {
                if (i == CurSelectedIndex_X_OverPage)
                {
                    OverPageButtons[CurSelectedIndex_Y_OverPage].Buttons[i].Enter(CallMode.Other);
                }
                else
                {
                    OverPageButtons[CurSelectedIndex_Y_OverPage].Buttons[i].Exit(CallMode.Other);
                }
            }
        }
    }

    /// <summary>
    /// Builds the leaderboard from the seven presets plus the player's best score, sorted by score
    /// descending. OrderByDescending is stable, so on a tie the player, added last, ranks below the
    /// preset. Example: a best of 8000 sorts after 18125, 14750 and 10250 and before 7825, giving
    /// rank 4.
    /// </summary>
    public void InitRank()
    {
        temp = new List<(int, float)>();
        temp.AddRange(RankDatas);
        temp.Add((1741010,BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketBestScore));
        temp = temp.OrderByDescending(x => x.Item2).ToList();

        // Rows are filled in sorted order. Row 0 keeps its rank text colour; every other row's
        // rank, and all rows' name and score, use 主角分数颜色 for the player and white for rivals.
        for (int i = 0; i < RankItemParent.childCount; i++)
        {
            // Names come from cfgText by entry id, picking the content slot given by
            // LanguageId.GetHashCode().
            RankItemParent.GetChild(i).GetChild(1).GetComponent<Text>().text =
                BaseSingleTon<ConfigManager>.Instance.cfgText[temp[i].Item1].contents[BaseMonoSingleTon<GameManager>.Instance.LanguageId.GetHashCode()];
            RankItemParent.GetChild(i).GetChild(2).GetComponent<Text>().text = Mathf.RoundToInt(temp[i].Item2).ToString();
            if(i!=0)RankItemParent.GetChild(i).GetChild(0).GetComponent<Text>().color = temp[i].Item1==1741010?主角分数颜色:Color.white;
            RankItemParent.GetChild(i).GetChild(1).GetComponent<Text>().color = temp[i].Item1==1741010?主角分数颜色:Color.white;
            RankItemParent.GetChild(i).GetChild(2).GetComponent<Text>().color = temp[i].Item1==1741010?主角分数颜色:Color.white;
        }

        // Finds the player's place. Ranks 1 to 3 show the 金, 银 or 铜 child object; other ranks show
        // the number text instead.
        for (int i = 0; i < temp.Count; i++)
        {
            if (temp[i].Item1 == 1741010)
            {
                PlayerScore.text = Mathf.RoundToInt(temp[i].Item2).ToString();
                PlayerRank.text = (i + 1).ToString();
                PlayerRank.transform.parent.Find("金").gameObject.SetActive(i+1==1);
                PlayerRank.transform.parent.Find("银").gameObject.SetActive(i+1==2);
                PlayerRank.transform.parent.Find("铜").gameObject.SetActive(i+1==3);
                PlayerRank.gameObject.SetActive(i+1 > 3);
                break;
            }
        }
        
        PlayerID.text = BaseSingleTon<ConfigManager>.Instance.cfgText[1741010].contents[BaseMonoSingleTon<GameManager>.Instance.LanguageId.GetHashCode()];
    }

    public Color 主角分数颜色;

    /// <summary>
    /// Ranking last built by InitRank; OpenGameover builds its own separate list.
    /// </summary>
    [HideInInspector]
    public List<(int,float)> temp = new List<(int, float)>();
    
    /// <summary>
    /// Image on the results whose parent is shown when the rank rises into the top three, with
    /// First, Second or Third as its sprite.
    /// </summary>
    public Image RankImage;

    public Sprite First;

    public Sprite Second;

    public Sprite Third;

    public void HideAllPage()
    {
        Pages.ForEach(a=>a.SetActive(false));
    }
    
    /// <summary>
    /// Activates one page without hiding the others, so callers hide first when replacing the view
    /// and skip that step to overlay. Page 0 also restores the menu scene: FakerPlayer is
    /// re-enabled, the camera returns to InitPos, and the launch and hold state is reset. Every
    /// call clears m_InMenu.
    /// </summary>
    public void ShowPage(int index)
    {
        if (index == 0)
        {
            GameManagerRocket.Instance.FakerPlayer.gameObject.SetActive(true);
            CameraFollowRocket.Instance.transform.position = CameraFollowRocket.Instance.InitPos;
        }

        m_InMenu = false;
        
        Pages[index].SetActive(true);

        if (index == 0)
        {
            m_Down = false;
            CanShoot = true;
            Fill.transform.parent.gameObject.SetActive(false);
            Fill1.transform.parent.gameObject.SetActive(false);
        }
    }
    
    public void HidePage(int index)
    {
        Pages[index].SetActive(false);
    }
    
    /// <summary>
    /// Opens the tech page, over the current view when hideAll is false, as from the results. m_CD
    /// is set to 0.2 s before the First and popup checks, so even a blocked attempt starts the
    /// cooldown. The first visit clears FirstScience in the save data and shows the tech tutorial
    /// popup.
    /// </summary>
    public void OpenScience(bool hideAll)
    {
        if (m_CD > 0)
        {
            return;
        }

        m_CD = 0.2f;

        print(1111111);
        
        if (BaseSingleTon<SaveManager>.Instance.CurSave2Data.First)
        {
            return;
        }
        
        if (DynamicPanel.Instance.ExistTC)
        {
            return;
        }

        // Refreshes the buttons first; ScienceCoin is then set again to the same rounded coin
        // total.
        Instance.UpdateBtnState();
        ScienceCoin.text = Mathf.RoundToInt(BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketTotalCoin).ToString();
        CurSelectedIndexSciencePage = 0;
        for (int i = 0; i < ScienceItem.Count; i++)
        {
            if (i == 0)
            {
                ScienceItem[i].Enter(CallMode.Other);
            }
            else
            {
                ScienceItem[i].Exit(CallMode.Other);
            }
        }

        if (hideAll)
        {
            HideAllPage();
        }

        ShowPage(1);

        if (BaseSingleTon<SaveManager>.Instance.CurSave2Data.FirstScience)
        {
            BaseSingleTon<SaveManager>.Instance.CurSave2Data.FirstScience = false;
            EventMgr.ExecuteEvent(EventName.ShowTC, new object[] { "小火箭科技教学弹窗" });
        }
    }
    
    /// <summary>
    /// A separate refresh covering all five upgrades, writing the ScienceCost text pairs. Its
    /// colour rule is the reverse of UpdateBtnState's: entries at or above the level get
    /// UnlockColor and those below get white, so at level 2 Texts1[0] and [1] are white and [2]
    /// onward UnlockColor.
    /// </summary>
    public void UpdateSciencePage()
    {
        ScienceCoin.text = Mathf.RoundToInt(BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketTotalCoin).ToString();

        for (int i = 0; i < Texts1.Count; i++)
        {
            Texts1[i].color = BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceLevel[0] <= i
                ? UnlockColor
                : Color.white;
        } ScienceCost1.text = Cost1[BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceLevel[0]].ToString();
        ScienceCost11.text = Cost1[BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceLevel[0]].ToString();
        
        for (int i = 0; i < Texts2.Count; i++)
        {
            Texts2[i].color = BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceLevel[1] <= i
                ? UnlockColor
                : Color.white;
        }
        ScienceCost2.text = Cost2[BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceLevel[1]].ToString();
        ScienceCost22.text = Cost2[BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceLevel[1]].ToString();
        
        for (int i = 0; i < Texts3.Count; i++)
        {
            Texts3[i].color = BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceLevel[2] <= i
                ? UnlockColor
                : Color.white;
        }
        ScienceCost3.text = Cost3[BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceLevel[2]].ToString();
        ScienceCost33.text = Cost3[BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceLevel[2]].ToString();
        
        for (int i = 0; i < Texts4.Count; i++)
        {
            Texts4[i].color = BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceLevel[3] <= i
                ? UnlockColor
                : Color.white;
        }
        ScienceCost4.text = Cost4[BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceLevel[3]].ToString();
        ScienceCost44.text = Cost4[BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceLevel[3]].ToString();
        
        for (int i = 0; i < Texts5.Count; i++)
        {
            Texts5[i].color = BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceLevel[4] <= i
                ? UnlockColor
                : Color.white;
        }
        ScienceCost5.text = Cost5[BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceLevel[4]].ToString();
        ScienceCost55.text = Cost5[BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceLevel[4]].ToString();
    }
    
    /// <summary>
    /// Requests the notes popup through the ShowTC event. It tests m_CD without setting it, and
    /// refuses while a first-run flag is set for the page it is opened from, or while another popup
    /// is up.
    /// </summary>
    public void OpenNote()
    {
        if (m_CD > 0)
        {
            return;
        }
        
        if (BaseSingleTon<SaveManager>.Instance.CurSave2Data.First && (Pages[0].gameObject.activeInHierarchy))
        {
            return;
        }
        
        if (BaseSingleTon<SaveManager>.Instance.CurSave2Data.FirstGameStart && (Pages[4].gameObject.activeInHierarchy))
        {
            return;
        }
        
        if (DynamicPanel.Instance.ExistTC)
        {
            return;
        }
        EventMgr.ExecuteEvent(EventName.ShowTC, new object[] { "小火箭记录弹窗" });
    }
    
    /// <summary>
    /// Builds the leaderboard and shows page 3. Outside Step 2 it replaces the current view. On the
    /// results it shrinks Pages[5] to scale zero, so the results stay active underneath; Back
    /// restores scale one when the leaderboard closes.
    /// </summary>
    public void OpenRank()
    {
        if (m_CD > 0)
        {
            return;
        }
        InitRank();
        if (GameManagerRocket.Instance.Step != 2)
        {
            HideAllPage();
        }
        else
        {
            Pages[5].transform.localScale = Vector3.zero;
        }
        
        ShowPage(3);
    }

    /// <summary>
    /// Resets the HUD for a fresh run (full oxygen and fuel, empty multiplier bar, zero score and
    /// distance) and shows only page 4. It also presets the results selection to row 0, column 1
    /// and applies that highlight across row 0.
    /// </summary>
    public void OpenGamePage()
    {
        OImage.fillAmount = 1;
        FuelImage.fillAmount = 1;
        ScoreRateImage.fillAmount = 0;
        ScoreText.text = "0";
        ScoreRate.text = "x1";
        MileageText.text = "0.ly";
        HideAllPage();
        ShowPage(4);
        CurSelectedIndex_X_OverPage = 1;
        CurSelectedIndex_Y_OverPage = 0;
        //按钮处理
        for (int i = 0; i < OverPageButtons[CurSelectedIndex_Y_OverPage].Buttons.Count; i++)
        {
            if (i == CurSelectedIndex_X_OverPage)
            {
                OverPageButtons[CurSelectedIndex_Y_OverPage].Buttons[i].Enter(CallMode.Other);
            }
            else
            {
                OverPageButtons[CurSelectedIndex_Y_OverPage].Buttons[i].Exit(CallMode.Other);
            }
        }
    }

    /// <summary>
    /// 横屏
    /// </summary>
    public void H()
    {
        // Landscape uses HS on both images.
        Img.sprite = HS;
        Img1.sprite = HS;
    }
    
    /// <summary>
    /// 竖屏
    /// </summary>
    public void D()
    {
        // Portrait uses DS on Img but keeps HS on Img1.
        Img.sprite = DS;
        Img1.sprite = HS;
    }
    
    public Image Img;

    public Image Img1;

    public Sprite HS;
    
    public Sprite DS;

    public void CanOprate(bool can)
    {
        m_CanOprate = can;
    }
    
    /// <summary>
    /// Ends a run. It hides the HUD, updates records, pays coins, shows the results and checks the
    /// first-place achievement. It then computes the rank change, saves and highlights play again.
    /// m_BackDelay of 0.5 s stops a Back press from leaving the results immediately.
    /// </summary>
    public void OpenGameover()
    {
        HidePage(4);
        m_BackDelay = 0.5f;

        AudioMgr.PlaySound(GameManagerRocket.Instance.Config.GameoverClip);
        
        // New1 is decided against the old best distance before that record is overwritten below.
        New1.SetActive(PlayerRocket.Instance.Mileage>BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketBestMileage);

        if (PlayerRocket.Instance.Mileage > BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketBestMileage)
        {
            BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketBestMileage = PlayerRocket.Instance.Mileage;
        }
        
        // The record score is CurScore plus the whole light-years travelled: 500 points and 123.7
        // ly give 623.
        New2.SetActive(PlayerRocket.Instance.CurScore+(int)PlayerRocket.Instance.Mileage>BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketBestScore);
        
        OverPageMileageText.text = (int)PlayerRocket.Instance.Mileage + "ly";
        OverPageScoreText.text = ((int)PlayerRocket.Instance.CurScore).ToString();
        HuanSuanFneShu.text = "+" + (int)PlayerRocket.Instance.Mileage;
        BaseSingleTon<SaveManager>.Instance.CurSave2Data.
            RocketBestScore = PlayerRocket.Instance.CurScore + (int)PlayerRocket.Instance.Mileage > BaseSingleTon<SaveManager>.Instance.CurSave2Data.
            RocketBestScore
            ? PlayerRocket.Instance.CurScore + (int)PlayerRocket.Instance.Mileage
            : BaseSingleTon<SaveManager>.Instance.CurSave2Data.
                RocketBestScore;
        
        OverPageBestScoreText.text = ((int)BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketBestScore).ToString();

        // Coins earned are the whole distance plus the config's extra for GameManagerRocket's
        // mileage; 123.7 ly with an extra of 20 pays 143.
        float coin = (int)PlayerRocket.Instance.Mileage+GameManagerRocket.Instance.Config.GetCurExtreCoin(GameManagerRocket.Instance.Mileage);
        NewCoin.text = "+" +((int)coin).ToString();

        BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketTotalCoin += coin;
        
        TotalCoin.text = ((int)BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketTotalCoin).ToString();
        
        ShowPage(5);

        // Counts as first place when the stored best is not below any preset score.
        bool first = true;
        RankDatas.ForEach(a =>
        {
            if (BaseSingleTon<SaveManager>.Instance.CurSave2Data.
                RocketBestScore < a.Item2)
            {
                first = false;
            }
        });
        
        if (first)
        {
            print("小火箭第一名");
            BaseMonoSingleTon<GameManager>.Instance.UnlockedAchievement(EventName.RocketFirst);
        }

        // oldRank is the saved best rank, and newRank is recomputed with the same sort InitRank
        // uses.
        int oldRank = BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketRank;
        int newRank = oldRank;
        List<(int, float)> temp1 = new List<(int, float)>();
        temp1.AddRange(RankDatas);
        temp1.Add((1741010,BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketBestScore));
        temp1 = temp1.OrderByDescending(x => x.Item2).ToList();
        for (int i = 0; i < temp1.Count; i++)
        {
            if (temp1[i].Item1 == 1741010)
            {
                newRank = i + 1;
                break;
            }
        }

        CurRank.text = newRank.ToString();
        
        RankImage.transform.parent.gameObject.SetActive(false);
        m_CanOprate = true;
        // Improvement: RankUp shows the number of places gained, so moving from 5 to 3 shows 2.
        // Entering the top three replaces the number with a medal sprite, except while
        // FirstScience is still set.
        if (newRank < oldRank)
        {
            RankUp.text = (oldRank-newRank).ToString();
            RankUp.font = RankupFont;
            RankUp.gameObject.SetActive(true);
            RankUp.transform.Find("up").gameObject.SetActive(true);
            RankUp.transform.Find("down").gameObject.SetActive(false);
            if (newRank <= 3&&!BaseSingleTon<SaveManager>.Instance.CurSave2Data.FirstScience&&BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketRank!=newRank)
            {
                switch (newRank)
                {
                    case 1:
                        RankImage.sprite = First;
                        break;
                    case 2:
                        RankImage.sprite = Second;
                        break;
                    case 3:
                        RankImage.sprite = Third;
                        break;
                }
                CurRank.text = "";
                RankUp.gameObject.SetActive(false);
                RankImage.transform.parent.gameObject.SetActive(true);
            }
        }
        else if (newRank > oldRank)
        {
            // A drop changes only RankUp's font and text, the text being the negative difference:
            // 3 to 5 shows -2.
            RankUp.font = RankdownFont;
            RankUp.text = (oldRank-newRank).ToString();
        }
        else
        {
            RankUp.gameObject.SetActive(false);
        }

        // The saved rank only ever moves to a smaller, better number.
        if (newRank < BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketRank)
        {
            BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketRank = newRank;
        }

        // While FirstScience is still set, the tech page opens over the results, which also shows
        // its tutorial.
        if (BaseSingleTon<SaveManager>.Instance.CurSave2Data.FirstScience)
        {
            OpenScience(false);
        }
        
        BaseSingleTon<SaveManager>.Instance.SavePlayerData();
        
        // Highlights play again at row 1, column 1.
        CurSelectedIndex_X_OverPage = 1;
        CurSelectedIndex_Y_OverPage = 1;
        MoveH(0);
    }
    
    /// <summary>
    /// Cancel handler, also reached from CloseNote, Back1 and the results exit button. m_CD limits
    /// it to one call per 0.4 s, and popups, UIMgr.NeedReturn and m_CanOprate block it. Step 0
    /// collapses the open start menu or returns a sub-page to the start page. Step 1 closes the
    /// pause menu or the notes page over the HUD. Step 2 closes an overlay on the results or leaves
    /// to the start page.
    /// </summary>
    public void Back(float obj)
    {
        if (m_CD > 0)
        {
            return;
        }

        m_CD = 0.4f;
        
        if (DynamicPanel.Instance.ExistTC)
        {
            return;
        }
        
        if (UIMgr.NeedReturn(this.gameObject, 5, true))
        {
            return;
        }

        if (!m_CanOprate)
        {
            return;
        }
        
        if (GameManagerRocket.Instance.Step == 0)
        {
            if (Pages[0].gameObject.activeInHierarchy)
            {
                if(Open)Change(0);
                return;
            }
            
            AudioMgr.PlaySound(GameManagerRocket.Instance.Config.Confirm);
            
            // The highlight returns to the entry that opened the page being left: leaderboard 2,
            // notes 1, tech 0.
            if (Pages[3].gameObject.activeInHierarchy)
            {
                CurSelectedIndexStartPage = 2;
            }else if (Pages[2].gameObject.activeInHierarchy)
            {
                CurSelectedIndexStartPage = 1;
            }else if (Pages[1].gameObject.activeInHierarchy)
            {
                CurSelectedIndexStartPage = 0;
            }
            HideAllPage();
            ShowPage(0);
            for (int i = 0; i < Menus.Count; i++)
            {
                if (i == CurSelectedIndexStartPage)
                {
                    Menus[i].Enter(CallMode.Other);
                }
                else
                {
                    Menus[i].Exit(CallMode.Other);
                }
            }
        }
        else if (GameManagerRocket.Instance.Step == 1)
        {
            if (Pages[4].gameObject.activeInHierarchy && !Pages[2].gameObject.activeInHierarchy)
            {
                if(Open1)Change(0);
                return;
            }
            else if(Pages[2].gameObject.activeInHierarchy)
            {
                // Notes over the HUD: hide them, show the HUD, replay the pause menu's expand
                // animation, then MoveV(0) to restore the highlight.
                AudioMgr.PlaySound(GameManagerRocket.Instance.Config.Confirm);
                HidePage(2);
                ShowPage(4);
                Pages[4].gameObject.GetComponent<Animator>()
                    .Play("小火箭游戏界面按钮展开");
                MoveV(0);
                return;
            }
        }
        else if (GameManagerRocket.Instance.Step == 2)
        {
            AudioMgr.PlaySound(GameManagerRocket.Instance.Config.Confirm);
            if (Pages[1].gameObject.activeInHierarchy)
            {
                // Closing tech refreshes the results coin total, which purchases may have lowered.
                // It also sets a 0.25 s delay so that a following press does not also leave the
                // results straight away.
                m_BackDelay = 0.25f;
                TotalCoin.text =
                    ((int)BaseSingleTon<SaveManager>.Instance.
                        CurSave2Data.RocketTotalCoin).ToString();
                HidePage(1);
                return;
            }
            else if (Pages[3].gameObject.activeInHierarchy)
            {
                // Closing the leaderboard restores the results page's scale, which OpenRank shrank
                // to zero, with the same 0.25 s delay.
                m_BackDelay = 0.25f;
                Pages[5].transform.localScale = Vector3.one;
                HidePage(3);
                return;
            }
            // The run is cleared and the start page shown only when no overlay was open and the
            // delay has expired.
            if (m_BackDelay > 0)
                return;
            BGMManager.Instance.Clear();
            ClearAndBack();
        }
    }
    
    /// <summary>
    /// Start/North and keyboard Y handler. At Step 0 it toggles the start menu from the start page
    /// or returns a sub-page to it. At Step 1 it toggles pause from the HUD. Every other case falls
    /// through to Back.
    /// </summary>
    public void Back1(float obj)
    {
        if (m_CD > 0)
        {
            return;
        }

        m_CD = 0.4f;
        
        print(1111111);
        if (UIMgr.NeedReturn(this.gameObject, 5, true))
        {
            return;
        }

        if (!m_CanOprate)
        {
            return;
        }
        
        if (GameManagerRocket.Instance.Step == 0)
        {
            if (Pages[0].gameObject.activeInHierarchy)
            {
                Change(0);
                return;
            }
            
            AudioMgr.PlaySound(GameManagerRocket.Instance.Config.Confirm);
            
            if (Pages[3].gameObject.activeInHierarchy)
            {
                CurSelectedIndexStartPage = 2;
            }else if (Pages[2].gameObject.activeInHierarchy)
            {
                CurSelectedIndexStartPage = 1;
            }else if (Pages[1].gameObject.activeInHierarchy)
            {
                CurSelectedIndexStartPage = 0;
            }
            HideAllPage();
            ShowPage(0);
            for (int i = 0; i < Menus.Count; i++)
            {
                if (i == CurSelectedIndexStartPage)
                {
                    Menus[i].Enter(CallMode.Other);
                }
                else
                {
                    Menus[i].Exit(CallMode.Other);
                }
            }
            return;
        }
        else if (GameManagerRocket.Instance.Step == 1)
        {
            if (Pages[4].gameObject.activeInHierarchy && !Pages[2].gameObject.activeInHierarchy)
            {
                Change(0);
                return;
            }
        }
        
        // Undoes the cooldown set at the top of this method, so Back's own m_CD check passes.
        m_CD = -1;
        Back(0);
    }
    
    /// <summary>
    /// Returns from a run to the start page: Step 0, the start page with its first entry
    /// highlighted, the reward-stage music exit, and the player marked dead, before
    /// GameManagerRocket clears its objects. Step changes before ShowPage, so later handlers
    /// already see the start stage.
    /// </summary>
    public void ClearAndBack()
    {
        GameManagerRocket.Instance.Step = 0;
        HideAllPage();
        ShowPage(0);
        CurSelectedIndexStartPage = 0;
        for (int i = 0; i < Menus.Count; i++)
        {
            if (i == 0)
            {
                Menus[i].Enter(CallMode.Other);
            }
            else
            {
                Menus[i].Exit(CallMode.Other);
            }
        }

        if (GameManagerRocket.Instance.RewardStage)
        {
            BGMManager.Instance.StopAllCoroutines();
            StartCoroutine(BGMManager.Instance.Exit());
        }
        if (PlayerRocket.Instance != null)
        {
            PlayerRocket.Instance.IsDie = true;
        }
        GameManagerRocket.Instance.ClearEmptyGroupGo();
        GameManagerRocket.Instance.Clear();
    }

    private bool m_Down;
    
    /// <summary>
    /// Pointer down on the exit control starts a hold like menu case 3, with m_Down standing in for
    /// the South axis in Update.
    /// </summary>
    public void Down()
    {
        m_Down = true;
        m_Click = true;
        m_Cur = 0;
        Fill.fillAmount = 0;
        Fill.transform.parent.gameObject.SetActive(true);
        Fill1.transform.parent.gameObject.SetActive(true);
    }
    
    /// <summary>
    /// Pointer release cancels the hold and hides both bars.
    /// </summary>
    public void Up()
    {
        m_Down = false;
        m_Click = false;
        m_Cur = 0;
        Fill.transform.parent.gameObject.SetActive(false);
        Fill1.transform.parent.gameObject.SetActive(false);
    }

    private bool m_Inner;
    
    /// <summary>
    /// Stores a flag set from outside this class. Update uses it: a left click on the start page
    /// while the flag is true and the menu is open calls Back1, which collapses the menu.
    /// </summary>
    public void Inner(bool value)
    {
        m_Inner = value;
    }

    [Header("燃烧条滑动范围，先长后短")]
    public float O1;
    public float O2;

    public float N1;
    
    public float N2;

    public RectTransform OO1;

    public RectTransform OO2;

    public RectTransform ON1;

    public RectTransform ON2;

    public Image OI1;

    public Image OI2;

    public Image NI1;

    public Image NI2;

    public RectTransform MarkParent;

    public GameObject MarkPrefab;
    
    [FieldName("氧气背景")]
    public UnityEngine.UI.Image Sp1_1;
    
    [FieldName("氧气背景短")]
    public UnityEngine.Sprite Sp1_1_1;
    
    [FieldName("氧气背景长")]
    public UnityEngine.Sprite Sp1_1_2;
    
    [FieldName("氧气填充")]
    public UnityEngine.UI.Image Sp1_2;
    
    [FieldName("氧气填充短")]
    public UnityEngine.Sprite Sp1_2_1;
    
    [FieldName("氧气填充长")]
    public UnityEngine.Sprite Sp1_2_2;

    [FieldName("氮气背景")] public Image Sp2_1;
    [FieldName("氮气背景短")] public Sprite Sp2_1_1;
    [FieldName("氮气背景长")] public Sprite Sp2_1_2;
    [FieldName("氮气填充")] public Image Sp2_2;
    [FieldName("氮气填充短")] public Sprite Sp2_2_1;
    [FieldName("氮气填充长")] public Sprite Sp2_2_2;

    [FieldName("警告")] public GameObject Warning;

    /// <summary>
    /// Picks long or short bar art from upgrade 0's state. The oxygen bar is long when the upgrade
    /// is on and above level 3; the Sp2 bar is long when it is on and above level 2. So level 3
    /// switched on gives a long Sp2 bar and a short oxygen bar. SetNativeSize resizes each image to
    /// its new sprite.
    /// </summary>
    public void UpdateSlider()
    {
        Sp1_1.sprite = BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceOpenState[0]==1&&BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceLevel[0]>3?Sp1_1_2:Sp1_1_1;
        Sp1_2.sprite = BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceOpenState[0]==1&&BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceLevel[0]>3?Sp1_2_2:Sp1_2_1;
        Sp1_1.SetNativeSize();
        Sp1_2.SetNativeSize();
        
        Sp2_1.sprite = BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceOpenState[0]==1&&BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceLevel[0]>2?Sp2_1_2:Sp2_1_1;
        Sp2_2.sprite = BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceOpenState[0]==1&&BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketScienceLevel[0]>2?Sp2_2_2:Sp2_2_1;
        Sp2_1.SetNativeSize();
        Sp2_2.SetNativeSize();
    }

    public Image Science1;
    public Image Science2;
    
    public Image Note1;
    public Image Note2;
    public Image Note1_1;
    public Image Note2_1;

    /// <summary>
    /// Per-frame work: cooldown timers, the record label, graying icons during first-run flags, the
    /// keyboard Y shortcut, hold-to-exit on the start page or HUD, and the hold-to-launch charge.
    /// m_CD and m_ChangeCD count down with TimeManager.DeltaTime, while m_BackDelay and m_Shoot use
    /// Time.deltaTime.
    /// </summary>
    private void Update()
    {
        m_CD -= TimeManager.DeltaTime;

        // The best-distance label stays hidden while the saved record is zero.
        BestM.transform.parent.gameObject.SetActive(BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketBestMileage!=0);
        BestM.text = ((int)BaseSingleTon<SaveManager>.Instance.CurSave2Data.RocketBestMileage) + ".ly";
        
        m_BackDelay -= Time.deltaTime;

        Science1.color = BaseSingleTon<SaveManager>.Instance.CurSave2Data.First ? Color.gray : Color.white;
        Science2.color = BaseSingleTon<SaveManager>.Instance.CurSave2Data.First ? Color.gray : Color.white;
        Note1.color = BaseSingleTon<SaveManager>.Instance.CurSave2Data.First ? Color.gray : Color.white;
        Note2.color = BaseSingleTon<SaveManager>.Instance.CurSave2Data.First ? Color.gray : Color.white;
        Note1_1.color = BaseSingleTon<SaveManager>.Instance.CurSave2Data.FirstGameStart ? Color.gray : Color.white;
        Note2_1.color = BaseSingleTon<SaveManager>.Instance.CurSave2Data.FirstGameStart ? Color.gray : Color.white;
        if (Input.GetKeyDown(KeyCode.Y) && GameManagerRocket.Instance != null && GameManagerRocket.Instance.Delay <= 0)
        {
            Back1(0);
        }
        
        m_ChangeCD -= TimeManager.DeltaTime;
        
        // Start-page hold-to-exit, active only once GameManagerRocket's Delay is zero or less, so
        // input during that delay is ignored.
        if (Pages[0].gameObject.activeInHierarchy&&GameManagerRocket.Instance!=null&&GameManagerRocket.Instance.Delay<=0)
        {
            // A left click while m_Inner is set and the menu is open collapses it through Back1.
            // The early return also skips the launch-charge reset at the end of Update for this
            // frame.
            if (Input.GetMouseButtonDown(0) && m_Inner)
            {
                if (Open)
                {
                    Back1(0);
                    return;
                }
            }
            if (m_Click)
            {
                // Progress advances while South is above 0.1 or the pointer is down; with
                // ClickTime 1.5, one second held gives a fill of about 0.67. At full the panel
                // hides and MiniGameMgr.Back leaves the minigame.
                if (InputMgr.South>0.1f||m_Down)
                {
                    if (!m_Audio1.isPlaying)
                    {
                        m_Audio1.Play();
                    }
                    m_Cur += TimeManager.DeltaTime;
                    Fill.fillAmount = m_Cur / ClickTime;
                    if (Fill.fillAmount >= 1f)
                    {
                        m_Audio1.Stop();
                        AudioMgr.PlaySound(GameManagerRocket.Instance.Config.Confirm);
                        m_Click = false;
                        m_Cur = -99;
                        Fill.transform.parent.gameObject.SetActive(false);
                        Fill1.transform.parent.gameObject.SetActive(false);
                        Hide();
                        MiniGameMgr.Instance.Back();
                    }
                }
                else
                {
                    // Released before full: stop the sound and reset the hold.
                    m_Audio1.Stop();
                    m_Click = false;
                    m_Cur = -99;
                    Fill.transform.parent.gameObject.SetActive(false);
                    Fill1.transform.parent.gameObject.SetActive(false);
                }
            }
            else
            {
                // No hold pending: the clip is stopped and the bars hidden on every such frame.
                m_Audio1.Stop();
                m_Click = false;
                m_Cur = -99;
                Fill.transform.parent.gameObject.SetActive(false);
                Fill1.transform.parent.gameObject.SetActive(false);
            }
                
        }else if (Pages[4].gameObject.activeInHierarchy&&GameManagerRocket.Instance!=null&&GameManagerRocket.Instance.Delay<=0)
        {
            // Hold-to-exit from the HUD pause menu, with the same timing but driving Fill1.
            if (m_Click)
            {
                if (InputMgr.South > 0.1f || m_Down)
                {
                    if (!m_Audio1.isPlaying)
                    {
                        m_Audio1.Play();
                    }
                    m_Cur += TimeManager.DeltaTime;
                    Fill1.fillAmount = m_Cur / ClickTime;
                    if (Fill1.fillAmount >= 1f)
                    {
                        // At full it closes the pause state, clears and unpauses the music, resets
                        // the camera and snaps the menu collapsed. It then calls ClearAndBack and
                        // restores Time.timeScale to 1, which the pause had set to 0.
                        m_Audio1.Stop();
                        Open1 = false;
                        BGMManager.Instance.Clear();
                        BGMManager.Instance.UnPause();
                        if (CameraFollowRocket.Instance != null)
                        {
                            CameraFollowRocket.Instance.ResetPos();
                        }
                        print(8888);
                        GetComponent<Animator>().Play("瞬间收缩");
                        m_Click = false;
                        m_Cur = -99;
                        Fill.transform.parent.gameObject.SetActive(false);
                        Fill1.transform.parent.gameObject.SetActive(false);
                        ClearAndBack();
                        Time.timeScale = 1;
                        AudioMgr.PlaySound(GameManagerRocket.Instance.Config.Confirm);
                    }
                }
                else
                {
                    m_Audio1.Stop();
                    m_Click = false;
                    m_Cur = -99;
                    Fill.transform.parent.gameObject.SetActive(false);
                    Fill1.transform.parent.gameObject.SetActive(false);
                }
            }
            else
            {
                m_Audio1.Stop();
                m_Click = false;
                m_Cur = -99;
                Fill.transform.parent.gameObject.SetActive(false);
                Fill1.transform.parent.gameObject.SetActive(false);
            }
        }

        // Hold-to-launch. It runs only when the fade mask is almost transparent, loading has
        // finished, the start menu is collapsed, Step is 0 and CanShoot is set.
        if (UIMgr.Instance.m_PanelFadeMask.color.a < 0.1f && !LoadingPanel.Instance.gameObject.activeInHierarchy && !Open)
        {
            if (GameManagerRocket.Instance.Step == 0 && CanShoot)
            {
                if (InputMgr.South > 0.1f || Input.GetMouseButton(0))
                {
                    if (GameManagerRocket.Instance!=null&&GameManagerRocket.Instance.Delay<=0)
                    {
                        // The charge sound starts after 0.1 s of holding. Past 1 s the launch
                        // fires once: CanShoot turns off and GameStart runs.
                        if (!m_Audio.isPlaying&&m_Shoot>0.1f)
                        {
                            m_Audio.Play();
                        }
                        m_Shoot += Time.deltaTime;
                        if (m_Shoot > 1)
                        {
                            m_Audio.Stop();
                            A = true;
                            m_Shoot = 0;
                            CanShoot = false;
                            GameManagerRocket.Instance.GameStart();
                        }
                        // Returning here keeps m_Shoot and the clip running while the charge
                        // continues.
                        return;
                    }
                }
            }
        }

        // Any frame that reaches this point, with no charge in progress, stops the charge sound
        // and resets the timer, so releasing early cancels the launch.
        m_Audio.Stop();
        m_Shoot = 0;
    }
}
