// Stands in for Unity's UI Text: keeps its string, font, size, style and alignment. Its preferred
// size is estimated by TextMeasure's plain rule (no font is rasterised); preferredHeight wraps the
// lines at the width of its RectTransform, as a Text with horizontal wrapping does.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        [SerializeField] protected string m_Text = "";
        [SerializeField] private Font m_Font;
        [SerializeField] private int m_FontSize = 14;
        [SerializeField] private FontStyle m_FontStyle;
        [SerializeField] private TextAnchor m_Alignment;

        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }

        public Font font { get => m_Font; set => m_Font = value; }

        public int fontSize { get => m_FontSize; set => m_FontSize = value; }

        public FontStyle fontStyle { get => m_FontStyle; set => m_FontStyle = value; }

        public TextAnchor alignment { get => m_Alignment; set => m_Alignment = value; }

        public virtual float preferredWidth => TextMeasure.Width(text, fontSize);

        public virtual float preferredHeight =>
            TextMeasure.Height(text, fontSize, transform is RectTransform rt ? rt.rect.width : 0);
    }
}
