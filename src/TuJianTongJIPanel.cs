/*
 * Runs a four-tab collection and statistics panel: a 6×3 grid of spell cards and props, a 3×5 role
 * grid with a role detail page, a player statistics page with two alternating sub-pages, and an
 * 8-slot boss list. Init builds the spell-card, prop and role id lists once and hooks the handlers
 * to InputMgr events; Show rebuilds the boss list and resets all indices. The CurIndexTop setter
 * switches tabs. ChangePage moves between pages through m_CurIndexBottom and m_CurPageStartItemId,
 * which the Update* fill methods read. m_CurMiddleX/Y is the cursor shared by both grids and moved
 * by MoveH, MoveV and pointer enter events.
 */
using DG.Tweening;
using Dranelor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

public class TuJianTongJiPanel : PanelBase
{
    [Header("图鉴界面")]
    [FieldName("道具名字")] public TransImage PropName;
    [FieldName("道具类型")] public TransImage PropType;
    [FieldName("道具介绍1")] public TransText PropInfo1;
    [FieldName("道具介绍2")] public TransText PropInfo2;
    /// <summary>
    /// UpdateInfo shows these objects when the selected grid slot holds an item and hides them when
    /// the slot id is -1.
    /// </summary>
    [Tooltip("不显示介绍界面时，需要隐藏的物体")] public List<GameObject> NeedHide;
    [FieldName("强化点父物体")] public RectTransform StrengthParent;
    /// <summary>
    /// Indexed by an item's strength value, so the list needs at least max strength + 1 entries;
    /// the value becomes the HorizontalLayoutGroup spacing of StrengthParent.
    /// </summary>
    [Tooltip("各强化点数量，元素间隔")] public List<float> Spacings;
    [FieldName("道具元素父物体")] public RectTransform PropsParent;

    /// <summary>
    /// Holds spell card ids, then -1 entries that pad the list up to the next multiple of 18, then
    /// prop ids, so props start on their own page. For example, 20 spell cards give 16 padding
    /// entries and props begin at index 36, on the third page.
    /// </summary>
    private List<int> FuKaDaoJuIds;
    /// <summary>
    /// Count of props added in Init, leaving out id 0 and type 3 rows.
    /// </summary>
    [HideInInspector] public int PropCount;
    /// <summary>
    /// Count of spell cards added in Init, with the same id 0 and type 3 exclusions as props.
    /// </summary>
    [HideInInspector] public int SpellCardCount;

    [Header("角色界面")]
    [FieldName("界面1")] public PanelFade Page2Page1;
    [FieldName("界面2")] public PanelFade Page2Page2;
    [FieldName("元素父物体")] public RectTransform RolesParent;
    [FieldName("选中框")] public TransImage Frame;
    [FieldName("立绘")] public TransImage Tachie;
    [FieldName("名字")] public TransImage Page2Page2Name;
    [FieldName("种族")] public TransImage Page2Page2Race;
    [FieldName("介绍")] public TransText Page2Page2Info;

    [FieldName("小圆点父物体")] public RectTransform PointParent;
    /// <summary>
    /// Sprite names given to the page dots under PointParent; Selected marks the dot at
    /// m_CurTachieIndex.
    /// </summary>
    [FieldName("未选中")] public string Normal;
    [FieldName("选中")] public string Selected;

    /// <summary>
    /// Image names for the role on the detail page, chosen by GetTaches; m_CurTachieIndex indexes
    /// into it.
    /// </summary>
    private List<string> m_CurTachies;

    /// <summary>
    /// Child index under RolesParent of the role on the detail page; ChangePage steps it through
    /// the children, and Back uses it to put the cursor back on that role.
    /// </summary>
    private int m_CurChildIndex;
    /// <summary>
    /// Every role config id except 0, unfiltered; locked roles stay in the grid, and the unlock
    /// condition is checked when their detail is opened.
    /// </summary>
    private List<int> RoleIds;

    [Header("玩家数据")]
    [FieldName("界面1")] public PanelFade Page3Page1;
    [FieldName("界面2")] public PanelFade Page3Page2;
    public TongJi TongJi;

    [Header("关卡数据")]
    [FieldName("元素父物体")] public RectTransform BossParent;
    /// <summary>
    /// Rebuilt on every Show from boss configs whose condition is empty or passes, so newly met
    /// conditions appear the next time the panel opens.
    /// </summary>
    private List<int> BossIds;

    [Header("通用")]
    [FieldName("四个页面")] public List<PanelFade> Pages;
    public List<TortabexButton> MenuBtns;
    [FieldName("当前页数")] public TransImage CurPage;
    [FieldName("总页数")] public TransImage TotalPage;
    [Header("各模块页数")]
    public Vector4 TotalPageCount;
    public GameObject BtnParent;
    /// <summary>
    /// Page count of the active tab; ChangePage uses it as the wrap-around modulus and the page
    /// indicator shows it.
    /// </summary>
    private int m_CurTotalPageCount;
    /// <summary>
    /// Zero-based page index inside the active tab; Update shows Arrow only while it is 0.
    /// </summary>
    private int m_CurIndexBottom;

    /// <summary>
    /// Indexed [column 0..5, row 0..2]; Init fills it from PropsParent children in row-major order,
    /// so child i*6+j goes to [j, i].
    /// </summary>
    private TortabexButton[,] m_FuKaDaoJuItems = new TortabexButton[6, 3];
    /// <summary>
    /// Indexed [i 0..2, j 0..4] from RolesParent child i*5+j; on this grid m_CurMiddleX holds i and
    /// m_CurMiddleY holds j.
    /// </summary>
    private TortabexButton[,] m_RoleItems = new TortabexButton[3, 5];

    /// <summary>
    /// The cursor is shared by both grids: on the prop grid X is the column (0..5) and Y the row
    /// (0..2); on the role grid X ranges 0..2 and Y 0..4.
    /// </summary>
    private int m_CurMiddleX;
    private int m_CurMiddleY;

    private int m_CurTachieIndex;
    /// <summary>
    /// Offset into the active tab's id list of the first slot on the current page, e.g. page 2 of
    /// props gives 2*18 = 36.
    /// </summary>
    private int m_CurPageStartItemId;

    /// <summary>
    /// Kept false during Show so that setting CurIndexTop there calls ShowPage with init = true.
    /// </summary>
    private bool m_InitFinish;
    private Tween m_Tween;

