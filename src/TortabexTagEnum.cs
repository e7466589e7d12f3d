/// <summary>
/// 自定义Tag枚举
/// </summary>
public enum TortabexTagEnum
{
    /// <summary>
    /// Fixed at 0, so an unset field reads as KongTou rather than as no tag.
    /// </summary>
    [EnumName("空投")]
    KongTou = 0,    //空投

    /// <summary>
    /// The supply drop is the air drop (the same hit sound as 空投 on the boss), so this names the same value.
    /// </summary>
    Supply = KongTou,
}
