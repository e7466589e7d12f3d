/*
 * Shows three pages in sequence plus an optional run of child pages, driven by controller handlers
 * registered in Init. Confirm advances PageOne, PageTwo and PageThree and then hides the panel.
 * Select opens ChildPages, which confirm steps through before CloseChildPage returns to the page
 * at m_Index. While PageOne is active, the shoulder, west and select buttons open external pages,
 * some only when the language is not Chinese. Showing and hiding also switch the background music.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class StaffPanel : PanelBase
{
    [FieldName("第一页")] public GameObject PageOne;
    [FieldName("第二页")] public GameObject PageTwo;
    [FieldName("第三页")] public GameObject PageThree;
    [FieldName("循环背景")] public LoopBg LoopBg;
    private bool m_Hide;
    /// <summary>
    /// m_Index counts main pages from 0, where 3 means hiding; m_Index1 is the position within
    /// ChildPages.
    /// </summary>
    private int m_Index;
    private int m_Index1;
    private bool m_ChildPage;
    public static StaffPanel Instance;
    public PanelFade P1;
    public PanelFade P2;
    public List<PanelFade> ChildPages;
    public GameObject Btn;

    public override void Init()
    {
        base.Init();
        Instance = this;
        // The panel starts inactive; handlers are added once here and each one checks the panel's
        // state itself.
        gameObject.SetActive(false);
        InputMgr.SouthD += (a =>
        {
            NextPage();
        });
        InputMgr.SelectD += (a =>
        {
            OpenChildPage();
        });
        InputMgr.LBD += (a =>
        {
            if (UIMgr.NeedReturn(gameObject, 5, false)) return;
            if (!PageOne.gameObject.activeInHierarchy)
            {
                return;
            }
            if (BaseMonoSingleTon<GameManager>.Instance.LanguageId != LanguageId.Chinese)
            {
                OpenUrl("https://video.example/channel/studio/videos");
            }
        });
        InputMgr.RBD += (a =>
        {
            if (UIMgr.NeedReturn(gameObject, 5, false)) return;
            if (!PageOne.gameObject.activeInHierarchy)
            {
                return;
            }
            if (BaseMonoSingleTon<GameManager>.Instance.LanguageId != LanguageId.Chinese)
            {
                OpenUrl("https://chat.example/invite");
            }
        });
        InputMgr.WestD += (a =>
        {
            if (UIMgr.NeedReturn(gameObject, 5, false)) return;
            if (!PageOne.gameObject.activeInHierarchy)
            {
                return;
            }
            if (BaseMonoSingleTon<GameManager>.Instance.LanguageId != LanguageId.Chinese)
            {
                OpenUrl("https://social.example/studio");
            }
            else
            {
                OpenUrl("https://space.example/studio/");
            }
        });
        // SelectD gets a second handler here, so one press runs OpenChildPage and also calls
        // UIMgr's OpenSteamPage(0) when PageOne is active.
        InputMgr.SelectD += (a =>
        {
            if (UIMgr.NeedReturn(gameObject, 5, false)) return;
            if (!PageOne.gameObject.activeInHierarchy)
            {
                return;
            }
            UIMgr.Instance.OpenSteamPage(0);
        });
    }

    /// <summary>
    /// Each show resets to PageOne with no child page open and m_Hide cleared. After the fade-in,
    /// the shared panel mask gets a new tween fading it to 0, and any earlier tween is killed
    /// first.
    /// </summary>
    protected override void DelayShow(System.Action hideEvent = null)
    {
        EventMgr.ExecuteEvent(EventName.PlayMusic, new object[] { "BGM_场景曲_冰屋" }, 0);
        m_ChildPage = false;
        LoopBg.Init();
        m_Hide = false;
        m_Index = 0;
        PageOne.SetActive(true);
        PageTwo.SetActive(false);
        PageThree.SetActive(false);
        P1.FadeIn(-1);
        base.DelayShow(hideEvent);
        HideEvent = hideEvent;
        FadeIn(false, null, () =>
        {
            UIMgr.Instance.PanelMaskTween.Kill();
            UIMgr.Instance.PanelMaskTween =
                UIMgr.Instance.PanelFadeMask.DOFade(0, FadeInTime).SetUpdate(false)
                    .SetEase(Ease.Linear);
        });
    }

    public void OpenChildPage()
    {
        if (UIMgr.NeedReturn(gameObject, 5, false)) return;
        if (m_ChildPage)
        {
            return;
        }
        // Child pages open only while Btn's parent is active in the hierarchy, and only when none
        // is already open.
        if (!Btn.transform.parent.gameObject.activeInHierarchy)
        {
            return;
        }
        ChildPages.ForEach(a =>
        {
            a.gameObject.SetActive(false);
        });
        ChildPages[0].gameObject.SetActive(true);
        P1.FadeOut(-1);
        P2.FadeIn(-1);
        m_ChildPage = true;
        m_Index1 = 0;
    }

    /// <summary>
    /// Reactivates only the main page matching m_Index, from 0 to 2, then fades P1 back in.
    /// </summary>
    public void CloseChildPage()
    {
        P2.FadeOut(-1);
        switch (m_Index)
        {
            case 0:
                PageOne.gameObject.SetActive(true);
                break;
            case 1:
                PageTwo.gameObject.SetActive(true);
                break;    
            case 2:
                PageThree.gameObject.SetActive(true);
                break;        
        }
        P1.FadeIn(-1);
        m_ChildPage = false;
    }

    protected override void DelayHide()
    {
        EventMgr.ExecuteEvent(EventName.PlayMusic, new object[] { "BGM_主界面" }, 0);
        base.DelayHide();
        FadeOut(false, null, null, true);
        MainMenuPanel.Instance.m_Step = 1;
    }

    public void NextPage()
    {
        if (UIMgr.NeedReturn(gameObject, 5, false)) return;
        // m_Hide blocks further presses once the third advance has started hiding.
        if (m_Hide)
        {
            return;
        }
        AudioMgr.PlaySound(ClickClip);
        if (m_ChildPage)
        {
            // On the last child page, confirm closes the run instead of advancing, so with three
            // child pages it takes three presses to return.
            if (m_Index1 >= ChildPages.Count - 1)
            {
                m_ChildPage = false;
                CloseChildPage();
                return;
            }
            ChildPages[m_Index1].FadeOut(-1);
            m_Index1++;
            ChildPages[m_Index1].FadeIn(-1);
            return;
        }
        // From PageOne, the first press sets m_Index to 1 and cross-fades to PageTwo, the second
        // moves to PageThree, and the third hides the panel.
        m_Index++;
        switch (m_Index)
        {
            case 1:
                PageOne.GetComponent<PanelFade>().FadeOut(-1f);
                PageTwo.GetComponent<PanelFade>().FadeIn(-1f);
                break;
            case 2:
                PageTwo.GetComponent<PanelFade>().FadeOut(-1f);
                PageThree.GetComponent<PanelFade>().FadeIn(-1f);
                break;
            case 3:
                m_Hide = true;
                Hide();
                break;
        }
    }

    public void OpenUrl(string str)
    {
        Application.OpenURL(str);
    }
}