    /// <summary>
    /// Counts down in Update; Back sets it to 0.1 s, and a role ClickAction opens details only once
    /// it is below zero, so the input that triggered Back does not also reopen a detail page.
    /// </summary>
    private float m_CD;

    public PanelFade CloseButton;

    /// <summary>
    /// Flags the intermission panel as shown, rebuilds BossIds before anything reads them, resets
    /// every index, fills all pages, then shows the panel and fades the close button in 150 ms
    /// later. Because the method is async void, callers return at the first await.
    /// </summary>
    public override async void Show(Action hideEvent = null)
    {
        BaseSingleTon<IntermissionManager>.Instance.PanelShow = true;
        m_InitFinish = false;
        BossIds = new List<int>();
        // Boss id 0 is skipped; an empty condition counts as unlocked.
        BaseSingleTon<ConfigManager>.Instance.cfgBoss.AllConfigs.ForEach(a =>
        {
            if (a.id != 0)
            {
                if (string.IsNullOrEmpty(a.condition) || ToolFun.ExecuteJudgeEvents(a.condition))
                {
                    BossIds.Add(a.id);
                }
            }
        });

        m_CurPageStartItemId = 0;
        // Runs the CurIndexTop setter while m_InitFinish is false, which activates tab 0,
        // deactivates the others and resets the prop grid.
        CurIndexTop = 0;
        m_CurMiddleX = 0;
        m_CurMiddleY = 0;
        m_CurIndexBottom = 0;
        // InitAllPages ends by clicking menu button 0, whose ClickAction sets tab 0 again and
        // highlights its button.
        InitAllPages();
        m_InitFinish = true;
        base.Show(hideEvent);
        await Task.Delay(150);
        CloseButton.FadeIn();
    }

    protected override void DelayShow(Action hideEvent = null)
    {
        base.DelayShow(hideEvent);
        FadeIn(false);
    }

    /// <summary>
    /// Hides the close button at once and fades the panel out. After 500 ms it clears PanelShow
    /// and, if Queue is set, advances ToolFun.QueueIndex by one before clearing Queue.
    /// </summary>
    protected override async void DelayHide()
    {
        CloseButton.gameObject.SetActive(false);
        base.DelayHide();
        FadeOut(false, null, null, false, true);
        await Task.Delay(500);
        BaseSingleTon<IntermissionManager>.Instance.PanelShow = false;
        if (Queue)
        {
            ToolFun.QueueIndex++;
        }
        Queue = false;
    }

    /// <summary>
    /// Stores the static Instance, hides the panel, subscribes the input handlers, builds the
    /// spell-card/prop and role id lists, and binds the grid cells and menu buttons to cursor
    /// logic. Each call adds the handlers again, so repeated calls run every handler more than
    /// once.
    /// </summary>
    public override void Init()
    {
        base.Init();
        Instance = this;
        this.gameObject.SetActive(false);
        // SouthD gets CloseTeaching before Click, so a multicast invocation runs them in that
        // order.
        InputMgr.SouthD += CloseTeaching;
        InputMgr.Mouse0D += CloseTeaching;
        InputMgr.StartD += Back;
        InputMgr.EastD += Back;
        InputMgr.Mouse1D += Back;
        InputMgr.SouthD += Click;
        InputMgr.SelectD += OpenTeaching;

        // The long-press events reuse the same handlers, so holding a direction keeps stepping the
        // cursor.
        InputMgr.HAction += MoveH;
        InputMgr.VAction += MoveV;
        InputMgr.HActionLong += MoveH;
        InputMgr.VActionLong += MoveV;

        InputMgr.LTD += MoveLTop;
        InputMgr.RTD += MoveRTop;
        InputMgr.LBD += MoveLBottom;
        InputMgr.RBD += MoveRBottom;

        FuKaDaoJuIds = new List<int>();
        int index1 = 0;
        BaseSingleTon<ConfigManager>.Instance.cfgSpellCard.AllConfigs.ForEach(a =>
        {
            if (a.id != 0 && a.type != 3)
            {
                FuKaDaoJuIds.Add(a.id);
                index1++;
            }
        });
        // Stores the spell card count and resets the counter for props.
        SpellCardCount = index1;
        index1 = 0;
        // Padding to the next multiple of 18: with 20 spell cards, 20 % 18 = 2, so 16 entries of
        // -1 are added.
        int num = 18 - FuKaDaoJuIds.Count % 18;
        for (int i = 0; i < num; i++)
        {
            FuKaDaoJuIds.Add(-1);
        }
        BaseSingleTon<ConfigManager>.Instance.cfgProps.AllConfigs.ForEach(a =>
        {
            if (a.id != 0 && a.type != 3)
            {
                FuKaDaoJuIds.Add(a.id);
                index1++;
            }
        });
        PropCount = index1;

        RoleIds = new List<int>();
        BaseSingleTon<ConfigManager>.Instance.cfgRole.AllConfigs.ForEach(a =>
        {
            if (a.id != 0)
            {
                RoleIds.Add(a.id);
            }
        });

        int index = 0;
        // The outer loop walks rows and the inner loop walks columns, so child order is row-major
        // while the array index is [column, row].
        for (int i = 0; i < 3; i++)
            for (int j = 0; j < 6; j++)
            {
                m_FuKaDaoJuItems[j, i] = PropsParent.GetChild(index).GetComponent<TortabexButton>();
                // Copies of the loop variables give each lambda its own values; capturing i and j
                // directly would share one variable across all closures.
                int jidx = j, iidx = i;
                // Pointer enter moves the cursor to this cell and refreshes the info panel; in
                // Click mode, MoveH(0) reruns the selection step without moving, which enters this
                // cell and exits the others when it is not empty.
                m_FuKaDaoJuItems[j, i].EnterAction += a => {
                    m_CurMiddleX = jidx;
                    m_CurMiddleY = iidx;
                    UpdateInfo();
                    if (a == CallMode.Click)
                    {
                        MoveH(0);
                    }
                };
                index++;
            }

        index = 0;
        for (int i = 0; i < 3; i++)
            for (int j = 0; j < 5; j++)
            {
                // The button is the child named 点击范围, and the RoleItem that holds the id is on its
                // parent.
                m_RoleItems[i, j] = RolesParent.GetChild(index).Find("点击范围").GetComponent<TortabexButton>();
                int iidx = i, jidx = j;
                m_RoleItems[i, j].EnterAction += a => {
                    m_CurMiddleX = iidx;
                    m_CurMiddleY = jidx;
                    m_Tween.Kill();
                    // The selection frame tweens for 0.15 s on fixed update to the 选中框位置 marker
                    // that is a sibling of the entered button.
                    Frame.transform.DOMove(m_RoleItems[m_CurMiddleX, m_CurMiddleY].transform.parent.Find("选中框位置").position, 0.15f).SetUpdate(UpdateType.Fixed);
                    if (a == CallMode.Click)
                    {
                        MoveH(0);
                    }
                };
                m_RoleItems[i, j].ClickAction += a => {
                    // Opens the detail page only once the Back cooldown has run out and while the
                    // detail page is not already shown.
                    if (m_CD < 0 && !Page2Page2.gameObject.activeInHierarchy)
                    {
                        ShowRoleDetail();
                    }
                };
                index++;
            }
        for (int i = 0; i < MenuBtns.Count; i++)
        {
            int temp = i;
            // Pointer or navigation enter, but not Click mode, highlights this menu button by
            // hiding the 选中 and 图标1 children on every button and showing them on this one, then
            // switches the tab.
            MenuBtns[i].EnterAction += a =>
            {
                if (a != CallMode.Click)
                {
                    MenuBtns.ForEach(b => {
                        b.transform.Find("选中").gameObject.SetActive(false);
                        b.transform.Find("图标1").gameObject.SetActive(false);
                    });
                    MenuBtns[temp].transform.Find("选中").gameObject.SetActive(true);
                    MenuBtns[temp].transform.Find("图标1").gameObject.SetActive(true);
                    CurIndexTop = temp;
                }
            };
            // Clicking does the same highlight and tab switch with no mode check.
            MenuBtns[i].ClickAction += a =>
            {
                MenuBtns.ForEach(b => {
                    b.transform.Find("选中").gameObject.SetActive(false);
                    b.transform.Find("图标1").gameObject.SetActive(false);
                });
                MenuBtns[temp].transform.Find("选中").gameObject.SetActive(true);
                MenuBtns[temp].transform.Find("图标1").gameObject.SetActive(true);
                CurIndexTop = temp;
            };
        }
    }

