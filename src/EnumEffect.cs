/// <summary>
/// Names effect kinds with explicit numbers, where None and its alias Null share 0 and A999 is
/// written before A1.
/// </summary>
public enum EnumEffect
{
	None = 0,
	/// <summary>
	/// No effect: the same value as None.
	/// </summary>
	Null = None,
	/// <summary>
	/// Because None and Null hold the same value, Enum.ToString on 0 may return either name, so
	/// code should compare values rather than names.
	/// </summary>
	[EnumName("空特效")]
	A999 = 999,
	[EnumName("测试特效1")]
	A1 = 1,
	[EnumName("测试特效2")]
	A2 = 2,
	[EnumName("测试特效3")]
	A3 = 3,
	[EnumName("测试特效4")]
	A4 = 4,
	[EnumName("测试特效5")]
	A5 = 5,
	[EnumName("冰命中")]
	A6 = 6,
	[EnumName("飞刀爆炸")]
	A7 = 7,
	[EnumName("圣爆")]
	A8 = 8,
	[EnumName("分身销毁")]
	A9 = 9,
	[EnumName("导弹爆炸")]
	A10 = 10,
	[EnumName("砍击命中")]
	A11 = 11,
	[EnumName("冰命中_冰锥海")]
	A12 = 12,
	[EnumName("导弹范围爆炸")]
	A13 = 13,
	[EnumName("小无人机爆炸")]
	A14 = 14,
	[EnumName("能量炮弹爆炸")]
	A15 = 15,
	[EnumName("冰榴弹范围爆炸")]
	A16 = 16,
	[EnumName("羽翼范围爆炸")]
	A17 = 17,
}
