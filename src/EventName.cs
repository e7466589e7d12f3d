/// <summary>
/// Holds the text keys for game events, counters, achievements and saved values as public static
/// string fields, which field initializers set when the class is first used. Two fields with the
/// same text are equal as strings, so anything keyed by string treats them as one key. Changing a
/// value stops it from matching the old text. The fields are neither const nor readonly, so any
/// code can reassign them at runtime. Most values are Chinese phrases, while the achievement block
/// uses ASCII text that mostly equals the field name.
/// </summary>
public class EventName {
    /// <summary>
    /// Has no initializer, so it stays null until some code assigns it; every other field here
    /// starts with a value.
    /// </summary>
    public static string EnterLevel;
    // 消除轨道
    public static string Eliminate = "消除轨道";
    // 销毁全部星球
    public static string DesAllStar = "销毁全部星球";
    // 里程
    public static string Mileage = "里程";
    // 判断高度
    public static string JudgeHeight = "判断高度";
    // 更新语言
    public static string UpdateLanguage = "更新语言";
    //初始化游戏
    public static string InitGame = "初始化游戏";
    //打印日志
    public static string ShowLog = "打印日志";
    //Boss无敌
    public static string BossInvincible = "Boss无敌";
    //目标角色移动
    public static string TargetRoleMove = "目标角色移动";
    //剩余散热装置数量
    public static string SRZZCount = "剩余散热装置数量";
    //Boss动画
    public static string BossSpineAnim = "Boss动画";
    //Boss动画清除
    public static string BossSpineTrackClear = "Boss动画清除";
    //拳头
    public static string Fist = "拳头";
    //手
    public static string Hand = "手";
    //远屏
    public static string YuanPint = "远屏";
    //分身小怪延迟消失
    public static string DelayDesPatrol = "分身小怪延迟消失";
    //继续散热装置
    public static string OpenSRZZ = "继续散热装置";
    //暂停散热装置
    public static string CloseSRZZ = "暂停散热装置";
    //追逐战击毁无人机数量
    public static string KillRobotCount = "追逐战击毁无人机数量";
    //散热装置临时性暂停逻辑
    public static string SRZZTempClose = "散热装置临时性暂停逻辑";
    //散热装置临时性开启逻辑
    public static string SRZZTempOpen = "散热装置临时性开启逻辑";
    //散热装置玩法结束
    public static string SRZZFinish = "散热装置玩法结束";
    // 播放动画
    public static string PlayAnim = "播放动画";
    // 追逐战战前演出
    public static string ZZZPerformance = "追逐战战前演出";
    /// <summary>
    /// Its text begins with the ZZZPerformance value but is a separate key, so an exact match on
    /// one never matches the other.
    /// </summary>
    public static string ZZZPerformanceFinish = "追逐战战前演出对话结束";
    // 设置相机高度偏移
    public static string SetCameraOffsetY = "设置相机高度偏移";
    // 主角等级
    public static string PlayerLevel = "主角等级";
    // 主角血量
    public static string PlayerHp = "主角血量";
    // 散热器数量
    public static string SanReZhuangZhiCount = "散热器数量";
    // 散热器温度
    public static string SanReZhuangZhiT = "散热器温度";
    // 获取追逐战插槽
    public static string AddSlot = "获取追逐战插槽";
    // 物资
    public static string CallGoods = "物资";
    // 火力支援
    public static string FireSupport = "火力支援";
    // buff属性
    public static string BuffAdd = "Buff";
    // 头部瞄准
    public static string Head = "头部瞄准";
    // 左手瞄准
    public static string HandLeft = "左手瞄准";
    // 右手瞄准
    public static string HandRight = "右手瞄准";
    // BOSS血量比例
    public static string BossHpRate = "Boss血量比例";
    // 剩余手的数量
    public static string RemainHandCount = "剩余手的数量";
    // Boss与主角距离
    public static string BossAndPlayerDistance = "Boss与主角距离";
    // 当前关卡ID
    public static string CurLevelId = "当前关卡ID";
    // 通用雾散
    public static string FogDisperseAction = "通用雾散";
    // 打开视频界面
    public static string ShowVideo = "打开视频";
    // 清理半径子弹
    public static string QLBJZD = "清理半径子弹";