    /// <summary>
    /// Ignores input while the teaching close delay is still positive or no teaching is shown.
    /// </summary>
    private void CloseTeaching(float obj)
    {
        if (DynamicPanel.Instance.TeachingCloseDelay > 0 || !DynamicPanel.Instance.ExistTeaching)
        {
            return;
        }
        DynamicPanel.Instance.CloseTeaching();
    }

    /// <summary>
    /// Opens the teaching entry that matches the current tab; the role tab picks a different entry
    /// for the grid and the detail page. Nothing happens while a teaching is already open.
    /// </summary>
    public void OpenTeaching(float obj)
    {
        if (UIMgr.NeedReturn(gameObject, 5))
        {
            return;
        }
        if (!DynamicPanel.Instance.ExistTeaching)
        {
            switch (CurIndexTop)
            {
                default:
                    break;
                case 0:
                    DynamicPanel.Instance.ShowTeaching(3);
                    break;
                case 1:
                    if (Page2Page1.gameObject.activeInHierarchy)
                    {
                        DynamicPanel.Instance.ShowTeaching(4);
                    }
                    else
                    {
                        DynamicPanel.Instance.ShowTeaching(5);
                    }
                    break;
                case 2:
                    DynamicPanel.Instance.ShowTeaching(6);
                    break;
                case 3:
                    DynamicPanel.Instance.ShowTeaching(7);
                    break;

            }
        }
    }

    /// <summary>
    /// 更新符卡道具信息
    /// </summary>
    private void UpdateInfo()
    {
        // Reads the id of the cell under the cursor. An id of -1 hides the info objects. An id the
        // save does not contain gets placeholder content. Ids of 100 and above are read from the
        // props table and lower ids from the spell card table.
        int itemId = m_FuKaDaoJuItems[m_CurMiddleX, m_CurMiddleY].GetComponent<FuKaDaoJuItem>().ItemId;
        if (itemId != -1)
        {
            NeedHide.ForEach(a => a.SetActive(true));
            if (BaseSingleTon<SaveManager>.Instance.CurSave1Data.Data.ContainPropOrSpellCard(itemId))
            {
                if (itemId >= 100)
                {
                    RowCfgProps row = DataMgr.PropsDic[itemId];
                    PropName.SetSpriteAsync(row.nameIcon);
                    switch (row.type)
                    {
                        case 0:
                            PropType.SetSpriteAsync("符卡道具_道具");
                            break;
                        case 1:
                            PropType.SetSpriteAsync("符卡道具_道具");
                            break;
                    }
                    PropInfo1.UpdateTrans(row.effectIntroduce);
                    PropInfo2.UpdateTrans(row.funIntroduce);
                    // Shows the first strength children as pips; for example, strength 2 turns on
                    // children 0 and 1 and applies Spacings[2].
                    for (int i = 0; i < StrengthParent.childCount; i++)
                    {
                        StrengthParent.GetChild(i).gameObject.SetActive(i < row.strength);
                    }
                    StrengthParent.GetComponent<HorizontalLayoutGroup>().spacing = Spacings[row.strength];
                }
                else
                {
                    RowCfgSpellCard row = DataMgr.SpellCardDic[itemId];
                    PropName.SetSpriteAsync(row.nameIcon);
                    PropType.SetSpriteAsync("符卡道具_符卡");
                    PropInfo1.UpdateTrans(row.effectIntroduce);
                    PropInfo2.UpdateTrans(row.funIntroduce);
                    for (int i = 0; i < StrengthParent.childCount; i++)
                    {
                        StrengthParent.GetChild(i).gameObject.SetActive(i < row.strength);
                    }
                    StrengthParent.GetComponent<HorizontalLayoutGroup>().spacing = Spacings[row.strength];
                }
            }
            else
            {
                // Not yet collected: placeholder sprites, the same text id 8201 in both info
                // fields, and every pip hidden.
                PropName.SetSpriteAsync("神秘人");
                PropType.SetSpriteAsync("雪花空");
                PropInfo1.UpdateTrans(8201);
                PropInfo2.UpdateTrans(8201);
                for (int i = 0; i < StrengthParent.childCount; i++)
                {
                    StrengthParent.GetChild(i).gameObject.SetActive(false);
                }
            }
        }
        else
        {
            NeedHide.ForEach(a => a.SetActive(false));
        }
    }

