/*
 * Numbers the events and trigger conditions the game raises, each with an EnumName label. Values
 * fall into two bands. The first runs from 0 to 48, and its labels name notifications such as a
 * language change, a finished dialogue or cleared bullets. The second starts at 10001, and its
 * labels read as "when ..." conditions about the level, items, movement, hits, stages and health.
 * Because every value is explicit, adding a member never shifts an existing number, and the gaps
 * in the upper band stay unassigned.
 */
using UnityEngine;

namespace MyGame
{
    public enum EventId
    {
        /// <summary>
        /// OnLanguageChanged is 0, which is also the value of a default-initialized EventId field.
        /// </summary>
        [EnumName("语言更变事件")]
        OnLanguageChanged = 0,
        [EnumName("对话完成回调")]
        OnDialogueComplete = 1,
        [EnumName("主界面显示")]
        MainPanelShow = 2,
        [EnumName("角色走到触发点")]
        OnPlayerEnterTrigger = 3,
        [EnumName("重开战斗回调")]
        OnRestartBattle = 4,
        [EnumName("返回幕间")]
        OnReturnBack = 5,
        [EnumName("boss死亡")]
        OnBossDie = 6,
        [EnumName("战斗结束回调")]
        OnBattleComplete = 7,
        /// <summary>
        /// The three bullet-clearing members differ in scope by their labels: all bullets, only
        /// enemy bullets, or enemy bullets within a radius of the player.
        /// </summary>
        [EnumName("销毁所有子弹")]
        OnDestoryAllBullets = 8,
        [EnumName("销毁敌人所有子弹")]
        OnDestoryEnemyBullets = 9,
        [EnumName("销毁主角半径内敌人子弹")]
        OnDestoryEnemyBulletsByRadius = 10,
        /// <summary>
        /// The emitter stops likewise come in three scopes: every enemy emitter, only the non-child
        /// ones, and only the child-object ones.
        /// </summary>
        [EnumName("停止敌人所有发射器")]
        OnStopEnemyEmitters = 11,
        [EnumName("停止敌人非子物体发射器")]
        OnStopEnemyMainEmitters = 12,
        [EnumName("停止敌人所有子物体发射器")]
        OnStopEnemySubEmitters = 13,
        [EnumName("主角辅助物")]
        AuxItem_P = 14,
        [EnumName("基础发射器")]
        BaseEmitter_P = 15,
        [EnumName("符卡发射器")]
        FukaEmitter_P = 16,
        [EnumName("升级发射器")]
        LevelEmitter_P = 17,
        [EnumName("单位受击")]
        OnHit = 18,
        [EnumName("移除buff")]
        BuffRemove = 19,
        [EnumName("添加buff")]
        BuffAdd = 20,
        /// <summary>
        /// From 21 to 34 the members pair up as player and enemy variants of each bullet kind,
        /// player on the odd value and enemy on the even one, for example AccePlayer 21 and
        /// AcceEnemy 22.
        /// </summary>
        [EnumName("主角加速弹")]
        AccePlayer = 21,
        [EnumName("敌人加速弹")]
        AcceEnemy = 22,
        [EnumName("主角重力弹")]
        GravityPlayer = 23,
        [EnumName("敌人重力弹")]
        GravityEnemy = 24,
        [EnumName("主角追踪弹")]
        TracePlayer = 25,
        [EnumName("敌人追踪弹")]
        TraceEnemy = 26,
        [EnumName("主角插入弹")]
        InsertPlayer = 27,
        [EnumName("敌人插入弹")]
        InsertEnemy = 28,
        [EnumName("主角子母弹")]
        SubPlayer = 29,
        [EnumName("敌人子母弹")]
        SubEnemy = 30,
        [EnumName("主角缩放弹")]
        ScalePlayer = 31,
        [EnumName("敌人缩放弹")]
        ScaleEnemy = 32,
        [EnumName("主角反弹弹")]
        ReflectionPlayer = 33,
        [EnumName("敌人反弹弹")]
        ReflectionEnemy = 34,
        [EnumName("交互状态改变")]
        OnInteractStateUpdate = 35,
        [EnumName("交互描述提示改变")]
        OnInteractTipUpdate = 36,
        [EnumName("交互键输入")]
        OnInteractInput = 37,
        [EnumName("角色位置改变")]
        OnPlayerPositionChanged = 38,
        /// <summary>
        /// OnInteractableObjectUpdate and OnInteractableObjectAnimNameUpdate carry the same label,
        /// as do 43 with 44 and 45 with 46, so a label alone does not tell these pairs apart.
        /// </summary>
        [EnumName("交互物改变")]
        OnInteractableObjectUpdate = 39,
        [EnumName("交互物改变")]
        OnInteractableObjectAnimNameUpdate = 40,
        [EnumName("交互物特效改变")]
        OnInteractableObjectEffectUpdate = 41,
        [EnumName("交互物状态改变")]
        OnInteractableObjectStateUpdate = 42,
        [EnumName("交互物提示改变")]
        OnInteractableObjectTipUpdate = 43,
        [EnumName("交互物提示改变")]
        OnInteractableObjectLogicParamUpdate = 44,
        [EnumName("交互物位置改变")]
        OnInteractableObjectPatrolAIUpdate = 45,
        [EnumName("交互物位置改变")]
        OnInteractableObjectActiveUpdate = 46,
        [EnumName("播放音乐")]
        PlayMusic = 47,
        [EnumName("场景加载完成")]
        OnSceneLoadComplete = 48,

