/// <summary>
/// 火箭设定的Tag枚举
/// </summary>
public enum RocketTagEnum
{
    /// <summary>
    /// No explicit values here, so every member's number depends on its position; insert new tags
    /// only at the end.
    /// </summary>
    [EnumName("主角")]
    Player, //主角(飞船)
    [EnumName("引力场")]
    GravitationalField, //引力场
    [EnumName("障碍物")]
    Barrier,    //障碍物
    [EnumName("反弹板")]
    ReboundBoard,    //反弹板
    [EnumName("反弹球")]
    ReboundStar,    //反弹球
    [EnumName("黑洞")]
    BlackHole,   //黑洞
    [EnumName("初始黑洞")]
    BlackHole1,//初始黑洞1
    [EnumName("白洞")]
    WhiteHole,   //白洞
    [EnumName("跃迁")]
    Jump,    //跃迁（例：从 A跳到B）
    [EnumName("燃料")]
    Fuel,    //燃料搜集
}
