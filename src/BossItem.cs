/*
 * Builds one boss row from the boss config and the save data whenever ItemId is assigned. The
 * value -1 hides the row, and any other id shows it, loads the icon and sets the four progress
 * images and the best time.
 */
#pragma warning disable
using Dranelor;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 首领项
/// </summary>
public class BossItem : MonoBehaviour
{
    int m_ItemId;
    /// <summary>
    /// 首领配置id
    /// </summary>
    public int ItemId
    {
        get
        {
            return m_ItemId;
        }
        set
        {
            m_ItemId = value;
            // Returns before any config or save lookup, so -1 needs no entry.
            if (m_ItemId == -1)
            {
                gameObject.SetActive(false);
                return;
            }
            gameObject.SetActive(true);
            string yellowHorizon = "图鉴小横杠";
            string yellowTick = "图鉴对勾";
            string redTick = "鸡鸡帽图标";
            RowCfgBoss config = ConfigManager.Instance.cfgBoss[m_ItemId];
            Icon.SetSpriteAsync(config.icon);
            // Shows the horizontal bar while the normal task state is 0 or below. Otherwise it
            // shows the yellow tick if NoCapTask holds the normal or review task id, and the red
            // icon if not.
            Main.SetSpriteAsync(SaveManager.Instance.CurSave1Data.TaskStateDic[config.normalTaskID].State > 0 ? ((SaveManager.Instance.CurSave3Data.NoCapTask.Contains(config.normalTaskID) || SaveManager.Instance.CurSave3Data.NoCapTask.Contains(config.reviewTaskId)) ? yellowTick : redTick) : yellowHorizon);
            // The hard task state sets thresholds: above 0, above 1 and above 3, and each column
            // checks its own NoCapTask set. For example, state 2 marks Challenge and
            // ChallengeNoHit but leaves the last column on the bar.
            int state = SaveManager.Instance.CurSave1Data.TaskStateDic[config.hardTaskID].State;
            Challenge.SetSpriteAsync(state > 0 ? (SaveManager.Instance.CurSave3Data.NoCapTask.Contains(config.hardTaskID) ? yellowTick : redTick) : yellowHorizon);
            ChallengeNoHit.SetSpriteAsync(state > 1 ? (SaveManager.Instance.CurSave3Data.NoCapTask1.Contains(config.hardTaskID) ? yellowTick : redTick) : yellowHorizon);
            ChallengeNoHitAndJiPo.SetSpriteAsync(state > 3 ? (SaveManager.Instance.CurSave3Data.NoCapTask2.Contains(config.hardTaskID) ? yellowTick : redTick) : yellowHorizon);
            // A MinTime of 0 means no recorded time, so placeholder text is shown instead.
            if (SaveManager.Instance.CurSave1Data.TaskStateDic[config.hardTaskID].MinTime == 0)
            {
                Time.text = "横横冒横横";
            }
            else
            {
                // Inside this class Time refers to the text field, not UnityEngine.Time. The
                // formatted time has its colons replaced by the character used in the placeholder.
                Time.text = ToolFun.TimeToString1(SaveManager.Instance.CurSave1Data.TaskStateDic[config.hardTaskID].MinTime).Replace(":", "冒");
            }
        }
    }
    /// <summary>
    /// 小头像
    /// </summary>
    [FieldName("头像")]
    public TransImage Icon;
    /// <summary>
    /// 主线关
    /// </summary>
    [FieldName("主线关卡")]
    public TransImage Main;
    /// <summary>
    /// 挑战关
    /// </summary>
    [FieldName("挑战关卡")]
    public TransImage Challenge;
    /// <summary>
    /// 无伤挑战关
    /// </summary>
    [FieldName("无伤挑战")]
    public TransImage ChallengeNoHit;
    /// <summary>
    /// 无伤且无鸡坡挑战关
    /// </summary>
    [FieldName("全避无伤挑战")]
    public TransImage ChallengeNoHitAndJiPo;
    /// <summary>
    /// 通关时长
    /// </summary>
    [FieldName("最速通关时长")]
    public TransText Time;
}
