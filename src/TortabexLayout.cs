/*
 * Stacks the child RectTransforms downward from StartPoint, Interval apart, and grows this
 * object's height to fit. The layout is redone only when the child count changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class TortabexLayout : MonoBehaviour
{
    [FieldName("起始点位")]
    public Vector2 StartPoint;
    [FieldName("元素间隔")]
    public float Interval;
    [FieldName("最小尺寸")]
    public float MinSize;
    private float StartSize;

    /// <summary>
    /// -100 never equals a real child count, so the first Update after each enable always lays out
    /// again.
    /// </summary>
    private int m_OldChildCount = -100;

    private void OnEnable()
    {
        m_OldChildCount = -100;
    }

    private void Update()
    {
        if (transform.childCount != m_OldChildCount)
        {
            m_OldChildCount = transform.childCount;
            // Height becomes count times Interval plus 50, and width 0, only when count times
            // Interval exceeds MinSize; for example, 6 children at 40 gives 290.
            if (m_OldChildCount * Interval > MinSize)
                GetComponent<RectTransform>().sizeDelta =
                    new Vector2(0, m_OldChildCount * Interval + (50));
            for (int i = 0; i < m_OldChildCount; i++)
            {
                transform.GetChild(i).GetComponent<RectTransform>().anchoredPosition = StartPoint - new Vector2(0, Interval * i);
            }
        }
    }
}
