using TMPro;

/// <summary>
/// 对话用的TextMeshPro文本
/// </summary>
public class TransMeshPro : TextMeshProUGUI
{
    /// <summary>
    /// 当前文字排版后的宽度
    /// </summary>
    public float CurrentFontWidth => preferredWidth;
}
