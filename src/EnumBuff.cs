/*
 * Holds the integer ids for buffs. Most members carry an EnumNameAttribute label in Chinese that
 * names an item or an effect. The values are sparse and come in groups. Ids up to 43 form one
 * early block. Ids from 100 to 3000 mostly sit on multiples of 20, with neighbours for variants.
 * Larger six- to eight-digit ids cluster under shared leading digits. The #region blocks only
 * group members visually and have no effect on any value.
 */
using UnityEngine;

/// <summary>
/// No underlying type is declared, so the values are int. The largest member, 58541018, is well
/// below the int limit of 2147483647, and new ids must stay under that limit.
/// </summary>
public enum EnumBuff
{
    /// <summary>
    /// default(EnumBuff) is 0, so an unassigned EnumBuff field or array slot reads as None.
    /// </summary>
    None = 0,
    /// <summary>
    /// Labels in this block are an item name and an effect joined by a hyphen. The same text
    /// appears again on A700 and A720 with different values, so a label cannot identify a single
    /// member.
    /// </summary>
    [EnumNameAttribute("伊吹瓢-小幅提升攻击力")] A1 = 1,
    [EnumNameAttribute("伊吹瓢-小幅放大玩家射出的子弹体积")] A2 = 2,
    [EnumNameAttribute("冻青蛙-射击方式：追踪雪花弹")] A3 = 3,
    [EnumNameAttribute("冰制八卦炉-射击方式：冰激光")] A4 = 4,
    [EnumNameAttribute("店长的眼镜-射击方式：霰弹小冰锥弹（3发）")] A5 = 5,
    [EnumNameAttribute("黄瓜种子-通过阶段时 生命雪花碎片+1")] A6 = 6,
    [EnumNameAttribute("公主的信物-进入关卡时与获取时等级+1")] A7 = 7,
    [EnumNameAttribute("公主的信物-受伤概率不损失力量等级")] A8 = 8,
    [EnumNameAttribute("美食家的天冠-冰雪消弹")] A9 = 9,
    [EnumNameAttribute("美食家的天冠-消弹力量吸收量")] A10 = 10,

    /// <summary>
    /// Value 11 has no member. Casting 11 to EnumBuff still compiles and gives an unnamed value,
    /// because C# enums accept any int.
    /// </summary>
    [EnumNameAttribute("文文新闻-扣除另一符卡CD")] A12 = 12,
    [EnumNameAttribute("旧式相机-小幅延长符卡释放后的无敌时间")] A13 = 13,
    [EnumNameAttribute("黄瓜发射器-小幅减少符卡的冷却时间")] A14 = 14,
    [EnumNameAttribute("黄瓜发射器-受击时发射额外弹幕")] A15 = 15,

    /// <summary>
    /// From here the labels drop the item prefix. Runs of members share one label, such as A21–A23
    /// and A24–A26, so they differ only by value.
    /// </summary>
    [EnumNameAttribute("消除全屏敌人弹幕")] A16 = 16,
    [EnumNameAttribute("消除范围敌人弹幕")] A17 = 17,
    /// <summary>
    /// This label ends in two trailing spaces, so comparing label text needs trimming to match.
    /// </summary>
    [EnumNameAttribute("冰锥海1  ")] A18 = 18,
    [EnumNameAttribute("冰锥海2")] A19 = 19,
    [EnumNameAttribute("冰锥海3")] A20 = 20,
    [EnumNameAttribute("暴风雪符卡1")] A21 = 21,
    [EnumNameAttribute("暴风雪符卡1")] A22 = 22,
    [EnumNameAttribute("暴风雪符卡1")] A23 = 23,

    [EnumNameAttribute("暴风雪符卡2")] A24 = 24,
    [EnumNameAttribute("暴风雪符卡2")] A25 = 25,
    [EnumNameAttribute("暴风雪符卡2")] A26 = 26,

