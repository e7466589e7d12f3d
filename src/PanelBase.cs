using System;
using System.Reflection;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 界面基类：Show进入DelayShow，Hide进入DelayHide，子类在其中调用FadeIn/FadeOut（PanelFade控制的淡入淡出）
/// </summary>
public class PanelBase : TortabexMono
{
    [EnumName("点击音效")]
    public EnumAudioClip ClickClip;
    [EnumName("选中音效")]
    public EnumAudioClip SelectClip;
    [EnumName("返回音效")]
    public EnumAudioClip BackClip;
    [FieldName("淡入用时")]
    public float FadeInTime = 0.4f;
    [FieldName("淡出用时")]
    public float FadeOutTime = 0.4f;

    /// <summary>
    /// 由事件队列打开，关闭时由子类推进ToolFun.QueueIndex
    /// </summary>
    [HideInInspector]
    public bool Queue;
    /// <summary>
    /// 为false时淡入淡出不处理界面过渡遮罩
    /// </summary>
    [HideInInspector]
    public bool MaskMode = true;
    /// <summary>
    /// 关闭时执行（FadeOut的isHideEvent为true时）
    /// </summary>
    public Action HideEvent;
    /// <summary>
    /// 正在淡入
    /// </summary>
    public bool ShowDuration { get; private set; }
    /// <summary>
    /// 正在关闭
    /// </summary>
    public bool HideDuration { get; private set; }

    private float m_HideCDEnd;
    /// <summary>
    /// 大于0时不能关闭（切换分页后的短暂冷却），按真实时间减少
    /// </summary>
    public float HideCD
    {
        get => Mathf.Max(0, m_HideCDEnd - Time.realtimeSinceStartup);
        set => m_HideCDEnd = Time.realtimeSinceStartup + value;
    }

    private PanelFade m_Fade;
    private PanelFade Fade
    {
        get
        {
            if (m_Fade == null) m_Fade = GetComponent<PanelFade>();
            if (m_Fade == null) m_Fade = gameObject.AddComponent<PanelFade>();
            return m_Fade;
        }
    }

    /// <summary>
    /// 界面启动时调用一次
    /// </summary>
    public virtual void Init()
    {
    }

    public virtual void Show(Action hideEvent = null)
    {
        DelayShow(hideEvent);
    }

    protected virtual void DelayShow(Action hideEvent = null)
    {
        HideEvent = hideEvent;
        // A panel without its own DelayShow (NewsPanel) fades in here.
        if (!Overrides(nameof(DelayShow))) FadeIn(Time.timeScale == 0);
    }

    public virtual void Hide()
    {
        // UIMgr.CloseOther hides every panel: one that is not shown, already closing or in its
        // close cooldown is left alone.
        if (!gameObject.activeSelf || HideDuration || HideCD > 0) return;
        HideDuration = true;
        DelayHide();
    }

    protected virtual void DelayHide()
    {
        // A panel without its own DelayHide (NewsPanel) fades out and advances its queue here;
        // the others do both themselves.
        if (Overrides(nameof(DelayHide))) return;
        FadeOut(Time.timeScale == 0, isHideEvent: true);
        if (Queue) ToolFun.QueueIndex++;
        Queue = false;
    }

    /// <summary>
    /// 显示并淡入
    /// </summary>
    /// <param name="unscaled">游戏暂停时传true，按真实时间淡入</param>
    /// <param name="onFadeIn">淡入结束后执行</param>
    /// <param name="afterFadeIn">在onFadeIn之后执行</param>
    /// <param name="fadeMask">同时淡出界面过渡遮罩</param>
    protected void FadeIn(bool unscaled = false, Action onFadeIn = null, Action afterFadeIn = null, bool fadeMask = true)
    {
        HideDuration = false;
        ShowDuration = true;
        if (fadeMask) FadeOutMask(FadeInTime, unscaled);
        Fade.FadeIn(FadeInTime, unscaled, () =>
        {
            ShowDuration = false;
            onFadeIn?.Invoke();
            afterFadeIn?.Invoke();
        });
    }

    /// <summary>
    /// 淡出并隐藏
    /// </summary>
    /// <param name="onFadeOut">淡出结束后执行</param>
    /// <param name="afterFadeOut">在onFadeOut和HideEvent之后执行</param>
    /// <param name="fadeMask">同时淡出界面过渡遮罩</param>
    /// <param name="isHideEvent">淡出结束后执行HideEvent</param>
    protected void FadeOut(bool unscaled = false, Action onFadeOut = null, Action afterFadeOut = null, bool fadeMask = false, bool isHideEvent = false)
    {
        ShowDuration = false;
        HideDuration = true;
        if (fadeMask) FadeOutMask(FadeOutTime, unscaled);
        Fade.FadeOut(FadeOutTime, unscaled, () =>
        {
            HideDuration = false;
            onFadeOut?.Invoke();
            if (isHideEvent) HideEvent?.Invoke();
            afterFadeOut?.Invoke();
        });
    }

    public virtual void OnDisable()
    {
        ShowDuration = false;
        HideDuration = false;
    }

    /// <summary>
    /// 淡出UIMgr的界面过渡遮罩（如返回时拉起的黑幕），淡完后隐藏
    /// </summary>
    private void FadeOutMask(float time, bool unscaled)
    {
        Image mask = UIMgr.Instance.PanelFadeMask;
        if (!MaskMode || !mask.gameObject.activeSelf) return;
        UIMgr.Instance.PanelMaskTween?.Kill();
        UIMgr.Instance.PanelMaskTween = mask.DOFade(0, time).SetUpdate(unscaled);
        UIMgr.Instance.PanelMaskTween.onComplete += () => mask.gameObject.SetActive(false);
    }

    private bool Overrides(string method)
    {
        return GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).DeclaringType != typeof(PanelBase);
    }
}
