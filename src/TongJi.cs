/*
 * Fills a statistics panel in one pass each time Show is called. It first places the Cap marker
 * from the width of the current total-time text. It then finds the furthest task reached in the
 * first save's task table, which sets the progress bar fill and the small icon's position. After
 * that it writes counters from GameManager.StatisticsMgr and the save data into each TransText,
 * skipping any field left unassigned, and resizes HitTimesRect to fit large hit counts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class TongJi : MonoBehaviour
{

    /// <summary>
    /// Base x position for Cap; Show subtracts the measured width of the total-time text from it.
    /// </summary>
    public float Offset;
    public RectTransform Cap;

    [FieldName("游戏进度")] public Image Progress;
    [FieldName("小头像")] public RectTransform Icon;
    [Header("每个任务填充进度")]
    public List<float> ProgressFill;
    [Header("每个任务头像位置")]
    public List<Vector2> IconPos;
    [FieldName("道具数量")] public TransText PropCount;
    [FieldName("符卡数量")] public TransText SpellCardCount;
    [FieldName("死亡次数")] public TransText Death;
    [FieldName("重开次数")] public TransText ReStartTimes;
    [FieldName("游玩时长")] public TransText TotalTime;
    [FieldName("冲刺次数")] public TransText SprintTimes;
    [FieldName("跳跃次数")] public TransText JumpTimes;
    [FieldName("飞行次数")] public TransText FlyTimes;
    [FieldName("总飞行距离")] public TransText TotalFlyDistance;
    [FieldName("使用符卡次数")] public TransText SpellCardTimes;
    [FieldName("受击次数")] public TransText HitTimes;
    [FieldName("总移动距离")] public TransText TotalMoveDistance;
    [FieldName("通过阶段总数")] public TransText TotalStage1;
    [FieldName("无伤通过阶段总数")] public TransText TotalStage2;
    [FieldName("全避通过阶段总数")] public TransText TotalStage3;
    [FieldName("击败BOSS总数")] public TransText TotalKillBoss1;
    [FieldName("无伤击败BOSS总数")] public TransText TotalKillBoss2;
    [FieldName("全避击败BOSS总数")] public TransText TotalKillBoss3;
    [FieldName("获取生命雪花碎片总数")] public TransText TotalGetSnowflakeFragment;
    [FieldName("护盾抵御伤害次数")] public TransText TotalShieldDef;
    [FieldName("绀珠之药复活次数")] public TransText TotalResurgence;
    public RectTransform HitTimesRect;

    public void Show()
    {
        // Cap is shown only when GameManager.UsedCap returns true for the third save's data.
        Cap.gameObject.SetActive(GameManager.Instance.UsedCap(SaveManager.Instance.CurSave3Data));

        // Measures the text on TotalTime's second child as it stands when Show runs and sets only
        // x, keeping y at 0.
        Cap.GetComponent<RectTransform>().anchoredPosition = new Vector2(Offset - ToolFun.CalculateLengthOfText(TotalTime.transform.GetChild(1).GetComponent<TransText>().text, TotalTime.transform.GetChild(1).GetComponent<TransText>()),0);

        // index ends as the highest key from 1 to 7 whose task value is above zero, or 0 if none
        // is. For example, values above zero at keys 2 and 5 give 5.
        int index = 0;
        for (int i = 1; i < 8; i++)
        {
            if (SaveManager.Instance.CurSave1Data.TaskDic[i] > 0)
            {
                index = i;
            }
        }

        Progress.fillAmount = ProgressFill[index];
        Icon.anchoredPosition = IconPos[index];

        if(PropCount !=null)
        {
            // Joins the number of props owned and the panel's PropCount with the "杆" character;
            // SpellCardCount below follows the same pattern.
            PropCount.text = SaveManager.Instance.CurSave1Data.Data.Props.Count + "杆" + TuJianTongJiPanel.Instance.PropCount;
        }

        if(SpellCardCount != null)
        {
            SpellCardCount.text = SaveManager.Instance.CurSave1Data.Data.SpellCards.Count + "杆" + TuJianTongJiPanel.Instance.SpellCardCount;
        }

        if (Death != null)
        {
            Death.text = GameManager.StatisticsMgr.Deaths.ToString();
        }

        if(TotalTime !=null)
        {
            // Colons in the formatted time are replaced by the "冒" character before display.
            TotalTime.text = ToolFun.TimeToString(SaveManager.Instance.CurSave2Data.TotalTime).Replace(":","冒");
        }

        if(JumpTimes != null)
        {
            JumpTimes.text = GameManager.StatisticsMgr.JumpTimes.ToString();
        }

        if(SprintTimes != null)
        {
            SprintTimes.text = GameManager.StatisticsMgr.SprintTimes.ToString();
        }

        if(FlyTimes != null)
        {
            FlyTimes.text = GameManager.StatisticsMgr.FlyTimes.ToString();
        }

        if(ReStartTimes != null)
        {
            ReStartTimes.text = GameManager.StatisticsMgr.ReStartTimes.ToString();
        }

        if(SpellCardTimes != null)
        {
            SpellCardTimes.text = GameManager.StatisticsMgr.SpellCardUsedTimes.ToString();
        }

        if(HitTimes!=null)
        {
            HitTimes.text = "x"+GameManager.StatisticsMgr.HitTimes.ToString();

            // Width steps up with the size of the hit total while height stays 65.6: 123456 gives
            // 266.4, 12345 gives 229, and 9999 or less gives 195. HitTimesRect is only touched
            // here, inside the HitTimes null check.
            if (GameManager.StatisticsMgr.HitTimes >= 100000)
            {
                HitTimesRect.sizeDelta = new Vector2(266.4f,65.6f);
            }
            else if (GameManager.StatisticsMgr.HitTimes >= 10000)
            {
                HitTimesRect.sizeDelta = new Vector2(229f, 65.6f);
            }
            else
            {
                HitTimesRect.sizeDelta = new Vector2 (195f, 65.6f);
            }

        }

        if(TotalFlyDistance !=null)
        {
            // The int cast drops the fraction, so 12.9 shows as "12m"; TotalMoveDistance is
            // formatted the same way.
            TotalFlyDistance.text = ((int)GameManager.StatisticsMgr.TotalFlyDistance).ToString() + "m";
        }

        if (TotalMoveDistance != null)
        {
            TotalMoveDistance.text = ((int)GameManager.StatisticsMgr.TotalMoveDistance).ToString() + "m";
        }

        if(TotalStage1!=null)
        {
            TotalStage1.text = GameManager.StatisticsMgr.TotalStage1.ToString();
        }

        if (TotalStage2 != null)
        {
            TotalStage2.text = GameManager.StatisticsMgr.TotalStage2.ToString();
        }

        if (TotalStage3 != null)
        {
            TotalStage3.text = GameManager.StatisticsMgr.TotalStage3.ToString();
        }

        if (TotalKillBoss1 != null)
        {
            TotalKillBoss1.text = GameManager.StatisticsMgr.TotalKillBoss1.ToString();
        }

        if (TotalKillBoss2 != null)
        {
            TotalKillBoss2.text = GameManager.StatisticsMgr.TotalKillBoss2.ToString();
        }

        if (TotalKillBoss3 != null)
        {
            TotalKillBoss3.text = GameManager.StatisticsMgr.TotalKillBoss3.ToString();
        }

        if (TotalGetSnowflakeFragment != null)
        {
            TotalGetSnowflakeFragment.text = GameManager.StatisticsMgr.TotalGetSnowflakeFragment.ToString();
        }

        if (TotalShieldDef != null)
        {
            TotalShieldDef.text = GameManager.StatisticsMgr.TotalShieldDef.ToString();
        }

        if (TotalResurgence != null)
        {
            TotalResurgence.text = GameManager.StatisticsMgr.TotalResurgence.ToString();
        }
    }
}
