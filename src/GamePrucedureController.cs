using UnityEngine;
/// <summary>
/// 游戏流程控制器
/// </summary>
public class GamePrucedureController : FsmBase
{
}
