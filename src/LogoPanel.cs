/*
 * Plays a logo intro: after a delay the target scales up from zero, holds, shrinks, and the panel
 * hides, then IntroducePanel is shown half a second later. Any key skips the intro, but only while
 * the logo is fully grown and holding.
 */
using System;
using System.Collections;
using System.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

public class LogoPanel : PanelBase
{
    [EnumName("出现音效")] public EnumAudioClip AppearClip;
    [FieldName("动画出现延时")] public float Delay;
    [FieldName("放大用时")] public float ShowTime;
    [FieldName("停留时长")] public float StayTime;
    [FieldName("缩小用时")] public float HideTime;
    [FieldName("动画对象")] public GameObject Target;
    
    private bool m_CanSkip;
    /// <summary>
    /// DefaultDef.Vector3 marks the scale as unset; the first show records Target's authored scale,
    /// so later shows grow back to it and not to zero.
    /// </summary>
    private Vector3 m_Scale = DefaultDef.Vector3;
    public static LogoPanel Instance;

    public override void Init()
    {
        base.Init();
        Instance = this;
        gameObject.SetActive(false);
    }

    protected override void DelayShow(Action hideEvent = null)
    {
        base.DelayShow(hideEvent);
        m_Scale = m_Scale == DefaultDef.Vector3 ? Target.transform.localScale : m_Scale;
        FadeIn();
        HideEvent = hideEvent;
        m_CanSkip = false;
        Target.transform.localScale = Vector3.zero;
        StartCoroutine(ShowAnim());
    }

    private IEnumerator ShowAnim()
    {
        yield return new WaitForSeconds(Delay);
        AudioMgr.PlaySound(AppearClip);
        Tweens.Add(Target.transform.DOScale(m_Scale, ShowTime));
        yield return new WaitForSeconds(ShowTime);
        // Skip window: with Delay 0.5, ShowTime 1 and StayTime 2, a key press counts from 1.5 s to
        // 3.5 s after showing.
        m_CanSkip = true;
        yield return new WaitForSeconds(StayTime);
        m_CanSkip = false;
        Tweens.Add(Target.transform.DOScale(Vector3.zero, HideTime));
        Hide();
    }
    
    protected override async void DelayHide()
    {
        base.DelayHide();
        m_CanSkip = false;
        FadeOut(Time.timeScale == 0, null, null, false);
        LogUtil.Log("Logo界面结束");
        await Task.Delay(500);
        IntroducePanel.Instance.Show(() => { });
    }

    private void Update()
    {
        if (!m_CanSkip || !InputMgr.InputAnyKeyDown) return;

        // The flag is cleared first so that Hide runs only once per skip window.
        m_CanSkip = false;
        ClearTasks();
        Hide();
        Tweens.Add(Target.transform.DOScale(Vector3.zero, HideTime));
    }
}
