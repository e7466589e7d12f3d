/*
 * Drives a dialogue panel with three portrait slots and a choice menu of two, three or four
 * options. ShowSelect moves the camera, fills and sizes the option boxes, and opens the menu;
 * input callbacks registered in Init move the cursor and confirm through SelectIndex, which runs
 * the chosen option's event, jumps to its next sentence and moves the camera back.
 * InTheOptionsDisplay and m_AreadySelected together decide when input is accepted. DelayShow
 * resets portrait and tip state on each show, and DelayHide fades them out, stops DialogueMgr's
 * coroutines and records the current dialogue id in the save's history lists.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Rewired.Data;
using Rewired.Integration.UnityUI;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Threading.Tasks;
public class DialoguePanel:PanelBase
{

    /// <summary>
    /// Set in Init, so it stays null until this panel has been initialised.
    /// </summary>
    public static DialoguePanel Instance;

    [FieldName("每次点击增加能量值")]
    public float PowerPerClick;
    [FieldName("每秒减少能量")]

    public float PowerMinue;
    [HideInInspector]
    public float m_CurPower = 0;
    [HideInInspector]
    public bool m_ArealdyShowTip;
    [HideInInspector]
    public List<GameObject> Emojs = new();
    [FieldName("长按加速提示")]
    public GameObject Tip;

    [FieldName("立绘对话的遮罩")]
    public UnityEngine.UI.Image Mask;
    [FieldName("立绘对话遮罩透明度")]
    public float MaskAlpha;

    [FieldName("立绘1")]
    public UnityEngine.UI.Image Image1;
    [FieldName("立绘2")]
    public UnityEngine.UI.Image Image2;
    [FieldName("立绘3")]
    public UnityEngine.UI.Image Image3;

    [FieldName("立绘1父物体")]
    public GameObject SpriteParent1;
    [FieldName("立绘2父物体")]
    public GameObject SpriteParent2;
    [FieldName("立绘3父物体")]
    public GameObject SpriteParent3;

    [FieldName("立绘1对话框")]
    public RectTransform FrameParent1;
    [FieldName("立绘2对话框")]
    public RectTransform FrameParent2;
    [FieldName("立绘3对话框")]
    public RectTransform FrameParent3;

    [FieldName("单行左对话框")]
    public GameObject Left;
    [FieldName("单行右对话框")]
    public GameObject Right;

    [Header("需要震动的元素")]
    public List<RectTransform> ShakeGos;


    [HideInInspector]
    public int CurrentBubbleDialogueId;

    [HideInInspector]
    public int CurrentDialogueId;

    [FieldName("选项界面")]
    public PanelFade SelectPanel;
    [FieldName("两个选项的父物体")]
    public GameObject TwoParent;
    [FieldName("三个选项的父物体")]
    public GameObject ThreeParent;
    [FieldName("四个选项的父物体")]
    public GameObject FourParent;
    [Header("两个选项的图片")]
    public List<Image> TwoImage;
    [Header("三个选项的图片")]
    public List<Image> ThreeImage;
    [Header("四个选项的图片")]
    public List<Image> FourImage;
    [Header("两个选项的文本")]
    public List<Text> TwoText;
    [Header("三个选项的文本")]
    public List<Text> ThreeText;
    [Header("四个选项的文本")]
    public List<Text> FourText;
    [FieldName("选中时的选项框图片")]
    public Sprite Selected;
    [FieldName("未选中时的选项框图片")]
    public Sprite NotSelected;
    [FieldName("选中的颜色")]
    public Color SelectedColor;
    [FieldName("未选中的颜色")]
    public Color NotSelectedColor;
    [HideInInspector]
    public bool InTheOptionsDisplay;
    /// <summary>
    /// Row whose option texts, events and next ids are read; set by ShowSelect and read by
    /// SelectIndex.
    /// </summary>
    RowCfgDialogueBubble m_CurrentSentence;
    /// <summary>
    /// Starts true so a confirm is ignored until ShowSelect has finished opening the menu; set true
    /// again on the first confirm so repeated presses run at most one option.
    /// </summary>
    bool m_AreadySelected = true;
    /// <summary>
    /// Number of visible options (2, 3 or 4); the CurSelectIndex setter and MoveH read it to pick
    /// the layout.
    /// </summary>
    int m_SelectCount;
    int m_CurSelectIndex;



    /// <summary>
    /// Min and Max values are compared against doubled glyph-advance totals from
    /// CalculateLengthOfText and then used directly as box widths.
    /// </summary>
    [FieldName("四个选项最小长度")]
    public int Min4;
    [FieldName("四个选项最大长度，超出长度使用双行")]
    public int Max4;

    [FieldName("三个选项最小长度")]
    public int Min3;
    [FieldName("三个选项最大长度，超出长度使用双行")]
    public int Max3;
    [FieldName("二个选项最小长度")]
    public int Min2;
    [FieldName("二个选项最大长度，超出长度使用双行")]
    public int Max2;
    [FieldName("选项单行高度")]
    public int SingleHeight;
    [FieldName("选项双行高度")]
    public int DoubleHeight;

    /// <summary>
    /// Camera Y saved when the menu opens, so SelectIndex can return the camera to it.
    /// </summary>
    float m_OldY;

    /// <summary>
    /// Sprite put on every portrait's expression image and its first child in DelayShow.
    /// </summary>
    public Sprite Sp;

    /// <summary>
    /// 当前选项光标索引
    /// </summary>
    public int CurSelectIndex
    {
        // Only the layout matching m_SelectCount is repainted, so m_SelectCount must be set before
        // this setter runs; the value is not range-checked, and one outside 0..count-1 leaves
        // every option unselected.
        get => m_CurSelectIndex; set
        {
            m_CurSelectIndex = value;

            switch (m_SelectCount)
            {
                case 2:
                    {
                        for (int i = 0; i < m_SelectCount; i++)
                        {
                            // Each box gets the selected or unselected frame sprite, and the
                            // TransText on its first child gets the matching color.
                            TwoImage[i].sprite = i == value ? Selected : NotSelected;
                            TwoImage[i].transform.GetChild(0).GetComponent<TransText>().color = i == value ? SelectedColor : NotSelectedColor;
                        }
                    }
                    break;
                case 3:
                    {
                        for (int i = 0; i < m_SelectCount; i++)
                        {
                            ThreeImage[i].sprite = i == value ? Selected : NotSelected;
                            ThreeImage[i].transform.GetChild(0).GetComponent<TransText>().color = i == value ? SelectedColor : NotSelectedColor;

                        }

                    }
                    break;
                case 4:
                    {
                        for (int i = 0; i < m_SelectCount; i++)
                        {
                            FourImage[i].sprite = i == value ? Selected : NotSelected;
                            FourImage[i].transform.GetChild(0).GetComponent<TransText>().color = i == value ? SelectedColor : NotSelectedColor;

                        }
                    }
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// async void: callers cannot await it, and the menu only accepts a confirm about 600 ms after
    /// the call, once both delays have passed.
    /// </summary>
    public async void ShowSelect(RowCfgDialogueBubble currentSentence)
    {
        InTheOptionsDisplay = true;
        m_CurrentSentence = currentSentence;
        // Stored before the camera moves so SelectIndex can restore this height.
        m_OldY = CameraFollow.Instance.transform.position.y;
        // Sends a camera-move event string with the current X, DialogueMgr's option-view Y and its
        // move time.
        ToolFun.ExecuteEvents($"【镜头移动，{CameraFollow.Instance.transform.position.x}，{DialogueMgr.Instance.IntermissionBubbleDialogueY}，{DialogueMgr.Instance.MoveTime}】");
        // Lets the camera start moving before the options appear.
        await Task.Delay(300);
        // The option count comes from index 0 of each content array: a non-empty fourth option
        // gives the four-box layout, otherwise a non-empty third gives three, otherwise two.
        if (!string.IsNullOrEmpty(currentSentence.dContents[0]))
        {
            TwoParent.SetActive(false);
            ThreeParent.SetActive(false);
            FourParent.SetActive(true);
            // The language id's hash code is used as the index into each per-language content
            // array.
            FourText[0].text = currentSentence.aContents[BaseMonoSingleTon<GameManager>.Instance.LanguageId.GetHashCode()];
            FourText[1].text = currentSentence.bContents[BaseMonoSingleTon<GameManager>.Instance.LanguageId.GetHashCode()];
            FourText[2].text = currentSentence.cContents[BaseMonoSingleTon<GameManager>.Instance.LanguageId.GetHashCode()];
            FourText[3].text = currentSentence.dContents[BaseMonoSingleTon<GameManager>.Instance.LanguageId.GetHashCode()];
            // Measured widths are doubled before comparing; for example a text whose advances sum
            // to 150 gives 300.
            int length1 = CalculateLengthOfText(FourText[0].text, FourText[0]) * 2;
            int length2 = CalculateLengthOfText(FourText[1].text, FourText[1]) * 2;
            int length3 = CalculateLengthOfText(FourText[2].text, FourText[2]) * 2;
            int length4 = CalculateLengthOfText(FourText[3].text, FourText[3]) * 2;
            bool enableDouble = false;
            // If any option exceeds the limit, all boxes switch together to the Max width and the
            // double-line height, so the layout stays uniform.
            if (length1 > Max4 || length2 > Max4 || length3 > Max4 || length4 > Max4)
            {
                enableDouble = true; ;
            }
            // Without overflow each box gets its own width, raised to at least Min4; for example
            // with Min4 = 200 and Max4 = 400, lengths 300 and 120 give widths 300 and 200, while
            // one length of 420 sets every box to 400 at DoubleHeight.
            FourText[0].transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(enableDouble ? Max4 : Mathf.Clamp(length1, Min4, 9999), enableDouble ? DoubleHeight : SingleHeight);
            FourText[1].transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(enableDouble ? Max4 : Mathf.Clamp(length2, Min4, 9999), enableDouble ? DoubleHeight : SingleHeight);
            FourText[2].transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(enableDouble ? Max4 : Mathf.Clamp(length3, Min4, 9999), enableDouble ? DoubleHeight : SingleHeight);
            FourText[3].transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(enableDouble ? Max4 : Mathf.Clamp(length4, Min4, 9999), enableDouble ? DoubleHeight : SingleHeight);
            // The count is set before the cursor because the CurSelectIndex setter reads it; the
            // cursor starts on the last option.
            m_SelectCount = 4;
            CurSelectIndex = 3;

        }
        else if (!string.IsNullOrEmpty(currentSentence.cContents[0]))
        {


            TwoParent.SetActive(false);
            ThreeParent.SetActive(true);
            FourParent.SetActive(false);
            ThreeText[0].text = currentSentence.aContents[BaseMonoSingleTon<GameManager>.Instance.LanguageId.GetHashCode()];
            ThreeText[1].text = currentSentence.bContents[BaseMonoSingleTon<GameManager>.Instance.LanguageId.GetHashCode()];
            ThreeText[2].text = currentSentence.cContents[BaseMonoSingleTon<GameManager>.Instance.LanguageId.GetHashCode()];
            int length1 = CalculateLengthOfText(ThreeText[0].text, ThreeText[0]) * 2;
            int length2 = CalculateLengthOfText(ThreeText[1].text, ThreeText[1]) * 2;
            int length3 = CalculateLengthOfText(ThreeText[2].text, ThreeText[2]) * 2;
            bool enableDouble = false;
            if (length1 > Max3 || length2 > Max3 || length3 > Max3)
            {
                enableDouble = true; ;
            }
            ThreeText[0].transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(enableDouble ? Max3 : Mathf.Clamp(length1, Min3, 9999), enableDouble ? DoubleHeight : SingleHeight);
            ThreeText[1].transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(enableDouble ? Max3 : Mathf.Clamp(length2, Min3, 9999), enableDouble ? DoubleHeight : SingleHeight);
            ThreeText[2].transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(enableDouble ? Max3 : Mathf.Clamp(length3, Min3, 9999), enableDouble ? DoubleHeight : SingleHeight);
            m_SelectCount = 3;
            CurSelectIndex = 2;
        }
        else
        {
            TwoParent.SetActive(true);
            ThreeParent.SetActive(false);
            FourParent.SetActive(false);

            TwoText[0].text = currentSentence.aContents[BaseMonoSingleTon<GameManager>.Instance.LanguageId.GetHashCode()];
            TwoText[1].text = currentSentence.bContents[BaseMonoSingleTon<GameManager>.Instance.LanguageId.GetHashCode()];
            int length1 = CalculateLengthOfText(TwoText[0].text, TwoText[0]) * 2;
            int length2 = CalculateLengthOfText(TwoText[1].text, TwoText[1]) * 2;
            bool enableDouble = false;
            if (length1 > Max2 || length2 > Max2)
            {
                enableDouble = true; ;
            }
            TwoText[0].transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(enableDouble ? Max2 : Mathf.Clamp(length1, Min2, 9999), enableDouble ? DoubleHeight : SingleHeight);
            TwoText[1].transform.parent.GetComponent<RectTransform>().sizeDelta = new Vector2(enableDouble ? Max2 : Mathf.Clamp(length2, Min2, 9999), enableDouble ? DoubleHeight : SingleHeight);
            m_SelectCount = 2;
            CurSelectIndex = 1;
        }
        // After the fade starts and 300 ms pass, confirms are accepted.
        SelectPanel.FadeIn();
        await Task.Delay(300);
        m_AreadySelected = false;
    }
    public override void Init()
    {
        base.Init();
        // The static instance and event registrations rely on Init being called once per panel.
        Instance = this;
        gameObject.SetActive(false);
        EventMgr.RegisterEvent(EventName.BubbleDialogueId, BubbleDialogueId);
        EventMgr.RegisterEvent(EventName.DialogueId, DialogueId);
        // Horizontal and vertical input, including their long-press variants, share the same
        // handlers.
        InputMgr.HAction += MoveH;
        InputMgr.VAction += MoveV;
        InputMgr.HActionLong += MoveH;
        InputMgr.VActionLong += MoveV;
        // Confirm is ignored when UIMgr.NeedReturn reports true for this panel or when no options
        // are showing; otherwise the option under the cursor is chosen.
        InputMgr.SouthD += (float a) =>
        {
            if (UIMgr.NeedReturn(gameObject, 5))
            {
                return;
            }
            if (!InTheOptionsDisplay)
            {
                return;
            }
            SelectIndex(CurSelectIndex);
        };
    }

    object DialogueId(object[] arg)
    {
        // Passes the save's regular dialogue history list and a setter that replaces it to
        // ToolFun.EventTemplate, and returns that call's result to the event system.
        return ToolFun.EventTemplate<List<int>>(BaseSingleTon<SaveManager>.Instance.CurSave2Data.HistoryDialogueIDs, arg, (x =>
        {
            BaseSingleTon<SaveManager>.Instance.CurSave2Data.HistoryDialogueIDs = x;
        })); ;
    }

    object BubbleDialogueId(object[] arg)
    {
        // Same as DialogueId, but for the bubble dialogue history list.
        return ToolFun.EventTemplate<List<int>>(BaseSingleTon<SaveManager>.Instance.CurSave2Data.HistoryBubbleDialogueIDs, arg, (x =>
        {
            BaseSingleTon<SaveManager>.Instance.CurSave2Data.HistoryBubbleDialogueIDs = x;
        }));
    }






    /// <summary>
    /// Swaps each portrait between the plain sprite name and its longer variant according to the
    /// save's OpenCap flag; it does nothing while the panel is inactive, and skips a slot whose
    /// sprite is null.
    /// </summary>
    public void ChangeTache()
    {
        if (!gameObject.activeInHierarchy) return;
        if (Image1.sprite != null)
        {
            // The longer name is checked first because it contains the plain name, so the
            // plain-name test would also match it.
            if (Image1.sprite.name.Contains("琪露诺常规鸡鸡帽"))
            {
                if (BaseSingleTon<SaveManager>.Instance.CurSave3Data.OpenCap == false)
                {
                    Image1.SetSpriteAsync("琪露诺常规");

                }
            }
            else if (Image1.sprite.name.Contains("琪露诺常规") && BaseSingleTon<SaveManager>.Instance.CurSave3Data.OpenCap == true)
            {
                Image1.SetSpriteAsync("琪露诺常规鸡鸡帽");
            }
        }
        if (Image2.sprite != null)
        {
            if (Image2.sprite.name.Contains("琪露诺常规鸡鸡帽"))
            {
                if (BaseSingleTon<SaveManager>.Instance.CurSave3Data.OpenCap == false)
                {
                    Image2.SetSpriteAsync("琪露诺常规");

                }
            }
            else if (Image2.sprite.name.Contains("琪露诺常规") && BaseSingleTon<SaveManager>.Instance.CurSave3Data.OpenCap == true)
            {
                Image2.SetSpriteAsync("琪露诺常规鸡鸡帽");
            }
        }
        if (Image3.sprite != null)
        {
            if (Image3.sprite.name.Contains("琪露诺常规鸡鸡帽"))
            {
                if (BaseSingleTon<SaveManager>.Instance.CurSave3Data.OpenCap == false)
                {
                    Image3.SetSpriteAsync("琪露诺常规");

                }
            }
            else if (Image3.sprite.name.Contains("琪露诺常规") && BaseSingleTon<SaveManager>.Instance.CurSave3Data.OpenCap == true)
            {
                Image3.SetSpriteAsync("琪露诺常规鸡鸡帽");
            }
        }
    }

    private void MoveV(int obj)
    {
        if (!InTheOptionsDisplay)
        {
            return;
        }
        if (UIMgr.NeedReturn(gameObject, 5))
        {
            return;
        }
    }

    /// <summary>
    /// Moves the cursor only in the two-option layout, adding the step obj to the current index and
    /// passing the sum through ToolFun.MapIndex with a count of 2.
    /// </summary>
    private void MoveH(int obj)
    {
        if (!InTheOptionsDisplay)
        {
            return;
        }
        if (UIMgr.NeedReturn(gameObject, 5))
        {
            return;
        }
        if (m_SelectCount == 2)
        {
            CurSelectIndex = ToolFun.MapIndex(CurSelectIndex + obj, 2);
        }
    }
    /// <summary>
    /// Moves the cursor without confirming; running the option is left to SelectIndex.
    /// </summary>
    public void Select(int index)
    {
        CurSelectIndex = index;
    }
    /// <summary>
    /// 选中索引
    /// </summary>
    /// <param name="index"></param>
    public async void SelectIndex(int index)
    {
        if (m_AreadySelected)
        {
            return;
        }
        // Set before any option runs, so a second confirm is dropped until ShowSelect opens a new
        // menu.
        m_AreadySelected = true;
        // An index outside 0..3 runs no option, but the menu is still hidden and the camera moved
        // back.
        switch (index)
        {
            case 0:
                ToolFun.ExecuteEvents(m_CurrentSentence.aEvent);
                // A next id of 0 means no jump: only the option's event runs.
                if (m_CurrentSentence.aNext != 0)
                {
                    DialogueMgr.Instance.NextScentence(m_CurrentSentence.aNext);
                }


                break;
            case 1:

                ToolFun.ExecuteEvents(m_CurrentSentence.bEvent);
                if (m_CurrentSentence.bNext != 0)
                {
                    DialogueMgr.Instance.NextScentence(m_CurrentSentence.bNext);
                }
                break;
            case 2:

                ToolFun.ExecuteEvents(m_CurrentSentence.cEvent);
                if (m_CurrentSentence.cNext != 0)
                {
                    DialogueMgr.Instance.NextScentence(m_CurrentSentence.cNext);
                }
                break;
            case 3:
                ToolFun.ExecuteEvents(m_CurrentSentence.dEvent);
                if (m_CurrentSentence.dNext != 0)
                {
                    DialogueMgr.Instance.NextScentence(m_CurrentSentence.dNext);
                }
                break;
        }

        // Every layout is hidden regardless of which one was showing.
        TwoParent.SetActive(false);
        ThreeParent.SetActive(false);
        FourParent.SetActive(false);


        // Returns the camera to the Y saved in ShowSelect, using DialogueMgr's return move time.
        ToolFun.ExecuteEvents($"【镜头移动，{CameraFollow.Instance.transform.position.x}，{m_OldY}，{DialogueMgr.Instance.MoveTimeBack}】");
        await Task.Delay(300);
        // Cleared only after the delay, so input stays blocked while the camera starts moving
        // back.
        InTheOptionsDisplay = false;
    }

    /// <summary>
    /// Undoes what DelayHide changed (disabled animators, the tip fade, expression colors and
    /// sprites) so each show starts from the same state.
    /// </summary>
    protected override void DelayShow(System.Action hideEvent = null)
    {
        GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
        SpriteParent1.GetComponent<Animator>().enabled = true;
        SpriteParent2.GetComponent<Animator>().enabled = true;
        SpriteParent3.GetComponent<Animator>().enabled = true;

        // Stops a tip fade started by a previous DelayHide, which would otherwise keep lowering
        // the alpha restored below.
        m_TextColorTween.Kill();
        Tip.GetComponent<Animator>().enabled = true; ;
        Color tempC2 = Tip.GetComponent<Text>().color;
        // Sets the tip text's alpha back to 1, since DelayHide fades it to 0.
        Tip.GetComponent<Text>().color = new Color(tempC2.r, tempC2.g, tempC2.b, 1);
        Image1.transform.Find("表情").GetComponent<ColorFollow>().enabled=true;
        Image2.transform.Find("表情").GetComponent<ColorFollow>().enabled=true;
        Image3.transform.Find("表情").GetComponent<ColorFollow>().enabled=true;
        Image1.transform.Find("表情").GetComponent<Image>().sprite=Sp;
        Image2.transform.Find("表情").GetComponent<Image>().sprite = Sp;
        Image3.transform.Find("表情").GetComponent<Image>().sprite = Sp;
        // Expression images start with DialogueMgr's mask color; DelayHide tweens them toward
        // transparent.
        Image1.transform.Find("表情").GetComponent<Image>().color = DialogueMgr.Instance.MaskColor1;
        Image2.transform.Find("表情").GetComponent<Image>().color = DialogueMgr.Instance.MaskColor1;
        Image3.transform.Find("表情").GetComponent<Image>().color = DialogueMgr.Instance.MaskColor1;


            Image1.transform.Find("表情").GetComponent<FaceAdjustPos>().Name = "";
        Image2.transform.Find("表情").GetComponent<FaceAdjustPos>().Name = "";
        Image3.transform.Find("表情").GetComponent<FaceAdjustPos>().Name = "";
        Image1.transform.Find("表情").GetChild(0).GetComponent<Image>().enabled=false;
        Image2.transform.Find("表情").GetChild(0).GetComponent<Image>().enabled = false;
        Image3.transform.Find("表情").GetChild(0).GetComponent<Image>().enabled = false;
        Image1.transform.Find("表情").GetChild(0).GetComponent<Image>().sprite = Sp;
        Image2.transform.Find("表情").GetChild(0).GetComponent<Image>().sprite = Sp;
        Image3.transform.Find("表情").GetChild(0).GetComponent<Image>().sprite = Sp;
        m_CurPower =0;
        Tip.gameObject.SetActive(false);
        m_ArealdyShowTip= false;
        // base.DelayShow receives hideEvent before HideEvent is assigned here.
        base.DelayShow(hideEvent);
        HideEvent = hideEvent;
        // Portrait groups and both single-line frames start hidden, before FadeIn is called.
        SpriteParent1.SetActive(false);
        SpriteParent2.SetActive(false);
        SpriteParent3.SetActive(false);
        Left.SetActive(false);
        Right.SetActive(false);
        FadeIn();

    }

    /// <summary>
    /// Returns the summed glyph advance of message in the Text's font, size and style; an empty
    /// string gives 0.
    /// </summary>
    private int CalculateLengthOfText(string message, Text tex)
    {
        int totalLength = 0;
        Font myFont = tex.font;
         // Glyphs have to be requested into the font texture before GetCharacterInfo can report
         // their metrics.
         myFont.RequestCharactersInTexture(message, tex.fontSize, tex.fontStyle);
        CharacterInfo characterInfo;
        characterInfo = new CharacterInfo();
       
        char[] arr = message.ToCharArray();
        foreach (char c in arr)
        {
            myFont.GetCharacterInfo(c, out characterInfo, tex.fontSize, tex.fontStyle);
            totalLength += characterInfo.advance;
        }
        return totalLength;
    }

    /// <summary>
    /// Tip fade created in DelayHide and killed in DelayShow, so hiding and reopening quickly does
    /// not leave the tip fading out.
    /// </summary>
    Tween m_TextColorTween;

    /// <summary>
    /// Fades portraits and the tip out, then stops dialogue coroutines and saves the id of the
    /// dialogue that just closed.
    /// </summary>
    protected override void DelayHide()
    {

            base.DelayHide();
        // The tip's animator is disabled so it does not drive the text while DOFade lowers its
        // alpha over 0.15 s.
        Tip.GetComponent<Animator>().enabled = false;
        m_TextColorTween= Tip.GetComponent<Text>().DOFade(0,0.15f);
        Tweens.Add(m_TextColorTween);

        SpriteParent1.GetComponent<Animator>().enabled = false;
        SpriteParent2.GetComponent<Animator>().enabled = false;
        SpriteParent3.GetComponent<Animator>().enabled = false;
        Image1.transform.Find("表情").GetComponent<ColorFollow>().enabled=false;
        Image2.transform.Find("表情").GetComponent<ColorFollow>().enabled = false;
        Image3.transform.Find("表情").GetComponent<ColorFollow>().enabled = false;
        // Expression images fade to fully transparent black when their portrait's color is white,
        // and to transparent near-black (0.05) otherwise.
        var temp1 = new Color(0, 0, 0, 0);
        var temp2 = new Color(0.05f, 0.05f, 0.05f, 0);
        

        if (Image1.color != Color.white)
        {
            Tweens.Add(Image1.transform.Find("表情").GetComponent<Image>().DOColor(temp2, FadeOutTime).SetEase(Ease.Linear));
        }
        else
        {
            Tweens.Add(Image1.transform.Find("表情").GetComponent<Image>().DOColor(temp1, FadeOutTime).SetEase(Ease.Linear));
        }

        if (Image2.color != Color.white)
        {
            Tweens.Add(Image2.transform.Find("表情").GetComponent<Image>().DOColor(temp2, FadeOutTime).SetEase(Ease.Linear));
        }
        else
        {
            Tweens.Add(Image2.transform.Find("表情").GetComponent<Image>().DOColor(temp1, FadeOutTime).SetEase(Ease.Linear));
        }
        if (Image3.color != Color.white)
        {
            Tweens.Add(Image3.transform.Find("表情").GetComponent<Image>().DOColor(temp2, FadeOutTime).SetEase(Ease.Linear));
        }
        else
        {
            Tweens.Add(Image3.transform.Find("表情").GetComponent<Image>().DOColor(temp1, FadeOutTime).SetEase(Ease.Linear));
        }
        // Portrait sprites are cleared in the callback passed to FadeOut, not right away, so they
        // stay visible while the fade runs.
        System.Action a = () => {

            Image1.sprite = null;
            Image2.sprite = null;
            Image3.sprite = null;
        };
        FadeOut(false, a);
        if (DialogueMgr.Instance.DialogueFrame != null)
        {
            // A frame whose name contains "气泡对话" is released here so DialogueMgr no longer holds
            // it after the panel closes.
            if (DialogueMgr.Instance.DialogueFrame.name.Contains("气泡对话"))
            {
                DialogueMgr.Instance.DialogueFrame = null;
            }
        }
        SelectPanel.FadeOut();
        // Stops every coroutine on DialogueMgr.
        DialogueMgr.Instance.StopAllCoroutines();
        SaveDialogueID();
        // When DialogueMgr.Queue is true, ToolFun.QueueIndex is incremented each time the panel
        // hides.
        if (DialogueMgr.Instance.Queue) ToolFun.QueueIndex++;
    }

    /// <summary>
    /// Adds the current id to the bubble or regular history list chosen by DialogueMgr's mode,
    /// skipping an id already listed, then asks SaveManager to save.
    /// </summary>
    public void SaveDialogueID()
    {
        if (DialogueMgr.Instance.m_IsBubbleType)
        {
            if (!BaseSingleTon<SaveManager>.Instance.CurSave2Data.HistoryBubbleDialogueIDs.Contains(CurrentBubbleDialogueId))
            {
                BaseSingleTon<SaveManager>.Instance.CurSave2Data.HistoryBubbleDialogueIDs.Add(CurrentBubbleDialogueId);
            }
        }
        else
        {

            if (!BaseSingleTon<SaveManager>.Instance.CurSave2Data.HistoryDialogueIDs.Contains(CurrentDialogueId))
            {
                BaseSingleTon<SaveManager>.Instance.CurSave2Data.HistoryDialogueIDs.Add(CurrentDialogueId);
            }
        }
        BaseSingleTon<SaveManager>.Instance.SavePlayerData(true, false, false);
    }

    void Update()
    {
        // Power drops by PowerMinue per second and is clamped to 0..99999; for example with
        // PowerMinue = 2, a power of 1 reaches 0 after half a second.
        m_CurPower = Mathf.Clamp(m_CurPower - Time.deltaTime* PowerMinue,0,99999);
    }
}
