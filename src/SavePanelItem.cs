/*
 * Fills one save-slot card from three save records that share a slot index. Renew looks the index
 * up in each of the three save lists. When the first or second record is absent, it switches to
 * the empty-slot child. Otherwise it writes item counts, the hit total, formatted play time and a
 * progress bar whose fill and icon position come from the highest task with progress. ProgressFill
 * and IconPos are indexed by that task number, so each needs at least eight entries.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SavePanelItem : MonoBehaviour
{
    public float Offset;
    public RectTransform Cap;
    [FieldName("持有道具数量")]
    public TransText PropCout;
    [FieldName("持有符卡数量")]
    public TransText SpellCardCount;
    [FieldName("受击次数")]
    public TransText Deaths;
    [FieldName("游玩时长")]
    public TransText TotalTime;
    [FieldName("游戏进度")]
    public TransImage Progress;
    [FieldName("进度头像小图标")]
    public RectTransform Icon;

    [Header("每个任务填充进度")]
    public List<float> ProgressFill;
    [Header("每个任务头像位置")]
    public List<Vector2> IconPos;

    public RectTransform HitTimesRect;

    public Save1Data save1Data;
    public Save2Data save2Data;
    public Save3Data save3Data;

    public void Renew(int saveIndex)
    {
        // Each lookup keeps the last matching record in the list and leaves the field unchanged
        // when nothing matches.
        BaseSingleTon<SaveManager>.Instance.Save1.Save1Datas.ForEach((a) =>
        {
            if (a != null && a.Index == saveIndex)
            {
                save1Data = a;
            }
        });
        BaseSingleTon<SaveManager>.Instance.Save2.Save2Datas.ForEach((a) =>
        {
            if (a != null && a.Index == saveIndex)
            {
                save2Data = a;
            }
        });
        
        BaseSingleTon<SaveManager>.Instance.Save3.Save3Datas.ForEach((a) =>
        {
            if (a != null && a.Index == saveIndex)
            {
                save3Data = a;
            }
        });

        // save3Data is not checked here; it is passed to UsedCap as found.
        if (save1Data == null || save2Data == null)
        {
            transform.Find("空档").gameObject.SetActive(true);
            transform.Find("有档").gameObject.SetActive(false);
            return;
        }
        
        Cap.gameObject.SetActive(BaseMonoSingleTon<GameManager>.Instance.UsedCap(save3Data));
        // Places the cap left of Offset by the rendered width of the text currently held in
        // TotalTime's second child.
        Cap.GetComponent<RectTransform>().anchoredPosition = new Vector2(Offset - ToolFun.CalculateLengthOfText(TotalTime.transform.GetChild(1).GetComponent<TransText>().text,TotalTime.transform.GetChild(1).GetComponent<TransText>()), 0);

        transform.Find("空档").gameObject.SetActive(false);
        transform.Find("有档").gameObject.SetActive(true);
        
        SpellCardCount.text = save1Data.Data.SpellCards.Count.ToString();
        PropCout.text = save1Data.Data.Props.Count.ToString();
        
        // HitTimesRect
        Deaths.text = "x"+save2Data.StatisticsMgr.HitTimes.ToString();
        // Widens the hit-count box by digit count: one digit gives 115, two give 145, then 35 more
        // per extra digit up to 285 for six or more; for example, 1234 hits gives 215.
        if (save2Data.StatisticsMgr.HitTimes >= 100000)
        {
            HitTimesRect.sizeDelta = new Vector2(285, 62.52271f);
        }else if (save2Data.StatisticsMgr.HitTimes >= 10000)
        {
            HitTimesRect.sizeDelta = new Vector2(250, 62.52271f);
            
        }else if (save2Data.StatisticsMgr.HitTimes >= 1000)
        {
            HitTimesRect.sizeDelta = new Vector2(215, 62.52271f);
            
        }else if(save2Data.StatisticsMgr.HitTimes >= 100)
        {
            HitTimesRect.sizeDelta = new Vector2(180, 62.52271f);
            
        }else if(save2Data.StatisticsMgr.HitTimes >= 10)
        {
            HitTimesRect.sizeDelta = new Vector2(145, 62.52271f);
            
        }
        else
        {
            
            HitTimesRect.sizeDelta = new Vector2(115, 62.52271f);
        }

        // Each colon in the formatted play time is replaced by a fixed character before display.
        TotalTime.text = ToolFun.TimeToString(save2Data.TotalTime).Replace(":","冒");

        int state = 0;
        // Tasks 1 to 7 are scanned upward and the highest one with a positive state wins, even if
        // lower tasks have none; 0 means none and also hides the icon. Tasks 1 to 7 must all be
        // keys in TaskStateDic.
        for( int i = 1; i < 8; i ++)
        {
            if (save1Data.TaskStateDic[i].State > 0)
            {
                state = i;
                print(i);
            }
        }

        //游戏进度图标
        Icon.gameObject.SetActive(state > 0);
        Progress.fillAmount = ProgressFill[state];
        Icon.anchoredPosition = IconPos[state];
    }
}
