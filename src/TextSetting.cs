/// <summary>
/// 文本显示设置（缩放比例）
/// </summary>
public struct TextSetting
{
    /// <summary>
    /// Both are multipliers, so 1 keeps the base size and 0 shrinks the text to nothing.
    /// </summary>
    public float fontSizeScale;     //字号缩放
    public float lineSpacingScale;  //行距缩放
}
