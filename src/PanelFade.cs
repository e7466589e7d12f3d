/*
 * Fades an object and all its children by tweening a CanvasGroup's alpha with DOTween. FadeIn
 * activates the object and tweens the alpha to 1. FadeOut tweens the alpha to 0, then deactivates
 * the object before running the caller's callback. Both go through Fade, which keeps a single
 * tween in m_Tween, so at most one fade runs at a time, and OnDestroy kills that tween.
 */
using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 整个子物体一起淡入淡出（改变CanvasGroup的alpha，没有时自动添加）
/// </summary>
public class PanelFade : MonoBehaviour
{
    [FieldName("默认淡入淡出用时")]
    public float Duration = 0.4f;

    private CanvasGroup m_Group;
    private Tween m_Tween;

    private CanvasGroup Group
    {
        get
        {
            if (m_Group == null) m_Group = GetComponent<CanvasGroup>();
            if (m_Group == null) m_Group = gameObject.AddComponent<CanvasGroup>();
            return m_Group;
        }
    }

    /// <summary>
    /// 显示物体并淡入，隐藏着的物体从透明开始
    /// </summary>
    /// <param name="time">用时，-1为默认用时</param>
    /// <param name="unscaled">按真实时间（暂停时也会进行）</param>
    public void FadeIn(float time = -1, bool unscaled = false, Action onComplete = null)
    {
        // Only a hidden object is reset to 0, so a visible one fades up from its current alpha,
        // e.g. from 0.5 when it interrupts a FadeOut.
        if (!gameObject.activeSelf) Group.alpha = 0;
        gameObject.SetActive(true);
        Fade(1, time, unscaled, onComplete);
    }

    /// <summary>
    /// 淡出后隐藏物体，再执行onComplete
    /// </summary>
    public void FadeOut(float time = -1, bool unscaled = false, Action onComplete = null)
    {
        // The object is deactivated inside the tween's completion, so if another fade replaces
        // this FadeOut, the object stays active.
        Fade(0, time, unscaled, () =>
        {
            gameObject.SetActive(false);
            onComplete?.Invoke();
        });
    }

    private void Fade(float alpha, float time, bool unscaled, Action onComplete)
    {
        // A new fade replaces the running one; the replaced fade's callback does not run.
        m_Tween?.Kill();
        CanvasGroup group = Group;
        // A time below zero, such as the default -1, uses Duration. SetUpdate(unscaled) makes the
        // tween run on real time.
        m_Tween = DOTween.To(() => group.alpha, a => group.alpha = a, alpha, time < 0 ? Duration : time).SetUpdate(unscaled);
        m_Tween.onComplete += () => onComplete?.Invoke();
    }

    private void OnDestroy()
    {
        m_Tween?.Kill();
    }
}