    // -----成就
    public static string NewIntermission = "新幕间";
    /// <summary>
    /// From here the achievement keys switch to ASCII text. String equality is exact and
    /// case-sensitive, so LevelX and levelx would be different keys.
    /// </summary>
    public static string Level = "LevelX";
    public static string ChallengingLevel1 = "ChallengingLevel1X";//挑战关击破xxxx开枪
    public static string ChallengingLevel2 = "ChallengingLevel2X";
    public static string ChallengingLevel4 = "ChallengingLevel4X";
    /// <summary>
    /// The UnlockedProp and UnlockedSpellCard keys store their own field name as text, so renaming
    /// a field does not change its key, but editing the string does.
    /// </summary>
    public static string UnlockedProp1 = "UnlockedProp1";
    public static string UnlockedProp2 = "UnlockedProp2";
    public static string UnlockedProp3 = "UnlockedProp3";
    public static string UnlockedProp4 = "UnlockedProp4";
    public static string UnlockedProp5 = "UnlockedProp5";
    //------解锁大招
    public static string UnlockedProp6 = "UnlockedProp6";
    public static string UnlockedProp7 = "UnlockedProp7";

    public static string UnlockedSpellCard1 = "UnlockedSpellCard1";
    public static string UnlockedSpellCard2 = "UnlockedSpellCard2";
    public static string UnlockedSpellCard3 = "UnlockedSpellCard3";
    public static string UnlockedSpellCard4 = "UnlockedSpellCard4";
    public static string UnlockedSpellCard5 = "UnlockedSpellCard5";
    public static string UnlockedSpellCard6 = "UnlockedSpellCard6";
    /// <summary>
    /// Move, Fly, Sprint and Hit keys each come in five numbered tiers; the digit is part of the
    /// text, so each tier is an unrelated key to a string lookup.
    /// </summary>
    public static string MoveDistance1 = "MoveDistance1";
    public static string MoveDistance2 = "MoveDistance2";
    public static string MoveDistance3 = "MoveDistance3";
    public static string MoveDistance4 = "MoveDistance4";
    public static string MoveDistance5 = "MoveDistance5";
    public static string FlyDistance1 = "FlyDistance1";
    public static string FlyDistance2 = "FlyDistance2";
    public static string FlyDistance3 = "FlyDistance3";
    public static string FlyDistance4 = "FlyDistance4";
    public static string FlyDistance5 = "FlyDistance5";
    public static string SprintDistance1 = "SprintDistance1";
    public static string SprintDistance2 = "SprintDistance2";
    public static string SprintDistance3 = "SprintDistance3";
    public static string SprintDistance4 = "SprintDistance4";
    public static string SprintDistance5 = "SprintDistance5";
    public static string HitTimes1 = "HitTimes1";
    public static string HitTimes2 = "HitTimes2";
    public static string HitTimes3 = "HitTimes3";
    public static string HitTimes4 = "HitTimes4";
    public static string HitTimes5 = "HitTimes5";
    /// <summary>
    /// The single-word achievement keys from here to Sleep also store their field name as text.
    /// </summary>
    public static string FirstEnterBar = "FirstEnterBar";
    public static string ZZZPerfect = "ZZZPerfect";
    public static string DieBySupply = "DieBySupply";
    public static string IceDash = "IceDash";
    public static string Fumo = "Fumo";
    public static string RocketFirst = "RocketFirst";
    public static string FirstEnterTrain = "FirstEnterTrain";
    public static string Idle20MInTrain = "Idle20MInTrain";
    public static string FirstDie = "FirstDie";
    public static string HP9 = "HP9";
    public static string Beer = "Beer";
    public static string Sword = "Sword";
    public static string GZZY = "GZZY";
    public static string Double = "Double";
    public static string IceShield = "IceShield";
    public static string Drum = "Drum";
    public static string Suck = "Suck";
    public static string Eat = "Eat";
    public static string Storm = "Storm";
    public static string Besom = "Besom";
    public static string Sleep = "Sleep";

