using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using DG.Tweening;
using Excel;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class IntroducePanel : PanelBase
{
    [EnumName("出现音效")]
    public EnumAudioClip AppearClip;
    
    [FieldName("动画出现延时")]
    public float Delay;
    [FieldName("放大用时")]
    public float ShowTime;
    [FieldName("停留时长")]
    public float StayTime;
    [FieldName("缩小用时")]
    public float HideTime;
    [FieldName("动画对象")]
    public GameObject Target;
    
    private bool m_CanSkip;
    
    public static IntroducePanel Instance;
    public override void Init()
    {
        base.Init();
        Instance = this;
        gameObject.SetActive(false);
    }

    
    /// <summary>
    /// DefaultDef.Vector3 means the scale has not been captured yet; the first show stores the
    /// target's authored scale so later shows don't capture zero.
    /// </summary>
    private Vector3 m_Scale = DefaultDef.Vector3;
    protected override void DelayShow(Action hideEvent = null)
    {
        base.DelayShow(hideEvent);
        m_Scale = m_Scale == DefaultDef.Vector3 ? Target.transform.localScale : m_Scale;
        FadeIn();
        HideEvent = hideEvent;
        
        m_CanSkip = false;
        
        // Start from zero so ShowAnim grows the target to the stored scale.
        Target.transform.localScale = Vector3.zero;
        StartCoroutine(ShowAnim());
    }

    IEnumerator ShowAnim()
    {
        yield return new WaitForSeconds(Delay);
        AudioMgr.PlaySound(AppearClip, AudioMgr.AudioType.Sound);
        Tweens.Add(Target.transform.DOScale(m_Scale, ShowTime));
        yield return new WaitForSeconds(ShowTime);
        // Skipping is only allowed while the target is fully shown, not during the delay or the
        // grow.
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
        // Fades without timescale while paused, since the fade would otherwise stall at timeScale
        // 0.
        FadeOut(Time.timeScale == 0);
        // Waits 500 ms in real time for the fade before the scene change to the first level.
        await Task.Delay(500);
        LogUtil.Log("介绍界面结束");
        EventManager.Instance.ExecuteEvent(EventId.MainPanelShow);
        LoadingPanel.Instance.Type = 0;
        FsmManager.Instance.ChangeState<ChangeScenePrucedure>("GamePrucedure", false,ConfigManager.Instance.cfgLevel[-2]);
    }
    void Update()
    {
        if (!m_CanSkip) return;
        if (InputMgr.InputAnyKeyDown)
        {
            m_CanSkip = false;
            // Clears pending tasks before Hide so the shrink is not started twice.
            ClearTasks();
            Hide();
            Tweens.Add(Target.transform.DOScale(Vector3.zero, HideTime));
        }
    }
}
