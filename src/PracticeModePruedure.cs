using UnityEngine;
/// <summary>
/// 练习场模式
/// </summary>
public class PracticeModePruedure : BaseModePrucedure
{
}
