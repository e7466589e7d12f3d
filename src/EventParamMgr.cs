/*
 * Keeps fourteen float parameters, a player and an enemy value for each of seven effects, and
 * exposes each one through a named event. The static constructor registers one handler per field
 * with EventMgr, keyed by the matching EventId member's name. Each handler passes the field's
 * current value, the event arguments and a setter lambda to ToolFun.EventTemplate, with
 * OwnerType.None. Registration happens only when the runtime first initializes the class, which is
 * triggered by the first use of one of its static members.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Has no instance members; all state is static and shared across the program.
/// </summary>
public class EventParamMgr
{
    #region 参数

    /// <summary>
    /// Every field starts at 0 until a handler writes it; being public, other code may also assign
    /// it directly.
    /// </summary>
    public static float AccePlayer;
    public static float AcceEnemy;
    public static float GravityPlayer;
    public static float GravityEnemy;
    public static float TracePlayer;
    public static float TraceEnemy;
    public static float InsertPlayer;
    public static float InsertEnemy;
    public static float SubPlayer;
    public static float SubEnemy;
    public static float ScalePlayer;
    public static float ScaleEnemy;

    public static float ReflectionPlayer;
    public static float ReflectionEnemy;
    #endregion
    
    /// <summary>
    /// Each key comes from EventId.ToString(), which yields the enum member's name, so renaming an
    /// EventId member changes the key its handler is registered under.
    /// </summary>
    static EventParamMgr(){
        EventMgr.RegisterEvent(EventId.AccePlayer.ToString(), AccePlayerEvent);
        EventMgr.RegisterEvent(EventId.AcceEnemy.ToString(), AcceEnemyEvent);

        EventMgr.RegisterEvent(EventId.GravityPlayer.ToString(), GravityPlayerEvent);
        EventMgr.RegisterEvent(EventId.GravityEnemy.ToString(), GravityEnemyEvent);

        EventMgr.RegisterEvent(EventId.TracePlayer.ToString(), TracePlayerEvent);
        EventMgr.RegisterEvent(EventId.TraceEnemy.ToString(), TraceEnemyEvent);

        EventMgr.RegisterEvent(EventId.InsertPlayer.ToString(), InsertPlayerEvent);
        EventMgr.RegisterEvent(EventId.InsertEnemy.ToString(), InsertEnemyEvent);
        
        EventMgr.RegisterEvent(EventId.SubPlayer.ToString(), SubPlayerEvent);
        EventMgr.RegisterEvent(EventId.SubEnemy.ToString(), SubEnemyEvent);
        
        EventMgr.RegisterEvent(EventId.ScalePlayer.ToString(), ScalePlayerEvent);
        EventMgr.RegisterEvent(EventId.ScaleEnemy.ToString(), ScaleEnemyEvent);
        
        EventMgr.RegisterEvent(EventId.ReflectionPlayer.ToString(), ReflectionPlayerEvent);
        EventMgr.RegisterEvent(EventId.ReflectionEnemy.ToString(), ReflectionEnemyEvent);
    }
    
    #region 参数事件

    /// <summary>
    /// 玩家加速
    /// </summary>
    private static object AccePlayerEvent(object[] arg){
        // The float argument is a copy, so the lambda is the only path by which EventTemplate can
        // change AccePlayer; the handler returns whatever the template returns.
        return ToolFun.EventTemplate(AccePlayer, arg, i=> AccePlayer = i, OwnerType.None);
    }

    /// <summary>
    /// 敌人加速
    /// </summary>
    private static object AcceEnemyEvent(object[] arg){
        return ToolFun.EventTemplate(AcceEnemy, arg, i=> AcceEnemy = i, OwnerType.None);
    }

    /// <summary>
    /// 玩家重力
    /// </summary>
    private static object GravityPlayerEvent(object[] arg){
        return ToolFun.EventTemplate(GravityPlayer, arg, i=> GravityPlayer = i, OwnerType.None);
    }

    /// <summary>
    /// 敌人重力
    /// </summary>
    private static object GravityEnemyEvent(object[] arg){
        return ToolFun.EventTemplate(GravityEnemy, arg, i=> GravityEnemy = i, OwnerType.None);
    }

    /// <summary>
    /// 玩家追踪
    /// </summary>
    private static object TracePlayerEvent(object[] arg){
        return ToolFun.EventTemplate(TracePlayer, arg, i=> TracePlayer = i, OwnerType.None);
    }

    /// <summary>
    /// 敌人追踪
    /// </summary>
    private static object TraceEnemyEvent(object[] arg){
        return ToolFun.EventTemplate(TraceEnemy, arg, i=> TraceEnemy = i, OwnerType.None);
    }

    /// <summary>
    /// 玩家插入
    /// </summary>
    private static object InsertPlayerEvent(object[] arg){
        return ToolFun.EventTemplate(InsertPlayer, arg, i=> InsertPlayer = i, OwnerType.None);
    }

    /// <summary>
    /// 敌人插入
    /// </summary>
    private static object InsertEnemyEvent(object[] arg){
        return ToolFun.EventTemplate(InsertEnemy, arg, i=> InsertEnemy = i, OwnerType.None);
    }
    /// <summary>
    /// 玩家减速
    /// </summary>
    private static object SubPlayerEvent(object[] arg){
        return ToolFun.EventTemplate(SubPlayer, arg, i=> SubPlayer = i, OwnerType.None);
    }

    /// <summary>
    /// 敌人减速
    /// </summary>
    private static object SubEnemyEvent(object[] arg){
        return ToolFun.EventTemplate(SubEnemy, arg, i=> SubEnemy = i, OwnerType.None);
    }

    /// <summary>
    /// 玩家变速
    /// </summary>
    private static object ScalePlayerEvent(object[] arg){
        return ToolFun.EventTemplate(ScalePlayer, arg, i=> ScalePlayer = i, OwnerType.None);
    }

    /// <summary>
    /// 敌人变速
    /// </summary>
    private static object ScaleEnemyEvent(object[] arg){
        return ToolFun.EventTemplate(ScaleEnemy, arg, i=> ScaleEnemy = i, OwnerType.None);
    }

    /// <summary>
    /// 玩家反射
    /// </summary>
    private static object ReflectionPlayerEvent(object[] arg){
        return ToolFun.EventTemplate(ReflectionPlayer, arg, i=> ReflectionPlayer = i, OwnerType.None);
    }

    /// <summary>
    /// 敌人反射
    /// </summary>
    private static object ReflectionEnemyEvent(object[] arg){
        // Same pattern as every handler above. The field named in the argument and the one in the
        // lambda must be the same, or reads and writes would go to different fields.
        return ToolFun.EventTemplate(ReflectionEnemy, arg, i=> ReflectionEnemy = i, OwnerType.None);
    }
    #endregion
}
