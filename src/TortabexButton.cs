/*
 * Base class for UI buttons that swap sprites, toggle icons and play Animator states on enter,
 * exit, press and click. OnEnter, OnDown and OnClick do nothing while the dynamic panel's EnterCD
 * is positive. Otherwise they forward to Enter, Down and Click with CallMode.Mouse, and OnUp only
 * plays UpAnim. Enter, Exit, Down, Click and UnClick can also be called directly, and each invokes
 * its public callback first. Type selects the sprite set: 0 uses the top-level names, 1 and 2 use
 * the first two SettingData sets, and any other value uses the third.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

//点击是自动UI按键基类
public class TortabexButton : MonoBehaviour
{
    protected int m_Type;
    
    public bool NeedSetInitState;

    public string NormalAnim;
    public string DownAnim;
    public string UpAnim;

    [FieldName("普通状态图片")]
    public string Normal;
    [FieldName("选中状态图片")]
    public string Selected;
    [FieldName("按下状态图片")]
    public string Pressed;
    [FieldName("图片组件")]
    public TransImage Image;

    [FieldName("进入时的动画")]
    public string EnterAnim;
    [FieldName("退出时的动画")]
    public string ExitAnim;
    [FieldName("点击时的动画")]
    public string ClickAnim;

    public Setting SettingData;

    [Serializable]
    public struct Setting
    {
        [FieldName("普通状态图片1")]
        public string Normal1;
        [FieldName("选中状态图片1")]
        public string Selected1;
        [FieldName("按下状态图片1")]
        public string Pressed1;
        
        [FieldName("普通状态图片2")]
        public string Normal2;
        [FieldName("选中状态图片2")]
        public string Selected2;
        [FieldName("按下状态图片2")]
        public string Pressed2;
        [FieldName("普通状态图片3")]
        public string Normal3;
        [FieldName("选中状态图片3")]
        public string Selected3;
        [FieldName("按下状态图片3")]
        public string Pressed3;
    }

    public OtherData Other;

    [Serializable]
    public struct OtherData
    {
        [FieldName("普通状态图片")]
        public string Normal;
        [FieldName("选中状态图片")]
        public string Selected;
        [FieldName("按下状态图片")]
        public string Pressed;
        [FieldName("图片组件")]
        public TransImage Image;
        
        [FieldName("普通状态图片")]
        public string Normal1;
        [FieldName("选中状态图片")]
        public string Selected1;
        [FieldName("按下状态图片")]
        public string Pressed1;
        [FieldName("图片组件")]
        public TransImage Image1;
        
        [FieldName("选中时显示的物体")]
        public GameObject EnterIcon;
        [FieldName("点选后显示的物体")]
        public GameObject ClickIcon;
    }

    public virtual int Type//三种类型的按键
    {
        get { return m_Type; }
        // Assigning Type immediately shows that set's normal sprite, which replaces any selected
        // or pressed look.
        set
        {
            m_Type = value;
            if(Image != null)
                Image.SetSpriteAsync(Type == 0 ? Normal : Type == 1 ? SettingData.Normal1 : Type == 2 ? SettingData.Normal2 : SettingData.Normal3);
        }
    }

    /// <summary>
    /// Only objects flagged NeedSetInitState reset to the normal sprite on enable; others keep the
    /// sprite they last had.
    /// </summary>
    void OnEnable()
    {
        if (Image != null && NeedSetInitState)
        {
            Image.SetSpriteAsync(Type == 0 ? Normal : Type == 1 ? SettingData.Normal1 : Type == 2 ? SettingData.Normal2 : SettingData.Normal3);
        }
        
    }

    private RectTransform m_RectTrans;

    public RectTransform RectTrans
    {
        get
        {
            if (m_RectTrans == null)
            {
                m_RectTrans = GetComponent<RectTransform>();
            }

            return m_RectTrans;
        }
    }

    /// <summary>
    /// Running the exit path here restores the normal sprites and hides EnterIcon whenever the
    /// object is disabled.
    /// </summary>
    void OnDisable()
    {
        OnExit();
    }

    public virtual void OnEnter()
    {
        if(DynamicPanel.Instance.EnterCD > 0)
            return;
        Enter(CallMode.Mouse);
    }

    /// <summary>
    /// Unlike the other mouse handlers, exit is not blocked by EnterCD, so leaving always resets
    /// the visuals.
    /// </summary>
    public virtual void OnExit()
    {
        Exit(CallMode.Mouse);
    }

    public virtual void OnDown()
    {
        if(DynamicPanel.Instance.EnterCD > 0)
            return;
        Down(CallMode.Mouse);
        if (GetComponent<Animator>() != null && !string.IsNullOrEmpty(DownAnim))
        {
            GetComponent<Animator>().Play(DownAnim);
        }
    }

    public virtual void OnUp()
    {
        if(DynamicPanel.Instance.EnterCD > 0)
            return;
        if (GetComponent<Animator>() != null && !string.IsNullOrEmpty(UpAnim))
        {
            GetComponent<Animator>().Play(UpAnim);
        }
    }

    /// <summary>
    /// Set by Click and cleared by UnClick; while it is set, Enter and Exit skip their animations
    /// so the click animation is not replaced.
    /// </summary>
    private bool m_Clicked = false;

    public virtual void OnClick()
    {
        if (DynamicPanel.Instance.EnterCD > 0)
        {
            return;
        }
        Click(CallMode.Mouse);
    }

    [HideInInspector]
    public Action<CallMode> EnterAction;

    [HideInInspector]
    public Action<CallMode> ExitAction;

    [HideInInspector]
    public Action<CallMode> DownAction;

    [HideInInspector]
    public Action<CallMode> ClickAction;

    [HideInInspector]
    public Action<CallMode> UnClickAction;

    /// <summary>
    /// The callback runs before the visuals change. EnterAnim is played through
    /// GetComponent&lt;Animator&gt;() without a null check, so a button with EnterAnim set needs an
    /// Animator.
    /// </summary>
    public virtual void Enter(CallMode mode = CallMode.Other)
    {
        EnterAction?.Invoke(mode);
        if(Image != null)
            Image.SetSpriteAsync(Type == 0 ? Selected : Type == 1 ? SettingData.Selected1 : Type == 2 ? SettingData.Selected2 : SettingData.Selected3);
        
        if(Other.Image != null)
            Other.Image.SetSpriteAsync(Other.Selected);
        
        if(Other.Image1 != null)
            Other.Image1.SetSpriteAsync(Other.Selected1);

        if (Other.EnterIcon != null)
        {
            Other.EnterIcon.SetActive(true);
        }

        if (!string.IsNullOrEmpty(EnterAnim) && !m_Clicked)
        {
            GetComponent<Animator>().Play(EnterAnim);
        }
    }
    
    public virtual void Exit(CallMode mode = CallMode.Other)
    {
        ExitAction?.Invoke(mode);
        if(Image != null)
            Image.SetSpriteAsync(Type == 0 ? Normal : Type == 1 ? SettingData.Normal1 : Type == 2 ? SettingData.Normal2 : SettingData.Normal3);
        
        if(Other.Image != null)
            Other.Image.SetSpriteAsync(Other.Normal);
        
        if(Other.Image1 != null)
            Other.Image1.SetSpriteAsync(Other.Normal1);

        
        if (Other.EnterIcon != null)
        {
            Other.EnterIcon.SetActive(false);
        }

        if (!string.IsNullOrEmpty(ExitAnim) && !m_Clicked)
        {
            GetComponent<Animator>().Play(ExitAnim);
        }
    }

    /// <summary>
    /// Every pressed-sprite swap is gated on the top-level Pressed name being non-empty, including
    /// the Other images and the SettingData sets.
    /// </summary>
    public virtual void Down(CallMode mode = CallMode.Other)
    {
        DownAction?.Invoke(mode);
        if (Image != null && !string.IsNullOrEmpty(Pressed))
            Image.SetSpriteAsync(Type == 0 ? Pressed : Type == 1 ? SettingData.Pressed1 : Type == 2 ? SettingData.Pressed2 : SettingData.Pressed3);
        
        if(Other.Image != null && !string.IsNullOrEmpty(Pressed))
            Other.Image.SetSpriteAsync(Other.Pressed);
        
        if(Other.Image1 != null && !string.IsNullOrEmpty(Pressed))
            Other.Image1.SetSpriteAsync(Other.Pressed1);
    }
    
    /// <summary>
    /// Clears the clicked flag first so later Enter and Exit calls play their animations again.
    /// </summary>
    public virtual void UnClick(CallMode mode = CallMode.Other)
    {
        m_Clicked = false;
        UnClickAction?.Invoke(mode);
        if (Other.ClickIcon != null)
        {
            Other.ClickIcon.SetActive(false);
        }

        if (!string.IsNullOrEmpty(ExitAnim))
        {
            GetComponent<Animator>().Play(ExitAnim);
        }
    }
    
    /// <summary>
    /// Click changes no sprite; it only raises the callback, shows ClickIcon and plays ClickAnim.
    /// </summary>
    public virtual void Click(CallMode mode = CallMode.Other)
    {
        m_Clicked = true;
        ClickAction?.Invoke(mode);
        
        if (Other.ClickIcon != null)
        {
            Other.ClickIcon.SetActive(true);
        }
        
        if (!string.IsNullOrEmpty(ClickAnim))
        {
            GetComponent<Animator>().Play(ClickAnim);
        }
    }

    public virtual void PlayAnim(string anim)
    {
        GetComponent<Animator>().Play(anim);
    }
}
