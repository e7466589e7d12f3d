using UnityEngine;
/// <summary>
/// Stg模式
/// </summary>
public class StgModePrucedure : BaseModePrucedure
{
}