    /// <summary>
    /// 显示角色详细
    /// </summary>
    public void ShowRoleDetail()
    {
        // Resets the text scroll and reads the role id from the RoleItem on the cursor button's
        // parent. It stops if the role's condition fails. Otherwise it switches from the grid to
        // the detail page, fills the detail, and counts the roles whose condition passes to get
        // the page total.
        ScrollViewText.ResetPos();
        int roleId = m_RoleItems[m_CurMiddleX, m_CurMiddleY].transform.parent.GetComponent<RoleItem>().ItemId;
        RowCfgRole row = BaseSingleTon<ConfigManager>.Instance.cfgRole[roleId];
        if (!string.IsNullOrEmpty(row.condition) && !ToolFun.ExecuteJudgeEvents(row.condition))
        {
            return;
        }
        // Stored so ChangePage can step from this child and Back can restore the cursor here.
        m_CurChildIndex = GetChildIndex(m_RoleItems[m_CurMiddleX, m_CurMiddleY]);
        Page2Page1.gameObject.SetActive(false);
        Page2Page2.gameObject.SetActive(true);

        UpdatePage2Page2(roleId);
        int totalPage = 0;
        // The page total counts only unlocked roles, e.g. 20 roles with 3 failing conditions give
        // 17.
        RoleIds.ForEach(a =>
        {
            if (string.IsNullOrEmpty(BaseSingleTon<ConfigManager>.Instance.cfgRole[a].condition) || ToolFun.ExecuteJudgeEvents(BaseSingleTon<ConfigManager>.Instance.cfgRole[a].condition))
            {
                totalPage++;
            }
        });
        m_CurTotalPageCount = totalPage;
        // On the detail page the bottom index follows the child index, so the indicator shows
        // m_CurChildIndex + 1.
        m_CurIndexBottom = m_CurChildIndex;
        CurPage.SetSpriteAsync("阶段数字" + (m_CurChildIndex + 1));
        TotalPage.SetSpriteAsync("阶段数字" + totalPage);
    }

    /// <summary>
    /// 更新第二个界面的第二个页面
    /// </summary>
    /// <param name="roleId"></param>
    public async void UpdatePage2Page2(int roleId)
    {
        InfoArrow.SetActive(false);
        Page2Page2Info.text = "";
        RowCfgRole row = BaseSingleTon<ConfigManager>.Instance.cfgRole[roleId];
        m_CurTachies = GetTaches(row);
        // The image-switch buttons appear only when the role has more than one image.
        BtnParent.SetActive(m_CurTachies.Count > 1);
        m_CurTachieIndex = 0;
        Tachie.enabled = false;
        Tachie.SetSpriteAsync("雪花空");
        await Task.Delay(20);
        Tachie.enabled = true;

        // Writes each image name to the Unity log.
        m_CurTachies.ForEach(a =>
        {
            print(a);
        });

        Tachie.SetSpriteAsync(m_CurTachies[m_CurTachieIndex]);
        BigTachieImage.SetSpriteAsync(m_CurTachies[m_CurTachieIndex]);
        // Turns on one dot per image, up to the number of children under PointParent, and marks
        // the dot at the current index with the Selected sprite.
        for (int i = 0; i < PointParent.childCount; i++)
        {
            PointParent.GetChild(i).gameObject.SetActive(i < m_CurTachies.Count);
            PointParent.GetChild(i).GetComponent<Image>().SetSpriteAsync(i == m_CurTachieIndex ? Selected : Normal);
        }
        Page2Page2Name.SetSpriteAsync(row.name);
        Page2Page2Race.SetSpriteAsync(row.race);
        Page2Page2Info.UpdateTrans(GetInfo(row));
        await Task.Delay(100);
        InfoArrow.SetActive(ScrollViewText.IsOut());
    }

    /// <summary>
    /// Tests the highest stage first: condition6 gives taches3, then condition5 gives taches2, then
    /// condition4 gives taches1. An empty condition counts as met, and null is returned when none
    /// is met. For example, if condition6 fails and condition5 is empty, taches2 is returned.
    /// </summary>
    private List<string> GetTaches(RowCfgRole row)
    {
        if (string.IsNullOrEmpty(row.condition6) || ToolFun.ExecuteJudgeEvents(row.condition6))
        {
            return row.taches3;
        }
        if (string.IsNullOrEmpty(row.condition5) || ToolFun.ExecuteJudgeEvents(row.condition5))
        {
            return row.taches2;
        }
        if (string.IsNullOrEmpty(row.condition4) || ToolFun.ExecuteJudgeEvents(row.condition4))
        {
            return row.taches1;
        }
        return null;
    }

    /// <summary>
    /// Same stage order as GetTaches for the info text: condition3 gives info3, condition2 gives
    /// info2, condition1 gives info1. If none is met it returns 9999.
    /// </summary>
    private int GetInfo(RowCfgRole row)
    {
        if (string.IsNullOrEmpty(row.condition3) || ToolFun.ExecuteJudgeEvents(row.condition3))
        {
            return row.info3;
        }
        if (string.IsNullOrEmpty(row.condition2) || ToolFun.ExecuteJudgeEvents(row.condition2))
        {
            return row.info2;
        }
        if (string.IsNullOrEmpty(row.condition1) || ToolFun.ExecuteJudgeEvents(row.condition1))
        {
            return row.info1;
        }
        return 9999;
    }

