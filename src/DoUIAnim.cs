/*
 * Plays a list of UI tween steps on this RectTransform and on any Text, Image or TextMeshProUGUI
 * colour. Anim first restores the starting values. For each Data step it starts the position,
 * rotation, scale and colour tweens the step asks for, then waits the step's CostTime plus
 * StayTime before the next one, repeating while Loop is set. Starting values are captured once and
 * reused, so later runs begin from the same place. With AutoPlay on it starts on every enable;
 * otherwise a caller runs Anim as a coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DoUIAnim : TortabexMono
{
    [FieldName("自动播放")] public bool AutoPlay = true;
    [FieldName("循环")] public bool Loop;
    [FieldName("不受时间缩放影响")] public bool Unscaled;
    
    
    [Header("初始数据设置，不填会直接获取对象当前的数据来作为初始数据")]
    [FieldName("初始锚点位置")]
    public Vector2 StartPos = DefaultDef.Vector2;
    [FieldName("初始旋转")]
    public Vector3 StartRot = DefaultDef.Vector3;
    [FieldName("初始缩放")]
    public Vector3 StartScale = DefaultDef.Vector3;
    [FieldName("初始颜色")]
    public Color StartColor = DefaultDef.Color;
    [Header("动画配置")]
    public List<Data> Datas;
    [System.Serializable]
    public struct Data
    {
        [FieldName("目标锚点位置")]
        public Vector2 TargetPos;
        [FieldName("目标旋转")]
        public Vector3 TargetRot;
        [FieldName("目标缩放")]
        public Vector3 TargetScale;
        [FieldName("目标颜色")]
        public Color TargetColor;
        [FieldName("用时")]
        public float CostTime;
        [FieldName("曲线")]
        public Ease Ease;
        [FieldName("等待时长")]
        public float StayTime;
    }
    
    private RectTransform m_RectTrans;

    private void OnEnable()
    {
        if (!AutoPlay)
        {
            return;
        }
        
        StartCoroutine(Anim());
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        StopAllCoroutines();
    }

    public IEnumerator Anim()
    {
        ResetData();
        
        do
        {
            // A zero target means leave that property unchanged, so a step cannot tween to
            // position (0,0), zero rotation, zero scale or fully transparent black.
            foreach (Data b in Datas)
            {
                if (b.TargetPos != Vector2.zero)
                {
                    Tweens.Add(m_RectTrans.DOAnchorPos(b.TargetPos, b.CostTime)
                        .SetEase(b.Ease)
                        .SetUpdate(Unscaled));
                    ;
                }

                if (b.TargetRot != Vector3.zero)
                {
                    Tweens.Add(m_RectTrans.DORotate(b.TargetRot, b.CostTime, RotateMode.Fast)
                        .SetEase(b.Ease)
                        .SetUpdate(Unscaled));
                }

                if (b.TargetScale != Vector3.zero)
                {
                    Tweens.Add(m_RectTrans.DOScale(b.TargetScale, b.CostTime)
                        .SetEase(b.Ease)
                        .SetUpdate(Unscaled));
                }

                // Every colour component present gets the same tween.
                if (b.TargetColor != new Color(0, 0, 0, 0))
                {
                    if (GetComponent<Text>() != null)
                    {
                        Tweens.Add(GetComponent<Text>().DOColor(b.TargetColor, b.CostTime)
                            .SetEase(b.Ease)
                            .SetUpdate(Unscaled));
                    }

                    if (GetComponent<Image>() != null)
                    {
                        Tweens.Add(GetComponent<Image>().DOColor(b.TargetColor, b.CostTime)
                            .SetEase(b.Ease)
                            .SetUpdate(Unscaled));
                    }

                    if (GetComponent<TextMeshProUGUI>() != null)
                    {
                        Tweens.Add(GetComponent<TextMeshProUGUI>().DOColor(b.TargetColor, b.CostTime)
                            .SetEase(b.Ease)
                            .SetUpdate(Unscaled));
                    }
                }

                if (Unscaled)
                {
                    // The wait covers the tween plus the stay, plus 0.01 s: CostTime 0.5 and
                    // StayTime 1 wait 1.51 s before the next step.
                    yield return new WaitForSecondsRealtime(b.CostTime + b.StayTime + 0.01f);
                }
                else
                {
                    yield return new WaitForSeconds(b.CostTime + b.StayTime + 0.01f);
                }
            }
            // With no steps, this yield keeps a looping run from spinning forever inside one
            // frame.
            if (Datas.Count == 0)
            {
                yield return null;
            }
        } while (Loop);

        
    }

    /// <summary>
    /// Cached starting values; the DefaultDef marker means not yet captured.
    /// </summary>
    private Vector2 m_StartPos = DefaultDef.Vector2;
    private Vector3 m_StartRot = DefaultDef.Vector3;
    private Vector3 m_StartScale = DefaultDef.Vector3;
    private Color m_StartColor = DefaultDef.Color;

    private void ResetData()
    {
        m_RectTrans = GetComponent<RectTransform>();
        // Captured only the first time, so a restart mid-animation resets to the original values
        // rather than the current ones.
        if(m_StartPos == DefaultDef.Vector2)
        {
            m_StartPos = StartPos != DefaultDef.Vector2 ? StartPos : m_RectTrans.anchoredPosition;
        }

        if(m_StartRot == DefaultDef.Vector3)
        {
            m_StartRot = StartRot != DefaultDef.Vector3 ? StartRot : m_RectTrans.eulerAngles;
        }

        if( m_StartScale == DefaultDef.Vector3)
        {
            m_StartScale = StartScale != DefaultDef.Vector3 ? StartScale : m_RectTrans.localScale;
        }

        if (m_StartColor == DefaultDef.Color)
        {
            // Colour falls back to Text, then Image, then TextMeshProUGUI.
            m_StartColor = StartColor != DefaultDef.Color ? StartColor : GetComponent<Text>() != null
                ? GetComponent<Text>().color
                : GetComponent<Image>() != null
                    ? GetComponent<Image>().color
                    : GetComponent<TextMeshProUGUI>().color;
        }
        // Applied before any tween, so each run starts from the same pose.
        m_RectTrans.anchoredPosition = m_StartPos;
        m_RectTrans.eulerAngles = m_StartRot;
        m_RectTrans.localScale = m_StartScale;

        if (GetComponent<Text>() != null)
        {
            GetComponent<Text>().color = m_StartColor;
        }

        if (GetComponent<Image>() != null)
        {
            GetComponent<Image>().color = m_StartColor;
        }
        if (GetComponent<TextMeshProUGUI>() != null)
        {
            GetComponent<TextMeshProUGUI>().color = m_StartColor;
        }
        
        
        
    }
}
