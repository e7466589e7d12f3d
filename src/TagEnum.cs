/// <summary>
/// 设定场上碰撞体的tag(Unity自带tag之外，新增自定义tag)
/// </summary>
public enum TagEnum
{
    /// <summary>
    /// No explicit values here, so each tag's number is its position and reordering changes
    /// serialized data.
    /// </summary>
    [EnumName("消弹墙")]
    EliminateBullet,    //消弹墙(既能消除敌人子弹又能消除玩家子弹)
    [EnumName("敌人子弹消弹墙")]
    EliminateEnemyBullet,   //敌人子弹消弹墙和删除
    [EnumName("主角子弹消弹墙")]
    EliminatePlayerBullet,  //主角子弹消弹墙和删除
    [EnumName("辅助物消弹墙")]
    EliminateAux,   //辅助物消弹墙和删除
    [EnumName("飞行消弹")]
    FlyEliminate,    //玩家飞行消弹
    [EnumName("冲刺消弹")]
    SprintEliminate,    //玩家冲刺引发的消弹
    [EnumName("主角核心")]
    PlayerCore, //主角核心（被子弹击中会掉血）
    [EnumName("主角分身核心")]
    PlayerClone,    //玩家的分身核心
    [EnumName("Boss核心")]
    BossCore,   //Boss核心（被子弹击中会掉血）
    [EnumName("Boss分身核心")]
    EnemyClone,     //敌人的分身核心
    [EnumName("主角激光")]
    PlayerLaser, //主角的激光（对Boss核心造成伤害）
    [EnumName("敌人激光")]
    EnemyLaser, //Boss的激光（对主角造成伤害）
    [EnumName("空气墙")]
    AirWall, //空气墙
    [EnumName("地面")]
    Ground, //地面
    /// <summary>
    /// The Chinese display names carry the reverse orientation from the member names and their
    /// comments; the member name is what code compares.
    /// </summary>
    [EnumName("垂直反射墙")]
    ReflectionWallH, //水平方向的反射
    [EnumName("水平反射墙")]
    ReflectionWallV, //垂直方向的反射
    [EnumName("子弹")]
    Bullet,  //子弹碰撞主体
    [EnumName("子弹特效")]
    BulletEffec, //子弹碰撞特效
    [EnumName("敌人爆炸物")]
    Bomb,   //敌人爆炸物
    [EnumName("主角攻击")]
    PlayerAttack,   //主角的攻击（飞行、冲刺）
    /// <summary>
    /// Unlike EnemyClone, this clone deals no damage to the player; touching it by sprint or flight
    /// can finish the level.
    /// </summary>
    [EnumName("不可对主角造成伤害的敌人分身")]
    EnemyClone1,   //第二种敌人分身主体，冲刺或飞行接触可以结算关卡
    [EnumName("散热装置")]
    SanReZhuangZhi, //第三关散热装置
    [EnumName("反弹")]
    Rebound, //反弹
    [EnumName("敌人受击范围")]
    EnemyAttack,    //敌人受击范围
}
