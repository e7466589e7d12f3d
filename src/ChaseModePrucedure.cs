using UnityEngine;
/// <summary>
/// 追逐模式
/// </summary>
public class ChaseModePrucedure : BaseModePrucedure
{
}