    [EnumNameAttribute("冰护盾")] A27 = 27,
    [EnumNameAttribute("迟缓激光")] A28 = 28,
    [EnumNameAttribute("迟缓激光")] A29 = 29,
    [EnumNameAttribute("迟缓激光")] A30 = 30,
    [EnumNameAttribute("迟缓激光")] A31 = 31,
    [EnumNameAttribute("迟缓激光")] A32 = 32,

    [EnumNameAttribute("吸血攻击1")] A33 = 33,
    [EnumNameAttribute("吸血攻击2")] A34 = 34,

    /// <summary>
    /// A35 repeats the label of A28–A32, even though A33 and A34 sit between them.
    /// </summary>
    [EnumNameAttribute("迟缓激光")] A35 = 35,
    [EnumNameAttribute("狂乱火把-大幅提升符卡威力")] A36 = 36,
    [EnumNameAttribute("狂乱火把-受伤多扣1血")] A37 = 37,
    [EnumNameAttribute("美味团子-进入关卡时与获取时雪花+1")] A38 = 38,
    [EnumNameAttribute("黄金团子-进入关卡时与获取时雪花+3")] A39 = 39,

    [EnumNameAttribute("绀珠之药")] A40 = 40,
    [EnumNameAttribute("鬼怪提灯-大幅提升勇气获取量")] A41 = 41,
    [EnumNameAttribute("鬼怪提灯-受伤时损失的勇气等级+1")] A42 = 42,

    /// <summary>
    /// The label of this member only marks the boundary after the early block. Like
    /// EnumBuff600–EnumBuff660 and EnumBuff2023, its name uses the EnumBuff prefix rather than A,
    /// and code must use those exact names.
    /// </summary>
    [EnumNameAttribute("以上是早期实现的buff")] EnumBuff43 = 43,

    #region 冰雪飞行Buff
    /// <summary>
    /// A100–A104 all carry one label. The next id in this region is 120, which leaves 105–119 free.
    /// </summary>
    [EnumNameAttribute("小幅减少进入冰雪飞行的体力消耗")] A100 = 100,
    [EnumNameAttribute("小幅减少进入冰雪飞行的体力消耗")] A101 = 101,
    [EnumNameAttribute("小幅减少进入冰雪飞行的体力消耗")] A102 = 102,
    [EnumNameAttribute("小幅减少进入冰雪飞行的体力消耗")] A103 = 103,
    [EnumNameAttribute("小幅减少进入冰雪飞行的体力消耗")] A104 = 104,

    [EnumNameAttribute("小幅提升冰雪飞行速率")] A120 = 120,

    #endregion

    #region 人物缩放
    /// <summary>
    /// 140 is the base scale ratio, and 141 and 142 are the enlarge and shrink variants beside it.
    /// </summary>
    [EnumNameAttribute("角色缩放比率")] A140 = 140,
    [EnumNameAttribute("角色缩放比率放大")] A141 = 141,
    [EnumNameAttribute("角色缩放比率缩小")] A142 = 142,
    #endregion

    #region 冰雪飞行撞击buff
    [EnumNameAttribute("冰雪飞行伤害")] A160 = 160,
    [EnumNameAttribute("冰雪飞行伤害CD")] A180 = 180,
    #endregion

    #region 符卡相关
    [EnumNameAttribute("符卡释放失败概率")] A200 = 200,

    #endregion

    #region 冲刺相关

    /// <summary>
    /// 冲刺相关
    /// </summary>
    [EnumNameAttribute("幻影冲刺")] A220 = 220,
    [EnumNameAttribute("传送冲刺")] A240 = 240,
    [EnumNameAttribute("格挡反击-会在射击方向出现-出现期间消除撞击到的子弹-并且每吃掉一个子弹会创建一个一次性的发射器")] A260 = 260,
    [EnumNameAttribute("妖怪伞-会在射击方向出现-出现期间消除撞击到的子弹")] A280 = 280,

