/// <summary>
/// Enumerates entity states with spaced values: Normal at 10 with variants 11 to 14, then steps of
/// ten through the four boss stage phases and Attack at 100, while None stays 0.
/// </summary>
public enum State
{
    None,   //未知状态
    [EnumName("普通")]
    Normal = 10,   //普通状态  
    [EnumName("跳跃")]
    Jump = 11,
    [EnumName("移动")]
    Move = 12,
    [EnumName("射击")]
    Shoot = 13,
    [EnumName("漂浮")]
    Flow = 14,
    [EnumName("飞行")]
    Fly = 20,   //飞行状态
    [EnumName("冲刺")]
    Sprint = 30,    //冲刺
    [EnumName("静止")]
    Static = 40,    //静止
    [EnumName("死亡")]
    Die = 50,   //死亡
    [EnumName("阶段前")]
    Stage_Before = 60, //Boss各个阶段的状态（过渡阶段状态）
    [EnumName("阶段持续")]
    Stage_Duration = 70, 
    [EnumName("阶段后")]
    Stage_After = 80,
    [EnumName("阶段间")]
    Stage_Between = 90,
    [EnumName("攻击")]
    Attack = 100,
}
