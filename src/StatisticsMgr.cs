using UnityEngine;

/// <summary>
/// 统计管理器
/// </summary>
public class StatisticsMgr 
{
    /// <summary>
    /// 总移动距离
    /// </summary>
    public float TotalMoveDistance;

    /// <summary>
    /// 总飞行距离
    /// </summary>
    public float TotalFlyDistance;

    /// <summary>
    /// 跳跃次数
    /// </summary>
    public int JumpTimes;

    /// <summary>
    /// 飞行次数
    /// </summary>
    public int FlyTimes;

    /// <summary>
    /// 使用库存次数
    /// </summary>
    public int SpellCardUsedTimes;

    /// <summary>
    /// 累计受击次数
    /// </summary>
    public int HitTimes;

    /// <summary>
    /// 重开次数
    /// </summary>
    public int ReStartTimes;

    /// <summary>
    /// 累计过第一关次数
    /// </summary>
    public int TotalStage1;
    /// <summary>
    /// 累计过第二关次数
    /// </summary>
    public int TotalStage2;

    /// <summary>
    /// 累计过第三关次数
    /// </summary>
    public int TotalStage3;

    /// <summary>
    /// 累计击杀首领1次数
    /// </summary>
    public int TotalKillBoss1;

    /// <summary>
    /// 累计击杀首领2次数
    /// </summary>
    public int TotalKillBoss2;

    /// <summary>
    /// 累计击杀首领3次数
    /// </summary>
    public int TotalKillBoss3;

    /// <summary>
    /// 累计获得雪花碎片
    /// </summary>
    public int TotalGetSnowflakeFragment;

    /// <summary>
    /// 累计抵挡数
    /// </summary>
    public int TotalShieldDef;

    /// <summary>
    /// 累计复苏次数
    /// </summary>
    public int TotalResurgence;

    /// <summary>
    /// 冲刺次数
    /// </summary>
    public int SprintTimes;

    /// <summary>
    /// 冲刺距离
    /// </summary>
    public float TotalSprintDistance;

    /// <summary>
    /// 死亡次数
    /// </summary>
    public int Deaths;

}