    #endregion

    #region 经验勇气相关
    /// <summary>
    /// 符卡数量与经验获取率
    /// </summary>
    [EnumNameAttribute("符卡数量与经验获取率")] A300 = 300,
    //勇气相关
    [EnumNameAttribute("勇气获取速率")] A320 = 320,
    /// <summary>
    /// A321 shares its label with A127001, and likewise A702 with A127002 and A780 with A127003.
    /// Each pair has two distinct values.
    /// </summary>
    [EnumNameAttribute("幻彩蘑菇-大幅提升勇气获取速率")] A321 = 321,
    [EnumNameAttribute("等级上限")] A340 = 340,
    [EnumNameAttribute("受伤不损失力量等级概率")] A360 = 360,
    #endregion

    #region 生命相关
    /// <summary>
    /// 生命相关
    /// </summary>
    [EnumNameAttribute("退出冲刺无敌时长")] A380 = 380,

    [EnumNameAttribute("冰雪消弹")] A400 = 400,
    [EnumNameAttribute("消弹时的力量获取量")] A420 = 420,

    [EnumNameAttribute("体力恢复速率")] A440 = 440,
    [EnumNameAttribute("空中体力恢复速度比率")] A460 = 460,
    [EnumNameAttribute("额外等级保护")] A480 = 480,

    [EnumNameAttribute("冲刺不扣体力")] A500 = 500,
    [EnumNameAttribute("飞行不扣体力")] A520 = 520,

    [EnumNameAttribute("敌人子弹减速范围")] A540 = 540,
    [EnumNameAttribute("敌人子弹减速比率")] A560 = 560,

    [EnumNameAttribute("代币数量与伤害")] A580 = 580,

    /// <summary>
    /// These four stay within the 20-step spacing of this region (600, 620, 640, 660), even though
    /// their names use the other prefix.
    /// </summary>
    [EnumNameAttribute("冲刺距离系数")] EnumBuff600 = 600,
    [EnumNameAttribute("跳跃力量系数")] EnumBuff620 = 620,
    [EnumNameAttribute("跳跃次数")] EnumBuff640 = 640,
    [EnumNameAttribute("移动速度")] EnumBuff660 = 660,
    #endregion

    #region 子弹相关
    /// <summary>
    /// The bullet region opened above stays open around the nested attack, HP, fire-rate and
    /// direction regions. It closes only after A840.
    /// </summary>
    [EnumNameAttribute("超追踪雪花I")] A680 = 680,
    [EnumNameAttribute("超追踪雪花II")] A681 = 681,
    [EnumNameAttribute("超追踪雪花III")] A682 = 682,



    #region 攻击力相关
    /// <summary>
    /// 攻击力相关
    /// </summary>
    [EnumNameAttribute("伊吹瓢-小幅提升攻击力")] A700 = 700,
    /// <summary>
    /// The x01 ids pair with the ids just before them as opposites. 700 raises attack and 701
    /// lowers it; 720 enlarges bullets and 721 shrinks them.
    /// </summary>
    [EnumNameAttribute("伊吹瓢-小幅降低攻击力")] A701 = 701,
    [EnumNameAttribute("幻彩蘑菇-大幅提升攻击力")] A702 = 702,
    [EnumNameAttribute("伊吹瓢-小幅放大玩家射出的子弹体积")] A720 = 720,
    [EnumNameAttribute("伊吹瓢-小幅缩小玩家射出的子弹体积")] A721 = 721,
    [EnumNameAttribute("蓄力冰气刃")] A740 = 740,
    [EnumNameAttribute("追踪雪花弹")] A741 = 741,
    #endregion

    #region HP相关
    [EnumNameAttribute("符卡释放不扣等级概率")] A760 = 760,

    [EnumNameAttribute("幻彩蘑菇-受击就死")] A780 = 780,
    [EnumNameAttribute("FUMO-抵挡一次伤害")] A800 = 800,
    #endregion