        /// <summary>
        /// The second band starts at 10001, well above 48, so the first band can grow by thousands
        /// of members before the two meet.
        /// </summary>
        [EnumName("进入关卡时")]
        EnterLevelScene = 10001,
        [EnumName("获取某物时")]
        GainTargetItem = 10002,
        [EnumName("购买某物时")]
        BuyTargetItem = 10003,
        [EnumName("获取任意物品时")]
        GainAnyItem = 10004,
        [EnumName("失去任意物品时")]
        LoseAnyItem = 10005,
        [EnumName("进入冲刺时")]
        EnterSprint = 10006,
        [EnumName("退出冲刺时")]
        ExitSpirnt = 10007,
        [EnumName("进入飞行时")]
        EnterFly = 10008,
        [EnumName("退出飞行时")]
        ExitFly = 10009,
        [EnumName("主角受击时")]
        PlayerHit = 10010,
        [EnumName("主角受击扣血时")]
        PlayerHitAndMinusHP = 10011,
        [EnumName("主角即将死亡时")]
        PlayerDying = 10012,
        [EnumName("跳跃时")]
        PlayerJump = 10013,
        [EnumName("落地时")]
        PlayerFall = 10014,
        [EnumName("释放符卡时")]
        ReleaseSpellCard = 10015,
        [EnumName("按下射击键时")]
        InputShoot = 10016,
        /// <summary>
        /// StageEnd through StageQuanBiWuShang, 10017 to 10022, are variants of passing a stage
        /// whose labels add conditions such as taking no damage or defeating it.
        /// </summary>
        [EnumName("通过阶段时")]
        StageEnd = 10017,
        [EnumName("无伤通过阶段时")]
        StageWuShang = 10018,
        [EnumName("击破通过阶段时")]
        StageJiPo = 10019,
        [EnumName("击破无伤通过阶段时")]
        StageJiPoWuShang = 10020,
        [EnumName("不击破通过阶段时")]
        StageNotJiPo = 10021,
        [EnumName("不击破无伤通过阶段时")]
        StageQuanBiWuShang = 10022,
        [EnumName("击败Boss时")]
        BossDie = 10023,
        [EnumName("消灭小怪时")]
        EnemySummonDie = 10024,
        [EnumName("获得至少一枚生命雪花碎片时")]
        GainSnowflakeFragment = 10025,
        [EnumName("获得至少一枚完整的生命雪花时")]
        GainSnowflake = 10026,
        [EnumName("力量等级提升时")]
        LevelUp = 10027,
        [EnumName("力量等级下降时")]
        LevelDown = 10028,
        [EnumName("力量等级降至最低时")]
        LevelDownToZero = 10029,
        [EnumName("力量等级升至最大等级时")]
        LevelUpToMax = 10030,
        [EnumName("阶段开始时")]
        StageStart = 10031,
        [EnumName("Boss战开始时")]
        BattleStart = 10032,
        /// <summary>
        /// PlayerHit1 sits at 10041 and is separate from PlayerHit at 10010; values 10033 to 10040
        /// are unassigned.
        /// </summary>
        [EnumName("主角受击时1")]
        PlayerHit1 = 10041,
        /// <summary>
        /// StageEndN equals 10050 + N for N from 1 to 15, so StageEnd7 is 10057; values 10042 to
        /// 10050 are unassigned.
        /// </summary>
        [EnumName("通过阶段1时")]
        StageEnd1 = 10051,
        [EnumName("通过阶段2时")]
        StageEnd2 = 10052,
        [EnumName("通过阶段3时")]
        StageEnd3 = 10053,
        [EnumName("通过阶段4时")]
        StageEnd4 = 10054,
        [EnumName("通过阶段5时")]
        StageEnd5 = 10055,
        [EnumName("通过阶段6时")]
        StageEnd6 = 10056,
        [EnumName("通过阶段7时")]
        StageEnd7 = 10057,
        [EnumName("通过阶段8时")]
        StageEnd8 = 10058,
        [EnumName("通过阶段9时")]
        StageEnd9 = 10059,
        [EnumName("通过阶段10时")]
        StageEnd10 = 10060,
        [EnumName("通过阶段11时")]
        StageEnd11 = 10061,
        [EnumName("通过阶段12时")]
        StageEnd12 = 10062,
        [EnumName("通过阶段13时")]
        StageEnd13 = 10063,
        [EnumName("通过阶段14时")]
        StageEnd14 = 10064,
        [EnumName("通过阶段15时")]
        StageEnd15 = 10065,
        /// <summary>
        /// The health conditions start at 10070, after the unassigned values 10066 to 10069.
        /// </summary>
        [EnumName("血量等于1")]
        HpEqual1 = 10070,
        /// <summary>
        /// HpGreaterN equals 10070 + N for N from 1 to 8, for example HpGreater3 is 10073.
        /// </summary>
        [EnumName("血量大于1")]
        HpGreater1 = 10071,
        [EnumName("血量大于2")]
        HpGreater2 = 10072,
        [EnumName("血量大于3")]
        HpGreater3 = 10073,
        [EnumName("血量大于4")]
        HpGreater4 = 10074,
        [EnumName("血量大于5")]
        HpGreater5 = 10075,
        [EnumName("血量大于6")]
        HpGreater6 = 10076,
        [EnumName("血量大于7")]
        HpGreater7 = 10077,
        [EnumName("血量大于8")]
        HpGreater8 = 10078,
        /// <summary>
        /// HpLessN equals 10077 + N for N from 2 to 9, for example HpLess5 is 10082; there is no
        /// HpLess1.
        /// </summary>
        [EnumName("血量小于2")]
        HpLess2 = 10079,
        [EnumName("血量小于3")]
        HpLess3 = 10080,
        [EnumName("血量小于4")]
        HpLess4 = 10081,
        [EnumName("血量小于5")]
        HpLess5 = 10082,
        [EnumName("血量小于6")]
        HpLess6 = 10083,
        [EnumName("血量小于7")]
        HpLess7 = 10084,
        [EnumName("血量小于8")]
        HpLess8 = 10085,
        [EnumName("血量小于9")]
        HpLess9 = 10086,
    }
}
