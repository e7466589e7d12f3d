using UnityEngine;
/// <summary>
/// 英雄模式
/// </summary>
public class HeroModePrucedure : BaseModePrucedure
{
}
