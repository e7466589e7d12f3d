/// <summary>
/// 枚举名字和值不要改（会导致反射错误），后面新的值加在每块区域最后面
/// </summary>
public enum TortabexKey
{
    #region 系统
    /// <summary>
    /// System keys start at 10 and step by 10, leaving gaps between neighbours.
    /// </summary>
    [EnumName("系统上")]
    AUp1 = 10,
    [EnumName("系统上_副")]
    AUp2 = 20,
    [EnumName("系统下")]
    ADown1 = 30,
    [EnumName("系统下_副")]
    ADown2 = 40,
    [EnumName("系统左")]
    ALeft1 = 50,
    [EnumName("系统左_副")]
    ALeft2 = 60,
    [EnumName("系统右")]
    ARight1 = 70,
    [EnumName("系统右_副")]
    ARight2 = 80,
    /// <summary>
    /// The two stick entries continue at 90 and 100, after the eight direction values, so those
    /// eight keep their numbers.
    /// </summary>
    [EnumName("十字键")]
    AMoveGamepadStick1 = 90,  //添加在系统上下左右之后，保证上面枚举数据不被改变
    [EnumName("左摇杆")]
    AMoveGamepadStick2 = 100,
    [EnumName("Start")]
    AStart = 110,
    [EnumName("Select")]
    ASelect = 120,
    [EnumName("Esc")]
    AEsc = 130,
    [EnumName("Tab")]
    ATab = 140,
    [EnumName("A")]
    ASouth = 150,
    [EnumName("Enter")]
    AEnter = 160,
    [EnumName("Space")]
    ASpace = 170,
    [EnumName("B")]
    AEast = 180,
    [EnumName("鼠标左键")]
    AMouse0 = 200,
    [EnumName("鼠标右键")]
    AMouse1 = 210,    
    /// <summary>
    /// ANorth is declared after the mouse entries but holds 190, so sorting by value, as
    /// Enum.GetValues does, places it between AEast (180) and AMouse0 (200).
    /// </summary>
    [EnumName("Y")]
    ANorth = 190,
    /// <summary>
    /// From here the members come in pairs whose values are ten apart: the keyboard-labelled B
    /// member is declared first but holds the higher value, as BLT 230 and ALT 220 show.
    /// </summary>
    [EnumName("Q")]
    BLT = 230,
    [EnumName("LT")]
    ALT = 220,
    [EnumName("E")]
    BRT = 250,
    [EnumName("RT")]
    ART = 240,
    [EnumName("Z")]
    BLB = 270,
    [EnumName("LB")]
    ALB = 260,
    [EnumName("C")]
    BRB = 290,
    [EnumName("RB")]
    ARB = 280,
    #endregion

    #region 控制角色
    /// <summary>
    /// The player-control block restarts at 500, leaving values 300 to 490 free, and again steps by
    /// 10 up to 730.
    /// </summary>
    [EnumName("玩家上")]
    APlayerUp1 = 500,
    [EnumName("玩家上_副")]
    APlayerUp2 = 510,
    [EnumName("玩家下")]
    APlayerDown1 = 520,
    [EnumName("玩家下_副")]
    APlayerDown2 = 530,
    [EnumName("玩家左")]
    APlayerLeft1 = 540,
    [EnumName("玩家左_幅")]
    APlayerLeft2 = 550,
    [EnumName("玩家右")]
    APlayerRight1 = 560,
    [EnumName("玩家右_幅")]
    APlayerRight2 = 570,
    [EnumName("玩家十字键")]
    APlayerMoveGamepadStick1 = 580,
    [EnumName("玩家摇杆1")]
    APlayerMoveGamepadStick2 = 590,
    [EnumName("玩家手柄射击")]
    AShootGamepadStick = 600,
    [EnumName("玩家键盘射击")]
    AShootKeyboard = 610,
    [EnumName("玩家手柄跳跃")]
    AJumpGamepad = 620,
    [EnumName("玩家键盘跳跃")]
    AJumpKeyboard1 = 630,
    [EnumName("玩家键盘跳跃_副")]
    AJumpKeyboard2 = 640,
    [EnumName("玩家手柄冲刺")]
    ASprintGamepad = 650,
    [EnumName("玩家键盘冲刺")]
    ASprintKeyboard1 = 660,
    [EnumName("玩家键盘冲刺_副")]
    ASprintKeyboard2 = 670,
    /// <summary>
    /// The Q and E skill groups each hold one gamepad entry plus primary and secondary keyboard
    /// entries, in that value order.
    /// </summary>
    [EnumName("玩家手柄释放Q技能")]
    AChangeSkillGamepad = 680,
    [EnumName("玩家释放Q技能")]
    AChangeSkillKeyboard1 = 690,
    [EnumName("玩家释放Q技能_副")]
    AChangeSkillKeyboard2 = 700,
    [EnumName("玩家手柄释放E技能")]
    AReleaseSkillGamepad = 710,
    [EnumName("玩家释放E技能")]
    AReleaseSkillKeyboard1 = 720,
    [EnumName("玩家释放E技能_副")]
    AReleaseSkillKeyboard2 = 730,
    #endregion
}
