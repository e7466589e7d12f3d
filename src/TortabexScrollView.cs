/*
 * Moves a RectTransform vertically with the mouse wheel and, while Enter is true, by dragging with
 * either mouse button. After every change the y position is clamped between 0 and Offset plus
 * HeightPerItem times the child count. It also notes when CurItemTrans changes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 滚动视图
/// </summary>
public class TortabexScrollView : MonoBehaviour
{
    [FieldName("上下边界")]
    public Vector2 Range;

    [HideInInspector]
    public RectTransform CurItemTrans;

    private RectTransform m_OldCurItemTrans;

    [FieldName("移动速度")]
    public float MoveSpeed;
    public float ScrollViewSpeed;
    /// <summary>
    /// 9999 is a marker meaning "no drag in progress". A drag records its first mouse y here, and
    /// releasing a button resets it.
    /// </summary>
    private float m_OldY = 9999;
    private RectTransform m_SelfRect;
    public float Offset;
    public float HeightPerItem;
    private bool m_Move = false;

    void Start()
    {
        m_SelfRect = GetComponent<RectTransform>();
    }

    public void CurItemChange()
    {
    }

    public bool Enter { get; set; } = false;

    private void Update()
    {
        m_SelfRect.anchoredPosition +=
            new Vector2(0, Input.mouseScrollDelta.y * ScrollViewSpeed);
        // With Offset 50, HeightPerItem 100 and 5 children, y is kept between 0 and 550.
        m_SelfRect.anchoredPosition = new Vector2(m_SelfRect.anchoredPosition.x,
            Mathf.Clamp(m_SelfRect.anchoredPosition.y, 0,
                (Offset + HeightPerItem * m_SelfRect.childCount)));
        // Wheel input takes priority. In a frame with any wheel movement, drag handling and
        // item-change detection are skipped.
        if (Mathf.Abs(Input.mouseScrollDelta.y) > 0)
        {
            m_Move = false;
        }
        else
        {
            if (Enter)
            {
                if (Input.GetMouseButton(0) || Input.GetMouseButton(1))
                {
                    if (m_OldY == 9999)
                    {
                        m_OldY = Input.mousePosition.y;
                    }

                    // The drag adds the mouse's y movement since the last frame, one to one, so
                    // the content follows the pointer.
                    m_SelfRect.anchoredPosition +=
                        new Vector2(0, (Input.mousePosition.y - m_OldY));
                    m_SelfRect.anchoredPosition = new Vector2(m_SelfRect.anchoredPosition.x,
                        Mathf.Clamp(m_SelfRect.anchoredPosition.y, 0,
                            (Offset + HeightPerItem * m_SelfRect.childCount)));

                    m_OldY = Input.mousePosition.y;
                    m_Move = false;
                    // Returning here means item-change detection and CurItemChange are skipped for
                    // every frame of a drag.
                    return;
                }
            }

            if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1))
            {
                m_OldY = 9999;
            }

            // When a new current item is set, it is remembered and m_Move is raised.
            if (m_OldCurItemTrans != CurItemTrans)
            {
                m_OldCurItemTrans = CurItemTrans;
                m_Move = true;
            }
        }

        CurItemChange();
    }

    public void ResetPos()
    {
    }
}
