/*
 * Drives the HUD for the player's two spell-card slots, Q and E. Init caches the normal player
 * state, hides any slot whose Player.Data ID is -1, and calls UpdateIcon, which loads each slot's
 * icon and use count and sets QTimes and ETimes. Each frame, Update then redraws the cost digit
 * from the current level, the cooldown fill and any finite use count.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class SpellChange : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the last instance to wake is the one stored.
    /// </summary>
    public static SpellChange Instance;
    [FieldName("Q")]
    public GameObject Q;
    [FieldName("Q符卡次数")]
    public TransImage TimesQ;
    [FieldName("Q符卡图片")]
    public TransImage QIcon;
    [FieldName("Q消耗等级")]
    public TransImage CostQ;
    [FieldName("Q填充")]
    public TransImage FillQ;
    [FieldName("QReady")]
    public GameObject QReady;
    [FieldName("E")]
    public GameObject E;
    [FieldName("E符卡次数")]
    public TransImage TimesE;
    [FieldName("E符卡图片")]
    public TransImage EIcon;
    [FieldName("E消耗等级")]
    public TransImage CostE;
    [FieldName("E填充")]
    public TransImage FillE;
    [FieldName("EReady")]
    public GameObject EReady;
    /// <summary>
    /// Numbs1 is indexed by a use count clamped to 0 to 20, so it needs 21 entries; Numbs is
    /// indexed by cost levels and by 0.
    /// </summary>
    [Header("符卡次数数字图片")] public List<string> Numbs1;
    [Header("数字图片")] public List<string> Numbs;
    [HideInInspector] public PlayerNormal PlayerNormal;
    private int m_Index;
    [HideInInspector] public int QTimes;
    [HideInInspector] public int ETimes;

    private void Awake()
    {
        Instance = this;
    }

    public void Init()
    {
        PlayerNormal = Player.StateDic[State.Normal] as PlayerNormal;
        Q.SetActive(Player.Data.Q != -1);
        E.SetActive(Player.Data.E != -1);
        UpdateIcon();
    }

    public void UpdateIcon(bool q = true, bool e = true)
    {
        if (Player.Data.Q != -1)
        {
            if (q)
            {
                RowCfgSpellCard rowCfgSpellCard = null;
                // Card ID 13 reads the row stored on PlayerNormal instead of the table once
                // PlayerNormal.First is false; every card lookup in this class makes the same
                // choice.
                if (Player.Data.Q != 13 || Player.Instance.PlayerNormal.First)
                {
                    rowCfgSpellCard = DataMgr.SpellCardDic[Player.Data.Q];
                }
                else
                {
                    rowCfgSpellCard = Player.Instance.PlayerNormal.Row;
                }
                ImageEx.SetSpriteAsync(QIcon, ToolFun.PathAdd(DataMgr.AssetPathDic[rowCfgSpellCard.iconNormal], "小"), true, AssetLoadType.Permanent);
                // The count digit is hidden for a card whose times is 0, and always hidden for ID
                // 13.
                TimesQ.gameObject.SetActive(rowCfgSpellCard.times != 0 && Player.Data.Q != 13);
                ImageEx.SetSpriteAsync(TimesQ, Numbs1[Mathf.Clamp(rowCfgSpellCard.times, 0, 20)], false, AssetLoadType.Permanent);
                // A times of 0 is stored as 9999999, so the count does not run out and Update
                // skips redrawing it.
                QTimes = rowCfgSpellCard.times == 0 ? 9999999 : rowCfgSpellCard.times;
            }
        }

        if (Player.Data.E != -1)
        {
            if (e)
            {
                RowCfgSpellCard rowCfgSpellCard = null;
                if (Player.Data.E != 13 || Player.Instance.PlayerNormal.First)
                {
                    rowCfgSpellCard = DataMgr.SpellCardDic[Player.Data.E];
                }
                else
                {
                    rowCfgSpellCard = Player.Instance.PlayerNormal.Row;
                }
                ImageEx.SetSpriteAsync(EIcon, ToolFun.PathAdd(DataMgr.AssetPathDic[rowCfgSpellCard.iconNormal], "小"), true, AssetLoadType.Permanent);
                TimesE.gameObject.SetActive(rowCfgSpellCard.times != 0 && Player.Data.E != 13);
                ImageEx.SetSpriteAsync(TimesE, Numbs1[Mathf.Clamp(rowCfgSpellCard.times, 0, 20)], false, AssetLoadType.Permanent);
                ETimes = rowCfgSpellCard.times == 0 ? 9999999 : rowCfgSpellCard.times;
            }
        }
    }
    
    /// <summary>
    /// Returns early until Player.Instance exists, because every later step reads player state.
    /// </summary>
    private void Update()
    {
        if (Player.Instance == null)
        {
            return;
        }
        SetCost();
        SetFill();
        // Only finite counts are redrawn; counts are clamped to the 0 to 20 range of Numbs1.
        if (QTimes < 10000)
        {
            ImageEx.SetSpriteAsync(TimesQ, Numbs1[Mathf.Clamp(QTimes, 0, 20)], false, AssetLoadType.Permanent);
        }
        if (ETimes < 10000)
        {
            ImageEx.SetSpriteAsync(TimesE, Numbs1[Mathf.Clamp(ETimes, 0, 20)], false, AssetLoadType.Permanent);
        }
    }
    
    private void SetCost()
    {
        var lv = 0;
        var flag = true;
        int a = 0;
        bool flag1 = true;
        
        if (Player.Data.Q != -1)
        {
            RowCfgSpellCard rowCfgSpellCard = null;
            if (Player.Data.Q != 13 || Player.Instance.PlayerNormal.First)
            {
                rowCfgSpellCard = DataMgr.SpellCardDic[Player.Data.Q];
            }
            else
            {
                rowCfgSpellCard = Player.Instance.PlayerNormal.Row;
            }
            // lv ends as the last cost entry not above CurLevel. With cost {1, 3, 5} and CurLevel
            // 4 it is 3; at CurLevel 0 no entry qualifies, flag stays true and cost[0] is shown.
            foreach (var lvs in rowCfgSpellCard.cost)
            {
                if (Player.Instance.CurLevel >= lvs)
                {
                    lv = lvs;
                    flag = false;
                }
            }
            // While any free spell-card uses remain, Numbs[0] is shown instead of the level digit.
            ImageEx.SetSpriteAsync(CostQ, Player.Instance.FreeSpellCardTimes > 0 ? Numbs[0] : flag ? Numbs[rowCfgSpellCard.cost[0]] : Numbs[lv], false, AssetLoadType.Permanent);
        }

        if (Player.Data.E != -1)
        {
            RowCfgSpellCard rowCfgSpellCard = null;
            if (Player.Data.E != 13 || Player.Instance.PlayerNormal.First)
            {
                rowCfgSpellCard = DataMgr.SpellCardDic[Player.Data.E];
            }
            else
            {
                rowCfgSpellCard = Player.Instance.PlayerNormal.Row;
            }
            foreach (var lvs in rowCfgSpellCard.cost)
            {
                if (Player.Instance.CurLevel >= lvs)
                {
                    a = lvs;
                    flag1 = false;
                }
            }
            ImageEx.SetSpriteAsync(CostE, Player.Instance.FreeSpellCardTimes > 0 ? Numbs[0] : flag1 ? Numbs[rowCfgSpellCard.cost[0]] : Numbs[a], false, AssetLoadType.Permanent);
        }
    }
    
    private void SetFill()
    {
        if (Player.Data.Q != -1)
        {
            // A count of exactly 0 shows a full fill; otherwise the fill is the current cooldown
            // over the full cooldown, so 2 of 8 gives 0.25.
            if (QTimes == 0)
            {
                FillQ.fillAmount = 1;
            }
            else
            {
                // Multiplying by 1f makes the division floating-point.
                FillQ.fillAmount = 1f * PlayerNormal.FukaCdQ / PlayerNormal.FullCDQ;
            }
        }

        if (Player.Data.E != -1)
        {
            if (ETimes == 0)
            {
                FillE.fillAmount = 1;
            }
            else
            {
                FillE.fillAmount = 1f * PlayerNormal.FukaCdE / PlayerNormal.FullCDE;
            }
        }
    }
}
