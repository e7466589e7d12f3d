/*
 * Keeps a RectTransform sized to its text. Each frame it compares the Text content with the last
 * seen value and, on a change, sets the width to the measured text length plus SizeOffset, or the
 * height instead when X is false. The other dimension is left as it is.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI自动适应宽高
/// </summary>
public class AutoAdjustSize : MonoBehaviour
{
    [FieldName("文本组件"), SerializeField]
    public Text TargetText;

    [FieldName("偏移量"), SerializeField]
    public int SizeOffset;

    [FieldName("目标RectTrans组件"), SerializeField]
    public RectTransform Rect;

    [FieldName("横向调整"), SerializeField]
    public bool X= true;

    string m_OldContent;

    /// <summary>
    /// Falls back to its own RectTransform; snapshotting the starting text means the initial
    /// content never triggers a resize, only later changes do.
    /// </summary>
    void Start()
    {
        if (Rect == null)
        {
            Rect = GetComponent<RectTransform>();
        }

        m_OldContent = TargetText.text;
    }

    void Update()
    {
        if (m_OldContent != TargetText.text)
        {

            AdjustSize();
        }
    }

    void AdjustSize()
    {
        m_OldContent = TargetText.text;

        // The local X shadows the field. Example: a measured length of 120 with SizeOffset 20 and
        // X true gives a width of 140, height unchanged.
        int X = ToolFun.CalculateLengthOfText(TargetText.text, TargetText);
        Rect.sizeDelta = new Vector2(this.X? X + SizeOffset : Rect.sizeDelta.x, this.X ? Rect.sizeDelta.y : X + SizeOffset);
    }
}
