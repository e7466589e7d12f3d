/*
 * Scrolls a list container vertically through a normalized Value, where 0 puts TargetTrans at
 * Range.x and 1 puts it at Range.y. The mouse wheel, dragging inside DragRange, the Slider and
 * Selected all move Value, and after a mouse release it tweens back into 0 to 1. Range and slider
 * visibility are recomputed whenever the number of children under TargetTrans changes.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TortabexViewScoree : MonoBehaviour
{
    [FieldName("数量大于多少显示滑动条")]
    public int ShowCount;
    [FieldName("要控制位置的对象")]
    public RectTransform TargetTrans;
    [FieldName("初始Y的高度")]
    public float InitialY;
    [FieldName("数量大于几个的时候开始调整范围")]
    public int StartMoveIndex;
    [FieldName("一个元素移动多少")]
    public float MoveYPerItem;
    [FieldName("一个元素增加多少范围")]
    public float RangeYPerItem;
    [FieldName("滑动条")]
    public Slider Slider;
    [FieldName("滑动条不显示时需要隐藏的元素")]
    public List<GameObject> NeedHide;
    [FieldName("拖拽范围")]
    public GameObject DragRange;
    [FieldName("鼠标滚轮灵敏度")]
    public float ScrollSensitivity;
    [FieldName("鼠标拖拽灵敏度")]
    public float DragSensitivity;

    public Vector2 Range;

    private int m_OldCount;

    private Vector3 m_OldMousePos = DefaultDef.Vector3;

    private bool m_Drag;

    private Tween m_Tween;

    private float m_Value;

    public float Value
    {
        get
        {
            return m_Value;
        }
        set
        {
            // Value may leave 0 to 1 during a drag, letting the list overshoot, while the slider
            // shows the clamped value.
            m_Value = value;
            TargetTrans.anchoredPosition = new Vector2(TargetTrans.anchoredPosition.x, Range.x + (Range.y - Range.x) * m_Value);
            Slider.value = Mathf.Clamp01(m_Value);
        }
    }
    
    private bool m_IsBad;

    public void CheckBad()
    {
        // The slider and the NeedHide objects are active only when the child count exceeds
        // ShowCount.
        Slider.interactable = m_OldCount > ShowCount;
        if(NeedHide != null)
            NeedHide.ForEach((a) => a.SetActive(m_OldCount > ShowCount));
    }

    /// <summary>
    /// Slider path: writes the field directly rather than through the Value setter, so it does not
    /// write back to the slider.
    /// </summary>
    public void OnValueChanged()
    {
        m_Value = Slider.value;
        TargetTrans.anchoredPosition = new Vector2(TargetTrans.anchoredPosition.x, Range.x + (Range.y - Range.x) * m_Value);
    }
    
    private void Update()
    {
        if (Input.mouseScrollDelta != Vector2.zero)
        {
            // Scrolling up (positive y) lowers Value; for example, a delta of 1 with sensitivity
            // 0.1 moves 0.5 to 0.4.
            Value = Mathf.Clamp01(Value - Input.mouseScrollDelta.y * ScrollSensitivity);
        }
        
        if(!Input.GetMouseButton(0))
            m_Drag = false;
        
        if(Input.GetMouseButtonDown(0) && UIMgr.MouseInTarget(DragRange))
        {
            m_Drag = true;
            m_OldMousePos = Input.mousePosition;
        }
        
        if (m_Drag)
        {
            // DefaultDef.Vector3 marks that no position is recorded, so the first drag frame
            // produces no jump.
            if (m_OldMousePos == DefaultDef.Vector3)
            {
                m_OldMousePos = Input.mousePosition;
            }

            var deltaValue = (Input.mousePosition - m_OldMousePos).y * DragSensitivity;
            Value += deltaValue;
                
            m_OldMousePos = Input.mousePosition;
        }

        if (Input.GetMouseButtonUp(0))
        {
            m_Drag = false;
            
            // Inside 0 to 1 the target equals the current value; the tween only moves things after
            // an overshoot.
            var targetValue = Mathf.Clamp01(Value);

            m_Tween.Kill();
            m_Tween = DOTween.To(() => Value, (co) => Value = co, targetValue, 0.3f);

            m_OldMousePos = DefaultDef.Vector2;
        }

        if (TargetTrans.childCount != m_OldCount)
        {
            m_OldCount = TargetTrans.childCount;
            // The range grows by RangeYPerItem for each child beyond StartMoveIndex and never goes
            // below InitialY; for example, InitialY 0, StartMoveIndex 5, RangeYPerItem 80 and 8
            // children give Range (0, 240).
            Range = new Vector2(InitialY, Mathf.Clamp(InitialY + (m_OldCount - StartMoveIndex) *
                RangeYPerItem, InitialY, 9999f));
            
            CheckBad();
        }
    }

    public bool Compass;

    public Vector2 JudgeRange;

    public void Selected(int index,int dir = 0)
    {
        // Unless Compass is set, a button whose position from UIMgr.GetPos already lies within
        // JudgeRange's y bounds leaves the scroll alone.
        if(!Compass && InRange(UIMgr.GetPos(MusicAppreciationPanel.Instance.Btns[index].transform.position)))
            return;
        // Maps the index over the scrollable children. For example, with 10 children,
        // StartMoveIndex 5 and index 7, dir 0 gives (7-5+1)/5 = 0.6, while dir 1 gives 6/5, which
        // clamps to 1. When the child count equals StartMoveIndex the target is 0.
        float targetValue =  TargetTrans.childCount == StartMoveIndex ? 
            0 : (dir == 1 ? index - 1 : Mathf.Clamp(index - StartMoveIndex + 1, 0, 999)) / (float)(TargetTrans.childCount - StartMoveIndex);
        targetValue = Mathf.Clamp01(targetValue);
        
        m_Tween.Kill();
        m_Tween = DOTween.To(() => Value, (co) => Value = co, targetValue, 0.3f);
    }
    
    private bool InRange(Vector3 pos)
    {
        // Bounds are inclusive: JudgeRange.x is the lower limit and JudgeRange.y the upper.
        if (pos.y > JudgeRange.y || pos.y < JudgeRange.x)
        {
            return false;
        }

        return true;
    }
}