    /// <summary>
    /// 获取btn父物体的index
    /// </summary>
    /// <param name="btn"></param>
    /// <returns></returns>
    public int GetChildIndex(TortabexButton btn)
    {
        for (int i = 0; i < RolesParent.childCount; i++)
        {
            if (RolesParent.GetChild(i).Find("点击范围").gameObject == btn.gameObject)
            {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// Searches the 3×5 role array for btn and copies its indices into the cursor; if btn is not
    /// found the cursor keeps its old value.
    /// </summary>
    public void SetXY(TortabexButton btn)
    {
        int index = 0;
        for (int i = 0; i < 3; i++)
            for (int j = 0; j < 5; j++)
            {
                if (m_RoleItems[i, j].gameObject == btn.gameObject)
                {
                    m_CurMiddleX = i;
                    m_CurMiddleY = j;
                }
                index++;
            }
    }

    /// <summary>
    /// 初始化4个界面
    /// </summary>
    public void InitAllPages()
    {
        UpdateFukaDaoJu();
        UpdateRole();

        TongJi.Show();
        UpdateBoss();
        MenuBtns[0].OnClick();
    }

    /// <summary>
    /// Acts only on the role tab: on the detail page it opens the enlarged image; on the grid it
    /// sends a Click to the role button under the cursor.
    /// </summary>
    private void Click(float obj)
    {
        if (UIMgr.NeedReturn(gameObject, 5))
        {
            return;
        }
        if(CurIndexTop == 1)
        {
            if (Page2Page2.gameObject.activeInHierarchy)
            {
                ShowBig(0);
                return;
            }
            m_RoleItems[m_CurMiddleX, m_CurMiddleY].Click(CallMode.Other);
        }
    }

    /// <summary>
    /// Sets the click cooldown before any early return. The order of checks is: close an open
    /// teaching, ignore input while the enlarged image is shown, then act per tab. Top-level pages
    /// hide the panel, and the detail or second sub-page returns to its first sub-page.
    /// </summary>
    public void Back(float obj)
    {
        m_CD = 0.1f;
        if (UIMgr.NeedReturn(gameObject, 5, true))
        {
            return;
        }
        if (DynamicPanel.Instance.ExistTeaching)
        {
            DynamicPanel.Instance.CloseTeaching();
            return;
        }
        if (BigTachie.gameObject.activeInHierarchy)
        {
            return;
        }
        switch (CurIndexTop)
        {
            default:
                break;
            case 0:
            case 3:
                Hide();
                break;
            case 1:
                if (Page2Page1.gameObject.activeInHierarchy)
                {
                    Hide();
                }
                else
                {
                    // Back to the grid: page count from TotalPageCount.y, first page, offset 0,
                    // grid refilled, and the indicator reset to page 1.
                    Page2Page1.gameObject.SetActive(true);
                    Page2Page2.gameObject.SetActive(false);

                    m_CurTotalPageCount = (int)TotalPageCount.y;
                    m_CurIndexBottom = 0;
                    m_CurPageStartItemId = 0;
                    UpdateRole();
                    CurPage.SetSpriteAsync("阶段数字1");
                    TotalPage.SetSpriteAsync("阶段数字" + m_CurTotalPageCount);

                    // Puts the cursor on the role that was just viewed and enters it so the frame
                    // moves there.
                    SetXY(RolesParent.GetChild(m_CurChildIndex).Find("点击范围").GetComponent<TortabexButton>());
                    m_RoleItems[m_CurMiddleX, m_CurMiddleY].OnEnter();
                }
                break;
            case 2:
                if (Page3Page1.gameObject.activeInHierarchy)
                {
                    Hide();
                }
                else
                {
                    Page3Page1.gameObject.SetActive(true);
                    Page3Page2.gameObject.SetActive(false);
                }
                break;
        }
    }

    /// <summary>
    /// Next page on RB, unless the enlarged image is shown or the input guard blocks it.
    /// </summary>
    public void MoveRBottom(float obj)
    {
        if (BigTachie.gameObject.activeInHierarchy)
        {
            return;
        }
        if (UIMgr.NeedReturn(gameObject, 5))
        {
            return;
        }
        ChangePage(1);
    }

    /// <summary>
    /// Previous page on LB, with the same guards as MoveRBottom.
    /// </summary>
    public void MoveLBottom(float obj)
    {
        if (BigTachie.gameObject.activeInHierarchy)
        {
            return;
        }
        if (UIMgr.NeedReturn(gameObject, 5))
        {
            return;
        }
        ChangePage(-1);
    }

    /// <summary>
    /// Sets HideCD before the guards run, then moves to the next tab, wrapping 3 to 0 through
    /// ToolFun.MapIndex. It enters that tab's menu button and exits the other three.
    /// </summary>
    private void MoveRTop(float obj)
    {
        HideCD = 0.35f;
        if (UIMgr.NeedReturn(gameObject, 5))
        {
            return;
        }
        if (BigTachie.gameObject.activeInHierarchy)
        {
            return;
        }
        CurIndexTop = ToolFun.MapIndex(CurIndexTop + 1, 4);
        for (int i = 0; i < 4; i++)
        {
            if (i != CurIndexTop)
            {
                MenuBtns[i].Exit(CallMode.Other);
            }
            else
            {
                MenuBtns[i].Enter(CallMode.Other);
            }
        }
    }

    /// <summary>
    /// Mirror of MoveRTop: previous tab, wrapping 0 to 3.
    /// </summary>
    private void MoveLTop(float obj)
    {
        HideCD = 0.35f;
        if (UIMgr.NeedReturn(gameObject, 5))
        {
            return;
        }
        if (BigTachie.gameObject.activeInHierarchy)
        {
            return;
        }
        CurIndexTop = ToolFun.MapIndex(CurIndexTop - 1, 4);
        for (int i = 0; i < 4; i++)
        {
            if (i != CurIndexTop)
            {
                MenuBtns[i].Exit(CallMode.Other);
            }
            else
            {
                MenuBtns[i].Enter(CallMode.Other);
            }
        }
    }

    /// <summary>
    /// Setting it wraps the value into 0..3 with (value + 4) % 4, e.g. -1 gives 3 and 4 gives 0. It
    /// then shows that page, exits the other menu buttons, loads the tab's page count and resets
    /// the tab. Every assignment resets, including one that keeps the same tab.
    /// </summary>
    private int CurIndexTop
    {
        get
        {
            return m_CurIndexTop;
        }
        set
        {
            m_CurIndexTop = (value + 4) % 4;
            ShowPage(m_CurIndexTop, !m_InitFinish);
            for (int i = 0; i < 4; i++)
            {
                if (i != m_CurIndexTop)
                {
                    MenuBtns[i].OnExit();
                }
            }
            switch (m_CurIndexTop)
            {
                default:
                    break;
                case 0:
                    m_CurTotalPageCount = (int)TotalPageCount.x;
                    ResetPage1();
                    break;
                case 1:
                    m_CurTotalPageCount = (int)TotalPageCount.y;
                    ResetPage2();
                    m_Tween.Kill();
                    // Duration 0 snaps the frame onto the first role cell rather than tweening it.
                    Frame.transform.DOMove(m_RoleItems[0, 0].transform.parent.Find("选中框位置").position, 0).SetUpdate(UpdateType.Fixed);
                    break;
                case 2:
                    m_CurTotalPageCount = (int)TotalPageCount.z;
                    ResetPage3();
                    break;
                case 3:
                    // Boss pages are ceil(count / 8), clamped to 1..999: 17 bosses give 3 pages
                    // and 0 bosses still give 1.
                    m_CurTotalPageCount = Mathf.Clamp(Mathf.CeilToInt(BossIds.Count / 8f), 1, 999);
                    ResetPage4();
                    break;
            }
        }
    }

    /// <summary>
    /// Activates Pages[index]. Other pages are deactivated without a check during init, and
    /// otherwise only when they are active in the hierarchy.
    /// </summary>
    public void ShowPage(int index, bool init = false)
    {
        for (int i = 0; i < 4; i++)
        {
            if (i == index)
            {
                if (init)
                {
                    Pages[i].gameObject.SetActive(true);
                }
                else
                {
                    Pages[i].gameObject.SetActive(true);
                }
            }
            else
            {
                if (init)
                {
                    Pages[i].gameObject.SetActive(false);
                }
                else if (Pages[i].gameObject.activeInHierarchy)
                {
                    Pages[i].gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// CommonReset clears the offset first so UpdateFukaDaoJu fills the first page; every cell is
    /// exited and then cell [0,0] is entered.
    /// </summary>
    private void ResetPage1()
    {
        CommonReset(m_CurTotalPageCount);
        UpdateFukaDaoJu();
        int index = 0;
        for (int i = 0; i < 3; i++)
            for (int j = 0; j < 6; j++)
            {
                m_FuKaDaoJuItems[j, i].OnExit();
                index++;
            }
        m_FuKaDaoJuItems[0, 0].OnEnter();
    }

    /// <summary>
    /// Returns the role tab to its grid sub-page on the first page and enters the first role cell.
    /// </summary>
    private void ResetPage2()
    {
        Page2Page2.gameObject.SetActive(false);
        Page2Page1.gameObject.SetActive(true);
        CommonReset(m_CurTotalPageCount);
        UpdateRole();
        m_RoleItems[0, 0].OnEnter();
    }

    /// <summary>
    /// Shows the first statistics sub-page and resets the shared indices; this tab has no grid to
    /// fill.
    /// </summary>
    private void ResetPage3()
    {
        Page3Page2.gameObject.SetActive(false);
        Page3Page1.gameObject.SetActive(true);
        CommonReset(m_CurTotalPageCount);
    }

    /// <summary>
    /// Resets the shared indices and refills the boss slots from offset 0.
    /// </summary>
    private void ResetPage4()
    {
        CommonReset(m_CurTotalPageCount);
        UpdateBoss();
    }

    /// <summary>
    /// Shared reset: first page, offset 0, cursor at [0,0], and the indicator showing 1 of
    /// totalPage.
    /// </summary>
    public void CommonReset(int totalPage)
    {
        m_CurPageStartItemId = 0;
        m_CurMiddleX = 0;
        m_CurMiddleY = 0;

        m_CurIndexBottom = 0;
        CurPage.SetSpriteAsync("阶段数字1");
        TotalPage.SetSpriteAsync("阶段数字" + totalPage);
    }

    /// <summary>
    /// Vertical navigation on the prop tab and the role grid only. obj is subtracted, so obj = -1
    /// moves to a higher row index. Going past an edge changes page unless the tab is already on
    /// its first or last page, in which case the cursor is clamped. For example, Y = 2 with obj =
    /// -1 gives 3, which triggers ChangePage(1) and puts the cursor back at [0,0].
    /// </summary>
    private void MoveV(int obj)
    {
        if (UIMgr.NeedReturn(gameObject, 5))
        {
            return;
        }
        if (CurIndexTop != 0 && CurIndexTop != 1)
        {
            return;
        }
        if (CurIndexTop == 0)
        {
            m_CurMiddleY -= obj;
            if (m_CurMiddleY < 0)
            {
                if (m_CurIndexBottom != 0)
                {
                    ChangePage(-1);
                }
                else
                {
                    m_CurMiddleY = 0;
                }
            }
            else if (m_CurMiddleY > 2)
            {
                if (m_CurIndexBottom != TotalPageCount.x - 1)
                {
                    ChangePage(1);
                }
                else
                {
                    m_CurMiddleY = 2;
                }
            }
            else
            {
                // A non-empty target cell is entered and every other cell is exited.
                if (m_FuKaDaoJuItems[m_CurMiddleX, m_CurMiddleY].GetComponent<FuKaDaoJuItem>().ItemId != -1)
                {
                    for (int i = 0; i < 6; i++)
                    {
                        for (int j = 0; j < 3; j++)
                        {
                            if (i == m_CurMiddleX && j == m_CurMiddleY)
                            {
                                m_FuKaDaoJuItems[m_CurMiddleX, m_CurMiddleY].Enter(CallMode.Other);
                            }
                            else
                            {
                                m_FuKaDaoJuItems[i, j].Exit(CallMode.Other);
                            }
                        }
                    }
                }
                else
                {
                    // On an empty cell, moving toward higher rows jumps to the next page when one
                    // exists; otherwise the step is undone and the cursor stays where it was.
                    if (obj == -1 && m_CurIndexBottom != m_CurTotalPageCount - 1)
                    {
                        ChangePage(1);
                    }
                    else
                    {
                        m_CurMiddleY += obj;
                    }
                }
            }
        }
        else if (Page2Page1.gameObject.activeInHierarchy)
        {
            m_CurMiddleY -= obj;
            if (m_CurMiddleY < 0)
            {
                if (m_CurIndexBottom != 0)
                {
                    ChangePage(-1);
                }
                else
                {
                    m_CurMiddleY = 0;
                }
            }
            else if (m_CurMiddleY > 4)
            {
                if (m_CurIndexBottom != TotalPageCount.y - 1)
                {
                    ChangePage(1);
                }
                else
                {
                    m_CurMiddleY = 4;
                }
            }
            else
            {
                if (m_RoleItems[m_CurMiddleX, m_CurMiddleY].transform.parent.GetComponent<RoleItem>().ItemId != -1)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        for (int j = 0; j < 5; j++)
                        {
                            if (i == m_CurMiddleX && j == m_CurMiddleY)
                            {
                                m_RoleItems[m_CurMiddleX, m_CurMiddleY].Enter(CallMode.Other);
                            }
                            else
                            {
                                m_RoleItems[i, j].Exit(CallMode.Other);
                            }
                        }
                    }
                }
                else
                {
                    // Role grid: stepping onto an empty cell undoes the move.
                    m_CurMiddleY += obj;
                }
            }
        }
    }

    /// <summary>
    /// Horizontal navigation. On the prop tab X runs 0..5 and on the role grid 0..2, with the same
    /// edge paging and empty-cell rules as MoveV. Moving right onto an empty prop cell jumps to the
    /// next page when one exists. On the role detail page it cycles the role's images instead.
    /// </summary>
    public void MoveH(int obj)
    {
        if (UIMgr.NeedReturn(gameObject, 5))
        {
            return;
        }
        if (CurIndexTop != 0 && CurIndexTop != 1)
        {
            return;
        }
        if (CurIndexTop == 0)
        {
            m_CurMiddleX += obj;
            if (m_CurMiddleX < 0)
            {
                if (m_CurIndexBottom != 0)
                {
                    ChangePage(-1);
                }
                else
                {
                    m_CurMiddleX = 0;
                }
            }
            else if (m_CurMiddleX > 5)
            {
                if (m_CurIndexBottom != TotalPageCount.x - 1)
                {
                    ChangePage(1);
                }
                else
                {
                    m_CurMiddleX = 5;
                }
            }
            else
            {
                if (m_FuKaDaoJuItems[m_CurMiddleX, m_CurMiddleY].GetComponent<FuKaDaoJuItem>().ItemId != -1)
                {
                    for (int i = 0; i < 6; i++)
                    {
                        for (int j = 0; j < 3; j++)
                        {
                            if (i == m_CurMiddleX && j == m_CurMiddleY)
                            {
                                m_FuKaDaoJuItems[m_CurMiddleX, m_CurMiddleY].Enter(CallMode.Other);
                            }
                            else
                            {
                                m_FuKaDaoJuItems[i, j].Exit(CallMode.Other);
                            }
                        }
                    }
                }
                else
                {
                    if (obj == 1 && m_CurIndexBottom != m_CurTotalPageCount - 1)
                    {
                        ChangePage(1);
                    }
                    else
                    {
                        m_CurMiddleX -= obj;
                    }
                }
            }
        }
        else if (Page2Page1.gameObject.activeInHierarchy)
        {
            m_CurMiddleX += obj;
            if (m_CurMiddleX < 0)
            {
                if (m_CurIndexBottom != 0)
                {
                    ChangePage(-1);
                }
                else
                {
                    m_CurMiddleX = 0;
                }
            }
            else if (m_CurMiddleX > 2)
            {
                if (m_CurIndexBottom != TotalPageCount.y - 1)
                {
                    ChangePage(1);
                }
                else
                {
                    m_CurMiddleX = 2;
                }
            }
            else
            {
                if (m_RoleItems[m_CurMiddleX, m_CurMiddleY].transform.parent.GetComponent<RoleItem>().ItemId != -1)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        for (int j = 0; j < 5; j++)
                        {
                            if (i == m_CurMiddleX && j == m_CurMiddleY)
                            {
                                m_RoleItems[m_CurMiddleX, m_CurMiddleY].Enter(CallMode.Other);
                            }
                            else
                            {
                                m_RoleItems[i, j].Exit(CallMode.Other);
                            }
                        }
                    }
                }
                else
                {
                    m_CurMiddleX -= obj;
                }
            }
        }
        else
        {
            // Wraps the image index both ways: with 3 images, index 0 and obj = -1 give (0 - 1 +
            // 3) % 3 = 2.
            m_CurTachieIndex = (m_CurTachieIndex + obj + m_CurTachies.Count) % m_CurTachies.Count;
            Tachie.SetSpriteAsync(m_CurTachies[m_CurTachieIndex]);
            BigTachieImage.SetSpriteAsync(m_CurTachies[m_CurTachieIndex]);
            for (int i = 0; i < PointParent.childCount; i++)
            {
                PointParent.GetChild(i).gameObject.SetActive(i < m_CurTachies.Count);
                PointParent.GetChild(i).GetComponent<Image>().SetSpriteAsync(i == m_CurTachieIndex ? Selected : Normal);
            }
        }
    }

    /// <summary>
    /// Wraps the page index with (page + dir + total) % total, e.g. 4 pages, page 0, dir -1 gives
    /// 3. It then loads that page for the active tab: 18 props or 15 roles per page with the cursor
    /// reset to [0,0], a parity toggle on the statistics tab, or 8 bosses. Finally it updates the
    /// indicator.
    /// </summary>
    private void ChangePage(int dir)
    {
        m_CurIndexBottom = (m_CurIndexBottom + dir + m_CurTotalPageCount) % m_CurTotalPageCount;
        switch (CurIndexTop)
        {
            case 0:
                m_CurPageStartItemId = m_CurIndexBottom * 18;
                UpdateFukaDaoJu();
                m_FuKaDaoJuItems[0, 0].OnEnter();
                m_CurMiddleX = 0;
                m_CurMiddleY = 0;
                break;
            case 1:
                if (Page2Page1.gameObject.activeInHierarchy)
                {
                    m_CurPageStartItemId = m_CurIndexBottom * 15;
                    UpdateRole();
                    m_RoleItems[0, 0].OnEnter();
                    m_CurMiddleX = 0;
                    m_CurMiddleY = 0;
                }
                else
                {
                    // On the detail page it steps through RolesParent children in direction dir,
                    // skipping children that Locked reports as empty or failing their condition.
                    m_CurChildIndex = ToolFun.MapIndex(m_CurChildIndex + dir, RolesParent.childCount);
                    while (Locked(m_CurChildIndex))
                    {
                        m_CurChildIndex = ToolFun.MapIndex(m_CurChildIndex + dir, RolesParent.childCount);
                    }

                    // A child index above 14 selects offset 15 for the grid refill, and lower
                    // indices select offset 0.
                    if (m_CurChildIndex > 14)
                    {
                        m_CurPageStartItemId = 15;
                    }
                    else
                    {
                        m_CurPageStartItemId = 0;
                    }
                    ScrollViewText.ResetPos();
                    UpdateRole();
                    UpdatePage2Page2(RolesParent.GetChild(m_CurChildIndex).GetComponent<RoleItem>().ItemId);
                }
                break;
            case 2:
                if (m_CurIndexBottom % 2 == 0)
                {
                    Page3Page1.gameObject.SetActive(true);
                    Page3Page2.gameObject.SetActive(false);
                }
                else
                {
                    Page3Page1.gameObject.SetActive(false);
                    Page3Page2.gameObject.SetActive(true);
                }
                break;
            case 3:
                m_CurPageStartItemId = m_CurIndexBottom * 8;
                UpdateBoss();
                break;
            default:
                break;
        }
        CurPage.SetSpriteAsync("阶段数字" + (m_CurIndexBottom + 1));
        TotalPage.SetSpriteAsync("阶段数字" + m_CurTotalPageCount);
    }

    /// <summary>
    /// A child counts as locked when its RoleItem id is -1 or its role has a non-empty condition
    /// that fails.
    /// </summary>
    public bool Locked(int index)
    {
        int roleId = RolesParent.GetChild(index).GetComponent<RoleItem>().ItemId;
        if (roleId == -1)
        {
            return true;
        }
        RowCfgRole row = BaseSingleTon<ConfigManager>.Instance.cfgRole[roleId];
        if (!string.IsNullOrEmpty(row.condition) && !ToolFun.ExecuteJudgeEvents(row.condition))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Fills 18 cells row by row from the offset: cell [j, i] gets FuKaDaoJuIds[offset + i*6 + j],
    /// or -1 past the end of the list. At offset 36, cell [1, 0] gets entry 37.
    /// </summary>
    private void UpdateFukaDaoJu()
    {
        int index = 0;
        for (int i = 0; i < 3; i++)
            for (int j = 0; j < 6; j++)
            {
                if (m_CurPageStartItemId + index < FuKaDaoJuIds.Count)
                {
                    m_FuKaDaoJuItems[j, i].GetComponent<FuKaDaoJuItem>().ItemId = FuKaDaoJuIds[m_CurPageStartItemId + index];
                }
                else
                {
                    m_FuKaDaoJuItems[j, i].GetComponent<FuKaDaoJuItem>().ItemId = -1;
                }
                index++;
            }
    }

    /// <summary>
    /// Fills 15 role cells the same way: cell [i, j] gets RoleIds[offset + i*5 + j], or -1 past the
    /// end of the list.
    /// </summary>
    private void UpdateRole()
    {
        int index = 0;
        for (int i = 0; i < 3; i++)
            for (int j = 0; j < 5; j++)
            {
                if (m_CurPageStartItemId + index < RoleIds.Count)
                {
                    m_RoleItems[i, j].transform.parent.GetComponent<RoleItem>().ItemId = RoleIds[m_CurPageStartItemId + index];
                }
                else
                {
                    m_RoleItems[i, j].transform.parent.GetComponent<RoleItem>().ItemId = -1;
                }
                index++;
            }
    }

    /// <summary>
    /// Fills the first 8 children of BossParent from the offset, with -1 past the end of BossIds,
    /// so BossParent needs at least 8 children.
    /// </summary>
    private void UpdateBoss()
    {
        int bossIndex = 0;
        for (int i = 0; i < 8; i++)
        {
            if (m_CurPageStartItemId + bossIndex < BossIds.Count)
            {
                BossParent.GetChild(i).GetComponent<BossItem>().ItemId = BossIds[m_CurPageStartItemId + bossIndex];
            }
            else
            {
                BossParent.GetChild(i).GetComponent<BossItem>().ItemId = -1;
            }
            bossIndex++;
        }
    }

    /// <summary>
    /// Assigned in Init.
    /// </summary>
    public static TuJianTongJiPanel Instance;

    public ScrollViewText ScrollViewText;


    /// <summary>
    /// Shown after UpdatePage2Page2 when the role info text overflows its scroll view.
    /// </summary>
    public GameObject InfoArrow;


    /// <summary>
    /// Visible only while the active tab is on its first page.
    /// </summary>
    public GameObject Arrow;

    private int m_CurIndexTop;

    /// <summary>
    /// Runs both cooldown timers down every frame. Any key closes the enlarged image after its 0.25
    /// s delay, except A, D and the left and right arrows, which stay free for switching images.
    /// </summary>
    private void Update()
    {
        m_CD -= Time.deltaTime;
        m_Delay -= Time.deltaTime;
        Arrow.SetActive(m_CurIndexBottom == 0);
        if (BigTachie.gameObject.activeInHierarchy && InputMgr.InputAnyKeyDown1 && m_Delay < 0 &&
            !Input.GetKeyDown(KeyCode.A) &&
            !Input.GetKeyDown(KeyCode.D) &&
            !Input.GetKeyDown(KeyCode.LeftArrow) &&
            !Input.GetKeyDown(KeyCode.RightArrow))
        {
            HideBig(0);
        }
    }

    public PanelFade BigTachie;
    public Image BigTachieImage;
    /// <summary>
    /// Cooldown of 0.25 s shared by ShowBig and HideBig, so one press cannot both open and close
    /// the enlarged image.
    /// </summary>
    private float m_Delay;
    /// <summary>
    /// Fades the enlarged image in over 0.2 s unless it is already shown or the cooldown is still
    /// running.
    /// </summary>
    public void ShowBig(float obj)
    {
        if (m_Delay > 0 || BigTachie.gameObject.activeInHierarchy)
        {
            return;
        }
        m_Delay = 0.25f;
        BigTachie.FadeIn(0.2f);
    }

    /// <summary>
    /// Fades the enlarged image out over 0.2 s once the cooldown has run out.
    /// </summary>
    public void HideBig(float obj)
    {
        if (m_Delay > 0)
        {
            return;
        }
        m_Delay = 0.25f;
        BigTachie.FadeOut(0.2f);
    }
}
