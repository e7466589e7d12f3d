/*
 * Shows one achievement portrait with a selection highlight. Init subscribes to the
 * AchievementItemReset1 event and hides the item if it gets no row; otherwise it stores the
 * position, loads the portrait and keeps the row. Selected raises that event so subscribed items
 * hide their highlight, then shows its own.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TuJianTongJiIten : MonoBehaviour
{
    [FieldName("头像")] public TransImage Portrait;
    [FieldName("选中高亮")] public TransImage FrameSelected;

    [HideInInspector]
    public RowCfgAchievement Row;

    private bool m_Register;

    private int m_X;

    private int m_Y;

    public void Init(RowCfgAchievement row = null, int x = 0, int y = 0)
    {
        // m_Register keeps repeated Init calls from subscribing more than once, and tells
        // OnDestroy whether to unsubscribe.
        if (!m_Register)
        {
            EventMgr.RegisterEvent(EventName.AchievementItemReset1, AchievementItemReset1Event);
            m_Register = true;
        }

        if (row == null)
        {
            Row = null;
            gameObject.SetActive(false);
            return;
        }

        m_Y = y;
        m_X = x;

        ImageEx.SetSpriteAsync(Portrait, row.portraitName, false, AssetLoadType.Permanent);

        Row = row;
    }

    private object AchievementItemReset1Event(object[] arg)
    {
        FrameSelected.gameObject.SetActive(false);

        return null;
    }

    void OnDestroy()
    {
        if (m_Register)
        {
            EventMgr.UnRegisterEvent(EventName.AchievementItemReset1, AchievementItemReset1Event);
        }
    }

    public void Selected()
    {
        EventMgr.ExecuteEvent(EventName.AchievementItemReset1);

        FrameSelected.gameObject.SetActive(true);
    }
}
