// Stands in for TextMesh Pro's TMP_Text and TextMeshProUGUI: a UI graphic that keeps its text, colour,
// font size, outline colour and alignment (alignment and its horizontal/vertical parts stay in step,
// as in TMP). preferredWidth is estimated by TextMeasure's plain rule (no font is rasterised).
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = "";
        [SerializeField] protected float m_fontSize = 36;
        [SerializeField] protected Color32 m_outlineColor = new Color32(0, 0, 0, 255);
        [SerializeField] protected HorizontalAlignmentOptions m_HorizontalAlignment = HorizontalAlignmentOptions.Left;
        [SerializeField] protected VerticalAlignmentOptions m_VerticalAlignment = VerticalAlignmentOptions.Top;

        public virtual string text { get => m_text; set => m_text = value ?? ""; }

        public float fontSize { get => m_fontSize; set => m_fontSize = value; }

        public Color32 outlineColor { get => m_outlineColor; set => m_outlineColor = value; }

        public TextAlignmentOptions alignment
        {
            get => (TextAlignmentOptions)((int)m_HorizontalAlignment | (int)m_VerticalAlignment);
            set
            {
                m_HorizontalAlignment = (HorizontalAlignmentOptions)((int)value & 0xFF);
                m_VerticalAlignment = (VerticalAlignmentOptions)((int)value & 0xFF00);
            }
        }

        public HorizontalAlignmentOptions horizontalAlignment { get => m_HorizontalAlignment; set => m_HorizontalAlignment = value; }

        public VerticalAlignmentOptions verticalAlignment { get => m_VerticalAlignment; set => m_VerticalAlignment = value; }

        public float preferredWidth => TextMeasure.Width(text, m_fontSize);
    }

    public class TextMeshProUGUI : TMP_Text { }

    /// <summary>A font asset: a placeholder the asset loader names after its address.</summary>
    public class TMP_FontAsset : ScriptableObject { }
}
