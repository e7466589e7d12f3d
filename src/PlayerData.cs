using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;

#if UNITY_EDITOR
using UnityEditor;
#endif

[CreateAssetMenu(fileName = "角色数据", menuName = "创建角色数据")]
public class PlayerData : ScriptableObject
{
    [FieldName("最大血量主线")]
    public int MaxHPMain;
    [FieldName("初始血量主线")]
    public int InitialHPMain;
    [FieldName("最大体力主线")]
    public float MaxEnergyMain;
    [FieldName("初始等级主线")]
    public int InitialLevelMain;
    [FieldName("体力恢复速度主线")]
    public float EnergyRecoverSpeedMain;


    [FieldName("最大血量勇者")]
    public int MaxHPHero;
    [FieldName("初始血量勇者")]
    public int InitialHPHero;
    [FieldName("最大体力勇者")]
    public float MaxEnergyHero;
    [FieldName("初始等级勇者")]
    public int InitialLevelHero;
    [FieldName("体力恢复速度勇者")]
    public float EnergyRecoverSpeedHero;

    [Header("初始拥有的符卡和道具主线")]
    public List<int> InitialPropsAndSpellCardsMain;
    [Header("初始拥有的符卡和道具勇者")]
    public List<int> InitialPropsAndSpellCardsHero;


    [XmlIgnore]
    public int MaxHP
    {
        get
        {
            return BaseMonoSingleTon<GameManager>.Instance.HeroMode ? MaxHPHero : MaxHPMain;
        }
        set
        {
            if (BaseMonoSingleTon<GameManager>.Instance.HeroMode)
                MaxHPHero = value;
            else
                MaxHPMain = value;
        }
    }
    [XmlIgnore]
    public int InitialHP
    {
        get
        {
            return BaseMonoSingleTon<GameManager>.Instance.HeroMode ? InitialHPHero : InitialHPMain;
        }
        set
        {
            if (BaseMonoSingleTon<GameManager>.Instance.HeroMode)
                InitialHPHero = value;
            else
                InitialHPMain = value;
        }
    }
    [XmlIgnore]
    public float MaxEnergy
    {
        get
        {
            return BaseMonoSingleTon<GameManager>.Instance.HeroMode ? MaxEnergyHero : MaxEnergyMain;
        }
        set
        {
            if (BaseMonoSingleTon<GameManager>.Instance.HeroMode)
                MaxEnergyHero = value;
            else
                MaxEnergyMain = value;
        }
    }
    [XmlIgnore]
    public int InitialLevel
    {
        get
        {
            return BaseMonoSingleTon<GameManager>.Instance.HeroMode ? InitialLevelHero : InitialLevelMain;
        }
        set
        {
            if (BaseMonoSingleTon<GameManager>.Instance.HeroMode)
                InitialLevelHero = value;
            else
                InitialLevelMain = value;
        }
    }
    [XmlIgnore]
    public float EnergyRecoverSpeed
    {
        get
        {
            return BaseMonoSingleTon<GameManager>.Instance.HeroMode ? EnergyRecoverSpeedHero : EnergyRecoverSpeedMain;
        }
        set
        {
            if (BaseMonoSingleTon<GameManager>.Instance.HeroMode)
                EnergyRecoverSpeedHero = value;
            else
                EnergyRecoverSpeedMain = value;
        }
    }
    [XmlIgnore]
    public int SpellCardSlotCount
    {
        get
        {
            return BaseMonoSingleTon<GameManager>.Instance.HeroMode ? SpellCardSlotCountHero : SpellCardSlotCountMain;
        }
        set
        {
            if (BaseMonoSingleTon<GameManager>.Instance.HeroMode)
                SpellCardSlotCountHero = value;
            else
                SpellCardSlotCountMain = value;
        }
    }

    [FieldName("符卡插槽数量主线")]
    public int SpellCardSlotCountMain = 2;
    [XmlIgnore]
    public int PropSlotCount
    {
        get
        {
            return BaseMonoSingleTon<GameManager>.Instance.HeroMode ? PropSlotCountHero : PropSlotCountMain;
        }
        set
        {
            if (BaseMonoSingleTon<GameManager>.Instance.HeroMode)
                PropSlotCountHero = value;
            else
                PropSlotCountMain = value;
        }
    }
    [FieldName("道具插槽数量主线")]
    public int PropSlotCountMain = 2;
    [FieldName("符卡插槽数量勇者")]
    public int SpellCardSlotCountHero = 4;
    [FieldName("道具插槽数量勇者")]
    public int PropSlotCountHero = 4;