    /// <summary>
    /// Achievement keys return to Chinese text here; ChickenCap and Cap below hold different
    /// strings, so one cannot stand in for the other.
    /// </summary>
    public static string ChickenCap = "解锁鸡鸡帽";
    public static string KnowAllDranelor = "和全部兔子进行对话";
    public static string KnowFatDranelorAllFood = "知道肥宅兔子吃过的全部东西";
    public static string Cap = "鸡鸡帽";
    public static string DesPlayerSummon = "销毁主角创造物";

    /// <summary>
    /// 播放对话
    /// </summary>
    public static string DranelorSingleDialogue = "杂鱼一次性对话";

    public static string EnemyHP = "敌人血量";
    public static string DefaultGravity = "默认重力弹";
    public static string BossDes = "Boss销毁";

    //进入选中关卡
    public static string EnterSelectedTask = "进入选中关卡";

    //转场遮罩颜色
    public static string ZhuanChangMask = "转场遮罩";

    //演出，设置演出小人动画匹配ID
    public static string SetSpineAnim = "小人动画";

    //挑战关回来
    public static string ChallengingBack = "挑战关回来";

    //更新补丁里随机值缓存
    public static string PatchRandom = "补丁随机值";

    //历史关键剧情的立绘对话
    public static string HistoryDialogue = "历史立绘对话";

    //历史关键剧情的气泡对话
    public static string HistoryBubbleDialogue = "历史气泡对话";

    /// <summary>
    /// FadeInMask and FadeOutMask are a separate pair from ZhuanChangMask above, each with its own
    /// text.
    /// </summary>
    public static string FadeInMask = "淡入遮罩";
    public static string FadeOutMask = "淡出遮罩";

    /// <summary>
    /// LayerUp and LayerReset are separate keys with unrelated texts.
    /// </summary>
    public static string LayerUp = "升级层级";
    public static string LayerReset = "重置层级";

    public static string ExecutePerformanc = "执行演出";

    public static string OpenPanel = "打开界面";

    /// <summary>
    /// Dialogue and BubbleDialogue differ from the History variants above and from DialogueId and
    /// BubbleDialogueId further down; each is a distinct string.
    /// </summary>
    public static string Dialogue = "立绘对话";
    public static string BubbleDialogue = "气泡对话";

    public static string HideBanLing = "隐藏半灵";
    public static string ShowBanLing = "显示半灵";

    public static string CurLevelState = "当前通关状态";
    public static string PlayIntermissionMusic = "播放幕间音乐";

    /// <summary>
    /// ZhuanChange holds different text from ZhuanChangMask, so the two are separate keys.
    /// </summary>
    public static string ZhuanChange = "转场";
    public static string PerformanceFinish = "大演出结束";

    /// <summary>
    /// Six NPC keys that share the NPC prefix in both name and text but are still six whole,
    /// distinct strings.
    /// </summary>
    public static string NPCCreate = "NPC创建";
    public static string NPCMove = "NPC移动";
    public static string NPCSpineAnim = "NPC动画";
    public static string NPCRemove = "NPC移除";
    public static string NPCHide = "NPC隐藏";
    public static string NPCShow = "NPC显示";

    /// <summary>
    /// PlaySound differs from PlayMusic further down; they are two keys.
    /// </summary>
    public static string PlaySound = "播放音效";
    public static string UpdatePatch = "刷新补丁";

    public static string PerformanceFinishAll = "演出全部结束";
    public static string EnemyCanShoot = "敌人能射击";

    public static string JumpTimes = "跳跃次数";
    public static string FlyTimes = "飞行次数";
    public static string SprintTimes = "冲刺次数";
    public static string SpellCardUsedTimes = "符卡使用次数";
    /// <summary>
    /// This HitTimes holds Chinese text, unlike the ASCII HitTimes1 to HitTimes5 keys above, so the
    /// counter and the tier keys never match each other.
    /// </summary>
    public static string HitTimes = "受伤次数";
    public static string Deaths = "死亡次数";

    public static string ShowSceneName = "显示场景名";
    public static string ShowBgmName = "显示音乐名";

    public static string HistoryMangaCount = "看过的漫画数量";

    public static string MainSpellCardCount = "主线符卡数量";
    public static string NoHitTaskCount = "无伤任务数量";

