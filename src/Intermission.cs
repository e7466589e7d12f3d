/// <summary>
/// 暂停菜单“返回”去往的关卡id（GameManager.Back 以它查 cfgLevel）
/// </summary>
public enum Intermission
{
    /// <summary>
    /// Back from a battle to the hub (level -1): PausePanel sets BattleSceneBack before going there.
    /// </summary>
    主线 = -1,
    /// <summary>
    /// Back from the hub, or from task 1 before the hub opens, to the main-menu level (-2).
    /// </summary>
    中间区 = -2,
}
