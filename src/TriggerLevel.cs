/// <summary>
/// 震屏等级Tag(需要在TriggerLevelDef.cs同步修改)
/// </summary>
public enum TriggerLevel
{
    /// <summary>
    /// Must stay in step with TriggerLevelDef.cs; the large values of Level6 and None sit far apart
    /// from the 0 to 5 range.
    /// </summary>
    Level0 = 0,    //0号震屏
    Level1 = 1,    //1号震屏
    Level2 = 2,    //2号震屏
    Level3 = 3,    //3号震屏
    Level4 = 4,    //4号震屏
    Level5 = 5,    //5号震屏
    Level6 = 999999999,    //9号震屏（一级震屏）
    None = 99999999,//不震屏
}
