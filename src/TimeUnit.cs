/// <summary>
/// 时间单位
/// </summary>
public enum TimeUnit
{
    /// <summary>
    /// Values rise with the size of the unit, so they can be compared to order units.
    /// </summary>
    Millisecond = 0,    //毫秒
    Second = 1,         //秒
    Minute = 2,         //分
    Hour = 3,           //时
    Day = 4,            //天
}
