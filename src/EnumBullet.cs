/// <summary>
/// Lists every bullet kind as an int-backed enum in which each member has an explicit number and
/// all but None carry an EnumName string label. The numbers form separate blocks: 0 to 100, 999,
/// 2001 to 2012, 10001 to 10003, 20001 to 20007, 30001 to 30039, 40010 to 40018, 50001 to 50010 and
/// 60001 to 60014. Declaration order does not follow these blocks. Because every value is written
/// out, moving a line never changes a member's number. A new member needs a number nobody uses yet,
/// since C# accepts two members with the same value without complaint.
/// </summary>
public enum EnumBullet
{
	/// <summary>
	/// Zero is the value a field of this enum type holds before anything is assigned to it, so None
	/// also stands for an unset bullet.
	/// </summary>
	None = 0,
	/// <summary>
	/// Declared ahead of A1 yet numbered 999; C# stores and compares enum members by value, so this
	/// position affects neither A999's number nor how it compares to the others.
	/// </summary>
	[EnumName("空子弹")]
	A999 = 999,
	[EnumName("测试子弹1")]
	A1 = 1,
	[EnumName("测试子弹2")]
	A2 = 2,
	[EnumName("测试子弹3")]
	A3 = 3,
	[EnumName("测试子弹4")]
	A4 = 4,
	[EnumName("测试子弹5")]
	A5 = 5,
	[EnumName("冰晶常规")]
	A6 = 6,
	[EnumName("雪花追踪")]
	A7 = 7,
	[EnumName("小玉_常规_红")]
	A8 = 8,
	[EnumName("小玉_加速_红")]
	A9 = 9,
	[EnumName("小玉_常规_紫")]
	A10 = 10,
	[EnumName("小玉_逆时针加速_红")]
	A11 = 11,
	[EnumName("小玉_顺时针加速_红")]
	A12 = 12,
	[EnumName("心形_常规_红")]
	A13 = 13,
	[EnumName("心形_重力_红")]
	A14 = 14,
	[EnumName("心形_加速_红")]
	A15 = 15,
	[EnumName("飞刀_常规_红")]
	A16 = 16,
	[EnumName("飞刀_重力_红")]
	A17 = 17,
	[EnumName("飞刀_重力爆炸_红")]
	A18 = 18,
	[EnumName("蝙蝠_追踪_紫")]
	A19 = 19,
	[EnumName("蝙蝠_加速追踪_红")]
	A20 = 20,
	[EnumName("大玉_常规_红")]
	A21 = 21,
	[EnumName("大玉_常规_黄")]
	A22 = 22,
	[EnumName("大玉_重力反弹_红")]
	A23 = 23,
	[EnumName("抓握预警1S")]
	A24 = 24,
	[EnumName("抓握预警1.5S")]
	A25 = 25,
	[EnumName("圣枪")]
	A26 = 26,
	/// <summary>
	/// A27 to A44 form three runs of six whose labels repeat the same six endings in the same
	/// order; A50 to A55, A58 to A63 and A67 to A72 repeat that order again.
	/// </summary>
	[EnumName("彩色小玉_普通_红色")]
	A27 = 27,
	[EnumName("彩色小玉_普通_橙色")]
	A28 = 28,
	[EnumName("彩色小玉_普通_黄色")]
	A29 = 29,
	[EnumName("彩色小玉_普通_绿色")]
	A30 = 30,
	[EnumName("彩色小玉_普通_蓝色")]
	A31 = 31,
	[EnumName("彩色小玉_普通_紫色")]
	A32 = 32,
	[EnumName("彩色小玉_加速_红色")]
	A33 = 33,
	[EnumName("彩色小玉_加速_橙色")]
	A34 = 34,
	[EnumName("彩色小玉_加速_黄色")]
	A35 = 35,
	[EnumName("彩色小玉_加速_绿色")]
	A36 = 36,
	[EnumName("彩色小玉_加速_蓝色")]
	A37 = 37,
	[EnumName("彩色小玉_加速_紫色")]
	A38 = 38,
	[EnumName("彩色小玉_重力_红色")]
	A39 = 39,
	[EnumName("彩色小玉_重力_橙色")]
	A40 = 40,
	[EnumName("彩色小玉_重力_黄色")]
	A41 = 41,
	[EnumName("彩色小玉_重力_绿色")]
	A42 = 42,
	[EnumName("彩色小玉_重力_蓝色")]
	A43 = 43,
	[EnumName("彩色小玉_重力_紫色")]
	A44 = 44,
	[EnumName("功能子弹_圣枪发射器")]
	A45 = 45,
	[EnumName("大玉_特殊反弹_黄色")]
	A46 = 46,
	[EnumName("大玉_特殊反弹_拉珠_黄色")]
	A47 = 47,
	[EnumName("大玉_特殊反弹_黄色（十字旋转专用）")]
	A48 = 48,
	[EnumName("大冰块")]
	A49 = 49,
	[EnumName("小星星_普通_红色")]
	A50 = 50,
	[EnumName("小星星_普通_橙色")]
	A51 = 51,
	[EnumName("小星星_普通_黄色")]
	A52 = 52,
	[EnumName("小星星_普通_绿色")]
	A53 = 53,
	[EnumName("小星星_普通_蓝色")]
	A54 = 54,
	[EnumName("小星星_普通_紫色")]
	A55 = 55,
	[EnumName("锥形弹_普通_蓝色")]
	A56 = 56,
	[EnumName("锥形弹_普通_黄色")]
	A57 = 57,
	[EnumName("小星星_重力_红色")]
	A58 = 58,
	[EnumName("小星星_重力_橙色")]
	A59 = 59,
	[EnumName("小星星_重力_黄色")]
	A60 = 60,
	[EnumName("小星星_重力_绿色")]
	A61 = 61,
	[EnumName("小星星_重力_蓝色")]
	A62 = 62,
	[EnumName("小星星_重力_紫色")]
	A63 = 63,
	[EnumName("瓶子_激光_红色")]
	A64 = 64,
	[EnumName("瓶子_激光_蓝色")]
	A65 = 65,
	[EnumName("瓶子_小怪")]
	A66 = 66,
	[EnumName("小星星_加速_红色")]
	A67 = 67,
	[EnumName("小星星_加速_橙色")]
	A68 = 68,
	[EnumName("小星星_加速_黄色")]
	A69 = 69,
	[EnumName("小星星_加速_绿色")]
	A70 = 70,
	[EnumName("小星星_加速_蓝色")]
	A71 = 71,
	[EnumName("小星星_加速_紫色")]
	A72 = 72,
	[EnumName("特殊_小怪弹")]
	A73 = 73,
	[EnumName("特殊_假瓶子")]
	A74 = 74,
	[EnumName("霰弹冰晶")]
	A75 = 75,
	[EnumName("瓶子_子母弹")]
	A76 = 76,
	[EnumName("玩家导弹")]
	A77 = 77,
	[EnumName("主角_勇者徽章雪花一档")]
	A78 = 78,
	[EnumName("主角_勇者徽章雪花二档")]
	A79 = 79,
	[EnumName("主角_勇者徽章雪花三档")]
	A80 = 80,
	[EnumName("玩家蝙蝠")]
	A81 = 81,
	/// <summary>
	/// A82 to A99 form three groups, each a base label followed by labels ending 1 to 5, so every
	/// group spans six consecutive numbers.
	/// </summary>
	[EnumName("玩家砍击连段A")]
	A82 = 82,
	[EnumName("玩家砍击连段A1")]
	A83 = 83,
	[EnumName("玩家砍击连段A2")]
	A84 = 84,
	[EnumName("玩家砍击连段A3")]
	A85 = 85,
	[EnumName("玩家砍击连段A4")]
	A86 = 86,
	[EnumName("玩家砍击连段A5")]
	A87 = 87,
	[EnumName("玩家砍击连段B")]
	A88 = 88,
	[EnumName("玩家砍击连段B1")]
	A89 = 89,
	[EnumName("玩家砍击连段B2")]
	A90 = 90,
	[EnumName("玩家砍击连段B3")]
	A91 = 91,
	[EnumName("玩家砍击连段B4")]
	A92 = 92,
	[EnumName("玩家砍击连段B5")]
	A93 = 93,
	[EnumName("玩家砍击连段C")]
	A94 = 94,
	[EnumName("玩家砍击连段C1")]
	A95 = 95,
	[EnumName("玩家砍击连段C2")]
	A96 = 96,
	[EnumName("玩家砍击连段C3")]
	A97 = 97,
	[EnumName("玩家砍击连段C4")]
	A98 = 98,
	[EnumName("玩家砍击连段C5")]
	A99 = 99,
	/// <summary>
	/// A100 closes the unbroken run that starts at 0; the members that follow jump to five-digit
	/// numbers.
	/// </summary>
	[EnumName("冰锥海专用冰晶")]
	A100 = 100,
	/// <summary>
	/// From here most blocks start at a multiple of 10000 plus one, the exception being the block
	/// at 40010.
	/// </summary>
	[EnumName("札弹_常规_红色")]
	A10001 = 10001,
	[EnumName("札弹_追踪_紫色")]
	A10002 = 10002,
	[EnumName("条件减速弹")]
	A10003 = 10003,
	[EnumName("皮丝_激光弹_常规_红色")]
	A20001 = 20001,
	[EnumName("皮丝_激光弹_常规_蓝色")]
	A20002 = 20002,
	[EnumName("皮丝_星星_重力_透明蓝")]
	A20003 = 20003,
	[EnumName("皮丝_小玉_重力_深紫")]
	A20004 = 20004,
	[EnumName("皮丝_小玉_条件减速_深红")]
	A20005 = 20005,
	[EnumName("皮丝_红激光发射弹_左扫右")]
	A20006 = 20006,
	[EnumName("皮丝_红激光发射弹_右扫左")]
	A20007 = 20007,
	[EnumName("妖梦_心形弹_常规_白色")]
	A30001 = 30001,
	[EnumName("妖梦_心形弹_常规_蓝色")]
	A30002 = 30002,
	[EnumName("妖梦_心形弹_常规_红色")]
	A30003 = 30003,
	[EnumName("妖梦_小玉_常规_白色")]
	A30004 = 30004,
	[EnumName("妖梦_小玉_常规_绿色")]
	A30005 = 30005,
	[EnumName("妖梦_小玉_常规_蓝色")]
	A30006 = 30006,
	[EnumName("妖梦_小玉_常规_黄色")]
	A30007 = 30007,
	[EnumName("妖梦_小玉_加速_白色")]
	A30008 = 30008,
	[EnumName("妖梦_小玉_加速_绿色")]
	A30009 = 30009,
	[EnumName("妖梦_小玉_加速_蓝色")]
	A30010 = 30010,
	[EnumName("妖梦_小玉_加速_黄色")]
	A30011 = 30011,
	[EnumName("妖梦_小玉_延迟重力_白色")]
	A30012 = 30012,
	[EnumName("妖梦_小玉_延迟重力_绿色")]
	A30013 = 30013,
	[EnumName("妖梦_小玉_延迟重力_蓝色")]
	A30014 = 30014,
	[EnumName("妖梦_小玉_延迟重力_黄色")]
	A30015 = 30015,
	[EnumName("妖梦_剑气_常规")]
	A30016 = 30016,
	[EnumName("妖梦_剑气_加速")]
	A30017 = 30017,
	[EnumName("妖梦_特殊功能弹A")]
	A30018 = 30018,
	[EnumName("妖梦_特殊功能弹B")]
	A30019 = 30019,
	[EnumName("妖梦_灵体弹_常规")]
	A30020 = 30020,
	[EnumName("妖梦_灵体弹_追踪")]
	A30021 = 30021,
	[EnumName("妖梦_灵体弹_重力")]
	A30022 = 30022,
	[EnumName("萃香大玉_常规")]
	A30023 = 30023,
	[EnumName("萃香大玉_常规反弹")]
	A30024 = 30024,
	[EnumName("萃香大玉_重力")]
	A30025 = 30025,
	[EnumName("萃香大玉_重力反弹")]
	A30026 = 30026,
	[EnumName("萃香火球_重力子母弹")]
	A30027 = 30027,
	[EnumName("萃香火球_重力反弹")]
	A30028 = 30028,
	[EnumName("萃香火球_常规")]
	A30029 = 30029,
	[EnumName("萃香火球_常规B")]
	A30030 = 30030,
	[EnumName("萃香火球_常规_着地分裂弹")]
	A30031 = 30031,
	[EnumName("萃香火球_追踪")]
	A30032 = 30032,
	[EnumName("萃香火球_追踪_临时加速弹")]
	A30033 = 30033,
	[EnumName("萃香小火球")]
	A30034 = 30034,
	[EnumName("萃香链球弹A")]
	A30035 = 30035,
	[EnumName("萃香链球弹B")]
	A30036 = 30036,
	[EnumName("萃香车轮战子弹")]
	A30037 = 30037,
	[EnumName("萃香巨大火球弹")]
	A30038 = 30038,
	[EnumName("萃香链球弹C")]
	A30039 = 30039,
	/// <summary>
	/// This block starts at 40010 rather than 40001, and nothing is declared between 30039 and
	/// 40010.
	/// </summary>
	[EnumName("大机器人火球弹")]
	A40010 = 40010,
	[EnumName("大机器人导弹_假")]
	A40011 = 40011,
	[EnumName("大机器人导弹")]
	A40012 = 40012,
	[EnumName("大机器人火箭飞拳_右")]
	A40013 = 40013,
	[EnumName("大机器人火箭飞拳_左")]
	A40014 = 40014,
	[EnumName("大机器人小火球")]
	A40015 = 40015,
	[EnumName("小机器人导弹_假")]
	A40016 = 40016,
	[EnumName("大机器人砸地小火球")]
	A40017 = 40017,
	[EnumName("无人机专用子弹")]
	A40018 = 40018,
	[EnumName("河童地雷溅射缩小弹")]
	A50001 = 50001,
	[EnumName("河城荷取专用导弹")]
	A50002 = 50002,
	[EnumName("河城荷取电磁圈_常规")]
	A50003 = 50003,
	[EnumName("河城荷取电磁圈_加速")]
	A50004 = 50004,
	[EnumName("河城荷取电磁圈_加速_EMP")]
	A50005 = 50005,
	[EnumName("河城荷取子弹_常规")]
	A50006 = 50006,
	[EnumName("河城荷取子弹_加速")]
	A50007 = 50007,
	[EnumName("河城荷取炮台抛射弹")]
	A50008 = 50008,
	[EnumName("河城荷取炮台抛射弹_水下")]
	A50009 = 50009,
	[EnumName("河城荷取专用导弹1")]
	A50010 = 50010,
	/// <summary>
	/// Declared after A50010 but numbered 2001 to 2012, so this block sits numerically between A100
	/// and A10001 while appearing late in the list.
	/// </summary>
	[EnumName("手榴弹")]
	A2001 = 2001,
	[EnumName("笨蛋有血追踪爆炸弹")]
	A2002 = 2002,
	[EnumName("反弹冰球")]
	A2003 = 2003,
	[EnumName("铁球")]
	A2004 = 2004,
	[EnumName("有血量的子弹")]
	A2005 = 2005,
	[EnumName("河童的导弹")]
	A2006 = 2006,
	[EnumName("冰榴弹1")]
	A2007 = 2007,
	[EnumName("冰榴弹2")]
	A2008 = 2008,
	[EnumName("冰榴弹3")]
	A2009 = 2009,
	[EnumName("冰榴弹4")]
	A2010 = 2010,
	[EnumName("冰榴弹5")]
	A2011 = 2011,
	/// <summary>
	/// Its label ends in 0 although its number is the highest in this run, so the label suffixes
	/// here do not follow numeric order.
	/// </summary>
	[EnumName("冰榴弹0")]
	A2012 = 2012,
	[EnumName("射命丸文_枫叶弹_常规1")]
	A60001 = 60001,
	[EnumName("射命丸文_枫叶弹_常规2")]
	A60002 = 60002,
	[EnumName("射命丸文_枫叶弹_加速1")]
	A60003 = 60003,
	[EnumName("射命丸文_枫叶弹_加速2")]
	A60004 = 60004,
	[EnumName("射命丸文_枫叶弹_追踪1")]
	A60005 = 60005,
	[EnumName("射命丸文_枫叶弹_追踪2")]
	A60006 = 60006,
	[EnumName("射命丸文_羽翼弹_常规1")]
	A60007 = 60007,
	[EnumName("射命丸文_羽翼弹_常规2")]
	A60008 = 60008,
	[EnumName("射命丸文_羽翼弹_加速1")]
	A60009 = 60009,
	[EnumName("射命丸文_羽翼弹_加速2")]
	A60010 = 60010,
	[EnumName("射命丸文_拍照1")]
	A60011 = 60011,
	[EnumName("射命丸文_拍照2")]
	A60012 = 60012,
	[EnumName("射命丸文_拍照3")]
	A60013 = 60013,
	/// <summary>
	/// A member added after this one without an explicit value would be numbered 60015, the
	/// previous value plus one, which lies outside every other block.
	/// </summary>
	[EnumName("射命丸文_枫叶弹_追踪3")]
	A60014 = 60014,
}
