/*
 * Positions an arrow marker and a white underline around a scalable button and animates the
 * button's scale as it gains focus, loses it, or is pressed. Enter and Exit swap the button
 * sprite, toggle the optional slider, show or hide the markers and start a scale tween.
 * OnLanguageChanged recomputes marker positions from the button's width and current scale. It runs
 * on enable, on Enter, on the MainPanelShow event and 250 ms after Type changes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 自适应按钮
/// </summary>
public class BtnAdjust : TortabexButton, UIItemInit
{
    [FieldName("对齐方式,-1,0,1")]
    public int Align;
    [FieldName("箭头")] 
    public RectTransform Arrows;
    [FieldName("箭头方位")] 
    public int ArrowDir;
    [FieldName("箭头左右偏移")] 
    public float ArrowsOffsetX;
    [FieldName("箭头上下偏移")] 
    public float ArrowsOffsetY = 0f;
    [FieldName("白线")] 
    public RectTransform Line;
    [FieldName("白线上下偏移")] 
    public float LineOffsetY = 0f;
    [FieldName("按钮")] 
    public RectTransform Button;
    [FieldName("按钮放大的尺寸")]
    public Vector3 BigSize;
    [FieldName("按钮平常的尺寸")] 
    public Vector3 NormalSize;
    [FieldName("按钮缩小的尺寸")] 
    public Vector3 SmallSize;
    [FieldName("动画时长")] 
    public float ScaleAnimTime;
    [FieldName("滑动条，选填")]
    public Slider Slider;

    /// <summary>
    /// The one running scale tween. It is killed before each new one starts, so Enter, Exit, Down
    /// and Up never leave two tweens fighting over Button's scale.
    /// </summary>
    private Tween m_Tween;
    /// <summary>
    /// When zero, the line is placed using the button's live scale, which changes while a tween
    /// runs. A nonzero value gives a fixed scale to place it by instead.
    /// </summary>
    public float LineTargetScale = 0;

    public override int Type 
    {
        get
        {
            return m_Type;
        }
        set
        {
            m_Type = value;
            if (Image!=null)
            {
                Image.SetSpriteAsync(Type == 0 ? Normal : 
                    Type==1?SettingData.Normal1:
                    Type==2?SettingData.Normal2:
                    SettingData.Normal3);
            }
            // Lays the markers out again after 250 ms of unscaled time, measured against the
            // button's size and scale at that moment.
            TimeManager.Timer.AddUnscaledTimeTask(
                arg =>
                {
                   OnLanguageChanged();
                }, 250, TimeUnit.Millisecond);
        }
    }
    
    /// <summary>
    /// Registers for MainPanelShow and starts with both markers hidden. OnDestroy unregisters the
    /// same handler.
    /// </summary>
    public void ItemInit()
    {
        EventManager.Instance.RegisterEvent(EventId.MainPanelShow, OnLanguageChanged);
        Arrows.gameObject.SetActive(false);
        Line.gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        m_Tween.Kill();
        EventManager.Instance.UnRegisterEvent(EventId.MainPanelShow, OnLanguageChanged);
    }

    private void OnEnable()
    {
        OnLanguageChanged();
    }

    /// <summary>
    /// Align picks the anchor edge: -1 is measured from the left, 0 from the centre and 1 from the
    /// right. Any other value leaves both positions unchanged but still sets the line width.
    /// </summary>
    private void OnLanguageChanged(object[] arg = null)
    {
        switch (Align)
        {
            case -1:
                if (ArrowDir == -1)
                {
                    Arrows.anchoredPosition = new Vector2(ArrowsOffsetX, ArrowsOffsetY);    
                }
                else
                {
                    // Example: a width of 200, a scale of 1.2 and an offset of 10 put the arrow at
                    // x = 250, just past the scaled right edge.
                    Arrows.anchoredPosition = new Vector2(
                        Button.sizeDelta.x * Button.localScale.x + ArrowsOffsetX,
                        ArrowsOffsetY);    
                }
                // With LineTargetScale 0 and the same button, x = 200 × 0.6 = 120, the centre of
                // the scaled button.
                Line.anchoredPosition = new Vector2(
                    Button.sizeDelta.x * (LineTargetScale==0?Button.localScale.x/2:LineTargetScale / 2),
                    LineOffsetY);
                break;
            case 0:
                if (ArrowDir == -1)
                {
                    Arrows.anchoredPosition = new Vector2(
                        -Button.sizeDelta.x * Button.localScale.x / 2 + ArrowsOffsetX,
                        ArrowsOffsetY);    
                }
                else
                {
                    Arrows.anchoredPosition = new Vector2(
                        Button.sizeDelta.x * Button.localScale.x / 2 + ArrowsOffsetX,
                        ArrowsOffsetY);    
                }
                Line.anchoredPosition = new Vector2(
                    0,
                    LineOffsetY);
                break;
            // This mirrors the left-aligned case. Here the arrow offset is subtracted when the
            // arrow points left.
            case 1:
                if (ArrowDir == -1)
                {
                    Arrows.anchoredPosition = new Vector2(
                        -Button.sizeDelta.x * Button.localScale.x - ArrowsOffsetX,
                        ArrowsOffsetY);    
                }
                else
                {
                    Arrows.anchoredPosition = new Vector2(
                        ArrowsOffsetX,
                        ArrowsOffsetY);    
                }
                Line.anchoredPosition = new Vector2(
                    -Button.sizeDelta.x * (LineTargetScale==0?Button.localScale.x/2:LineTargetScale / 2),
                    LineOffsetY);
                break;
        }
        // The line takes the button's unscaled width and keeps its own height.
        Line.sizeDelta = new Vector2(Button.sizeDelta.x, Line.sizeDelta.y);
    }

    public override void Enter(CallMode mode = CallMode.Other)
    {
        base.Enter(mode);
        OnLanguageChanged();
        DynamicPanel.Instance.EnterCD += 0.03f;
        if (!string.IsNullOrEmpty(Normal))
            Button.GetComponent<TransImage>().SetSpriteAsync(Type == 0 ? Selected : 
                Type==1?SettingData.Selected1:
                Type==2?SettingData.Selected2:
                SettingData.Selected3);
        if (Slider!=null)
        {
            Slider.interactable = true;
        }
        AudioMgr.PlaySound(MainMenuPanel.Instance.SelectClip);
        Arrows.gameObject.SetActive(true);
        Line.gameObject.SetActive(true);
        
        // Grows the button to BigSize. Down and Up later move between SmallSize and BigSize while
        // it stays selected.
        m_Tween.Kill();
        m_Tween = Button.DOScale(BigSize, ScaleAnimTime);
    }

    public override void Exit(CallMode mode = CallMode.Other)
    {
        base.Exit(mode);
        if (!string.IsNullOrEmpty(Normal))
            Button.GetComponent<TransImage>().SetSpriteAsync(Type == 0 ? Normal : 
                Type==1?SettingData.Normal1:
                Type==2?SettingData.Normal2:
                SettingData.Normal3);
        if (Slider!=null)
        {
            Slider.interactable = false;
        }
        Arrows.gameObject.SetActive(false);
        Line.gameObject.SetActive(false);
        
        m_Tween.Kill();
        m_Tween = Button.DOScale(NormalSize, ScaleAnimTime);
    }


    public void Down()
    {
        m_Tween.Kill();
        m_Tween = Button.DOScale(SmallSize, ScaleAnimTime);    
    }

    public void Up()
    {
        m_Tween.Kill();
        // Returns to BigSize over a fixed 0.1 s instead of ScaleAnimTime.
        m_Tween = Button.DOScale(BigSize, 0.1f);  
    }
}
