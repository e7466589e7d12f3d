using UnityEngine;

/// <summary>
/// None is 0, so an unset marker field in a serialized component reads as None; the other members
/// take implicit values 1 to 8 by position.
/// </summary>
public enum PointMarkEnum
{
    None = 0, //未指定
    [EnumName("主角点")]
    PlayerPoint,   //主角点
    [EnumName("敌人点")]
    EnemyPoint,    //敌人点
    [EnumName("Boss点")]
    BossPoint,     //Boss点
    [EnumName("中心点")]
    CenterPoint,   //中心点
    [EnumName("雾效点")]
    FogPoint,      //雾效点
    [EnumName("心脏点")]
    HeartPoint,      //心脏点
    [EnumName("护盾点")]
    ShieldPoint,      //护盾点
    [EnumName("射击点")]
    ShootPoint,      //射击点(每次发射的出现点，目前暂时只有Drone道具会用)
    [EnumName("技能点")]     //技能点
    SkillPoint,
}