    [Header("当前装配的符卡主线")]
    public List<Prop> CurEquipSpellCardsMain = new List<Prop>();
    [XmlIgnore]
    public List<Prop> CurEquipSpellCards { get => BaseMonoSingleTon<GameManager>.Instance.HeroMode ? CurEquipSpellCardsHero : CurEquipSpellCardsMain; set { if (BaseMonoSingleTon<GameManager>.Instance.HeroMode) CurEquipSpellCardsHero = value; else CurEquipSpellCardsMain = value; } }
    [XmlIgnore]
    /// <summary>
    /// 真正装备的，没有//-1
    /// </summary>
    public List<Prop> CurRealEquipSpellCards
    {
        get
        {
            List<Prop> spellCards = new List<Prop>();
            CurEquipSpellCards.ForEach(a =>
            {
                if (a.ID != -1)
                {
                    spellCards.Add(a);
                }
            });
            return spellCards;
        }
    }

    /// <summary>
    /// 当前装配的道具
    /// </summary>
    [Header("当前装配的道具主线")]
    public List<Prop> CurEquipPropsMain = new List<Prop>();
    [XmlIgnore]
    public List<Prop> CurEquipProps { get => BaseMonoSingleTon<GameManager>.Instance.HeroMode ? CurEquipPropsHero : CurEquipPropsMain; set { if (BaseMonoSingleTon<GameManager>.Instance.HeroMode) CurEquipPropsHero = value; else CurEquipPropsMain = value; } }
    [Header("当前装配的符卡勇者")]
    public List<Prop> CurEquipSpellCardsHero = new List<Prop>();
    [Header("当前装配的道具勇者")]
    public List<Prop> CurEquipPropsHero = new List<Prop>();
    [XmlIgnore]
    /// <summary>
    /// 真正装备的，没有//-1
    /// </summary>
    public List<Prop> CurRealEquipProps
    {
        get
        {
            List<Prop> props = new List<Prop>();
            CurEquipProps.ForEach(a =>
            {
                if (a.ID != -1)
                {
                    props.Add(a);
                }
            });
            return props;
        }
    }
    public int StrengthValue = 5;
    [XmlIgnore]
    public List<int> InitialPropsAndSpellCards { get => BaseMonoSingleTon<GameManager>.Instance.HeroMode ? InitialPropsAndSpellCardsHero : InitialPropsAndSpellCardsMain; }
    #region 和存档相关
    public List<Prop> m_PropsAndSpellCardsMain = new List<Prop>();
    public List<Prop> m_PropsAndSpellCardsHero = new List<Prop>();
    [XmlIgnore]
    /// <summary>
    /// 所有的卡
    /// </summary>
    public List<Prop> PropsAndSpellCards
    {
        get
        {
            List<Prop> cur = BaseMonoSingleTon<GameManager>.Instance.HeroMode ? m_PropsAndSpellCardsHero : m_PropsAndSpellCardsMain;
            if (cur.Count == 0)
            {
                InitialPropsAndSpellCards.ForEach(a =>
                {
                    bool repeat = false;
                    //把已装配的道具大师卡也包含进去
                    foreach (var item in CurEquipProps)
                    {
                        if (item.ID == a)
                        {
                            repeat = true;
                            cur.Add(item);
                            break;
                        }
                    }
                    foreach (var item in CurEquipSpellCards)
                    {
                        if (item.ID == a)
                        {
                            repeat = true;
                            cur.Add(item);
                            break;
                        }
                    }
                    //没有重复且不在主菜单，才直接拿
                    if (!repeat && !MainMenuPanel.Instance.gameObject.activeInHierarchy)
                    {
                        cur.Add(new Prop(a, BaseSingleTon<SaveManager>.Instance.CurSave3Data.UniqueIDIndex));
                    }
                });
            }
            return cur;
        }
        set
        {
            if (BaseMonoSingleTon<GameManager>.Instance.HeroMode)
                m_PropsAndSpellCardsHero = value;
            else
                m_PropsAndSpellCardsMain = value;
        }
    }
    [XmlIgnore]
    public List<Prop> Props
    {
        get
        {
            List<Prop> list = new List<Prop>();
            PropsAndSpellCards.ForEach(a =>
            {
                if (a.ID >= 100)
                {

                    list.Add(a);
                }
            });

            list.ForEach(a =>
           {
               if (!DataMgr.PropsDic.ContainsKey(a.ID))
               {
                   Debug.Log(66666 + ":" + a.ID);
               }
           });
            return list.OrderBy(a => DataMgr.PropsDic[a.ID].order).ToList();
        }
    }
    /// <summary>
    /// 仅拥有的符卡
    /// </summary>
    [XmlIgnore]
    public List<Prop> SpellCards
    {
        get
        {
            List<Prop> list = new List<Prop>();
            PropsAndSpellCards.ForEach(a =>
            {
                if (a.ID < 100)
                {
                    list.Add(a);
                }
            });
            return list.OrderBy(a => DataMgr.SpellCardDic[a.ID].order).ToList();
        }
    }
    #endregion
    #region 计算得到
    [HideInInspector]
    public int Q;
    [HideInInspector]
    public int E;
    /// <summary>
    /// 背包。只有里面的才是装备的
    /// </summary>
    public List<int> m_Knapsack = new List<int>();
    /// <summary>
    /// 更新背包，手动调用
    /// </summary>
    public void UpdateKnapsack()
    {
        List<Prop> toRemove = new List<Prop>();
        foreach (Prop prop in PropsAndSpellCards)
        {
            if (!m_Knapsack.Contains(prop.ID))
            {
                toRemove.Add(prop);
            }
        }
        //先把多的卡全部移除
        toRemove.ForEach(a =>
        {
            PropsAndSpellCards.Remove(a);
        });
        m_Knapsack.ForEach(a =>
        {
            bool repeat = false;
            //基础道具重复获取
            foreach (Prop prop in PropsAndSpellCards)
            {
                if (prop.ID == a)
                {
                    repeat = true;
                }
            }
            //主菜单添加的则不算
            if (!repeat && !MainMenuPanel.Instance.gameObject.activeInHierarchy)
            {
                PropsAndSpellCards.Add(new Prop(a, BaseSingleTon<SaveManager>.Instance.CurSave3Data.UniqueIDIndex));
                if (!BaseSingleTon<SaveManager>.Instance.CurSave3Data.NewItems.Contains(a))
                {
                    BaseSingleTon<SaveManager>.Instance.CurSave3Data.NewItems.Add(a);
                }
            }
        });
        int propCount = 0;
        int spellCard = 0;
        m_Knapsack.ForEach(a =>
        {
            propCount += a < 100 ? 0 : 1;
            spellCard += a < 100 ? 1 : 0;
        });
        if (propCount >= 10)
        {
            GameManager.Instance.UnlockedAchievement(EventName.UnlockedProp2);
        }
        if (propCount >= 20)
        {
            GameManager.Instance.UnlockedAchievement(EventName.UnlockedProp3);
        }
        if (propCount >= 30)
        {
            GameManager.Instance.UnlockedAchievement(EventName.UnlockedProp4);
        }
        if (propCount >= 40)
        {
            GameManager.Instance.UnlockedAchievement(EventName.UnlockedProp5);
        }
        if (propCount >= 50)
        {
            GameManager.Instance.UnlockedAchievement(EventName.UnlockedProp6);
        }
        if (spellCard >= 5)
        {
            GameManager.Instance.UnlockedAchievement(EventName.UnlockedSpellCard2);
        }
        if (spellCard >= 10)
        {
            GameManager.Instance.UnlockedAchievement(EventName.UnlockedSpellCard3);
        }
        if (spellCard >= 15)
        {
            GameManager.Instance.UnlockedAchievement(EventName.UnlockedSpellCard4);
        }
        if (spellCard >= 20)
        {
            GameManager.Instance.UnlockedAchievement(EventName.UnlockedSpellCard5);
        }
        if (spellCard >= 50)
        {
            GameManager.Instance.UnlockedAchievement(EventName.UnlockedSpellCard6);
        }
        BaseSingleTon<SaveManager>.Instance.SavePlayerData();
    }
    [XmlIgnore]
    /// <summary>
    /// 点击Q上装备的花费
    /// </summary>
    public List<int> QCost
    {
        get
        {
            if (Q == -1)
            {
                return new List<int>();
            }
            return DataMgr.SpellCardDic[(Q == 13 && !Player.Instance.PlayerNormal.First) ? Player.Instance.PlayerNormal.Row.id : Q].cost;
        }
    }
    [XmlIgnore]
    /// <summary>
    /// 点击Q上装备的CD
    /// </summary>
    public List<float> QCd
    {
        get
        {
            if (Q == -1)
            {
                return new List<float>();
            }
            return DataMgr.SpellCardDic[(Q == 13 && !Player.Instance.PlayerNormal.First) ? Player.Instance.PlayerNormal.Row.id : Q].cD;
        }
    }
    [XmlIgnore]
    /// <summary>
    /// 点击Q上装备的蓄力时间
    /// </summary>
    public List<float> QDurations
    {
        get
        {
            if (Q == -1)
            {
                return new List<float>();
            }
            return DataMgr.SpellCardDic[(Q == 13 && !Player.Instance.PlayerNormal.First) ? Player.Instance.PlayerNormal.Row.id : Q].durations;
        }
    }
    [XmlIgnore]
    /// <summary>
    /// 点击E上装备的花费
    /// </summary>
    public List<int> ECost
    {
        get
        {
            if (E == -1)
            {
                return new List<int>();
            }
            return DataMgr.SpellCardDic[(E == 13 && !Player.Instance.PlayerNormal.First) ? Player.Instance.PlayerNormal.Row.id : E].cost;
        }
    }
    [XmlIgnore]
    /// <summary>
    /// 点击E上装备的CD
    /// </summary>
    public List<float> ECd
    {
        get
        {
            if (E == -1)
            {
                return new List<float>();
            }
            return DataMgr.SpellCardDic[(E == 13 && !Player.Instance.PlayerNormal.First) ? Player.Instance.PlayerNormal.Row.id : E].cD;
        }
    }
    [XmlIgnore]
    /// <summary>
    /// 点击E上装备的蓄力时间
    /// </summary>
    public List<float> EDurations
    {
        get
        {
            if (E == -1)
            {
                return new List<float>();
            }
            return DataMgr.SpellCardDic[(E == 13 && !Player.Instance.PlayerNormal.First) ? Player.Instance.PlayerNormal.Row.id : E].durations;
        }
    }
    [XmlIgnore]
    public List<int> Knapsack
    {
        get
        {
            LogUtil.Log("修改背包");
            if (m_Knapsack == null || m_Knapsack.Count == 0)//第一次取背包的值的时候，计算得到背包
            {
                m_Knapsack = new List<int>();
                foreach (var item in PropsAndSpellCards)
                {
                    m_Knapsack.Add(item.ID);
                }
            }
            return m_Knapsack;
        }
        set
        {
            m_Knapsack = value;
        }
    }
    #endregion
    #region 通用方法
    public bool ContainPropOrSpellCard(int id)
    {
        foreach (var item in PropsAndSpellCards)
        {
            if (item.ID == id)
            {
                return true;
            }
        }
        return false;
    }
    public bool EquipSpellCard(int id)
    {
        foreach (var item in CurEquipSpellCards)
        {
            if (item.ID == id)
            {
                return true;
            }
        }
        return false;
    }
    public bool EquipProp(int id)
    {
        foreach (var item in CurEquipProps)
        {
            if (item.ID == id)
            {
                return true;
            }
        }
        return false;
    }
    public Prop GetProp(int id)
    {
        foreach (var item in PropsAndSpellCards)
        {
            if (item.ID == id)
            {
                return item;
            }
        }
        LogUtil.Log("背包里没有");
        return new Prop(-1, BaseSingleTon<SaveManager>.Instance.CurSave3Data.UniqueIDIndex);
    }
    #endregion
}
