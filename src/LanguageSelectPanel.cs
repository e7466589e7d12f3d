/*
 * Shows a horizontal picker of flag images that maps a highlighted index to a language, writes
 * each move into the saved settings at once and raises a language-change event. When shown, it
 * highlights the entry for the saved language. Horizontal input moves the highlight, and the south
 * button saves player data and hides the panel. All three input handlers stop early when
 * UIMgr.NeedReturn reports that the panel should not react.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LanguageSelectPanel : PanelBase
{
    [FieldName("国旗图标数组")]
    public List<Image> Images;
    /// <summary>
    /// Current highlight; it must stay a key of _index2LanguageId (0 to 2), because Select, Select1
    /// and Confirm all look it up there.
    /// </summary>
    private int m_Index = 1;
    /// <summary>
    /// Index order matches the Images list: Images[0] is English, Images[1] Chinese and Images[2]
    /// Japanese.
    /// </summary>
    public readonly Dictionary<int, LanguageId> _index2LanguageId = new()
    {
        {0, LanguageId.English},
        {1, LanguageId.Chinese},
        {2, LanguageId.Japanese}
    };
    public static LanguageSelectPanel Instance;

    public override void Init()
    {
        base.Init();
        Instance = this;
        gameObject.SetActive(false);
        InputMgr.HAction += MoveH;
        InputMgr.HActionLong += MoveH;
        InputMgr.SouthD += (a) => { Confirm(); };
    }

    protected override void DelayShow(Action hideEvent = null)
    {
        base.DelayShow(hideEvent);
        HideEvent = hideEvent;
        FadeIn();
        // A saved language with no case here leaves the highlight and m_Index as they were.
        switch (BaseSingleTon<SaveManager>.Instance.SettingData.CurrentLanguageId)
        {
            case LanguageId.Chinese:
                // Select1 skips the input guard and the select sound, so opening the panel is
                // silent.
                Select1(1);
                break;
            case LanguageId.English:
                Select1(0);
                break;
            case LanguageId.Japanese:
                Select1(2);
                break;
        }
    }
    protected override void DelayHide()
    {
        base.DelayHide();
        FadeOut();
    }

    public void MoveH(int dir)
    {
        if (UIMgr.NeedReturn(gameObject)) return;
        m_Index = ToolFun.MapIndex(m_Index + dir, Images.Count);
        Select(m_Index);
    }

    public void Select(int index)
    {
        if (UIMgr.NeedReturn(gameObject)) return;

        AudioMgr.PlaySound(SelectClip);
        m_Index = index;
        for (int i = 0; i < Images.Count; i++)
        {
            Images[i].color = i == m_Index ? Color.white : Color.gray;
        }

        BaseSingleTon<SaveManager>.Instance.SettingData.CurrentLanguageId = _index2LanguageId[m_Index];
        // Previewing raises the event with true, while Confirm raises it without that argument and
        // then saves.
        BaseSingleTon<EventManager>.Instance.ExecuteEvent(EventId.OnLanguageChanged, true);
    }
    public void Select1(int index)
    {
        m_Index = index;
        for (int i = 0; i < Images.Count; i++)
        {
            Images[i].color = i == m_Index ? Color.white : Color.gray;
        }

        BaseSingleTon<SaveManager>.Instance.SettingData.CurrentLanguageId = _index2LanguageId[m_Index];
        BaseSingleTon<EventManager>.Instance.ExecuteEvent(EventId.OnLanguageChanged, true);
    }

    public void Confirm()
    {
        if (UIMgr.NeedReturn(gameObject)) return;

        AudioMgr.PlaySound(ClickClip);
        BaseSingleTon<SaveManager>.Instance.SettingData.CurrentLanguageId = _index2LanguageId[m_Index];
        BaseSingleTon<EventManager>.Instance.ExecuteEvent(EventId.OnLanguageChanged);
        BaseSingleTon<SaveManager>.Instance.SavePlayerData();
        Hide();
    }
}
