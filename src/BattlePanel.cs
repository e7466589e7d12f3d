/*
 * Drives the battle HUD for the player and boss. Init stores the static Instance, caches the level
 * icon's starting position and hides the panel. Show clears the side warnings and restores that
 * position, and stops there during an intermission. Otherwise it activates the player section and
 * hands off to the base class. The DelayShow and DelayHide overrides reset texts, skill-ready
 * icons, indicators, the exp bar and the boss HP bar and chain, then fade the panel in or out.
 * Update shows or hides the coin counter every frame from HeroMode.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

//战斗面板，里面的UI显示信息具体见名字，顶部说明
public class BattlePanel : PanelBase
{
    //所有注释中提到的淡入淡出指的是PanelFade脚本控制的淡入淡出
    [Header("Boss")]
    [FieldName("Boss界面淡入脚本")] public PanelFade BossFade;
    [FieldName("Boss阶段倒计时")] public TransText CountDownText;
    [FieldName("Boss名字的图片")] public TransImage BossName;
    [FieldName("Boss名字的背景图片")] public TransImage BossNameBG;
    [FieldName("Boss头像")] public TransImage BossPortrait;
    [FieldName("Boss血条图片")] public Image BossHPImage;
    [FieldName("Boss缓动血条图片")] public Image BossHPDelayImage;
    [FieldName("Boss血条图片1")] public Image BossHPImage1;
    [FieldName("Boss缓动血条图片1")] public Image BossHPDelayImage1;
    [FieldName("Boss普通血条资源")] public string NormalHP;
    [FieldName("Boss无敌血条资源")] public string InvincibleHP;
    [FieldName("当前阶段名字")] public TransText StageName;
    [FieldName("当前阶段数")] public TransImage CurrentStageNum;
    [FieldName("总阶段数")] public TransImage TotalStageNum;
    [FieldName("锁链动画")] public Animator Chain;

    [FieldName("Boss血量显示，测试用")] public Text BossHp;


    [Header("主角")]
    [FieldName("Player界面淡入脚本")] public PanelFade PlayerFade;
    [FieldName("Player血条元素父物体")] public RectTransform PlayerHPParent;
    [FieldName("Player等级水晶图片")] public TransImage PlayerLevelIcon;
    [FieldName("Playe等级数字图片")] public TransImage PlayerLevelNum;
    [FieldName("Playe体力图片")] public TransImage PlayerEnergyImage;
    [FieldName("Playe体力缓动图片")] public TransImage PlayerEnergyDelayImage;
    [FieldName("技能已就绪图标")] public GameObject UniqueSkillReady;
    public GameObject UniqueSkillReady1;
    [FieldName("符卡倒计时")] public TransText UniqueSkillCountDown;
    [FieldName("Playe经验条材质球，用于控制经验条的满溢程度")] public Material ExpMaterial;
    [FieldName("Player经验条物体，隐藏界面时可以缩放做个物体，因为经验条图片用了特别的shader，导致他不支持panelfade的淡出淡入效果")] public GameObject ExpGo;

    [FieldName("代币数量")] public TransText Coin;

    [HideInInspector] public bool TimeStart;
    [HideInInspector] public float UsedTime;
    [HideInInspector] public bool HeroMode;

    [Header("指示器")]
    [FieldName("指示器父物体")] public GameObject Parent;
    [FieldName("上指示器")] public RectTransform Up;
    [FieldName("左侧指示器")] public RectTransform Left;
    [FieldName("右侧指示器")] public RectTransform Right;

    [FieldName("道具显示管理脚本")] public PropItem PropItem;

    [FieldName("符卡显示管理脚本")] public SpellChange SpellChange;

    [EnumName("技能就绪音效")] public EnumAudioClip ReadyClip;

    public  GameObject WarningL;
    public  GameObject WarningR;

    /// <summary>
    /// Starting anchored position of the level icon, captured in Init so each Show can put the icon
    /// back there.
    /// </summary>
    Vector2 m_LevelNumbIconInitialPos = DefaultDef.Vector2;
    public static BattlePanel Instance;
    /// <summary>
    /// Must run before Show, because Show reaches the warning objects through the static Instance
    /// set here.
    /// </summary>
    override public void Init()
    {
        base.Init();
        Instance = this;
        gameObject.SetActive(false);
        m_LevelNumbIconInitialPos = PlayerLevelIcon.GetComponent<RectTransform>().anchoredPosition;
    }

    public override void Show(Action hideEvent=null)
    {
        Instance.WarningL.SetActive(false);
        Instance.WarningR.SetActive(false);
        PlayerLevelIcon.GetComponent<RectTransform>().anchoredPosition = m_LevelNumbIconInitialPos;
        // In an intermission the warnings and icon are still reset, but the player section is not
        // activated and base.Show is not called.
        if (BattleManager.Instance.IsIntermission)
        {
            return;
        }
        PlayerFade.gameObject.SetActive(true);
        base.Show(hideEvent);
    }

    protected override void DelayShow(Action hideEvent = null)
    {
        base.DelayShow(hideEvent);
        HideEvent = hideEvent;
        UniqueSkillCountDown.text = "";
        CountDownText.text = "";
        ExpGo.transform.localScale = Vector3.one;
        // Each icon mirrors whether skill slot 0 or 1 is ready, read from the player's Normal
        // state entry cast to PlayerNormal.
        UniqueSkillReady.gameObject.SetActive((Player.StateDic[State.Normal] as PlayerNormal).SkillReady(0));
        UniqueSkillReady1.gameObject.SetActive((Player.StateDic[State.Normal] as PlayerNormal).SkillReady(1));

        Up.gameObject.SetActive(false);
        Left.gameObject.SetActive(false);
        Right.gameObject.SetActive(false);
        // The invincible HP sprite and the replayed chain animation are used only when a boss
        // exists and is in its invincible stage. With no boss, or a normal stage, the normal
        // sprite is set and the chain is hidden.
        if (Boss.Instance != null && Boss.Instance.InvincibleStage)
        {
            Chain.enabled = Boss.Instance.InvincibleStage;
            BossHPImage.SetSpriteAsync(InvincibleHP, false, AssetLoadType.Permanent);
            Chain.gameObject.SetActive(false);
            Chain.gameObject.SetActive(true);// 先false再true,重设状态机，让锁链动画那个物体播放动画playonawake开始动画
        }
        else
        {
            BossHPImage.SetSpriteAsync(NormalHP, false, AssetLoadType.Permanent);
            Chain.gameObject.SetActive(false);
        }
        // With no boss, the whole boss section is also hidden, so the HP sprite set above is not
        // visible.
        if (Boss.Instance==null)
        {
            BossFade.gameObject.SetActive(false);
        }

        // The flag is true only when Time.timeScale is 0, the same test DelayHide uses for
        // FadeOut.
        FadeIn(Time.timeScale == 0);
    }

    protected override void DelayHide()
    {
        base.DelayHide();
        // The exp bar is hidden by scaling to zero because it cannot fade; DelayShow scales it
        // back to one.
        ExpGo.transform.localScale = Vector3.zero;
        UniqueSkillReady.gameObject.SetActive(false);
        UniqueSkillReady1.gameObject.SetActive(false);
        Chain.enabled = false;
        FadeOut(Time.timeScale == 0, null, null, false);
    }

    void Update()
    {

        // Shown only in HeroMode, and checked again every frame so a change to the flag takes
        // effect on the next frame.
        Coin.transform.parent.gameObject.SetActive(HeroMode);
    }


    /// <summary>
    /// Zeroes the timer, clears the start flag and empties the shared battle time text on UIMgr.
    /// </summary>
    public void ResetUsedTime()
    {
        UsedTime = 0;
        TimeStart = false;
        UIMgr.Instance.BattleTime.text = "";
    }

}