    #region 射速相关
    [EnumNameAttribute("射击速率")] A820 = 820,
    #endregion

    #region 操作方向翻转
    [EnumNameAttribute("操作方向")] A840 = 840,
    #endregion

    #endregion

    #region 杂项相关
    /// <summary>
    /// Misc ids start at 1000, past the 20-step run that ends at 840.
    /// </summary>
    [EnumNameAttribute("跳跃短暂无敌")] A1000 = 1000,
    #endregion

    #region 冲刺，冰雪飞行结束事件相关
    [EnumNameAttribute("冲刺结束时 释放小型消弹冲击波")] A1020 = 1020,
    [EnumNameAttribute("冲刺时 一次性发射三枚追踪札弹")] A1040 = 1040,
    [EnumNameAttribute("冰雪飞行结束时 释放小型冰冻冲击  消除弹幕的同时对范围内敌人造成伤害")] A1060 = 1060,
    [EnumNameAttribute("受到攻击时 生成一个圆形冰结界")] A1080 = 1080,
    /// <summary>
    /// A2000 and A2001 share their label text with EnumBuffEffectType.CreatePrefabToBuffTargetPos.
    /// </summary>
    [EnumNameAttribute("创建一个预制体到相对Buff对象的位置")] A2000 = 2000,
    [EnumNameAttribute("创建一个预制体到相对Buff对象的位置")] A2001 = 2001,
    #endregion



    #region FUMO相关
    /// <summary>
    /// In this region, 2020–2023 are shots or summons aimed in the aim direction, and 2040–2043 are
    /// objects that orbit the player.
    /// </summary>
    [EnumNameAttribute("向瞄准方向召唤出替身 替身会持续殴打一定范围内的敌人")] A2020 = 2020,
    [EnumNameAttribute("射出一发反弹冰球 冰球能在屏幕边缘来回反弹 消除接触到的子弹并向敌人造成伤害")] A2021 = 2021,
    [EnumNameAttribute("射出一个缓慢飞行的冰气泡 冰气泡存在期间能吸引敌人火力 冰气泡受到一定伤害后破裂")] A2022 = 2022,
    [EnumNameAttribute("朝瞄准方向射出三枚重力弹")] EnumBuff2023 = 2023,
    [EnumNameAttribute("环绕攻击玩偶-会攻击-能被打，打死会晕厥-一定时间后会恢复-攻击强度可以高一些")] A2040 = 2040,
    [EnumNameAttribute("环绕攻击阴阳玉-会攻击-攻击强度可以低一些")] A2041 = 2041,
    [EnumNameAttribute("环绕鼓-能被打-打死后会消弹加冲击波")] A2042 = 2042,
    [EnumNameAttribute("迷你月球-阻挡子弹的小月球")] A2043 = 2043,
    #endregion


    #region 爆米花专属
    /// <summary>
    /// This label describes a buff that rises one level on each level-up and drops one on each
    /// level-down. The DynamicBuff effect kind's label names the same kind of behaviour.
    /// </summary>
    [EnumNameAttribute("每次升级，buff提高一级，每次降级，buff降低一级")] A3000 = 3000,
    #endregion

    #region 美食家的天冠
    /// <summary>
    /// Ids in these regions share a leading part and vary in the last digits, as in 107001–107004.
    /// 107001 and 107002 reuse the labels of A9 and A10.
    /// </summary>
    [EnumNameAttribute("美食家的天冠-冰雪消弹")] A107001 = 107001,
    [EnumNameAttribute("美食家的天冠-消弹力量吸收量")] A107002 = 107002,
    [EnumNameAttribute("美食家的天冠-瞬间消耗")] A107003 = 107003,
    [EnumNameAttribute("美食家的天冠-冰雪消弹")] A107004 = 107004,
    #endregion