    public static string AchievementItemReset1 = "成就界面1元素重置";
    public static string AchievementItemReset2 = "成就界面2元素重置";
    public static string PlayerFree = "自由行动";
    public static string UnclaimedAwardsCount = "未领取奖励数量";

    public static string RailSpeed = "车速";

    public static string BubbleDialogueFinish = "气泡对话结束";

    /// <summary>
    /// ComplexPerformance and SimplePerformance are distinct from PerformanceFinish and
    /// PerformanceFinishAll, whose texts differ again.
    /// </summary>
    public static string ComplexPerformance = "大演出";
    public static string SimplePerformance = "小演出";

    /// <summary>
    /// Dic4's text does not follow the numbered pattern of Dic1 to Dic3, so it cannot be produced
    /// by appending a digit to their shared prefix; SaveDic4 further down holds different text
    /// again.
    /// </summary>
    public static string Dic1 = "字典1";//大关卡
    public static string Dic2 = "字典2";//暂时不用
    public static string Dic3 = "字典3";//暂时不用
    public static string Dic4 = "演出字典";//演出关卡

    /// <summary>
    /// 打开成就界面
    /// </summary>
    public static string Achievement = "成就";

    /// <summary>
    /// 打开背包界面
    /// </summary>
    public static string Knapsack = "背包";

    public static string UpdateKetTip = "更新按键提示";
    public static string Award = "奖励";

    //Boss与主角距离 x轴上
    public static string BossPlayerInterval_X = "Boss与主角X距离";
    /// <summary>
    /// Versions holds exactly the same text as Vision further down, so the two names act as one key
    /// in any string comparison.
    /// </summary>
    public static string Versions = "版本进度";
    public static string Week = "星期";

    //关卡状态
    public static string TaskState = "任务状态";

    //幕间进度
    public static string IntermissionLevel = "幕间进度";

    //跳转指定关卡，任务UI，状态要修改
    public static string GotoTargetTask = "选任务";

    //跳转指定关卡，关卡UI，状态要修改
    public static string GotoTargetLevel = "选关";

    //下一关
    public static string GotoNextLevel = "下一关";

    //销毁护盾
    public static string DesShield = "销毁护盾";

    //气泡对话ID
    public static string BubbleDialogueId = "气泡对话ID";
    //对话ID
    public static string DialogueId = "对话ID";
    //HP生命雪花
    public static string CurHP = "生命雪花";
    /// <summary>
    /// SnowflakeFragment and FragmentCount at the end hold different texts and are separate keys.
    /// </summary>
    public static string SnowflakeFragment = "生命雪花碎片";
    public static string Coin = "代币";

    /// <summary>
    /// CurLevel and CurExp differ from PlayerLevel above, which holds its own text.
    /// </summary>
    public static string CurExp = "经验";
    public static string CurLevel = "等级";
    
    //无敌时长
    public static string InvincibleTime = "无敌时长";
    /// <summary>
    /// EffectInvincibleTime is a separate key from InvincibleTime; its text ends with
    /// InvincibleTime's text, but the two are not equal.
    /// </summary>
    public static string EffectInvincibleTime = "技能无敌时长";

    //全阶段无伤
    public static string AllStageNoHit = "全阶段无伤";
    //全阶段拖时间
    public static string AllStageNoKill = "全阶段拖时间";
    //Miss吐槽
    public static string Miss = "Miss";

    public static string RemoveItem = "移除物品";

    public static string DMZ = "戴帽子";
    public static string ZMZ = "摘帽子";

    public static string OpenLinght = "开灯";
    public static string CloseLinght = "关灯";

    //符卡范围消弹
    //绝对零度
    public static string SpellCardDesBullet="符卡范围消弹";
    public static string JueDuiLingDu = "绝对零度";

    //法阵消失
    public static string FZXS="法阵消失";
    //法阵出现
    public static string FZCX="法阵出现";

    public static string InitAux="初始化辅助物";
    public static string BanAux="禁用辅助物";

    /// <summary>
    /// 进入飞行模式
    /// </summary>
    public static string EnterFly="进入飞行";
    /// <summary>
    /// 退出飞行模式
    /// </summary>
    public static string ExitFly="退出飞行";

