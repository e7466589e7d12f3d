using UnityEngine;

/// <summary>
/// Scene IDs are explicit and fall into bands: single digits for the main menu, intermission,
/// training ground, opening comic and train, 1001-1003 for chapter one stages, 10001-10008 for the
/// A variants of areas, and 10101-10118 for the B variants, chases, tests and character scenes.
/// Within the A and B bands the last two digits line up for the first five areas, such as 10002 and
/// 10102 for the magic forest, but the pairing does not continue past that. Values 3 and 4 are
/// unused.
/// </summary>
public enum EnumScene
{
    /// <summary>
    /// None is 0, the default of an unset EnumScene field, so it must never be treated as a real
    /// scene. Any new scene should take an unused number inside its band.
    /// </summary>
    None = 0,

    /// <summary>
    /// 幕间1
    /// </summary>
    [EnumName("幕间1")]
	A1 = 1,
    /// <summary>
    /// 练习场
    /// </summary>
    [EnumName("练习场")]
    A2 = 2,

    /// <summary>
    /// 第一章魔法森林1
    /// </summary>
    [EnumName("第一章魔法森林1")]
    A5 = 5,
    /// <summary>
    /// 第一章魔法森林2
    /// </summary>
    [EnumName("第一章魔法森林2")]
    A6 = 6,

    /// <summary>
    /// 主界面
    /// </summary>
    [EnumName("主界面")]
    A7 = 7,
	
    /// <summary>
    /// 开场漫画
    /// </summary>
    [EnumName("开场漫画")]
    A8 = 8,
    /// <summary>
    /// 兔子列车
    /// </summary>
    [EnumName("兔子列车_常规")]
    A9 = 9,

    /// <summary>
    /// 第一章第一关
    /// </summary>
    [EnumName("第一章冰屋前的空地1-1")]
    A1001 = 1001,
    /// <summary>
    /// 第一章第二关
    /// </summary>
    [EnumName("第一章魔法森林1-1")]
    A1002 = 1002,
    /// <summary>
    /// 第一章第三关
    /// </summary>
    [EnumName("第一章第三关1-1")]
    A1003 = 1003,

    /// <summary>
    /// 冰屋前的空地A
    /// </summary>
    [EnumName("冰屋前的空地A")]
    A10001 = 10001,
    /// <summary>
    /// 魔法森林A
    /// </summary>
    [EnumName("魔法森林A")]
    A10002 = 10002,
    /// <summary>
    /// 鲵吞亭A
    /// </summary>
    [EnumName("鲵吞亭A")]
    A10003 = 10003,

    /// <summary>
    /// 博丽天守的外围A
    /// </summary>
    [EnumName("博丽天守的外围A")]
    A10004 = 10004,
    /// <summary>
    /// 河童工厂A
    /// </summary>
    [EnumName("河童工厂A")]
    A10005 = 10005,

    /// <summary>
    /// 日式庭院A1
    /// </summary>
    [EnumName("日式庭院A1")]
    A10006 = 10006,

    /// <summary>
    /// 日式庭院A2
    /// </summary>
    [EnumName("日式庭院A2")]
    A10007 = 10007,

    /// <summary>
    /// 博丽大祭坛A
    /// </summary>
    [EnumName("博丽大祭坛A")]
    A10008 = 10008,

    /// <summary>
    /// 冰屋前的空地B
    /// </summary>
    [EnumName("冰屋前的空地B")]
    A10101 = 10101,
    /// <summary>
    /// 魔法森林B
    /// </summary>
    [EnumName("魔法森林B")]
    A10102 = 10102,
    /// <summary>
    /// 鲵吞亭B
    /// </summary>
    [EnumName("鲵吞亭B")]
    A10103 = 10103,

    /// <summary>
    /// 博丽天守的外围B
    /// </summary>
    [EnumName("博丽天守的外围B")]
    A10104 = 10104,
    /// <summary>
    /// 河童工厂B
    /// </summary>
    [EnumName("河童工厂B")]
    A10105 = 10105,

    /// <summary>
    /// 天守中部通路B
    /// </summary>
    [EnumName("天守中部通路B")]
    A10106 = 10106,

    /// <summary>
    /// 日式庭院B
    /// </summary>
    [EnumName("日式庭院B")]
    A10107 = 10107,

    /// <summary>
    /// 博丽大祭坛B
    /// </summary>
    [EnumName("博丽大祭坛B")]
    A10108 = 10108,

    /// <summary>
    /// 通往博丽神社核心的梦境
    /// </summary>
    [EnumName("联通梦境核心")]
    A10109 = 10109,

    /// <summary>
    ///  追逐战
    /// </summary>
    [EnumName("追逐战")]
    A10110 = 10110,
    /// <summary>
    ///  追逐战1
    /// </summary>
    [EnumName("追逐战1")]
    A10111 = 10111,
    /// <summary>
    ///  小火箭
    /// </summary>
    [EnumName("小火箭")]
    A10112 = 10112,

    /// <summary>
    ///  对话测试
    /// </summary>
    [EnumName("对话测试")]
    A10113 = 10113,
    /// <summary>
    ///  演出测试B
    /// </summary>
    [EnumName("演出关卡B")]
    A10114 = 10114,
    /// <summary>
    ///  演出测试C
    /// </summary>
    [EnumName("演出关卡C")]
    A10115 = 10115,


    /// <summary>
    ///  灵梦A场景
    /// </summary>
    [EnumName("灵梦A场景")]
    A10116 = 10116,
    /// <summary>
    ///  灵梦B场景
    /// </summary>
    [EnumName("灵梦B场景")]
    A10117 = 10117,

    /// <summary>
    ///  哆来咪场景
    /// </summary>
    [EnumName("哆来咪场景")]
    A10118 = 10118,
}