    #region 伊吹瓢
    /// <summary>
    /// 116001–116003 share one label and 117001–117003 share another.
    /// </summary>
    [EnumNameAttribute("伊吹瓢(疏)")] A116001 = 116001,
    [EnumNameAttribute("伊吹瓢(疏)")] A116002 = 116002,
    [EnumNameAttribute("伊吹瓢(疏)")] A116003 = 116003,
    [EnumNameAttribute("伊吹瓢(密)")] A117001 = 117001,
    [EnumNameAttribute("伊吹瓢(密)")] A117002 = 117002,
    [EnumNameAttribute("伊吹瓢(密)")] A117003 = 117003,
    #endregion

    #region 蝙蝠发夹
    [EnumNameAttribute("蝙蝠发夹")] A120001 = 120001,
    #endregion

    /// <summary>
    /// These two sit outside any region.
    /// </summary>
    [EnumNameAttribute("幸运胡萝卜")] A122001 = 122001,
    [EnumNameAttribute("幸运胡萝卜")] A122002 = 122002,

    #region 幻彩蘑菇
    [EnumNameAttribute("幻彩蘑菇-大幅提升勇气获取速率")] A127001 = 127001,
    [EnumNameAttribute("幻彩蘑菇-大幅提升攻击力")] A127002 = 127002,
    [EnumNameAttribute("幻彩蘑菇-受击就死")] A127003 = 127003,
    #endregion

    #region 札贝维纳
    [EnumNameAttribute("啤酒加攻速")] A128001 = 128001,
    [EnumNameAttribute("啤酒")] A128002 = 128002,
    [EnumNameAttribute("啤酒")] A128003 = 128003,
    [EnumNameAttribute("啤酒")] A128006 = 128004,
    #endregion

    #region 相关事件
    /// <summary>
    /// These follow much larger ids in the source. Source order has no effect on the numbers.
    /// </summary>
    [EnumNameAttribute("冰雪治愈")] A1585 = 1585,
    [EnumNameAttribute("绝对零度")] A1586 = 1586,
    #endregion

    #region 通用的Buff特效相关
    [EnumNameAttribute("加血特效")] A10100 = 10100,
    [EnumNameAttribute("加血持续特效")] A10101 = 10101,
    [EnumNameAttribute("释放绝对零度主角身上的特效")] A10200 = 10200,
    [EnumNameAttribute("释放绝对零度 创建在屏幕中央的特效")] A10201 = 10201,
    [EnumNameAttribute("缴械敌人")] A10202 = 10202,
    #endregion

    #region 鸡鸡帽
    /// <summary>
    /// The 1301xx, 1302xx and 1303xx ids form three tiers, each with damage-factor, start-level and
    /// start-life entries. Only the third tier adds 130304 and 130305, and 130305 shares A27's
    /// label.
    /// </summary>
    [EnumNameAttribute("鸡鸡帽-伤害系数")] A130101 = 130101,
    [EnumNameAttribute("鸡鸡帽-初始等级+1")] A130102 = 130102,
    [EnumNameAttribute("鸡鸡帽-初始生命+1")] A130103 = 130103,
    [EnumNameAttribute("鸡鸡帽-伤害系数")] A130201 = 130201,
    [EnumNameAttribute("鸡鸡帽-初始等级全满")] A130202 = 130202,
    [EnumNameAttribute("鸡鸡帽-初始生命+2")] A130203 = 130203,
    [EnumNameAttribute("鸡鸡帽-伤害系数")] A130301 = 130301,
    [EnumNameAttribute("鸡鸡帽-初始等级全满")] A130302 = 130302,
    [EnumNameAttribute("鸡鸡帽-初始生命+2")] A130303 = 130303,
    [EnumNameAttribute("鸡鸡帽-每阶段的冰护盾")] A130304 = 130304,
    [EnumNameAttribute("冰护盾")] A130305 = 130305,
    #endregion

