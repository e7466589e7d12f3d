/*
 * Shows a comic one text line at a time with paged artwork. The public InitComic stores the mode
 * and id and calls Show. DelayShow clears leftovers and fades the panel in, then the private
 * InitComic loads the first config row and its page prefab. Update counts m_NextPageCd down each
 * frame and calls Continue at zero. Continue either shows the next '^'-separated line or follows
 * nextId to a new row, alternating the two page holders. Close and DelayHide end the comic, and
 * DelayHide decides from battle state whether NextAction fires.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MangaPanel : PanelBase
{
    [EnumName("换页音效")]
    public EnumAudioClip PageChangeClip;
    [EnumName("换行音效")]
    public EnumAudioClip LineChangeClip;
    [EnumName("漫画结束音效")]
    public EnumAudioClip ComicFinishClip;

    [FieldName("漫画页1")]
    public Transform Page1;
    [FieldName("漫画页2")]
    public Transform Page2;
    [FieldName("漫画页入场前位置")]
    public RectTransform PointRight;
    [FieldName("漫画页显示时位置")]
    public RectTransform PointCenter;
    [FieldName("漫画页离场后位置")]
    public RectTransform PointLeft;
    [FieldName("入场离场动画用时")]
    public float MoveAndFadeTime;
    [FieldName("漫画文本组件")]
    public TextMeshProUGUI ContentTextMesh;
    [FieldName("显示多久才允许跳过漫画")]
    public float CloseDelay;

    [Header("普通模式背景")]
    public List<GameObject> NormalModeBg;
    [Header("CG模式背景")]
    public List<GameObject> CGModeBg;

    /// <summary>
    /// Set only by the public InitComic. In CG mode the CG backgrounds show, other panels stay
    /// open, the scene mask is left alone, and any key press shortens the current line's countdown.
    /// </summary>
    [HideInInspector]
    public bool CGMode;

    /// <summary>
    /// 漫画第一个页面生成出来的Obj
    /// </summary>
    private GameObject m_Page1Child;
    /// <summary>
    /// 漫画第二个页面生成出来的Obj
    /// </summary>
    private GameObject m_Page2Child;
    /// <summary>
    /// 当前页面显示的内容的索引
    /// </summary>
    private int m_CurrentContentIndex;
    /// <summary>
    /// 能否点击关闭漫画
    /// </summary>
    private bool m_CanClose;
    /// <summary>
    /// 当前生成的漫画配置Row
    /// </summary>
    private RowCfgComic m_CfgComic;
    /// <summary>
    /// 每个漫画显示的时间集合
    /// </summary>
    private List<float> m_Cds;
    /// <summary>
    ///当前页面显示的文本内容（被^分割后）
    /// </summary>
    private string[] m_CurContents;
    /// <summary>
    /// 页面计数器
    /// </summary>
    private int m_Index;
    /// <summary>
    /// 当前的漫画ID
    /// </summary>
    private int m_CurId;
    /// <summary>
    /// 下一页漫画的默认切换时间
    /// </summary>
    private float m_NextPageCd = 10f;

    /// <summary>
    /// Assigned in Init, so other code can reach this panel before it has ever been shown.
    /// </summary>
    public static MangaPanel Instance;
    public override void Init()
    {
        base.Init();

        Instance = this;
        // The panel starts inactive and is only revealed through Show.
        gameObject.SetActive(false);

        // Skip handler: it does nothing when UIMgr.NeedReturn(gameObject, 5) says so, or before
        // the CloseDelay timer has set m_CanClose. If a dialog frame is already open, the press
        // dismisses it; otherwise it asks for confirmation and closes the comic on yes.
        InputMgr.StartD += (a) =>
        {
            if (UIMgr.NeedReturn(gameObject, 5)) return;
            if (!m_CanClose) return;
            AudioMgr.PlaySound(ClickClip);
            if (DynamicPanel.Instance.ExistFrame)
            {
                DynamicPanel.Instance.No();
                return;
            }

            DynamicPanel.Instance.ShowComfirm(EnumBind.Manga1, () =>
            {
                Close();
            });
        };
        // SelectD gets the same skip behaviour as StartD.
        InputMgr.SelectD += (a) =>
        {
            if (UIMgr.NeedReturn(gameObject, 5)) return;
            if (!m_CanClose) return;
            AudioMgr.PlaySound(ClickClip);
            if (DynamicPanel.Instance.ExistFrame)
            {
                DynamicPanel.Instance.No();
                return;
            }

            DynamicPanel.Instance.ShowComfirm(EnumBind.Manga1, () =>
            {
                Close();
            });
        };
        // This second pair of handlers does not check m_CanClose and acts only while
        // GameManager.Video is true, letting the player skip a playing video.
        InputMgr.StartD += (a) =>
        {
            if (!BaseMonoSingleTon<GameManager>.Instance.Video) return;
            AudioMgr.PlaySound(ClickClip);
            if (DynamicPanel.Instance.ExistFrame)
            {
                DynamicPanel.Instance.No();
                return;
            }

            // On confirmation the video timer task is deleted and the Video flag is cleared.
            // VideoGo fades out and is destroyed once the fade finishes, and NextAction moves the
            // flow on without waiting for that fade.
            DynamicPanel.Instance.ShowComfirm(102, () =>
            {
                TimeManager.Timer.DeleteTimeTask(BaseMonoSingleTon<GameManager>.Instance.VideoTask);
                BaseMonoSingleTon<GameManager>.Instance.Video = false;
                BaseMonoSingleTon<GameManager>.Instance.VideoGo.AddComponent<PanelFade>().FadeOut(-1, false, () =>
                {
                    Destroy(BaseMonoSingleTon<GameManager>.Instance.VideoGo);
                });
                EventMgr.ExecuteEvent(EventName.NextAction);
            });
        };
        InputMgr.SelectD += (a) =>
        {
            if (!BaseMonoSingleTon<GameManager>.Instance.Video) return;
            AudioMgr.PlaySound(ClickClip);
            if (DynamicPanel.Instance.ExistFrame)
            {
                DynamicPanel.Instance.No();
                return;
            }

            DynamicPanel.Instance.ShowComfirm(102, () =>
            {
                TimeManager.Timer.DeleteTimeTask(BaseMonoSingleTon<GameManager>.Instance.VideoTask);
                BaseMonoSingleTon<GameManager>.Instance.Video = false;
                BaseMonoSingleTon<GameManager>.Instance.VideoGo.AddComponent<PanelFade>().FadeOut(-1, false, () =>
                {
                    Destroy(BaseMonoSingleTon<GameManager>.Instance.VideoGo);
                });
                EventMgr.ExecuteEvent(EventName.NextAction);
            });
        };
    }

    /// <summary>
    /// 初始化漫画
    /// </summary>
    /// <param name="comicId"></param>
    /// <param name="hideEvent"></param>
    /// <param name="cgMode"></param>
    public void InitComic(int comicId, Action hideEvent = null, bool cgMode = false)
    {
        CGMode = cgMode;
        // MaskMode is always the opposite of CGMode.
        MaskMode = !CGMode;
        // Normal backgrounds show only outside CG mode and for ids other than 50 and 51. CG
        // backgrounds show in CG mode or for id 50. For example, comic 51 outside CG mode
        // activates neither set.
        NormalModeBg.ForEach(a => a.SetActive(!CGMode && comicId != 50 && comicId != 51));
        CGModeBg.ForEach(a => a.SetActive(CGMode || (comicId == 50 && comicId != 51)));
        // The first time an id is viewed in CG mode it is added to OldCGId and the save is
        // written. Later views skip the write.
        if (CGMode && !BaseSingleTon<SaveManager>.Instance.CurSave3Data.OldCGId.Contains(comicId))
        {
            BaseSingleTon<SaveManager>.Instance.CurSave3Data.OldCGId.Add(comicId);
            BaseSingleTon<SaveManager>.Instance.SavePlayerData();
        }
        // Gives Update a finite countdown, which also replaces the float.MaxValue left by Close,
        // until the private InitComic sets the first line's duration.
        m_NextPageCd = 10f;
        m_CurId = comicId;
        Show(hideEvent);
    }
    protected override void DelayShow(Action hideEvent = null)
    {
        // Removes page objects from a previous showing and hides the text, so nothing stale is
        // visible during the fade-in.
        this.DestroySafe(m_Page1Child);
        m_Page1Child = null;
        this.DestroySafe(m_Page2Child);
        m_Page2Child = null;
        ContentTextMesh.text = "";
        ContentTextMesh.gameObject.SetActive(false);

        // Skipping stays blocked until the CloseDelay timer started in the private InitComic
        // fires.
        m_CanClose = false;
        base.DelayShow(hideEvent);
        HideEvent = hideEvent;

        // Only normal mode closes the other panels; CG mode leaves whatever opened it in place.
        if (!CGMode)
            UIMgr.Instance.CloseOther(this);

        // Comic setup waits for the fade-in to complete.
        FadeIn(false, () =>
        {
            InitComic();
        });
    }
    private async void InitComic()
    {
        // Each comic id is recorded in the history list once.
        if (!BaseSingleTon<SaveManager>.Instance.CurSave2Data.HistoryMangaIDs.Contains(m_CurId))
            BaseSingleTon<SaveManager>.Instance.CurSave2Data.HistoryMangaIDs.Add(m_CurId);

        if (!CGMode)
            UIMgr.Instance.SceneMask.gameObject.SetActive(true);
        // One-shot timer that converts seconds to milliseconds, so a CloseDelay of 2 waits 2000 ms
        // before skipping is allowed.
        TimeManager.Timer.AddTimeTask((a) => { m_CanClose = true; }, CloseDelay * 1000, TimeUnit.Millisecond, 1);
        // Both holders are parked at the entry point, so the unused one is off-screen.
        Page1.GetComponent<RectTransform>().anchoredPosition = PointRight.anchoredPosition;
        Page2.GetComponent<RectTransform>().anchoredPosition = PointRight.anchoredPosition;
        m_Index = 0;
        m_CurrentContentIndex = 0;
        m_CfgComic = BaseSingleTon<ConfigManager>.Instance.cfgComic[m_CurId];
        // This language value indexes contents, durations and pagePrefabs in parallel.
        int language = BaseMonoSingleTon<GameManager>.Instance.LanguageId.GetHashCode();
        // Lines are separated by '^', so "a^b^c" gives three lines. m_Cds[i] is how long line i
        // stays, so durations needs at least as many entries as there are lines.
        m_CurContents = m_CfgComic.contents[language].Split('^');
        m_Cds = m_CfgComic.durations[language];
        m_NextPageCd = m_Cds[0];
        // The text is set before the awaited load, so the first line appears while the page prefab
        // is still loading.
        SetColorAndContent(m_CurContents[0]);
        // The prefab path is looked up in AssetPathDic and then passed through Get1K2K4KPath.
        GameObject obj = await BaseSingleTon<AssetManager>.Instance.LoadAssetAsync<GameObject>(ToolFun.Get1K2K4KPath(DataMgr.AssetPathDic[m_CfgComic.pagePrefabs[language]]));
        m_Page1Child = Instantiate(obj, Page1);
        m_Page1Child.transform.localPosition = Vector3.zero;
        m_Page1Child.GetOrAddComponent<PanelFade>().FadeIn(-1, false);
        // Only the Y coordinate is tweened toward the centre point. A nonzero enterSkip makes the
        // duration 0, so the page jumps into place.
        Page1.GetComponent<RectTransform>().anchoredPosition = PointRight.anchoredPosition;
        Page1.GetComponent<RectTransform>().DOAnchorPosY(PointCenter.anchoredPosition.y, m_CfgComic.enterSkip == 0 ? MoveAndFadeTime : 0);
    }
    protected override void DelayHide()
    {
        base.DelayHide();
        // Dismisses any confirm dialog left open by the skip handlers.
        DynamicPanel.Instance.No();
        // An intermission CG other than id 50 fades out without firing NextAction and clears the
        // wall's ExistCG flag.
        if (BaseSingleTon<BattleManager>.Instance.IsIntermission && CGMode && m_CurId != 50)
        {
            FadeOut(false, () =>
            {
            }, null, true, true);
            AchievementWallPanel.Instance.ExistCG = false;
        }
        else if (!BaseSingleTon<BattleManager>.Instance.IsIntermission && BaseSingleTon<BattleManager>.Instance.BattleBefore)
        {
            UIMgr.Instance.SceneMask.gameObject.SetActive(false);
            FadeOut(false, null, () =>
            {
                EventMgr.ExecuteEvent(EventName.NextAction);
            }, true, true);
        }
        else
        {
            // In every other case NextAction is passed in the first callback slot, and the fourth
            // argument is false.
            FadeOut(false, () =>
            {
                EventMgr.ExecuteEvent(EventName.NextAction);
            }, null, false, true);
        }
    }

    /// <summary>
    /// Setting the countdown to float.MaxValue stops Update from calling Continue again once the
    /// comic is closing.
    /// </summary>
    private void Close()
    {
        Hide();
        m_CanClose = false;
        m_NextPageCd = float.MaxValue;
        AudioMgr.PlaySound(ComicFinishClip);
    }
    /// <summary>
    /// Continue always resets m_NextPageCd to a positive duration or, through Close, to
    /// float.MaxValue, so each expiry triggers only one advance.
    /// </summary>
    private void Update()
    {
        m_NextPageCd -= Time.deltaTime;
        if (m_NextPageCd <= 0)
            Continue();
        // In CG mode a key press makes the next line come 0.2 s later, whatever its configured
        // duration.
        if (CGMode)
            if (InputMgr.InputAnyKeyDown)
                m_NextPageCd = 0.2f;
    }

    private async void Continue()
    {
        m_CurrentContentIndex++;
        // The index has passed the last line of the current row, so the comic turns the page or
        // ends.
        if (m_CurrentContentIndex >= m_CurContents.Length)//说明该换下一页了
        {
            // A nextId of 0 marks the last row of the comic chain.
            if (m_CfgComic.nextId == 0)//说明没下一页了，关掉
            {
                Close();
                return;
            }
            else
            {
                AudioMgr.PlaySound(PageChangeClip);
                // m_Index counts page turns, and its parity picks the incoming holder. The first
                // page sits in Page1 (index 0). Turn 1 is odd, so Page1 leaves and Page2 loads.
                // Turn 2 is even, so Page2 leaves and Page1 loads again.
                m_Index++;
                m_CurrentContentIndex = 0;
                m_CfgComic = BaseSingleTon<ConfigManager>.Instance.cfgComic[m_CfgComic.nextId];
                int language = BaseMonoSingleTon<GameManager>.Instance.LanguageId.GetHashCode();
                m_CurContents = m_CfgComic.contents[language].Split('^');
                m_Cds = m_CfgComic.durations[language];
                m_NextPageCd = m_Cds[0];
                if (m_Index % 2 == 0)
                {
                    // The outgoing holder slides to PointLeft's Y, timed by the new row's
                    // enterSkip. Its page object fades out but is kept until that holder is
                    // reused.
                    Page2.GetComponent<RectTransform>().DOAnchorPosY(PointLeft.anchoredPosition.y, m_CfgComic.enterSkip == 0 ? MoveAndFadeTime : 0);
                    if (m_Page2Child != null)
                        m_Page2Child.GetComponent<PanelFade>().FadeOut(-1, false);
                    // The incoming holder still holds the page from two turns ago, so that page is
                    // destroyed before the new one is created.
                    this.DestroySafe(m_Page1Child);
                    m_Page1Child = null;
                    SetColorAndContent(m_CurContents[0]);
                    GameObject obj = await BaseSingleTon<AssetManager>.Instance.LoadAssetAsync<GameObject>(ToolFun.Get1K2K4KPath(DataMgr.AssetPathDic[m_CfgComic.pagePrefabs[BaseMonoSingleTon<GameManager>.Instance.LanguageId.GetHashCode()]]));
                    m_Page1Child = Instantiate(obj, Page1);
                    m_Page1Child.transform.localPosition = Vector3.zero;
                    m_Page1Child.GetOrAddComponent<PanelFade>().FadeIn(-1, false);
                    // The incoming holder snaps back to the entry point before it tweens to the
                    // centre.
                    Page1.GetComponent<RectTransform>().anchoredPosition = PointRight.anchoredPosition;
                    Page1.GetComponent<RectTransform>().DOAnchorPosY(PointCenter.anchoredPosition.y, m_CfgComic.enterSkip == 0 ? MoveAndFadeTime : 0);
                }
                else
                {
                    Page1.GetComponent<RectTransform>().DOAnchorPosY(PointLeft.anchoredPosition.y, m_CfgComic.enterSkip == 0 ? MoveAndFadeTime : 0);
                    if (m_Page1Child != null)
                        m_Page1Child.GetComponent<PanelFade>().FadeOut(-1, false);
                    this.DestroySafe(m_Page2Child);
                    m_Page2Child = null;
                    SetColorAndContent(m_CurContents[0]);
                    GameObject obj = await BaseSingleTon<AssetManager>.Instance.LoadAssetAsync<GameObject>(ToolFun.Get1K2K4KPath(DataMgr.AssetPathDic[m_CfgComic.pagePrefabs[BaseMonoSingleTon<GameManager>.Instance.LanguageId.GetHashCode()]]));
                    m_Page2Child = Instantiate(obj, Page2);
                    m_Page2Child.transform.localPosition = Vector3.zero;
                    m_Page2Child.GetOrAddComponent<PanelFade>().FadeIn(-1, false);
                    Page2.GetComponent<RectTransform>().anchoredPosition = PointRight.anchoredPosition;
                    Page2.GetComponent<RectTransform>().DOAnchorPosY(PointCenter.anchoredPosition.y, m_CfgComic.enterSkip == 0 ? MoveAndFadeTime : 0);
                }
            }
        }
        else
        {
            // A same-row line change plays its own sound and takes its duration from the same
            // index as the text.
            AudioMgr.PlaySound(LineChangeClip);
            SetColorAndContent(m_CurContents[m_CurrentContentIndex]);
            m_NextPageCd = m_Cds[m_CurrentContentIndex];
        }
    }
    /// <summary>
    /// Expected format is a one- or two-digit colour id followed by the text, with '@' marking line
    /// breaks. "12Hi@there" uses colour row 12 and shows "Hi", a newline, "there". "3Hi" stops at
    /// 'H', so it uses row 3 and shows "Hi". Null or empty input shows a blank text.
    /// </summary>
    private void SetColorAndContent(string content)
    {
        if (string.IsNullOrEmpty(content))
        {
            ContentTextMesh.gameObject.SetActive(true);
            ContentTextMesh.text = "";
            return;
        }

        string number = content[0].ToString();
        if (Regex.IsMatch(content[1].ToString(), "^[0-9]*$"))
        {
            number += content[1].ToString();
        }
        ContentTextMesh.gameObject.SetActive(true);
        // The configured colour string has '~' replaced with '#' before it is converted to the
        // outline colour.
        ContentTextMesh.outlineColor = ToolFun.StringToColor(BaseSingleTon<ConfigManager>.Instance.cfgComicColor[int.Parse(number)].color.Replace("~", "#"));
        ContentTextMesh.text = content.Substring(number.Length, content.Length - number.Length).Replace("@", "\n");
    }
    /// <summary>
    /// 预加载资源
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public async Task Cache(int id)
    {
        RowCfgComic row = BaseSingleTon<ConfigManager>.Instance.cfgComic[id];
        await BaseSingleTon<AssetManager>.Instance.LoadAssetAsync<GameObject>(DataMgr.AssetPathDic[row.pagePrefabs[BaseMonoSingleTon<GameManager>.Instance.LanguageId.GetHashCode()]]);
        while (row.nextId != 0)
        {
            row = BaseSingleTon<ConfigManager>.Instance.cfgComic[row.nextId];
            await BaseSingleTon<AssetManager>.Instance.LoadAssetAsync<GameObject>(DataMgr.AssetPathDic[row.pagePrefabs[BaseMonoSingleTon<GameManager>.Instance.LanguageId.GetHashCode()]]);
        }
    }
}