    /// <summary>
    /// 到达了指定部位
    /// </summary>
    public static string ShowAux="显示辅助物";
    /// <summary>
    /// HideAux pairs with ShowAux above, and together with InitAux and BanAux it makes four
    /// distinct keys.
    /// </summary>
    public static string HideAux="隐藏辅助物";

    public static string OtherQingPing="其他物体释放清屏";

    public static string CreatePrefabToWorldPos="创建预制体到世界坐标";

    public static string ZZZProgress="追逐战时间";

    public static string SpecialAttack="特殊攻击";

    public static string PlayerState="主角状态";

    public static string ChangeIntermission="切换幕间";

    public static string Communication="通讯对话";

    public static string StartZZZ="开始追逐战";

    public static string XDCJB="消弹冲击波";

    public static string GamepadShake="手柄震动";

    public static string CameraMove="镜头移动";
    public static string CameraSize = "镜头缩放";
    public static string CameraFocus = "镜头聚焦";
    public static string CameraFollow = "镜头释放";
    public static string CameraShake="镜头震动";

    public static string CreateTempAirWall="创建临时空气墙";

    /// <summary>
    /// ChangeBgmTrack, PlayMusic, BGMClose, BGMVolume and BGMVolumeRate are five separate keys.
    /// </summary>
    public static string ChangeBgmTrack="BGM轨道";

    public static string PlayMusic="播放音乐";

    public static string BGMClose="关闭音乐";

    /// <summary>
    /// BGMVolumeRate's text is not derived from BGMVolume's; they are independent keys.
    /// </summary>
    public static string BGMVolume="BGM音量";
    public static string BGMVolumeRate="BGM音量比率";

    public static string BattleStart="开始战斗";

    /// <summary>
    /// Four emitter-stop keys, each a separate string with no text shared between the all-emitter
    /// and boss-only variants.
    /// </summary>
    public static string StopBossAllEmitter="停止Boss所有发射器";
    public static string StopAllEmitter="停止所有发射器";
    public static string StopEnemyAllEmitter="停止敌人所有发射器";
    public static string StopBossSummonEmitetr="停止敌人召唤物发射器";

    public static string DesAllBossSummon="销毁敌人所有子物体";

    /// <summary>
    /// DesAllBullets, DesAllEnemyBullets, DesPlayerRadiusEnemyBullets, QLBJZD and
    /// SpellCardDesBullet are all different strings.
    /// </summary>
    public static string DesAllBullets="销毁全部子弹";
    public static string DesAllEnemyBullets="销毁全部敌人子弹";

    public static string ZZZP1Finish="追逐战P1结束";

    public static string ShowSanReZhuangZhi="显示散热装置";

    public static string PlayerTriggerNextEvent="触发下一事件";

    //执行下一个演出事件
    public static string NextAction="执行下一个演出事件";
    /// <summary>
    /// NextStep and SetStep are separate from NextAction just above.
    /// </summary>
    public static string NextStep="下一步骤";
    public static string SetStep="设置步骤";

    public static string BossPerformance="Boss演出";

    public static string CreateBoss="创建BOSS";

    public static string DesPlayerRadiusEnemyBullets="范围消弹";

    public static string CreateAndOpenEmitter="创建并开启发射器";

    public static string ShowTC="弹窗出现";
    public static string ClearTC="关闭弹窗";

    /// <summary>
    /// Pause and Resume are a pair of distinct keys.
    /// </summary>
    public static string Pause="暂停";
    public static string Resume="恢复";

    public static string BtnReset="按钮重置";

    public static string ChangeColliderIndex="改变Boss碰撞器";

    public static string SaveDic4="保存演出字典数据";

    /// <summary>
    /// Same text as Versions, so both fields name one key; SaveVision is a different string.
    /// </summary>
    public static string Vision="版本进度";
    public static string SaveVision="存档版本进度";

    public static string ReimuBack="灵梦那返回";
    public static string DoremyBack="哆来咪那返回";

    /// <summary>
    /// The two intermission keys carry the numbers in opposite order in both name and text.
    /// </summary>
    public static string Intermission7To10="幕间7进入";
    public static string Intermission10To7="幕间10返回";

    public static string FragmentCount="碎片数量";
}
