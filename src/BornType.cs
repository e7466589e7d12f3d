/// <summary>
/// Appearance effects on spawn: None is 0, Zoon is 1, each labelled by EnumName.
/// </summary>
public enum BornType
{
    [EnumName("无效果")]
    None = 0,
    [EnumName("缩放出现")]
    Zoon = 1
}
