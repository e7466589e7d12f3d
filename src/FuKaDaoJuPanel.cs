/*
 * Drives a loadout screen, shown with Time.timeScale at zero, where the player moves spell cards
 * and props between owned-item grids on the right and a limited set of equipped slots on the left.
 * Show reads PlayerData from the save and builds the right-hand item objects and the LeftItems,
 * RightPropItems and RightSpellCardItems grids. DelayShow then fades in, runs any pending reward
 * and banner steps, and snapshots the equipped lists. Input handlers registered in Init move a
 * cursor (IsLeft plus CurrentXL/CurrentYL or CurrentXR/CurrentYR) through those grids, and Renew
 * refreshes the highlight and description. Equipping runs through TryEquip, a strength check and
 * an optional confirm into RealEquip, which rewrites Data's equipped lists and redraws; DelayHide
 * compares them with the snapshot and, over the pause panel, offers a battle restart or a restore.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Threading.Tasks;
using UnityEngine.Events;

/// <summary>
/// Two numbering rules run through the class. A left slot is addressed as row*10+column, so values
/// below 10 are spell-card slots and 10 and up are prop slots (12 is the third prop slot). An item
/// id below 100 is a spell card and 100 and up is a prop. Item GameObjects carry their id as their
/// name, and empty left slots are named "-1".
/// </summary>
public class FuKaDaoJuPanel : PanelBase
{
    [Header("音效配置")]
    [EnumName("拖拽音效")]
    public EnumAudioClip DragClip;
    [EnumName("抓取音效")]
    public EnumAudioClip GrabClip;
    [EnumName("卸载音效")]
    public EnumAudioClip UnloadClip;
    [EnumName("装配失败音效")]
    public EnumAudioClip EquipFailClip;
    [EnumName("装配成功音效")]
    public EnumAudioClip EquipSucceedClip;
    [EnumName("页面切换音效")]
    public EnumAudioClip ChangePageClip;

    [Header("资源配置")]
    [FieldName("符卡标识图片")]
    [SerializeField]
    string m_Fuka;
    [FieldName("道具标识图片")]
    [SerializeField]
    string m_DaoJu;
    [FieldName("射击道具数量0")]
    [SerializeField]
    string m_ZeroItem;
    [FieldName("射击道具数量1")]
    [SerializeField]
    string m_OneItem;
    [FieldName("物品预制体")]
    [SerializeField]
    GameObject m_ItemPrefab;

    /// <summary>
    /// Indexed directly by an item's strength value to pick the digit image on a left slot, so it
    /// needs an entry for every strength value from zero up to the highest in use.
    /// </summary>
    [Header("数字")]
    [SerializeField]
    List<string> m_Numbs;

    [Header("强度点")]
    [FieldName("强度点背景父物体")]
    [SerializeField]
    Transform m_MaxStrengthParent;
    [FieldName("已用强度点父物体")]
    [SerializeField]
    Transform m_CurrentStrengthParent;
    [FieldName("超载强度点父物体")]
    [SerializeField]
    Transform m_OverLoadStrengthParent;

    [Header("介绍信息")]
    [FieldName("介绍信息父物体")]
    public GameObject InfoParent;
    [FieldName("当前符卡道具强化点")]
    [SerializeField]
    Transform m_Cost;
    [FieldName("符卡道具标识")]
    [SerializeField]
    TransImage m_Type;
    [FieldName("符卡道具名字")]
    [SerializeField]
    TransImage m_ItemName;
    [FieldName("效果描述Text")]
    [SerializeField]
    TransText m_EffectIntroduce;
    [FieldName("趣味描述Text")]
    [SerializeField]
    TransText m_FunIntroduce;

    [Header("右侧元素")]
    [FieldName("右侧道具页面")]
    public RectTransform Prop;
    [FieldName("右侧符卡页面")]
    public RectTransform SpellCard;

    [FieldName("右侧升级道具提示")]
    [SerializeField]
    TransImage m_LevelPropNum;
    [FieldName("射击道具父物体")]
    [SerializeField]
    RectTransform m_ShengJiItemParent;
    [FieldName("普通道具父物体")]
    [SerializeField]
    RectTransform m_PropItemParent;
    [FieldName("符卡道具父物体")]
    [SerializeField]
    RectTransform m_SpellCardItemParent;

    [FieldName("普通道具外层父物体")]
    [SerializeField]
    RectTransform m_NormalKnapsackParant;
    [FieldName("普通物品背包下移单位")]
    [SerializeField]
    float m_MoveInterval;

    [FieldName("拖拽跟随图片")]
    public RectTransform FollowImage;
    [FieldName("符卡道具页面切换动画")]
    [SerializeField]
    Animator m_PageChangeAnim;
    [FieldName("高度偏移")]
    [SerializeField]
    float m_Offset;
    [FieldName("符卡视图组件")]
    [SerializeField]
    RectTransform m_FukaRect;
    [FieldName("道具视图组件")]
    [SerializeField]
    RectTransform m_DaoJuRect;
    /// <summary>
    /// Scrolling is switched off (sensitivity 0) in Show and set to 100 half a second into
    /// DelayShow.
    /// </summary>
    public ScrollRect SR;

    [Header("左侧符卡元素数组")]
    [SerializeField]
    public List<GameObject> m_Line1;
    [Header("左侧道具元素数组")]
    [SerializeField]
    public List<GameObject> m_Line2;
    [Header("元素数量对应间隔")]
    public List<float> Spacing;

    /// <summary>
    /// Page state set through SetIndex: at 999 a right-click unloads the equipped copy of the
    /// highlighted right item, at -1 or -2 it closes the panel.
    /// </summary>
    public int Index = -1;
    /// <summary>
    /// Active from Show until the fade-in finishes, or one second later on the first tutorial
    /// visit.
    /// </summary>
    public GameObject Mask;

    [HideInInspector]
    public PlayerData Data;
    [HideInInspector]
    public bool IsLeft;
    /// <summary>
    /// True while the cursor is on the equipped slots. CurrentXL/CurrentYL address LeftItems and
    /// CurrentXR/CurrentYR address the right grid; CurrentYL also picks that grid's page, 0 for
    /// spell cards and 1 for props.
    /// </summary>
    [HideInInspector]
    public int CurrentXL;
    [HideInInspector]
    public int CurrentYL;
    [HideInInspector]
    public int CurrentXR;
    [HideInInspector]
    public int CurrentYR;
    [HideInInspector]
    public bool Draging;
    [HideInInspector]
    public bool NeedAddActionIndex;

    /// <summary>
    /// Right-side item last picked through SelectKnapsackItem; cleared by ResetState and whenever
    /// the cursor is on the left.
    /// </summary>
    public GameObject CurSelect;
    /// <summary>
    /// Indexed [column, row]; a cell is null where that row has fewer slots than the other.
    /// </summary>
    public GameObject[,] LeftItems;
    /// <summary>
    /// Both right grids are indexed [column 0-3, row]; trailing cells of a partly filled row are
    /// null, and MoveV and MoveH step around them.
    /// </summary>
    public GameObject[,] RightPropItems;
    public GameObject[,] RightSpellCardItems;

    [HideInInspector]
    public bool m_Capture;
    float m_StartPosY;
    int m_AddItemId;
    /// <summary>
    /// Content tweened vertically by MoveV; its target y is (CurrentYR - MoveCount) * PerItem.
    /// </summary>
    public RectTransform m_Rect;
    public int MoveCount;
    public float Initial;
    public float PerItem;
    /// <summary>
    /// m_OldFuka and m_OldProp are filled at the end of DelayShow, m_NewFuka and m_NewProp at the
    /// start of DelayHide. The pairs are compared to detect loadout changes, and the old pair is
    /// used to restore them.
    /// </summary>
    List<Prop> m_OldFuka = new List<Prop>();
    List<Prop> m_OldProp = new List<Prop>();
    List<Prop> m_NewFuka = new List<Prop>();
    List<Prop> m_NewProp = new List<Prop>();
    public static FuKaDaoJuPanel Instance;
    [HideInInspector]
    public bool RewardFinish;
    /// <summary>
    /// 初始化
    /// </summary>
    public override void Init()
    {
        base.Init();
        Instance = this;
        // m_StartPosY is read once here, before any CreateRightItem shift, so every rebuild
        // offsets the container from the same origin.
        gameObject.SetActive(false);
        m_StartPosY = m_NormalKnapsackParant.anchoredPosition.y;
        // Confirm and left-click close an open tutorial through CloseTeaching; the confirm press
        // is also handled by the SouthD handler registered further down.
        InputMgr.SouthD += CloseTeaching;
        InputMgr.Mouse0D += CloseTeaching;
        // Held directions repeat through the Long events into the same movers.
        InputMgr.HAction += MoveH;
        InputMgr.VAction += MoveV;
        InputMgr.HActionLong += MoveH;
        InputMgr.VActionLong += MoveV;
        InputMgr.SelectD += OpenTeaching;
        InputMgr.ControllerChange += (a) =>
        {
        };
        // Close handler. The checks run in order, and an open tutorial is closed instead of the
        // panel, so one press removes one layer. m_CanHide blocks closing until Update has counted
        // down the one second DelayShow sets.
        InputMgr.StartD += (a) =>
        {
            if (DynamicPanel.Instance.Banner.gameObject.activeInHierarchy)
                return;
            if (!RewardFinish)
                return;
            if (m_CanHide > 0)
                return;
            if (UIMgr.NeedReturn(gameObject, 5))
                return;
            if (DynamicPanel.Instance.ExistTeaching)
            {
                DynamicPanel.Instance.CloseTeaching();
                return;
            }
            if (DynamicPanel.Instance.ExistTC)
                return;
            ClosePanel();
        };
        // Same close sequence as the Start button.
        InputMgr.EastD += (a) =>
        {
            if (DynamicPanel.Instance.Banner.gameObject.activeInHierarchy)
                return;
            if (!RewardFinish)
                return;
            if (m_CanHide > 0)
                return;
            if (UIMgr.NeedReturn(gameObject, 5))
                return;
            if (DynamicPanel.Instance.ExistTeaching)
            {
                DynamicPanel.Instance.CloseTeaching();
                return;
            }
            if (DynamicPanel.Instance.ExistTC)
                return;
            ClosePanel();
        };
        // Right-click uses the same guards as the close buttons, then acts on Index: at 999 it
        // unloads, at -1 or -2 it closes.
        InputMgr.Mouse1D += (a) =>
        {
            if (DynamicPanel.Instance.Banner.gameObject.activeInHierarchy)
                return;
            if (!RewardFinish)
                return;
            if (UIMgr.NeedReturn(gameObject, 5))
                return;
            if (m_CanHide > 0)
                return;
            if (DynamicPanel.Instance.ExistTeaching)
            {
                DynamicPanel.Instance.CloseTeaching();
                return;
            }
            if (DynamicPanel.Instance.ExistTC)
                return;
            if (Index == 999)
            {
                string selectName;
                if (CurrentYL == 0)
                {
                    // The right item's name is its id and each left slot's name is its equipped
                    // id, so the match finds the slot holding this item; only the first four slots
                    // of the row are checked.
                    selectName = RightSpellCardItems[CurrentXR, CurrentYR].GetComponent<FukaDaoJuKnapsackItem>().name;
                    for (int i = 0; i < 4; i++)
                    {
                        if (m_Line1[i].GetComponent<FukaDaoJuLeftItem>().name == selectName)
                        {
                            m_Line1[i].GetComponent<FukaDaoJuLeftItem>().UnLoad();
                        }
                    }
                }
                else
                {
                    selectName = RightPropItems[CurrentXR, CurrentYR].GetComponent<FukaDaoJuKnapsackItem>().name;
                    for (int i = 0; i < 4; i++)
                    {
                        if (m_Line2[i].GetComponent<FukaDaoJuLeftItem>().name == selectName)
                        {
                            m_Line2[i].GetComponent<FukaDaoJuLeftItem>().UnLoad();
                        }
                    }
                }
            }
            else if (Index == -1 || Index == -2)
                ClosePanel();
        };
        // Confirm: on the left it runs the grab/drop cycle of Capture, on the right it equips the
        // highlighted item into the first fitting slot.
        InputMgr.SouthD += (a) =>
        {
            if (!RewardFinish)
                return;
            if (UIMgr.NeedReturn(gameObject, 5, false))
                return;
            if (DynamicPanel.Instance.ExistTC)
                return;
            if (IsLeft)
                Capture();
            else
            {
                GameObject[,] all = CurrentYL == 0 ? RightSpellCardItems : RightPropItems;
                // The grid cell's name is parsed as the item id; the cursor cell must hold an
                // item, which MoveV and MoveH keep by stepping off null cells.
                TryEquip(int.Parse(all[CurrentXR, CurrentYR].name));
            }
        };
        // Unload: on the right it unloads the left slot holding the highlighted item, on the left
        // it unloads the slot under the cursor in the row CurrentYL picks.
        InputMgr.NorthD += (a) =>
        {
            if (!RewardFinish)
                return;
            if (UIMgr.NeedReturn(gameObject, 5, false))
                return;
            if (!IsLeft)
            {
                string selectName;
                if (CurrentYL == 0)
                {
                    selectName = RightSpellCardItems[CurrentXR, CurrentYR].GetComponent<FukaDaoJuKnapsackItem>().name;
                    print(selectName);
                    for (int i = 0; i < 4; i++)
                    {
                        if (m_Line1[i].GetComponent<FukaDaoJuLeftItem>().name == selectName)
                        {
                            print("卸载");
                            m_Line1[i].GetComponent<FukaDaoJuLeftItem>().UnLoad();
                        }
                    }
                }
                else
                {
                    selectName = RightPropItems[CurrentXR, CurrentYR].GetComponent<FukaDaoJuKnapsackItem>().name;
                    print(selectName);
                    for (int i = 0; i < 4; i++)
                    {
                        if (m_Line2[i].GetComponent<FukaDaoJuLeftItem>().name == selectName)
                        {
                            print("卸载");
                            m_Line2[i].GetComponent<FukaDaoJuLeftItem>().UnLoad();
                        }
                    }
                }
                return;
            }
            (CurrentYL == 0 ? m_Line1 : m_Line2)[CurrentXL].GetComponent<FukaDaoJuLeftItem>().UnLoad();
        };
    }
    /// <summary>
    /// The Select button opens tutorial page 1 unless the award panel is up or a tutorial is
    /// already open.
    /// </summary>
    public void OpenTeaching(float obj)
    {
        if (DynamicPanel.Instance.AwardPanel.gameObject.activeInHierarchy)
            return;
        if (UIMgr.NeedReturn(gameObject, 5, false))
            return;
        if (!DynamicPanel.Instance.ExistTeaching)
            DynamicPanel.Instance.ShowTeaching(1);
    }
    /// <summary>
    /// A tutorial takes priority: the first call closes it and returns, and only a later call plays
    /// the click and hides the panel.
    /// </summary>
    public void ClosePanel()
    {
        if (DynamicPanel.Instance.ExistTeaching)
        {
            DynamicPanel.Instance.CloseTeaching();
            return;
        }
        AudioMgr.PlaySoundGP(ClickClip, 0f, AudioMgr.AudioType.Sound);
        Hide();
    }
    /// <summary>
    /// dir is +1 or -1 from input, or 0 when called to revalidate the cursor; the NeedReturn guard
    /// only blocks real moves, so dir 0 refreshes from DelayShow, MoveH and RealEquip get past it.
    /// </summary>
    void MoveV(int dir)
    {
        if (DynamicPanel.Instance.AwardPanel.gameObject.activeInHierarchy)
            return;
        if (UIMgr.NeedReturn(gameObject, 5, false) && dir != 0)
            return;

        if (IsLeft)
        {
            // Two rows wrap: from row 0 with dir 1, (0 - 1 + 2) % 2 = 1. The loop then slides left
            // to the last existing slot of the new row; column 3 of four spell slots drops to
            // column 1 when there are only two prop slots.
            CurrentYL = (CurrentYL - dir + 2) % 2;
            while (LeftItems[CurrentXL, CurrentYL] == null)
            {
                CurrentXL--;
            }
        }
        else
        {
            // The right page wraps over its own row count; with 3 rows at row 0, dir 1 gives (0 -
            // 1 + 3) % 3 = 2. The column then steps left past the null tail of a partly filled
            // row.
            int length = CurrentYL % 2 == 1 ? RightPropItems.GetLength(1) : RightSpellCardItems.GetLength(1);
            CurrentYR = (CurrentYR - dir + length) % length;
            if (CurrentYL == 0)
                while (RightSpellCardItems[CurrentXR, CurrentYR] == null)
                {
                    CurrentXR--;
                }
            else
                while (RightPropItems[CurrentXR, CurrentYR] == null)
                {
                    CurrentXR--;
                }
            // Only the props page scrolls. When the new row's position from UIMgr.GetPos lies
            // outside the 440 to -480 band, m_Rect is tweened to that row, taking 1 s when the row
            // is above the band and 0.2 s when it is below. SetUpdate(true) runs the tween on
            // unscaled time, which it needs while Time.timeScale is 0.
            if (CurrentYL == 1)
            {
                float pos = (CurrentYR - MoveCount) * PerItem;
                var screenPos = UIMgr.GetPos(RightPropItems[0, CurrentYR].transform.position);
                if (screenPos.y > 440 || screenPos.y < -480)
                {
                    // Killing first makes a held direction restart the tween instead of running
                    // two at once.
                    m_MoveTween.Kill();
                    m_MoveTween = m_Rect.DOAnchorPosY(pos, screenPos.y > 440 ? 1f : 0.2f).SetEase(Ease.Linear).SetUpdate(true);
                }
            }
        }
        Renew();
    }
    public void MoveH(int dir)
    {
        if (DynamicPanel.Instance.AwardPanel.gameObject.activeInHierarchy)
            return;
        if (UIMgr.NeedReturn(gameObject, 5, false) && dir != 0)
            return;

        if (IsLeft)
        {
            // Left moves go through ToolFun.MapIndex with the row's slot count. Right moves
            // advance up to the last active slot, and one more step hands the cursor to the right
            // grid at (0, 0).
            if (dir == -1)
            {
                if (CurrentYL == 0)
                    CurrentXL = ToolFun.MapIndex(CurrentXL + dir, Data.SpellCardSlotCount);
                else
                    CurrentXL = ToolFun.MapIndex(CurrentXL + dir, Data.PropSlotCount);
            }
            else if (CurrentYL == 0 && CurrentXL + dir <= Data.SpellCardSlotCount - 1)
                CurrentXL += dir;
            else if (CurrentYL == 1 && CurrentXL + dir <= Data.PropSlotCount - 1)
                CurrentXL += dir;
            else
            {
                IsLeft = false;
                if (CurrentYL == 0)
                    CurrentXL = Data.SpellCardSlotCount - 1;
                else
                    CurrentXL = Data.PropSlotCount - 1;
                CurrentXR = 0;
                CurrentYR = 0;
            }
        }
        else
        {
            // On the right, a move right goes through MapIndex over four columns, but if that cell
            // is empty (short last row) it restarts at column 0. A move left from column 0 returns
            // to the left side on the row's last slot. dir 0 leaves the column as it is.
            if (dir == 1)
            {
                int next = ToolFun.MapIndex(CurrentXR + dir, 4);
                if (CurrentYL == 0)
                {
                    if (RightSpellCardItems[next, CurrentYR] != null)
                        CurrentXR = ToolFun.MapIndex(CurrentXR + dir, 4);
                    else
                        CurrentXR = 0;
                }
                else
                {
                    if (RightPropItems[next, CurrentYR] != null)
                        CurrentXR = ToolFun.MapIndex(CurrentXR + dir, 4);
                    else
                        CurrentXR = 0;
                }
            }
            else if (CurrentXR + dir >= 0)
                CurrentXR += dir;
            else
            {
                IsLeft = true;
                CurrentXR = 0;
                CurrentXL = CurrentYL == 0 ? Data.SpellCardSlotCount - 1 : Data.PropSlotCount - 1;
            }
        }
        // MoveV(0) fixes a column that now points at a null cell before Renew redraws.
        MoveV(0);
        Renew();
    }
    /// <summary>
    /// Redraws the selection from the cursor. On the left the slot id is rebuilt as CurrentYL*10 +
    /// CurrentXL (row 1, column 2 gives 12) and selected with sound; on the right the cell under
    /// the cursor is selected.
    /// </summary>
    public void Renew()
    {
        if (IsLeft)
        {
            SelectOneEquipedReal(CurrentYL * 10 + CurrentXL);
            CurSelect = null;
        }
        else
            if (CurrentYL == 0)
            SelectKnapsackItem(RightSpellCardItems[CurrentXR, CurrentYR]);
        else
            SelectKnapsackItem(RightPropItems[CurrentXR, CurrentYR]);
    }

    /// <summary>
    /// A first press on an empty slot (name "-1") has nothing to grab, so it jumps to the right
    /// grid and leaves m_Capture as it is. Otherwise the first press stores the slot's id and plays
    /// the grab sound, and the second calls TryEquip with exChange set. The flag flips after both
    /// grab and drop, whether or not the drop equipped anything.
    /// </summary>
    void Capture()
    {
        if (!m_Capture)
        {
            if (LeftItems[CurrentXL, CurrentYL].name == "-1")
            {
                //轮转左右选择
                CurrentXR = 0;
                CurrentYR = 0;
                IsLeft = false;
                Renew();
                return;
            }
            m_AddItemId = int.Parse(LeftItems[CurrentXL, CurrentYL].name);
            AudioMgr.PlaySound(GrabClip, AudioMgr.AudioType.Sound);
        }
        else
        {
            // The target uses the same row*10+column id as Renew, and row 1 marks the item as a
            // prop; exChange skips the strength check because the grabbed item is already counted
            // in the total.
            TryEquip(CurrentXL + CurrentYL * 10, m_AddItemId, CurrentYL == 1, true);
        }
        m_Capture = !m_Capture;
    }
    public override void Show(System.Action hideEvent = null)
    {
        // Ids 143 through 149 are removed from the save's new-item list each time the panel opens.
        for (int i = 143; i < 150; i++)
        {
            if (BaseSingleTon<SaveManager>.Instance.CurSave3Data.NewItems.Contains(i))
                BaseSingleTon<SaveManager>.Instance.CurSave3Data.NewItems.Remove(i);
        }
        SR.scrollSensitivity = 0;
        // In BossMake mode the knapsack is not refreshed, and the slot counts are forced to 2
        // spell and 4 prop slots, written into the save's PlayerData.
        if (!BaseMonoSingleTon<GameManager>.Instance.BossMake)
            Player.Data.UpdateKnapsack();
        // Restarts Update's resize window: counting from 21, resizes happen at frames 40, 60, 80
        // and 100.
        m_FrameIndex = 21;
        BaseMonoSingleTon<GameManager>.Instance.CanOparte = false;
        Mask.SetActive(true);
        // Time stops while the panel is open; DelayHide sets it back to 1 unless the pause panel
        // is still showing.
        Time.timeScale = 0;
        Data = BaseSingleTon<SaveManager>.Instance.CurSave1Data.Data;
        if (BaseMonoSingleTon<GameManager>.Instance.BossMake)
        {
            Data.SpellCardSlotCount = 2;
            Data.PropSlotCount = 4;
        }
        for (int i = 0; i < m_Line1.Count; i++)
        {
            m_Line1[i].SetActive(Data.SpellCardSlotCount > i);
        }
        for (int i = 0; i < m_Line2.Count; i++)
        {
            m_Line2[i].SetActive(Data.PropSlotCount > i);
        }
        // Layout spacing follows how many slots are active, looked up at count minus one.
        m_Line1[0].transform.parent.GetComponent<HorizontalLayoutGroup>().spacing = Spacing[Data.SpellCardSlotCount - 1];
        m_Line2[0].transform.parent.GetComponent<HorizontalLayoutGroup>().spacing = Spacing[Data.PropSlotCount - 1];
        // InitArray reads the children that InitItem creates through CreateRightItem, so this
        // order matters; ResetState then clears left highlights before the base show.
        InitItem();
        InitArray();
        ResetState();
        base.Show(hideEvent);
        Index = -1;
    }

    /// <summary>
    /// Fades in, schedules staged refreshes, then after half a second enables scrolling and handles
    /// pending rewards and banners before snapshotting the loadout.
    /// </summary>
    protected override async void DelayShow(System.Action hideEvent = null)
    {
        RewardFinish = true;
        // The first argument is true here because Show set Time.timeScale to 0. On completion both
        // views return to y 0 and input is re-enabled. Outside BossMake the first visit marks the
        // tutorial as seen, saves, shows the configuration popup and re-enables input one second
        // later on unscaled time.
        FadeIn(Time.timeScale == 0, () =>
        {
            m_FukaRect.anchoredPosition = new Vector2(m_FukaRect.anchoredPosition.x, 0);
            m_DaoJuRect.anchoredPosition = new Vector2(m_DaoJuRect.anchoredPosition.x, 0);
            if (!BaseMonoSingleTon<GameManager>.Instance.BossMake)
            {
                if (!BaseSingleTon<SaveManager>.Instance.CurSave2Data.FukaJiaoXue)
                {
                    BaseSingleTon<SaveManager>.Instance.CurSave2Data.FukaJiaoXue = true;
                    BaseSingleTon<SaveManager>.Instance.SavePlayerData();
                    EventMgr.ExecuteEvent(EventName.ShowTC, "暂停教程弹窗_配置界面");
                    TimeManager.Timer.AddUnscaledTimeTask((a) =>
                    {
                        BaseMonoSingleTon<GameManager>.Instance.CanOparte = true;
                        Mask.SetActive(false);
                        return;
                    }, 1000, TimeUnit.Millisecond);
                }
                else
                {
                    BaseMonoSingleTon<GameManager>.Instance.CanOparte = true;
                    Mask.SetActive(false);
                }
            }
            else
            {
                BaseMonoSingleTon<GameManager>.Instance.CanOparte = true;
                Mask.SetActive(false);
            }
        });
        // The cursor starts on the props page (row 1) at the right grid's first cell.
        CurrentYL = 1;
        // Three delayed redraws at 10, 40 and 90 ms of unscaled time (i*i*10), each skipped if the
        // panel has been closed by then.
        for (int i = 1; i < 4; i++)
        {
            TimeManager.Timer.AddUnscaledTimeTask((a) =>
            {
                if (gameObject.activeInHierarchy)
                {
                    CalcCurStrength();
                    ShowLeftPropAndSpellCard();
                    SetLevelPropCountTip();
                }
            }, i * i * 10, TimeUnit.Millisecond);
        }
        Index = -3;
        HideEvent = hideEvent;
        Draging = false;
        m_Capture = false;
        SetLevelPropCountTip();
        CurrentXR = 0;
        CurrentYR = 0;
        IsLeft = false;
        // MoveH(0) and MoveV(0) select the starting cell without moving it.
        MoveH(0);
        MoveV(0);
        m_CanHide = 1f;
        print(Time.realtimeSinceStartup);
        // Task.Delay counts real time, so this wait finishes while timeScale is 0.
        await Task.Delay(500);
        SR.scrollSensitivity = 100;
        // Pending new items are announced through an event string: each id is followed by a
        // full-width comma, and the last one also by the closing text. The list is cleared before
        // the event runs, and RewardFinish stays false, blocking input, until it is set back.
        if (BaseSingleTon<SaveManager>.Instance.CurSave2Data.NewItem.Count > 0)
        {
            RewardFinish = false;
            string par = "【打开界面-0，奖励界面，";
            for (int i = 0; i < BaseSingleTon<SaveManager>.Instance.CurSave2Data.NewItem.Count; i++)
            {
                if (i != BaseSingleTon<SaveManager>.Instance.CurSave2Data.NewItem.Count - 1)
                    par += $"{BaseSingleTon<SaveManager>.Instance.CurSave2Data.NewItem[i]}，";
                else
                    par += $"{BaseSingleTon<SaveManager>.Instance.CurSave2Data.NewItem[i]}，对话中打开】";
            }
            BaseSingleTon<SaveManager>.Instance.CurSave2Data.NewItem.Clear();
            ToolFun.ExecuteEvents(par);
            await Task.Delay(100);
            while (!RewardFinish)
                await Task.Delay(20);
        }
        // The banner names a new strength point or a new slot, with an empty string for whichever
        // did not happen. Both flags are then cleared and saved, so the banner appears once.
        if (BaseSingleTon<SaveManager>.Instance.CurSave3Data.NewCost || BaseSingleTon<SaveManager>.Instance.CurSave3Data.NewSlot)
        {
            DynamicPanel.Instance.ShowBanner(BaseSingleTon<SaveManager>.Instance.CurSave3Data.NewCost ? "新增强度点" : "",
                BaseSingleTon<SaveManager>.Instance.CurSave3Data.NewSlot ? "新增符卡槽" : "");
            BaseSingleTon<SaveManager>.Instance.CurSave3Data.NewCost = false;
            BaseSingleTon<SaveManager>.Instance.CurSave3Data.NewSlot = false;
            BaseSingleTon<SaveManager>.Instance.SavePlayerData(false, false, false);
        }
        // The snapshot is taken after rewards and banners, so DelayHide only measures changes the
        // player makes from here on.
        m_OldFuka.Clear();
        m_OldProp.Clear();
        Data.CurEquipProps.ForEach(a => m_OldProp.Add(a));
        Data.CurEquipSpellCards.ForEach(a => m_OldFuka.Add(a));
    }
    /// <summary>
    /// Closes an open tutorial unless the award panel is up or DynamicPanel's TeachingCloseDelay is
    /// still running.
    /// </summary>
    void CloseTeaching(float obj)
    {
        if (DynamicPanel.Instance.AwardPanel.gameObject.activeInHierarchy)
            return;
        if (DynamicPanel.Instance.TeachingCloseDelay > 0)
            return;
        if (!DynamicPanel.Instance.ExistTeaching)
            return;
        DynamicPanel.Instance.CloseTeaching();
    }
    protected override async void DelayHide()
    {
        m_NewFuka.Clear();
        m_NewProp.Clear();
        Data.CurEquipProps.ForEach(a => m_NewProp.Add(a));
        Data.CurEquipSpellCards.ForEach(a => m_NewFuka.Add(a));
        if (PausePanel.Instance.gameObject.activeInHierarchy)
        {
            // A confirm appears only when the panel was opened over the pause panel and the
            // equipped lists differ from the snapshot. One callback restarts the battle; the other
            // copies the snapshot back slot by slot, which needs both lists to keep the same
            // length.
            if (!ToolFun.IsEqual1(m_OldFuka, m_NewFuka) || !ToolFun.IsEqual1(m_OldProp, m_NewProp, false))
                DynamicPanel.Instance.ShowComfirm(100032, () =>
                {
                    PausePanel.Instance.ReStartBattle(CallMode.Special);
                }, true, () =>
                    {
                        for (int i = 0; i < Data.CurEquipSpellCards.Count; i++)
                            Data.CurEquipSpellCards[i] = m_OldFuka[i];
                        for (int i = 0; i < Data.CurEquipProps.Count; i++)
                            Data.CurEquipProps[i] = m_OldProp[i];
                    });
            await Task.Delay(100);
        }
        // Polls every 20 ms until DynamicPanel reports no frame before the close animation plays.
        while (DynamicPanel.Instance.ExistFrame)
            await Task.Delay(20);
        InfoParent.SetActive(false);
        // The close clip depends on the page now shown: the props page and the starting clip use
        // one, the spell-card page the other.
        if (m_PageChangeAnim.GetCurrentAnimatorClipInfo(0)[0].clip.name == "道具" ||
            m_PageChangeAnim.GetCurrentAnimatorClipInfo(0)[0].clip.name == "符卡道具默认")
            m_PageChangeAnim.Play("符卡界面关闭");
        else if (m_PageChangeAnim.GetCurrentAnimatorClipInfo(0)[0].clip.name == "符卡")
            m_PageChangeAnim.Play("符卡界面关闭1");
        base.DelayHide();

        FadeOut(Time.timeScale == 0);

        // In BossMake mode, 2000 ms later the scene changes to the game procedure with the current
        // level's config.
        if (BaseMonoSingleTon<GameManager>.Instance.BossMake)
            TimeManager.Timer.AddTimeTask(a =>
            {
                LoadingPanel.Instance.Type = 0;
                BaseSingleTon<FsmManager>.Instance.ChangeState<ChangeScenePrucedure>("GamePrucedure",
                    false, BaseSingleTon<ConfigManager>.Instance.cfgLevel[BaseMonoSingleTon<GameManager>.Instance.CurLevel]);
            }, 2000, TimeUnit.Millisecond);
        // With a player present, the queue index advances only after FadeOutTime * 1250 ms (a 0.8
        // s fade waits 1000 ms); without one it advances at once. It only advances when this panel
        // was queued.
        if (Player.Instance != null)
        {
            await Task.Delay((int)(FadeOutTime * 1250));
            if (Queue)
                ToolFun.QueueIndex++;
            Queue = false;
        }
        else
        {
            if (Queue)
                ToolFun.QueueIndex++;
            Queue = false;
        }
        if (NeedAddActionIndex)
            EventMgr.ExecuteEvent(EventName.NextAction);
        NeedAddActionIndex = false;
        // Time stays stopped while the pause panel is still open.
        if (!PausePanel.Instance.gameObject.activeInHierarchy)
            Time.timeScale = 1;
    }
    /// <summary>
    /// 初始化物品
    /// </summary>
    void InitItem()
    {
        for (int i = 0; i < m_MaxStrengthParent.childCount; i++)
        {
            // Capacity meter: the first StrengthValue background points are switched on.
            m_MaxStrengthParent.GetChild(i).gameObject.SetActive(i < Data.StrengthValue);
        }
        CalcCurStrength();
        ShowLeftPropAndSpellCard();
        CreateRightItem();
        InfoParent.SetActive(false);
    }
    /// <summary>
    /// 初始化设置物品格子数组
    /// </summary>
    void InitArray()
    {
        // LeftItems is as wide as the longer row; with 2 spell and 4 prop slots, columns 2 and 3
        // of row 0 are null.
        LeftItems = new GameObject[Mathf.Max(Data.SpellCardSlotCount, Data.PropSlotCount), 2];
        for (int j = 0; j < Mathf.Max(Data.SpellCardSlotCount, Data.PropSlotCount); j++)
        {
            for (int i = 0; i < 2; i++)
            {
                LeftItems[j, i] = i == 0 ? Data.SpellCardSlotCount > j ? m_Line1[j] : null :
                                           Data.PropSlotCount > j ? m_Line2[j] : null;
            }
        }
        //第一列0：射击道具 1：普通道具
        int length = Mathf.CeilToInt(m_ShengJiItemParent.childCount / 4f) +
                     Mathf.CeilToInt(m_PropItemParent.childCount / 4f);
        // Shooting items fill whole rows first and normal props start on a fresh row, so rows =
        // ceil(shooting/4) + ceil(normal/4); 5 shooting and 3 normal give 2 + 1 = 3 rows.
        RightPropItems = new GameObject[4, length];
        int m_PropIndex = 0;
        int m_ShengJiIndex = 0;
        // m_PropIndex counts every cell. Inside the shooting rows (cells 0-7 in that example)
        // m_ShengJiIndex is pinned to -1, so the loop increment brings it to 0 at the first normal
        // cell. Cells 0-4 get shooting children, 5-7 are null, cells 8-10 get normal children 0-2
        // and cell 11 is null.
        for (int j = 0; j < length; j++)
        {
            for (int i = 0; i < 4; i++, m_PropIndex++, m_ShengJiIndex++)
            {
                if (m_PropIndex < Mathf.CeilToInt(m_ShengJiItemParent.childCount / 4f) * 4)
                {
                    m_ShengJiIndex = -1;
                    if (m_PropIndex < m_ShengJiItemParent.childCount)
                    {
                        RightPropItems[i, j] = m_ShengJiItemParent.GetChild(m_PropIndex).gameObject;
                        // X and Y tell each item its own grid cell.
                        RightPropItems[i, j].GetComponent<FukaDaoJuKnapsackItem>().X = i;
                        RightPropItems[i, j].GetComponent<FukaDaoJuKnapsackItem>().Y = j;
                    }
                    else
                        RightPropItems[i, j] = null;
                    continue;
                }

                if (m_ShengJiIndex < m_PropItemParent.childCount)
                {
                    RightPropItems[i, j] = m_PropItemParent.GetChild(m_ShengJiIndex).gameObject;
                    RightPropItems[i, j].GetComponent<FukaDaoJuKnapsackItem>().X = i;
                    RightPropItems[i, j].GetComponent<FukaDaoJuKnapsackItem>().Y = j;
                }
                else
                    RightPropItems[i, j] = null;
            }
        }
        // Spell cards use a plain 4-column grid of ceil(count/4) rows, padded with null.
        length = Mathf.CeilToInt(m_SpellCardItemParent.childCount / 4f);
        RightSpellCardItems = new GameObject[4, length];
        m_PropIndex = 0;
        for (int j = 0; j < length; j++)
        {
            for (int i = 0; i < 4; i++, m_PropIndex++)
            {
                if (m_PropIndex < m_SpellCardItemParent.childCount)
                {
                    RightSpellCardItems[i, j] = m_SpellCardItemParent.GetChild(m_PropIndex).gameObject;
                    RightSpellCardItems[i, j].GetComponent<FukaDaoJuKnapsackItem>().X = i;
                    RightSpellCardItems[i, j].GetComponent<FukaDaoJuKnapsackItem>().Y = j;
                }
                else
                    RightSpellCardItems[i, j] = null;
            }
        }
    }

    /// <summary>
    /// 计算当前强度并显示当前配置强度层数
    /// </summary>
    public int CalcCurStrength()
    {
        // The total is the strength sum over non-empty slots (ID -1 means empty). With
        // StrengthValue 5 and a total of 7, seven used points show and, when overload is allowed,
        // 7 - 5 = 2 overload points; a total at or below capacity shows none.
        int strength = 0;
        Data.CurEquipProps.ForEach(a => strength += a.ID == -1 ? 0 : DataMgr.PropsDic[a.ID].strength);
        Data.CurEquipSpellCards.ForEach(a => strength += a.ID == -1 ? 0 : DataMgr.SpellCardDic[a.ID].strength);
        for (int i = 0; i < m_CurrentStrengthParent.childCount; i++)
        {
            m_CurrentStrengthParent.GetChild(i).gameObject.SetActive(i < strength);
        }
        if (BaseSingleTon<SaveManager>.Instance.CurSave1Data.CanOverLoad)
        {
            for (int i = 0; i < m_OverLoadStrengthParent.childCount; i++)
            {
                m_OverLoadStrengthParent.GetChild(i).gameObject.SetActive(i < strength - BaseSingleTon<SaveManager>.Instance.CurSave1Data.Data.StrengthValue);
            }
        }
        return strength;
    }

    /// <summary>
    /// 设置当前页面下标
    /// </summary>
    public void SetIndex(int index)
    {
        if (UIMgr.NeedReturn(gameObject, 5, false))
            return;
        Index = index;
    }
    public void ShowLeftPropAndSpellCard()
    {
        // Redraws every active left slot from Data and writes the id into the slot's name, which
        // Capture, the unload handlers and SelectOneEquipedReal read back; empty slots hide the
        // icon and are named "-1".
        for (int i = 0; i < Data.SpellCardSlotCount; i++)
        {
            if (Data.CurEquipSpellCards[i].ID != -1)
            {
                m_Line1[i].transform.GetChild(1).gameObject.SetActive(true);
                // The icon path is the item's normal icon with the "大0" suffix from
                // ToolFun.PathAdd, and the digit image is m_Numbs[strength].
                m_Line1[i].transform.GetChild(1).GetChild(0).GetComponent<TransImage>().SetSpriteAsync(ToolFun.PathAdd(DataMgr.AssetPathDic[DataMgr.SpellCardDic[Data.CurEquipSpellCards[i].ID].iconNormal], "大0"), true, AssetLoadType.Permanent);
                m_Line1[i].transform.GetChild(1).GetChild(1).GetChild(0).GetComponent<TransImage>().UpdateTrans(m_Numbs[DataMgr.SpellCardDic[Data.CurEquipSpellCards[i].ID].strength], AssetLoadType.Permanent);
                m_Line1[i].name = Data.CurEquipSpellCards[i].ID.ToString();
            }
            else
            {
                m_Line1[i].transform.GetChild(1).gameObject.SetActive(false);
                m_Line1[i].name = "-1";
            }
        }
        for (int i = 0; i < Data.PropSlotCount; i++)
        {
            if (Data.CurEquipProps[i].ID != -1)
            {
                m_Line2[i].transform.GetChild(1).gameObject.SetActive(true);
                m_Line2[i].transform.GetChild(1).GetChild(0).GetComponent<TransImage>().SetSpriteAsync(ToolFun.PathAdd(DataMgr.AssetPathDic[DataMgr.PropsDic[Data.CurEquipProps[i].ID].iconNormal], "大0"), true, AssetLoadType.Permanent);
                m_Line2[i].transform.GetChild(1).GetChild(1).GetChild(0).GetComponent<TransImage>().UpdateTrans(m_Numbs[DataMgr.PropsDic[Data.CurEquipProps[i].ID].strength], AssetLoadType.Permanent);
                m_Line2[i].name = Data.CurEquipProps[i].ID.ToString();
            }
            else
            {
                m_Line2[i].transform.GetChild(1).gameObject.SetActive(false);
                m_Line2[i].name = "-1";

            }
        }
    }
    public void SelectOneEquiped(int id)
    {
        SelectOneEquipedReal(id, true);
    }
    /// <summary>
    /// Moves focus to the left side, highlights the slot and fills the info panel from Data's
    /// equipped entry at column id % 10; an empty slot hides the info panel. The right page then
    /// switches to the slot's category.
    /// </summary>
    public void SelectOneEquipedReal(int id, bool playSound = true)
    {
        IsLeft = true;
        if (playSound)
            AudioMgr.PlaySound(SelectClip);
        ResetState();
        m_Type.UpdateTrans(id < 10 ? m_Fuka : m_DaoJu, AssetLoadType.Permanent);
        if (id < 10)
        {
            m_Line1[id % 10].transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
            if (m_Line1[id % 10].name == "-1")
            {
                InfoParent.SetActive(false);
            }
            else
            {
                InfoParent.SetActive(true);
                m_ItemName.SetSpriteAsync(DataMgr.SpellCardDic[Data.CurEquipSpellCards[id % 10].ID].nameIcon, false, AssetLoadType.Permanent);
                m_EffectIntroduce.UpdateTrans(DataMgr.SpellCardDic[Data.CurEquipSpellCards[id % 10].ID].effectIntroduce);
                m_FunIntroduce.UpdateTrans(DataMgr.SpellCardDic[Data.CurEquipSpellCards[id % 10].ID].funIntroduce);
                // Spell cards toggle five cost children, props four.
                for (int i = 0; i < 5; i++)
                    m_Cost.GetChild(i).gameObject.SetActive(DataMgr.SpellCardDic[Data.CurEquipSpellCards[id % 10].ID].strength == i);
            }
            ChangeRightPage(false, playSound);
        }
        else
        {
            m_Line2[id % 10].transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
            if (m_Line2[id % 10].name == "-1")
            {
                InfoParent.SetActive(false);
            }
            else
            {
                InfoParent.SetActive(true);
                m_ItemName.SetSpriteAsync(DataMgr.PropsDic[Data.CurEquipProps[id % 10].ID].nameIcon, false, AssetLoadType.Permanent);
                m_EffectIntroduce.UpdateTrans(DataMgr.PropsDic[Data.CurEquipProps[id % 10].ID].effectIntroduce);
                m_FunIntroduce.UpdateTrans(DataMgr.PropsDic[Data.CurEquipProps[id % 10].ID].funIntroduce);
                for (int i = 0; i < 4; i++)
                    m_Cost.GetChild(i).gameObject.SetActive(DataMgr.PropsDic[Data.CurEquipProps[id % 10].ID].strength == i);
            }
            ChangeRightPage(true, playSound);
        }
    }
    /// <summary>
    /// The animator's current clip decides. A props request while the starting clip plays is
    /// ignored. The page sound plays only when the request differs from the current page clip, and
    /// the clip is replayed on every other request.
    /// </summary>
    public void ChangeRightPage(bool props, bool playSound = true)
    {
        if (m_PageChangeAnim.GetCurrentAnimatorClipInfo(0)[0].clip.name == "符卡道具默认" && props)
            return;
        if (playSound)
        {
            if (m_PageChangeAnim.GetCurrentAnimatorClipInfo(0)[0].clip.name != "道具" && props)
                AudioMgr.PlaySoundGP(ChangePageClip, 0f, AudioMgr.AudioType.Sound);
            else if (m_PageChangeAnim.GetCurrentAnimatorClipInfo(0)[0].clip.name != "符卡" && !props)
                AudioMgr.PlaySoundGP(ChangePageClip, 0f, AudioMgr.AudioType.Sound);
        }
        m_PageChangeAnim.Play(props ? "道具" : "符卡");
    }

    /// <summary>
    /// 创建物品格子
    /// </summary>
    void CreateRightItem()
    {
        // The right grids are rebuilt on every Show. Each owned prop goes under the shooting
        // parent when its type is 1 and under the normal parent otherwise, each owned spell card
        // under its own parent, and every object is named by its id.
        m_ShengJiItemParent.DesChildren();
        m_PropItemParent.DesChildren();
        m_SpellCardItemParent.DesChildren();
        Data.Props.ForEach(a =>
        {
            var item = DataMgr.PropsDic[a.ID];
            var parent = item.type == 1 ? m_ShengJiItemParent : m_PropItemParent;
            var go = Instantiate(m_ItemPrefab, parent);
            go.transform.Find("item").GetComponent<TransImage>().SetSpriteAsync(ToolFun.PathAdd(DataMgr.AssetPathDic[item.iconNormal], "大0"), true, AssetLoadType.Permanent);
            go.name = item.id.ToString();
        });
        Data.SpellCards.ForEach(a =>
        {
            var item = DataMgr.SpellCardDic[a.ID];
            var go = Instantiate(m_ItemPrefab, m_SpellCardItemParent);
            go.transform.Find("item").GetComponent<TransImage>().SetSpriteAsync(ToolFun.PathAdd(DataMgr.AssetPathDic[item.iconNormal], "大0"), true, AssetLoadType.Permanent);
            go.name = item.id.ToString();
        });
        // Integer division counts shooting rows beyond the first: 5 items give (5 - 1) / 4 = 1
        // interval down, 1-4 items give 0, and 0 items give -1 / 4 = 0 in C#.
        float Pos = (m_ShengJiItemParent.childCount - 1) / 4 * m_MoveInterval;
        m_NormalKnapsackParant.anchoredPosition = new Vector2(m_NormalKnapsackParant.anchoredPosition.x, m_StartPosY - Pos);
    }
    /// <summary>
    /// Any count of equipped type-1 props above zero shows m_OneItem; Update also runs this every
    /// frame.
    /// </summary>
    public void SetLevelPropCountTip()
    {
        int count = 0;
        foreach (var item in Data.CurEquipProps)
        {
            if (item.ID != -1 && DataMgr.PropsDic[item.ID].type == 1)
                count++;
        }
        m_LevelPropNum.UpdateTrans(count == 0 ? m_ZeroItem : m_OneItem, AssetLoadType.Temp);
    }
    /// <summary>
    /// Selecting a right-side item clears its new-item mark, saving only when one was removed,
    /// records it as CurSelect and fills the info panel. Ids of 100 and up read PropsDic, lower ids
    /// read SpellCardDic. IsLeft is not changed here.
    /// </summary>
    public void SelectKnapsackItem(GameObject go, bool playSound = true)
    {
        if (playSound)
            AudioMgr.PlaySound(SelectClip);
        ResetState();
        int index = System.Convert.ToInt32(go.name);
        if (BaseSingleTon<SaveManager>.Instance.CurSave3Data.NewItems.Contains(index))
        {
            BaseSingleTon<SaveManager>.Instance.CurSave3Data.NewItems.Remove(index);
            BaseSingleTon<SaveManager>.Instance.SavePlayerData(false, false, false);
        }
        CurSelect = go;
        if (index >= 100)
        {
            m_ItemName.SetSpriteAsync(DataMgr.PropsDic[index].nameIcon, false, AssetLoadType.Permanent);
            m_EffectIntroduce.UpdateTrans(DataMgr.PropsDic[index].effectIntroduce);
            m_FunIntroduce.UpdateTrans(DataMgr.PropsDic[index].funIntroduce);
            for (int i = 0; i < 4; i++)
                m_Cost.GetChild(i).gameObject.SetActive(DataMgr.PropsDic[index].strength == i);

        }
        else
        {
            m_ItemName.SetSpriteAsync(DataMgr.SpellCardDic[index].nameIcon, false, AssetLoadType.Permanent);
            m_EffectIntroduce.UpdateTrans(DataMgr.SpellCardDic[index].effectIntroduce);
            m_FunIntroduce.UpdateTrans(DataMgr.SpellCardDic[index].funIntroduce);
            for (int i = 0; i < 4; i++)
                m_Cost.GetChild(i).gameObject.SetActive(DataMgr.SpellCardDic[index].strength == i);
        }
        m_Type.UpdateTrans(index < 100 ? m_Fuka : m_DaoJu, AssetLoadType.Permanent);
        InfoParent.SetActive(true);

    }
    public void ResetState()
    {
        // Clears CurSelect and switches off the highlight on every left slot in both rows.
        CurSelect = null;
        m_Line1.ForEach(a => a.transform.GetChild(0).GetChild(0).gameObject.SetActive(false));
        m_Line2.ForEach(a => a.transform.GetChild(0).GetChild(0).gameObject.SetActive(false));
    }
    /// <summary>
    /// 强化，装备使用
    /// </summary>
    /// <param name="addItemId"></param>
    public void TryEquip(int addItemId)
    {
        // When either Data check returns true for this id, the fail sound plays and nothing is
        // equipped.
        if (Data.EquipProp(addItemId) || Data.EquipSpellCard(addItemId))
        {
            AudioMgr.PlaySound(EquipFailClip, AudioMgr.AudioType.Sound);
            return;
        }
        // A prop needs an empty prop slot or, for a type-1 prop, a slot holding a type-1 prop to
        // replace; a spell card needs an empty spell slot.
        bool failed = true;
        if (addItemId >= 100)
        {
            for (int i = 0; i < Data.PropSlotCount; i++)
            {
                if (Data.CurEquipProps[i].ID == -1 ||
                   (DataMgr.PropsDic[Data.CurEquipProps[i].ID].type == 1 && DataMgr.PropsDic[addItemId].type == 1))
                    failed = false;
            }
        }
        else
        {
            for (int i = 0; i < Data.SpellCardSlotCount; i++)
            {
                if (Data.CurEquipSpellCards[i].ID == -1)
                    failed = false;
            }
        }
        if (failed)
        {
            AudioMgr.PlaySound(EquipFailClip, AudioMgr.AudioType.Sound);
            return;
        }
        // The first slot passing the same test is used, with prop slots offset by 10. An empty
        // slot before the shooting slot is therefore chosen even when a shooting prop is being
        // replaced, and RealEquip deals with the existing one.
        if (addItemId < 100)
        {
            for (int i = 0; i < Data.SpellCardSlotCount; i++)
            {
                if (Data.CurEquipSpellCards[i].ID == -1)
                {
                    TryEquip(i, addItemId, false);
                    return;
                }
            }
        }
        else
        {
            for (int i = 0; i < Data.PropSlotCount; i++)
            {
                if (Data.CurEquipProps[i].ID == -1 ||
                    (DataMgr.PropsDic[Data.CurEquipProps[i].ID].type == 1 &&
                     DataMgr.PropsDic[addItemId].type == 1))
                {
                    TryEquip(i + 10, addItemId, true);
                    return;
                }
            }
        }

    }
    /// <summary>
    /// Checks run in order. A category mismatch between slot and id (slot 12 with id 5) fails with
    /// a sound, an over-capacity total stops with an alert, and a second type-1 prop asks for
    /// confirmation before RealEquip; otherwise it equips at once.
    /// </summary>
    public void TryEquip(int targetSlotIndex, int addItemId, bool isProp, bool exChange = false)
    {
        if ((targetSlotIndex >= 10 && addItemId < 100) || (targetSlotIndex < 10 && addItemId >= 100))
        {
            AudioMgr.PlaySound(EquipFailClip, AudioMgr.AudioType.Sound);
            return;
        }
        if (TotalStrengthIsOverflow(targetSlotIndex, addItemId, isProp, exChange))
            return;

        if (MultipleLevelProp(targetSlotIndex, addItemId, isProp))
        {
            DynamicPanel.Instance.ShowComfirm(EnumBind.MultipleLevelProp, () =>
            {
                RealEquip(targetSlotIndex, addItemId, isProp);
            });
            return;
        }
        RealEquip(targetSlotIndex, addItemId, isProp);
    }
    /// <summary>
    /// Moves with exChange come from items already on the left, whose strength is already in the
    /// total, so they skip the check. Otherwise the total is the current sum plus the new item
    /// minus the target slot's occupant. With capacity 6, sum 5 and 3 added to an empty slot, the
    /// total 8 is over without overload but allowed when overload adds 2, since 8 is not above 8.
    /// </summary>
    private bool TotalStrengthIsOverflow(int targetSlotIndex, int addItemId, bool isProp, bool exChange = false)
    {
        if (exChange)
            return false;
        float strength = 0;
        Data.CurEquipProps.ForEach(a => strength += a.ID == -1 ? 0 : DataMgr.PropsDic[a.ID].strength);
        Data.CurEquipSpellCards.ForEach(a => strength += a.ID == -1 ? 0 : DataMgr.SpellCardDic[a.ID].strength);
        strength += isProp ? DataMgr.PropsDic[addItemId].strength : DataMgr.SpellCardDic[addItemId].strength;
        if (targetSlotIndex >= 10 && Data.CurEquipProps[targetSlotIndex % 10].ID != -1)
            strength -= DataMgr.PropsDic[Data.CurEquipProps[targetSlotIndex % 10].ID].strength;
        else if (targetSlotIndex < 10 && Data.CurEquipSpellCards[targetSlotIndex % 10].ID != -1)
            strength -= DataMgr.SpellCardDic[Data.CurEquipSpellCards[targetSlotIndex % 10].ID].strength;
        // Only one type-1 prop is kept, since RealEquip overwrites the old one. Every other
        // equipped type-1 cost is taken off (the target slot's was taken off above), so the old
        // shooting prop is neither counted nor taken off twice.
        if (isProp && DataMgr.PropsDic[addItemId].type == 1)
        {
            for (int i = 0; i < Data.CurEquipProps.Count; i++)
            {
                var a = Data.CurEquipProps[i];
                if (a.ID != -1 && DataMgr.PropsDic[a.ID].type == 1 && !(targetSlotIndex >= 10 && i == targetSlotIndex % 10))
                    strength -= DataMgr.PropsDic[a.ID].strength;
            }
        }
        if (BaseSingleTon<SaveManager>.Instance.CurSave1Data.CanOverLoad)
        {
            // The alert and the return value use the same limit, so an alert is shown exactly when
            // equipping is refused.
            if (strength > Data.StrengthValue + SettingMgr.Instance.MaxOverLoadCount)
                DynamicPanel.Instance.ShowAlert(EnumBind.StrengthOverflow);
            return strength > Data.StrengthValue + SettingMgr.Instance.MaxOverLoadCount;
        }
        if (strength > Data.StrengthValue)
            DynamicPanel.Instance.ShowAlert(EnumBind.StrengthOverflow);
        return strength > Data.StrengthValue;
    }
    public void RealEquip(int targetSlotIndex, int addItemId, bool isProp)
    {
        // The left cursor column moves to the target slot so the final MoveH(0) reselects it.
        CurrentXL = targetSlotIndex % 10;
        AudioMgr.PlaySound(EquipSucceedClip, AudioMgr.AudioType.Sound);
        bool isEnd = false;
        // A type-1 prop first overwrites the equipped type-1 prop in that prop's own slot. When
        // that slot is not the target, TryEquip is re-entered with exChange; on that pass the loop
        // skips slots already holding addItemId, so it takes the path below and moves the item
        // into the target slot.
        if (isProp && DataMgr.PropsDic[addItemId].type == 1)
        {
            for (int i = 0; i < Data.PropSlotCount; i++)
            {
                if (Data.CurEquipProps[i].ID != -1 &&
                    DataMgr.PropsDic[Data.CurEquipProps[i].ID].type == 1 && Data.CurEquipProps[i].ID != addItemId)
                {
                    Data.CurEquipProps[i] = Data.GetProp(addItemId);
                    isEnd = true;
                    if (targetSlotIndex % 10 != i)
                        TryEquip(targetSlotIndex, addItemId, true, true);
                }
            }
        }
        if (!isEnd)
        {
            // If the item already sits in slot i, it swaps with the target's occupant: props [A,
            // B] with A dropped on slot 11 become [B, A]. The target is then set to the item
            // either way.
            if (isProp)
            {
                for (int i = 0; i < Data.PropSlotCount; i++)
                {
                    if (Data.CurEquipProps[i].ID == addItemId)
                    {
                        Data.CurEquipProps[i] = Data.CurEquipProps[targetSlotIndex % 10];
                        Data.CurEquipProps[targetSlotIndex % 10] = Data.GetProp(addItemId);
                        break;
                    }
                }
                Data.CurEquipProps[targetSlotIndex % 10] = Data.GetProp(addItemId);
            }
            else
            {
                for (int i = 0; i < Data.SpellCardSlotCount; i++)
                {
                    if (Data.CurEquipSpellCards[i].ID == addItemId)
                    {
                        Data.CurEquipSpellCards[i] = Data.CurEquipSpellCards[targetSlotIndex % 10];
                        Data.CurEquipSpellCards[targetSlotIndex % 10] = Data.GetProp(addItemId);
                        break;
                    }
                }
                Data.CurEquipSpellCards[targetSlotIndex % 10] = Data.GetProp(addItemId);
            }
            // Any other slot still holding the same id is emptied with a new Prop(-1, ...), so
            // each id ends up in one slot of its row.
            if (targetSlotIndex >= 10)
            {
                for (int i = 0; i < Data.PropSlotCount; i++)
                {
                    if (i != targetSlotIndex % 10 && Data.CurEquipProps[i].ID == addItemId)
                        Data.CurEquipProps[i] = new Prop(-1, BaseSingleTon<SaveManager>.Instance.CurSave3Data.UniqueIDIndex);
                }
            }
            else
            {
                for (int i = 0; i < Data.SpellCardSlotCount; i++)
                {
                    if (i != targetSlotIndex % 10 && Data.CurEquipSpellCards[i].ID == addItemId)
                        Data.CurEquipSpellCards[i] = new Prop(-1, BaseSingleTon<SaveManager>.Instance.CurSave3Data.UniqueIDIndex);
                }
            }
        }
        // Redraws meters, slots and the shooting tip, then MoveH(0) revalidates the cursor and
        // reselects.
        CalcCurStrength();
        ShowLeftPropAndSpellCard();
        SetLevelPropCountTip();
        MoveH(0);
    }
    private bool MultipleLevelProp(int targetSlotIndex, int addItemId, bool isProp)
    {
        // True only for a type-1 prop when a slot other than the target already holds a type-1
        // prop and Data.EquipProp(addItemId) returns false.
        if (!isProp || DataMgr.PropsDic[addItemId].type != 1)
            return false;
        for (int i = 0; i < Data.CurEquipProps.Count; i++)
        {
            if (Data.CurEquipProps[i].ID != -1 && DataMgr.PropsDic[Data.CurEquipProps[i].ID].type == 1 && i != targetSlotIndex % 10)
                if (!Data.EquipProp(addItemId))
                    return true;
        }
        return false;
    }
    public void Order(int order)
    {
        // order 0 gives Prop sibling index 0 and SpellCard 1; any other value swaps them.
        Prop.SibilingIndex(order == 0 ? 0 : 1);
        SpellCard.SibilingIndex(order == 0 ? 1 : 0);
    }
    /// <summary>
    /// The props view height is RightPropItems rows * Line + Offset111, set in Update.
    /// </summary>
    public float Line;
    public float Offset111;
    int m_FrameIndex;
    /// <summary>
    /// Close guard: set to 1 in DelayShow and counted down in Update; the close handlers do nothing
    /// while it is above zero.
    /// </summary>
    float m_CanHide;
    private Tween m_MoveTween;
    private void Update()
    {
        // Runs only while the panel is active, so the countdown and frame counter pause when it is
        // hidden.
        m_CanHide -= TimeManager.DeltaTime;
        m_FrameIndex++;
        // Resizes the two views every 20 frames while the counter is at most 100, which gives four
        // resizes after each Show.
        if (m_FrameIndex % 20 == 0 && m_FrameIndex <= 100)
        {
            // Hei scales the y position of the first cell in the last spell-card row by
            // referenceResolution.y * 2 / Screen.height. With reference 1080, screen 1080 and y
            // 300 it is 600, and with m_Offset 100 the spell view becomes 2160 - 100 - 600 = 1460
            // high.
            float Hei = BaseMonoSingleTon<GameManager>.Instance.CanvasScaler.referenceResolution.y * 2 * (RightSpellCardItems[0, RightSpellCardItems.GetLength(1) - 1].gameObject.GetComponent<RectTransform>().position.y) / Screen.height;
            m_FukaRect.sizeDelta = new Vector2(m_FukaRect.sizeDelta.x, BaseMonoSingleTon<GameManager>.Instance.CanvasScaler.referenceResolution.y * 2 - m_Offset - Hei);
            m_DaoJuRect.sizeDelta = new Vector2(m_DaoJuRect.sizeDelta.x, RightPropItems.GetLength(1) * Line + Offset111);
        }
        SetLevelPropCountTip();
    }
}
