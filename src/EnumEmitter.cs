/// <summary>
/// Names emitter kinds, numbered 0 to 17 in declaration order, with every member except None
/// labelled through EnumName.
/// </summary>
public enum EnumEmitter
{
	None = 0,
	[EnumName("测试发射器1")]
	A1 = 1,
	[EnumName("测试发射器2")]
	A2 = 2,
	[EnumName("测试发射器3")]
	A3 = 3,
	[EnumName("测试发射器4")]
	A4 = 4,
	[EnumName("测试发射器5")]
	A5 = 5,
	[EnumName("测试发射器")]
	A6 = 6,
	[EnumName("测试扇形普通发射器")]
	A7 = 7,
	[EnumName("测试扇形随机发射器")]
	A8 = 8,
	[EnumName("测试抓握发射器")]
	A9 = 9,
	[EnumName("测试自定义发射器")]
	A10 = 10,
	[EnumName("一枚追踪弹")]
	A11 = 11,
	[EnumName("两枚追踪弹")]
	A12 = 12,
	[EnumName("三枚追踪弹")]
	A13 = 13,
	[EnumName("四枚追踪弹")]
	A14 = 14,
	[EnumName("五枚追踪弹")]
	A15 = 15,
	[EnumName("暴风雪发射器")]
	A16 = 16,
	/// <summary>
	/// As the last member it has no trailing comma, so one must be added before another member is
	/// declared after it.
	/// </summary>
	[EnumName("三枚追踪蝙蝠弹")]
	A17 = 17
}