    #region 追逐战奖励
    [EnumNameAttribute("追逐战奖励")] A543001 = 543001,
    [EnumNameAttribute("追逐战奖励")] A543002 = 543002,
    [EnumNameAttribute("追逐战奖励")] A543003 = 543003,
    [EnumNameAttribute("追逐战奖励")] A543004 = 543004,
    /// <summary>
    /// 5430041 has seven digits, so it is numerically larger than 543005 even though it is listed
    /// before it.
    /// </summary>
    [EnumNameAttribute("追逐战奖励_加攻持续特效")] A5430041 = 5430041,
    [EnumNameAttribute("追逐战奖励")] A543005 = 543005,
    #endregion

    #region 冰雪千年杀相关
    [EnumNameAttribute("飞行次数+1")] A258775 = 258775,
    [EnumNameAttribute("减少飞行瞬间消耗")] A258776 = 258776,
    [EnumNameAttribute("符卡释放失败概率 + 0.1")] A258777 = 258777,
    [EnumNameAttribute("符卡冷却速率 + 0.5")] A258778 = 258778,
    [EnumNameAttribute("冰榴弹")] A258779 = 258779,
    [EnumNameAttribute("冰榴弹射击速度修改")] A258780 = 258780,
    /// <summary>
    /// 258780 and 258781 carry identical labels.
    /// </summary>
    [EnumNameAttribute("冰榴弹射击速度修改")] A258781 = 258781,

    /// <summary>
    /// 5430600 is far from the 258775–258781 run it is grouped with.
    /// </summary>
    [EnumNameAttribute("新Fumo")] A5430600 = 5430600,
    #endregion

    #region 霰弹加散射
    [EnumNameAttribute("加一点点经验")] A5430601 = 5430601,
    #endregion

    #region 特别ed

    /// <summary>
    /// A58541018 carries this same label.
    /// </summary>
    [EnumNameAttribute("一阶段获取一个护盾")] A58541000 = 58541000,
    [EnumNameAttribute("进入关卡时雪花碎片+2")] A58541001 = 58541001,
    [EnumNameAttribute("小幅提升勇气获取速度")] A58541002 = 58541002,
    [EnumNameAttribute("小幅提升体力上限")] A58541003 = 58541003,
    [EnumNameAttribute("单数阶段会添加一个增伤buff，阶段结束移除")] A58541004 = 58541004,
    [EnumNameAttribute("双数阶段会添加一个提升体力恢复速度buff，阶段结束移除")] A58541005 = 58541005,
    [EnumNameAttribute("最终阶段开始时会恢复一格血")] A58541006 = 58541006,
    [EnumNameAttribute("等级保护+1")] A58541007 = 58541007,
    [EnumNameAttribute("之前的攻击阴阳玉的改版")] A58541008 = 58541008,
    [EnumNameAttribute("滞空时，如果不处于飞行状态，也能恢复少量体力")] A58541009 = 58541009,
    /// <summary>
    /// This is the only member in its block without an EnumNameAttribute.
    /// </summary>
    A58541010 = 58541010,
    [EnumNameAttribute("获得免费释放符卡次数")] A58541011 = 58541011,
    [EnumNameAttribute("增伤buff  阶段结束时会移除")] A58541012 = 58541012,
    [EnumNameAttribute("增加体力恢复速度的buff 阶段结束时会移除")] A58541013 = 58541013,
    [EnumNameAttribute("延迟冲刺结束无敌时长，血量大于1时会移除")] A58541014 = 58541014,
    [EnumNameAttribute("巫女的御币")] A58541015 = 58541015,
    [EnumNameAttribute("只剩一格血的时候添加一个增伤buff")] A58541016 = 58541016,
    [EnumNameAttribute("增伤buff")] A58541017 = 58541017,
    [EnumNameAttribute("一阶段获取一个护盾")] A58541018 = 58541018,

    #endregion

}
