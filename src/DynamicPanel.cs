/*
 * A singleton panel that shows the game's short-lived popups: tip frames, an alert, a yes/no
 * confirm, award and achievement frames, a banner, NPC tips, tutorial images and prefabs loaded
 * through an event. Gamepad input wired in Init calls the current confirm and cancel callbacks A
 * and B. Each dialog method rebuilds these callbacks, and they clear themselves once the dialog
 * starts to close. BtnClickCD is the shared gate: ShowTipFrame, ShowAlert and ShowComfirm raise it
 * to a large value, their close paths drop it to 0.1, and Update lowers it by 0.02 per frame, so
 * those three refuse to open while one of them is showing. Pausing popups save Time.timeScale in
 * the single OldTimeScale field, set it to zero and restore it on close, and their tweens run on
 * unscaled time.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;
using Spine.Unity;
using UnityEngine.Events;
using Dranelor;
using TMPro;
using System.Security.Cryptography;
using System;
using UnityEngine.SceneManagement;
using System.Threading.Tasks;

public class DynamicPanel : PanelBase
{
    public static DynamicPanel Instance;
    [HideInInspector]
    public float TeachingCloseDelay;
    public override void Init()
    {
        base.Init();
        // Other code reaches the panel through this static, so Init must run before any Show call.
        Instance = this;
        gameObject.SetActive(true);
        // South confirms through A, while East and Start both cancel through B; each is ignored
        // while the last dialog opened is still guarding its opening press.
        InputMgr.SouthD += (a) =>
        {
            // BtnClickCD is set to 99999 or 100000 while a dialog is open and drops by 0.02 per
            // frame, so this threshold keeps the press that opened a confirm dialog (99999) from
            // also answering it, and holds a tip frame (100000) for about 50 frames. The threshold
            // must stay below 99999 as a float: 99998.9999f rounds to 99999 itself.
            if (BtnClickCD > 99998.99f)
                return;
            A?.Invoke();
        };
        InputMgr.EastD += (a) =>
        {
            if (BtnClickCD > 99998.99f)
                return;
            B?.Invoke();
        };
        InputMgr.StartD += (a) =>
        {
            if (BtnClickCD > 99998.99f)
                return;
            B?.Invoke();
        };
        // Any code raising ShowTC can spawn a popup prefab under this panel; the last event
        // argument names the asset.
        EventMgr.RegisterEvent(EventName.ShowTC, ShowTC);
    }
    /// <summary>
    /// True while a tutorial image is up; ShowTeaching also refuses to open while it is set.
    /// </summary>
    public bool ExistTC { get => m_ExistTC; set => m_ExistTC = value; }
    private bool m_ExistTC;
    [EnumName("出现音效")]
    public EnumAudioClip ShowClip;
    /// <summary>
    /// Counts down 0.02 per frame, not per second, so it keeps falling even when Time.timeScale is
    /// zero. Any positive value blocks the three dialog methods; at 0.1 after a close, the next
    /// dialog can open five frames later.
    /// </summary>
    public float BtnClickCD = 0;
    /// <summary>
    /// ShowAwardFrame adds 0.3 per call if it is not negative, so two awards in a row give 0.6;
    /// Update drains it by scaled delta time.
    /// </summary>
    public float EnterCD = 0;
    [HideInInspector]
    public bool ExistFrame = false;
    #region 黑色遮罩类
    [FieldName("遮罩")]
    public TransImage Mask;
    #endregion
    /// <summary>
    /// 确认回调,将会消失
    /// </summary>
    private UnityAction A;
    /// <summary>
    /// 取消回调
    /// </summary>
    private UnityAction B;
    /// <summary>
    /// 任意按键
    /// </summary>
    public UnityAction Any;
    /// <summary>
    /// One slot shared by every pausing popup, so a second pausing popup opened over a first
    /// overwrites the saved scale.
    /// </summary>
    private float OldTimeScale;
    #region 显示提示框
    //消失后的回调
    public System.Action TipFrameAction;
    /// <summary>
    /// Copied from ShowTipFrame's canCloseByInput and read by Update before an input may close the
    /// tip frame.
    /// </summary>
    private bool CanCloseTipFrame;
    [FieldName("受时间缩放的提示预制体")]
    public GameObject TipPrefabScaleed;
    [FieldName("不受时间缩放的提示预制体")]
    public GameObject TipPrefabUnScaleed;
    [FieldName("提示的父物体")]
    public RectTransform TipParent;
    //提示框
    [FieldName("提示框")]
    public GameObject TipFrameGo;
    //提示框文本
    [FieldName("提示框文本组件")]
    public TransText TipFrameText;
    //关闭延迟
    [HideInInspector]
    public float TipFrameCloseCD;
    Tween 缩放动画;
    Tween 淡入淡出动画;
    #endregion
    #region 显示警告框
    public GameObject NPCTip;
    public bool ShowNPCTip;
    [FieldName("警告框")]
    public GameObject Alert;
    [FieldName("警告框提示文本")]
    public TransText AlertTip;
    [FieldName("警告框是按钮")]
    public Button AlertYesBtn;
    Tween 缩放动画1;
    Tween 淡入淡出动画1;
    #endregion
    #region 显示确认框
    [FieldName("确认框父物体")]
    public GameObject Comfirm;
    [FieldName("确认框提示文本")]
    public TransText ComfirmTip;
    [FieldName("确认框是按钮")]
    public Button ComfrimYesBtn;
    [FieldName("确认框否按钮")]
    public Button ComfirmNoBtn;
    Tween 缩放动画2;
    Tween 淡入淡出动画2;
    #endregion
    #region 成就提示框
    [FieldName("成就提示框父物体")]
    public GameObject AchievementParent;
    [FieldName("成就图标")]
    public TransImage AchievementImage;
    [FieldName("成就名文本")]
    public TransText AchievementName;
    [FieldName("成就条件文本")]
    public TransText AchievementCondition;
    [FieldName("成就趣味文本")]
    public TransText AchievementFunDes;
    /// <summary>
    /// Turning the parent off and then on again restarts its enable-time behaviour even if the
    /// frame was already showing.
    /// </summary>
    public void ShowAchievementFrame(int id)
    {
        AchievementName.text = "";
        AchievementCondition.text = "";
        AchievementFunDes.text = "";
        var data = BaseSingleTon<ConfigManager>.Instance.cfgAchievement[id];
        AchievementParent.SetActive(false);
        AchievementParent.SetActive(true);
    }
    #endregion
    #region 显示奖励框
    [Header("奖励框")]
    [FieldName("奖励界面")]
    public GameObject AwardPanel;
    [FieldName("射击道具类型图片")]
    public string Type_ShootProp;
    [FieldName("普通道具类型图片")]
    public string Type_NormalProp;
    [FieldName("符卡道具类型图片")]
    public string Type_SpellCard;
    [FieldName("道具名")]
    public TransImage ItemNameImage;
    [FieldName("道具图标")]
    public TransImage ItemIcon;
    [FieldName("道具类型")]
    public TransImage ItemType;
    [FieldName("等待多久才可关闭")]
    public float AwardAnimTime;
    [EnumName("奖励弹窗音效")]
    public EnumAudioClip AwardClip;
    /// <summary>
    /// Stops time and, after AwardAnimTime seconds of real time, arms Any so that the next key
    /// press plays the close animation and restores the saved time scale. Key presses before that
    /// do nothing here.
    /// </summary>
    public void ShowAwardFrame(int id)
    {
        if (this.EnterCD < 0)
        {
            EnterCD = 0.3f;
        }
        else
        {
            EnterCD += 0.3f;
        }
        AudioMgr.PlaySound(AwardClip);
        AwardPanel.SetActive(false);
        AwardPanel.SetActive(true);
        // Ids below 100 are spell cards; other ids are props, and a prop of type 1 gets the
        // shooting-prop type image.
        string type = id < 100 ? Type_SpellCard : DataMgr.PropsDic[id].type == 1 ? Type_ShootProp : Type_NormalProp;
        string nameIcon = id < 100 ? DataMgr.SpellCardDic[id].nameIcon : DataMgr.PropsDic[id].nameIcon;
        string icon = id < 100 ? DataMgr.SpellCardDic[id].iconNormal : DataMgr.PropsDic[id].iconNormal;
        ItemNameImage.SetSpriteAsync(nameIcon, false, AssetLoadType.Permanent);
        ItemIcon.SetSpriteAsync(DataMgr.AssetPathDic[icon].PathAdd("大0"), mipMap: true, AssetLoadType.Permanent);
        ItemType.SetSpriteAsync(type, false, AssetLoadType.Permanent);
        OldTimeScale = Time.timeScale;
        Time.timeScale = 0f;
        // An unscaled timer is used because time was just set to zero; a scaled one would never
        // fire.
        TimeManager.Timer.AddUnscaledTimeTask((intsec) =>
        {
            Any = () =>
            {
                AwardPanel.GetComponent<Animator>().Play("奖励框关闭");
                Time.timeScale = OldTimeScale;
            };
        }, AwardAnimTime * 1000, TimeUnit.Millisecond, 1);
    }
    #endregion
    #region NPC提示框
    [FieldName("NPC提示")]
    public GameObject NpcTipGo;
    public TransText NpcTip;
    public Image NpcTipLine;
    public Image KeyTip;
    #endregion
    #region 教学弹窗
    [Header("教学弹窗图片数组")]
    public List<string> TeachPictures;
    public Vector3 InitialScale;
    public float ShowTime;
    public float HideTime;
    public TransImage Image;
    public bool ExistTeaching;
    bool Closing = false;
    #endregion
    #region 横幅区域
    public GameObject Banner;
    public Image BannerImage1;
    public Image BannerImage2;
    float m_BannerHideCD;
    /// <summary>
    /// An empty name hides that image slot. The one-second countdown stops a key press in the
    /// banner's first second from dismissing it in Update.
    /// </summary>
    public void ShowBanner(string name1, string name2)
    {
        ExistFrame = true;
        if (!string.IsNullOrEmpty(name1))
        {
            BannerImage1.gameObject.SetActive(true);
            BannerImage1.SetSpriteAsync(name1, false, AssetLoadType.Permanent);
        }
        else
        {
            BannerImage1.gameObject.SetActive(false);
        }
        if (!string.IsNullOrEmpty(name2))
        {
            BannerImage2.gameObject.SetActive(true);
            BannerImage2.SetSpriteAsync(name2, false, AssetLoadType.Permanent);
        }
        else
        {
            BannerImage2.gameObject.SetActive(false);
        }
        m_BannerHideCD = 1f;
        Banner.SetActive(true);
    }
    #endregion
    /// <summary>
    /// 显示带提示的弹窗
    /// </summary>
    public void ShowTip(string content, bool pause = false)
    {
        // The paused variant uses the prefab that is not time-scaled, so it still animates while
        // time is stopped. Each copy is destroyed after 10 seconds.
        var bullet = Instantiate(pause ? TipPrefabUnScaleed : TipPrefabScaleed, TipParent);
        bullet.GetComponent<Text>().text = content;
        Destroy(bullet, 10f);
    }
    /// <summary>
    /// 显示提示框
    /// </summary>
    /// <param name="content">显示文本</param>
    /// <param name="stayTime">显示多久后消失,-1代表无限久</param>
    /// <param name="pause">是否暂停角色</param>
    /// <param name="closeEvent">关闭时执行</param>
    /// <param name="canCloseByInput">输入可提前关闭,需填写closeEvent,否则无意义</param>
    public void ShowTipFrame(string content, System.Action closeEvent = null, float stayTime = -1, bool pause = false, bool canCloseByInput = true)
    {
        // Returns silently, without showing anything, while another dialog's gate is still
        // positive.
        if (BtnClickCD > 0)
            return;
        CanCloseTipFrame = canCloseByInput;
        ClearTasks();
        BtnClickCD = 100000;
        ExistFrame = true;
        if (pause)
        {
            OldTimeScale = Time.timeScale;
            Time.timeScale = 0;
        }
        TipFrameAction = null;
        TipFrameGo.transform.localScale = Vector3.zero;
        TipFrameText.text = content;
        TipFrameGo.SetActive(true);
        AudioMgr.PlaySound(ShowClip);
        //放大动画
        Tween 缩放动画 = TipFrameGo.transform.DOScale(Vector3.one, 0.3f).SetUpdate(pause);
        Tweens.Add(缩放动画);
        缩放动画.onComplete += new TweenCallback(() =>
        {
            // closeEvent is stored only after the grow finishes. Update closes on input only when
            // TipFrameAction is non-null, so input cannot close the frame during the 0.3 second
            // grow, and never does if closeEvent is null.
            TipFrameAction = closeEvent;
        });
        //消失
        if (stayTime != -1)
        {
            if (pause)
            {
                DelayUnscaledTasks.Add(TimeManager.Timer.AddUnscaledTimeTask((i) =>
                {
                    CloseTipFrame();
                }, stayTime * 1000, TimeUnit.Millisecond, 1));
            }
            else
            {
                DelayTasks.Add(TimeManager.Timer.AddTimeTask((i) =>
                {
                    CloseTipFrame();
                }, stayTime * 1000, TimeUnit.Millisecond, 1));
            }
        }
    }
    /// <summary>
    /// 使用方法同上,只把文本内容换成ID设定
    /// </summary>
    public void ShowTipFrame(int id, System.Action closeEvent = null, float stayTime = -1, bool pause = false, bool canCloseByInput = true)
    {
        // Shows an empty frame first, then replaces the text with the translation for id, so both
        // overloads share the gate and timer logic.
        ShowTipFrame("", closeEvent, stayTime, pause, canCloseByInput);
        TipFrameText.UpdateTrans(id);
    }
    /// <summary>
    /// Runs the stored close callback once and clears it. It restores OldTimeScale whenever time is
    /// zero, and the shrink runs on unscaled time in that case.
    /// </summary>
    void CloseTipFrame()
    {
        ClearTasks();
        BtnClickCD = 0.1f;
        ExistFrame = false;
        TipFrameAction?.Invoke();
        TipFrameAction = null;
        Tweens.Add(TipFrameGo.transform.DOScale(Vector3.zero, 0.3f).SetUpdate(Time.timeScale == 0 ? true : false));
        if (Time.timeScale == 0)
        {
            Time.timeScale = OldTimeScale;
        }
    }
    /// <summary>
    /// 显示确认提示框
    /// </summary>
    public void ShowAlert(int tipTextId, UnityAction yes = null, bool pause = false)
    {
        if (BtnClickCD > 0)
            return;
        ClearTasks();
        // 99999 rather than 100000 lets the SouthD threshold pass from the next frame on, where a
        // tip frame's 100000 holds it for about 50 frames.
        BtnClickCD = 99999;
        ExistFrame = true;
        if (pause)
        {
            OldTimeScale = Time.timeScale;
            Time.timeScale = 0;
        }
        AudioMgr.PlaySound(ShowClip);
        Mask.color = new Color(0, 0, 0, 0);
        Mask.gameObject.SetActive(true);
        Tweens.Add(Mask.DOFade(0.5f, 0.25f).SetUpdate(pause));
        Alert.SetActive(true);
        Alert.transform.localScale = Vector3.zero;
        Tweens.Add(Alert.transform.DOScale(1f, 0.25f).SetUpdate(pause));
        AlertTip.UpdateTrans(tipTextId);
        // Clears A and B before the fade, so presses during the 0.25 second close call nothing.
        // The gate stays high until the shrink completes.
        UnityAction afterYesAction = () =>
        {
            A = null;
            B = null;
            AudioMgr.PlaySound(ClickClip);
            {
                ClearTasks();
                Tween a = Mask.GetComponent<Image>().DOFade(0f, 0.25f).SetUpdate(pause);
                a.onComplete += () =>
                {
                    Mask.gameObject.SetActive(false);
                };
                Tweens.Add(a);
                Tween b = Alert.transform.DOScale(0, 0.25f).SetUpdate(pause);
                b.onComplete += () =>
                {
                    Alert.SetActive(false);
                    ExistFrame = false;
                    BtnClickCD = 0.1f;
                    // Restores time only if it is still zero at the end of the shrink.
                    if (Time.timeScale == 0)
                    {
                        Time.timeScale = OldTimeScale;
                    }
                };
                Tweens.Add(b);
            }
        };
        // Listeners are rebuilt on every call so callbacks from an earlier alert do not pile up.
        AlertYesBtn.onClick.RemoveAllListeners();
        if (yes != null)
        {
            AlertYesBtn.onClick.AddListener(yes);
        }
        AlertYesBtn.onClick.AddListener(afterYesAction);
        A = yes;
        A += afterYesAction;
        // The alert has a single answer: cancel input and No() run yes and close it, the same as
        // confirm.
        B = yes;
        B += afterYesAction;
    }
    /// <summary>
    /// 显示两个按钮的确认框
    /// </summary>
    /// <param name="tipTextId">文本ID</param>
    /// <param name="yes">点击是按钮的回调事件</param>
    /// <param name="pause">是否暂停游戏</param>
    /// <param name="no">点击否按钮的回调事件</param>
    /// <param name="CheckBox">是否显示勾选框(确认框没有勾选框)</param>
    /// <param name="ClickOtherClostCallBack">不点是而关闭时的回调事件</param>
    public void ShowComfirm(int tipTextId, UnityAction yes, bool pause = false, UnityAction no = null, bool CheckBox = false, UnityAction ClickOtherClostCallBack = null)
    {
        if (BtnClickCD > 0)
            return;
        // 游戏已暂停（暂停界面中）时按真实时间开合，否则关闭动画停住，确认框一直挡住输入
        pause |= Time.timeScale == 0;
        ClearTasks();
        BtnClickCD = 99999;
        ExistFrame = true;
        if (pause)
        {
            OldTimeScale = Time.timeScale;
            Time.timeScale = 0;
        }
        AudioMgr.PlaySound(ShowClip);
        Mask.color = new Color(0, 0, 0, 0);
        Mask.gameObject.SetActive(true);
        Tweens.Add(Mask.DOFade(0.5f, 0.25f).SetUpdate(pause));
        Comfirm.SetActive(true);
        Comfirm.transform.localScale = Vector3.zero;
        Tweens.Add(Comfirm.transform.DOScale(1, 0.25f).SetUpdate(pause));
        ComfirmTip.UpdateTrans(tipTextId);
        // Shared close path for both buttons and both inputs; it fades the mask and shrinks the
        // box over 0.25 seconds.
        UnityAction afterYesAction = () =>
        {
            A = null;
            B = null;
            AudioMgr.PlaySound(ClickClip);
            {
                ClearTasks();
                Tween a = Mask.GetComponent<Image>().DOFade(0, 0.25f).SetUpdate(pause);
                a.onComplete += () =>
                {
                    Mask.gameObject.SetActive(false);
                };
                Tweens.Add(a);
                Tween b = Comfirm.transform.DOScale(0, 0.25f).SetUpdate(pause);
                b.onComplete += () =>
                {
                    Comfirm.SetActive(false);
                    ExistFrame = false;
                    BtnClickCD = 0.1f;
                    if (Time.timeScale == 0)
                    {
                        Time.timeScale = OldTimeScale;
                    }
                };
                Tweens.Add(b);
            }
        };
        // Yes runs the caller's callback before the close path, both on the button and through A.
        ComfrimYesBtn.onClick.RemoveAllListeners();
        ComfrimYesBtn.onClick.AddListener(yes);
        ComfrimYesBtn.onClick.AddListener(afterYesAction);
        A = yes;
        A += afterYesAction;
        // Any close other than Yes (the No button or No()) also runs ClickOtherClostCallBack.
        no += ClickOtherClostCallBack;
        ComfirmNoBtn.onClick.RemoveAllListeners();
        ComfirmNoBtn.onClick.AddListener(afterYesAction);
        // On the No button the close path is added first, so it runs before no; through B, no runs
        // first and the close path after it.
        if (no != null)
        {
            ComfirmNoBtn.onClick.AddListener(no);
        }
        B = no;
        B += afterYesAction;
    }
    private object ShowTC(object[] arg)
    {
        // Loads the prefab by the key looked up from the last argument and instantiates it under
        // this panel once loading finishes.
        AssetManager.Instance.LoadAssetAsync<GameObject>(DataMgr.AssetPathDic[arg[arg.Length - 1].ToString()], (a) =>
        {
            GameObject obj = Instantiate(a, transform);
            //如果是游玩小游戏如果是小火箭游玩记录的弹窗
            if (MiniGameMgr.Instance.Playing && obj.name.Contains("小火箭记录弹窗"))
            {
                TC tc = obj.GetComponent<TC>();
                List<string> asd = BaseSingleTon<SaveManager>.Instance.CurSave2Data.RockteTcs;
                tc.Sprites = new List<string>();
                tc.Prefabs = new List<string>();
                // Each saved entry is "sprite-prefab". For "a-b" this adds sprite a and prefab b;
                // for "a" it adds a and an empty prefab; an entry with an empty first part is
                // skipped.
                asd.ForEach((n) =>
                {
                    if (string.IsNullOrEmpty(n.Split('-')[0]))
                        return;
                    tc.Sprites.Add(n.Split('-')[0]);
                    tc.Prefabs.Add(n.Split('-').Length < 2 ? "" : n.Split('-')[1]);
                });
                // Set only after both lists are filled from the save data.
                tc.NeedInit = false;
            }
            //游戏初见弹窗
            else if (PausePanel.Instance.gameObject.activeInHierarchy && PausePanel.Instance.m_PageIndex == 1 && obj.name.Contains("通用弹窗"))
            {
                TC tc = obj.GetComponent<TC>();
                // Battle and intermission keep separate saved lists, chosen by the battle
                // manager's current state.
                List<string> tcs = BaseSingleTon<BattleManager>.Instance.IsIntermission ? BaseSingleTon<SaveManager>.Instance.CurSave3Data.IntermissionTcs : BaseSingleTon<SaveManager>.Instance.CurSave3Data.BattleTcs;
                tc.Sprites = new List<string>();
                tc.Prefabs = new List<string>();
                tcs.ForEach((n) =>
                {
                    if (string.IsNullOrEmpty(n.Split('-')[0]))
                        return;
                    tc.Sprites.Add(n.Split('-')[0]);
                    tc.Prefabs.Add(n.Split('-').Length < 2 ? "" : n.Split('-')[1]);
                });
                tc.NeedInit = false;
            }
        }, AssetLoadType.Temp);
        // Returns null for every event, since the popup appears later in the load callback.
        return null;
    }
    /// <summary>
    /// Same as the cancel input: closes the open alert or confirm through B, or does nothing when B
    /// is null.
    /// </summary>
    public void No()
    {
        B?.Invoke();
    }
    public void ShowNpcTip(int textId)
    {
        // The fade state resets only for a new text id, so calling again with the same id keeps
        // the current alpha. m_OldTip starts at 0, so a first call with id 0 does not reset it.
        if (textId != m_OldTip)
        {
            m_OldTip = textId;
            NpcTip.color = new Color(1, 1, 1, 0);
            NpcTipLine.color = new Color(1, 1, 1, 0);
            KeyTip.color = new Color(1, 1, 1, 0);
        }
        NpcTip.text = "";
        NpcTip.UpdateTrans(textId);
        NpcTipGo.SetActive(true);
    }
    public void HideNpcTip()
    {
        NpcTipGo.SetActive(false);
    }
    void Update()
    {
        m_BannerHideCD -= TimeManager.DeltaTime;
        TeachingCloseDelay -= TimeManager.DeltaTime;
        TipFrameCloseCD -= TimeManager.DeltaTime;
        // Re-evaluated every frame: the NPC tip shows only out of pause, in intermission, with an
        // object selected and while the camera is not running a performance.
        NPCTip.SetActive(!PausePanel.Instance.gameObject.activeInHierarchy
            && ShowNPCTip
            && BattleManager.Instance.IsIntermission
            && (IntermissionManager.Instance)._selectedObjId != -1
            && CameraFollow.Instance != null
            && !CameraFollow.Instance.Performance);
        EnterCD -= TimeManager.DeltaTime;
        BtnClickCD -= 0.02f;
        // All four conditions must hold, including TipFrameCloseCD, which a caller can set to
        // delay input-closing.
        if (TipFrameAction != null && InputMgr.InputAnyKeyDown && CanCloseTipFrame && TipFrameCloseCD < 0)
        {
            CloseTipFrame();
        }
        if (InputMgr.InputAnyKeyDown)
        {
            // Any is one-shot: it runs on the first key press and is then cleared.
            Any?.Invoke();
            Any = null;
        }
        // The banner uses Unity's Input.anyKeyDown rather than InputMgr. Setting the countdown to
        // 2 keeps the shrink from restarting during the one real second before the banner is
        // hidden.
        if (Banner.gameObject.activeInHierarchy && m_BannerHideCD < 0 && Input.anyKeyDown)
        {
            m_BannerHideCD = 2f;
            ExistFrame = false;
            Banner.GetComponent<Animator>().Play("横幅收缩");
            TimeManager.Timer.AddUnscaledTimeTask((i) =>
            {
                Banner.SetActive(false);
            }, 1 * 1000, TimeUnit.Millisecond, 1);
        }
    }
    /// <summary>
    /// Both flags are set before the await, so a second call made while the sprite is still loading
    /// returns early. The index selects an entry in TeachPictures.
    /// </summary>
    public async void ShowTeaching(int index = 0)
    {
        if (ExistTeaching)
            return;
        if (ExistTC)
            return;
        TeachingCloseDelay = 1f;
        Image.gameObject.SetActive(true);
        Closing = false;
        ExistTC = true;
        ExistTeaching = true;
        var sprite = await AssetManager.Instance.LoadAssetAsync<Sprite>(DataMgr.AssetPathDic[TeachPictures[index]], AssetLoadType.Temp);
        Image.sprite = sprite;
        Image.color = new Color(1, 1, 1, 0);
        // The fade runs on unscaled time, so it shows even while the game is paused.
        Image.DOFade(1, ShowTime).SetUpdate(true);
    }
    /// <summary>
    /// Closing blocks repeat calls during the fade. The flags clear only after Task.Delay has
    /// waited HideTime in real time, matching the unscaled fade.
    /// </summary>
    public async void CloseTeaching()
    {
        if (Closing)
            return;
        if (!ExistTeaching)
            return;
        Closing = true;
        Image.DOFade(0, HideTime).SetUpdate(true);
        await Task.Delay((int)(HideTime * 1000));
        Image.gameObject.SetActive(false);
        ExistTC = false;
        ExistTeaching = false;
        Closing = false;
    }
    private int m_OldTip;
    #region 梯形排行榜
    private bool m_RankShow;
    public Animator RankAnim;
    [FieldName("排行榜元素父物体")]
    public Transform RankItemParent;
    public bool Target;
    public Color PlayerColor;
    public Color OtherColor;
    #endregion
}
