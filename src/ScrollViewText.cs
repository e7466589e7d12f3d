/*
 * Scrolls a text content rect vertically within a range set by how far the text's preferred height
 * exceeds the content height. Directional input moves it in tweened steps, and the mouse wheel and
 * dragging (while Enter is true) move it directly. With Dir 1 the y range is [-Hight, 0];
 * otherwise it is [0, Hight]. Any scroll hides the info arrow on the stats panel. m_Rect is
 * assigned only in ResetPos, so ResetPos must run before input arrives.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ScrollViewText : MonoBehaviour
{
    [FieldName("朝向")]
    public int Dir;
    [FieldName("滚轮移动速率")]
    public float ScrollSpeed;
    [FieldName("键鼠移动步长")]
    public float Step;
    [FieldName("高度")]
    public float Hight;
    public float Offset;
    public RectTransform Content;
    public Text Text;
    /// <summary>
    /// 9999 marks that no drag is in progress.
    /// </summary>
    private float m_OldY = 9999;
    private RectTransform m_Rect;
    private Tween m_Tweem;
    private void Start()
    {
        // The input actions are subscribed here and removed in OnDestroy.
        InputMgr.VAction += MoveV;
        InputMgr.VActionLong += MoveV;
    }

    private void MoveV(int obj)
    {
        TuJianTongJiPanel.Instance.InfoArrow.SetActive(false);
        // E.g. preferred height 800, content height 500 and Offset 20 give a range of 320; text
        // that fits gives 0.
        Hight = Mathf.Clamp(Text.preferredHeight - Content.sizeDelta.y + Offset, 0, 9999);
        // Kills the running tween so quick presses start from the current position instead of
        // stacking.
        m_Tweem.Kill();
        if (Dir == 1)
        {
            // Each press moves Step units against the input sign; e.g. Step 50 and input 1 lower y
            // by 50, clamped to the range.
            m_Tweem = m_Rect.DOAnchorPosY(Mathf.Clamp(m_Rect.anchoredPosition.y - Step * obj, -Hight, 0), 0.25f).SetEase(Ease.Linear);
        }
        else
        {
            m_Tweem = m_Rect.DOAnchorPosY(Mathf.Clamp(m_Rect.anchoredPosition.y - Step * obj, 0, Hight), 0.25f).SetEase(Ease.Linear);
        }
    }

    public bool Enter { get; set; }

    public void OnEnable()
    {
        m_Tweem.Kill();
    }

    private void OnDestroy()
    {
        InputMgr.VAction -= MoveV;
        InputMgr.VActionLong -= MoveV;
    }

    void Update()
    {
        Hight = Mathf.Clamp(Text.preferredHeight - Content.sizeDelta.y + Offset, 0, 9999);
        // Wheel scroll is scaled by frame time and then clamped below.
        m_Rect.anchoredPosition += new Vector2(0, Input.mouseScrollDelta.y * ScrollSpeed * Time.deltaTime);
        if (Input.mouseScrollDelta.magnitude > 0)
        {
            TuJianTongJiPanel.Instance.InfoArrow.SetActive(false);
        }
        if (Dir == 1)
        {
            m_Rect.anchoredPosition = new Vector2(
                m_Rect.anchoredPosition.x,
                Mathf.Clamp(m_Rect.anchoredPosition.y, -Hight, 0));
        }
        else
        {
            m_Rect.anchoredPosition = new Vector2(
                m_Rect.anchoredPosition.x,
                Mathf.Clamp(m_Rect.anchoredPosition.y, 0, Hight));
        }

        if (Enter)
        {
            if (Input.GetMouseButton(0) || Input.GetMouseButton(1))
            {
                // The first frame of a drag records the start, so the content does not jump.
                if (m_OldY == 9999)
                {
                    m_OldY = Input.mousePosition.y;
                }
                m_Rect.anchoredPosition += new Vector2(0, Input.mousePosition.y - m_OldY);
                if (Dir == 1)
                {
                    m_Rect.anchoredPosition = new Vector2(
                        m_Rect.anchoredPosition.x,
                        Mathf.Clamp(m_Rect.anchoredPosition.y, -Hight, 0));
                }
                else
                {
                    m_Rect.anchoredPosition = new Vector2(
                        m_Rect.anchoredPosition.x,
                        Mathf.Clamp(m_Rect.anchoredPosition.y, 0, Hight));
                }
                if (Input.mousePosition.y - m_OldY> 1)
                {
                    TuJianTongJiPanel.Instance.InfoArrow.SetActive(false);
                }
                m_OldY = Input.mousePosition.y;
            }
        }
        // Releasing either button resets the sentinel, so the next drag starts fresh.
        if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1))
        {
            m_OldY = 9999;
        }

    }

    /// <summary>
    /// True when the text is taller than the visible area, which means it can scroll.
    /// </summary>
    public bool IsOut()
    {
        Hight = Mathf.Clamp(Text.preferredHeight - Content.sizeDelta.y + Offset, 0, 9999);
        return Hight > 0;
    }

    /// <summary>
    /// 重置位置
    /// </summary>
    public void ResetPos()
    {
        m_Rect = GetComponent<RectTransform>();
        m_Rect.anchoredPosition = new Vector2(m_Rect.anchoredPosition.x, 0);
    }
}
