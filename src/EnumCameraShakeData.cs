/// <summary>
/// Names camera shake presets without explicit values, so each member takes its position, None as 0
/// through A15 as 15, and inserting a member anywhere but the end renumbers every member after it.
/// </summary>
public enum EnumCameraShakeData
{
	None,
	[EnumName("主角受击")]
	A1,
	[EnumName("Boss阶段结束")]
	A2,
	[EnumName("战后小震动")]
	A3,
	[EnumName("战后大震动")]
	A4,
	[EnumName("魔炮振动")]
	A5,
	[EnumName("砸地振动")]
	A6,
	[EnumName("通用长震动")]
	A7,
	[EnumName("月球撞地震动")]
	A8,
	[EnumName("短魔炮振动")]
	A9,
	[EnumName("幕间2演出震动")]
	A10,
	[EnumName("幕间3演出震动")]
	A11,
	[EnumName("幕间6短震动")]
	A12,
	[EnumName("幕间6长震动")]
	A13,
	[EnumName("幕间6长震动B")]
	A14,
	[EnumName("小火箭震动")]
	A15
}
