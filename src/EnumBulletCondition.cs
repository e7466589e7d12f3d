/// <summary>
/// Names the conditions a bullet can test, with None numbered 0 and DistanceWithPlayer implicitly
/// numbered 1.
/// </summary>
public enum EnumBulletCondition
{
	None,
	[EnumName("与主角距离")]
	DistanceWithPlayer     /* 与主角距离 */
}
