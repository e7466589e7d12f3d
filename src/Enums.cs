/*
 * Declares the integer-valued enums used to name configured content: interactable object ids,
 * intermission entries, presentation-chain patch types and prefab ids. Each member except the None
 * entries carries an EnumName attribute holding a Chinese display label. In every enum but the
 * patch-type one, a member's name ends in its own number, so the value can be read off the name.
 * Values are set explicitly, so adding or reordering members leaves existing numbers unchanged.
 * Declaration order carries no meaning, and Enum.GetValues returns the members sorted by value.
 */
using System . Collections . Generic ;
using UnityEngine ;

#region 枚举

#region 单位配置

/// <summary>
/// Values come in bands rather than one sequence: 1–13, 99, 101–120, 211–213, 500–509, and the
/// singles 5000, 5001 and 9999. None takes the implicit value 0.
/// </summary>
public enum EnumInteractableObject
{
	/// <summary>
	/// 创建Actor UnitConfig.xlsx 中 InteractableObjectConfig 页签对应的 InteractableObjectId 枚举，但是不允许后端使用
	/// </summary>
	None ,
	/// <summary>
	/// Declared first but numerically the largest; only the number counts. A reused number would
	/// still compile, and two names would then alias one value.
	/// </summary>
	[EnumName("幕间")]
	EnumInteractableObject9999 = 9999 ,
	[EnumName("成就墙")]
	EnumInteractableObject1 = 1 ,
	[EnumName("留声机")]
	EnumInteractableObject2 = 2 ,
	[EnumName("床")]
	EnumInteractableObject3 = 3 ,
	[EnumName("时空罗盘")]
	EnumInteractableObject4 = 4 ,
	[EnumName("书")]
	EnumInteractableObject5 = 5 ,
	[EnumName("铃仙")]
	EnumInteractableObject6 = 6 ,
	[EnumName("弟弟")]
	EnumInteractableObject7 = 7 ,
	[EnumName("勤劳兔子")]
	EnumInteractableObject8 = 8 ,
	[EnumName("肥宅兔子")]
	EnumInteractableObject9 = 9 ,
	[EnumName("报童兔子")]
	EnumInteractableObject10 = 10 ,
	[EnumName("杂鱼兔子1")]
	EnumInteractableObject11 = 11 ,
	[EnumName("杂鱼兔子2")]
	EnumInteractableObject12 = 12 ,
	[EnumName("杂鱼兔子3")]
	EnumInteractableObject13 = 13 ,
	/// <summary>
	/// Each _1 entry is its base object's value plus 100: 成就墙 is 1 and 成就墙_1 is 101, and 书 5
	/// becomes 105. Objects 3, 6, 7, 10 and 13 have no _1 entry.
	/// </summary>
	[EnumName("成就墙_1")]
	EnumInteractableObject101 = 101 ,
	[EnumName("留声机_1")]
	EnumInteractableObject102 = 102 ,
	[EnumName("时空罗盘_1")]
	EnumInteractableObject104 = 104 ,
	[EnumName("书_1")]
	EnumInteractableObject105 = 105 ,
	[EnumName("勤劳兔子_1")]
	EnumInteractableObject108 = 108 ,
	[EnumName("肥宅兔子_1")]
	EnumInteractableObject109 = 109 ,
	[EnumName("杂鱼兔子1_1")]
	EnumInteractableObject111 = 111 ,
	[EnumName("杂鱼兔子2_1")]
	EnumInteractableObject112 = 112 ,
	/// <summary>
	/// Shares its label with value 6, so the two members show the same text and a lookup from label
	/// back to value cannot tell them apart.
	/// </summary>
	[EnumName("铃仙")]
	EnumInteractableObject120 = 120 ,
	[EnumName("动画萃香")]
	EnumInteractableObject500 = 500 ,
	[EnumName("睡觉笨蛋")]
	EnumInteractableObject5000 = 5000 ,
	[EnumName("竞技场显示器")]
	EnumInteractableObject5001 = 5001 ,
	/// <summary>
	/// _J entries sit in the 500 band but are not base plus 500: 杂鱼兔子1 is 11, while 杂鱼兔子1_J is 501.
	/// </summary>
	[EnumName("杂鱼兔子1_J")]
	EnumInteractableObject501 = 501 ,
	[EnumName("杂鱼兔子2_J")]
	EnumInteractableObject502 = 502 ,
	[EnumName("杂鱼兔子3_J")]
	EnumInteractableObject503 = 503 ,
	[EnumName("一号机_J")]
	EnumInteractableObject504 = 504 ,
	[EnumName("二号机_J")]
	EnumInteractableObject505 = 505 ,
	[EnumName("三号机_J")]
	EnumInteractableObject506 = 506 ,
	[EnumName("多萝西_J")]
	EnumInteractableObject507 = 507 ,
	[EnumName("报童兔子_J")]
	EnumInteractableObject508 = 508 ,
	[EnumName("肥宅兔子_J")]
	EnumInteractableObject509 = 509 ,
	/// <summary>
	/// Declared after the 500 band, yet its value of 99 is lower than any of them. Like 9999, it
	/// stands outside the other bands.
	/// </summary>
	[EnumName("幕间10铃仙代餐")]
	EnumInteractableObject99 = 99 ,
	[EnumName("交互点1")]
	EnumInteractableObject211 = 211 ,
	[EnumName("交互点2")]
	EnumInteractableObject212 = 212 ,
	[EnumName("交互点3")]
	EnumInteractableObject213 = 213 ,
}
#endregion

#region 单位配置

/// <summary>
/// Intermission ids 1 to 10, contiguous. All ten carry the identical label, so the attribute cannot
/// distinguish them and the number alone identifies an intermission.
/// </summary>
public enum EnumIntermission
{
	None ,
	[EnumName("幕间配置")]
	EnumIntermission1 = 1 ,
	[EnumName("幕间配置")]
	EnumIntermission2 = 2 ,
	[EnumName("幕间配置")]
	EnumIntermission3 = 3 ,
	[EnumName("幕间配置")]
	EnumIntermission4 = 4 ,
	[EnumName("幕间配置")]
	EnumIntermission5 = 5 ,
	[EnumName("幕间配置")]
	EnumIntermission6 = 6 ,
	[EnumName("幕间配置")]
	EnumIntermission7 = 7 ,
	[EnumName("幕间配置")]
	EnumIntermission8 = 8 ,
	[EnumName("幕间配置")]
	EnumIntermission9 = 9 ,
	[EnumName("幕间配置")]
	EnumIntermission10 = 10 ,
}
#endregion

#region 表现链

/// <summary>
/// Kinds of patch a presentation-chain step can apply, numbered 1–6 without gaps. None is 0, so a
/// default-initialised field of this type reads as None.
/// </summary>
public enum EnumPatchType
{
	None = 0 ,
	[EnumName("设置动画")]
	SetAnimList = 1 ,

	[EnumName("设置特效")]
	EffectName = 2 ,

	[EnumName("交互描述")]
	InteractTip = 3 ,

	[EnumName("逻辑参数")]
	LogicParams = 4 ,

	[EnumName("AI逻辑")]
	PatchAIList = 5 ,

	[EnumName("隐藏显示NPC")]
	SetActive = 6 ,

}

#endregion

#region 对象池

/// <summary>
/// Prefab and asset ids under the object-pool region, grouped in numeric bands that match the group
/// comments: 1–8 popups, 50–56 expressions, 100–112 portrait names, 200–233 portraits, 300–331
/// music, 400–437 effects and scenes, 1000–1053 comic pages, 1501–1502, 2000–2031 popups and
/// pictures, 2100–2117 tutorials and tests, 3000–3008 declarations, and 4000–4036 combat elements.
/// Every member is named A plus its value.
/// </summary>
public enum EnumPrefab
{
	None = 0 ,

	//通用弹窗
	[EnumName("普通单行左")]
	A1 = 1 ,
	/// <summary>
	/// Odd values are left-aligned and even values right-aligned. 1–4 are the plain single- and
	/// double-line layouts, and 5–8 repeat the same four layouts in the explosion style.
	/// </summary>
	[EnumName("普通单行右")]
	A2 = 2 ,
	[EnumName("普通双行左")]
	A3 = 3 ,
	[EnumName("普通双行右")]
	A4 = 4 ,
	[EnumName("爆炸单行左")]
	A5 = 5 ,
	[EnumName("爆炸单行右")]
	A6 = 6 ,
	[EnumName("爆炸双行左")]
	A7 = 7 ,
	[EnumName("爆炸双行右")]
	A8 = 8 ,


	/// <summary>
	/// The expression entries start at 50, which leaves 9–49 unused between them and the popup
	/// layouts.
	/// </summary>
	[EnumName("大得意")]
	A50 = 50 ,

	[EnumName("惊讶")]
	A51 = 51 ,

	[EnumName("汗颜")]
	A52 = 52 ,

	[EnumName("烦恼")]
	A53 = 53 ,

	[EnumName("震惊")]
	A54 = 54 ,

	[EnumName("叹气")]
	A55 = 55 ,

	[EnumName("生气")]
	A56 = 56 ,


	//立绘名称
	[EnumName("琪露诺名称")]
	A100 = 100 ,
	/// <summary>
	/// Portrait names run 100–112. 104 and 110 are two forms of one name, drunk and regular, and
	/// 108 is a numbered second form of 107.
	/// </summary>
	[EnumName("魔理沙名称")]
	A101 = 101 ,
	[EnumName("蕾米莉亚名称")]
	A102 = 102 ,
	[EnumName("皮丝名称")]
	A103 = 103 ,
	[EnumName("妖梦名称醉酒")]
	A104 = 104 ,
	[EnumName("萃香名称")]
	A105 = 105 ,
	[EnumName("铃仙名称")]
	A106 = 106 ,
	[EnumName("帝名称")]
	A107 = 107 ,
	[EnumName("帝名称1")]
	A108 = 108 ,
	[EnumName("美宵名称")]
	A109 = 109 ,
	[EnumName("妖梦名称常规")]
	A110 = 110 ,
	[EnumName("河童名称")]
	A111 = 111 ,
	[EnumName("阿文名称")]
	A112 = 112 ,

	//立绘
	[EnumName("主角1")]
	A200 = 200 ,
	[EnumName("练习Boss")]
	A201 = 201 ,
	[EnumName("魔理沙1-1")]
	A202 = 202 ,
	[EnumName("皮丝A")]
	A210 = 210 ,
	[EnumName("魔理沙A")]
	A211 = 211 ,
	[EnumName("妖梦A")]
	A212 = 212 ,
	[EnumName("萃香A")]
	A213 = 213 ,
	[EnumName("河童A")]
	A214 = 214 ,
	[EnumName("射命丸文A")]
	A215 = 215 ,
	[EnumName("灵梦A")]
	A216 = 216 ,
	[EnumName("射命丸文演出")]
	A217 = 217 ,
	/// <summary>
	/// Each B portrait is its A counterpart plus 10 for the same character: 210 pairs with 220, and
	/// 216 with 226. 217, a performance version, has no B entry.
	/// </summary>
	[EnumName("皮丝B")]
	A220 = 220 ,
	[EnumName("魔理沙B")]
	A221 = 221 ,
	[EnumName("妖梦B")]
	A222 = 222 ,
	[EnumName("萃香B")]
	A223 = 223 ,
	[EnumName("河童B")]
	A224 = 224 ,
	[EnumName("射命丸文B")]
	A225 = 225 ,
	[EnumName("灵梦B")]
	A226 = 226 ,

	/// <summary>
	/// 测试驱动用
	/// </summary>
	[EnumName("哆来咪")]
	A227 = 227 ,
	/// <summary>
	/// A /// summary attaches only to the next member, so the test note above documents A227 and
	/// not 228–233, although several of these labels also mark tests.
	/// </summary>
	[EnumName("妖梦测试")]
	A228 = 228 ,
	[EnumName("测试萃香")]
	A229 = 229 ,
	[EnumName("技能组测试")]
	A230 = 230 ,
	[EnumName("测试河童")]
	A231 = 231 ,
	[EnumName("魔理沙C")]
	A232 = 232 ,
	[EnumName("演出关卡A")]
	A233 = 233 ,


	//音乐
	[EnumName("BGM_主界面")]
	A300 = 300 ,
	/// <summary>
	/// Music ids are assigned in sequence. Tracks split into parts sit side by side: chase P1 is
	/// 318, P2 is 319, and the P1-to-P2 transition is 320.
	/// </summary>
	[EnumName("BGM_幕间A")]
	A301 = 301 ,
	[EnumName("BGM_幕间B")]
	A302 = 302 ,
	[EnumName("BGM_琪露诺_完整")]
	A303 = 303 ,
	[EnumName("BGM_魔理沙")]
	A304 = 304 ,
	[EnumName("BGM_场景曲_冰屋")]
	A305 = 305 ,
	[EnumName("BGM_场景曲_魔法森林")]
	A306 = 306 ,
	[EnumName("BGM_场景曲_鲵吞亭")]
	A307 = 307 ,
	[EnumName("BGM_场景曲_大温泉街")]
	A308 = 308 ,
	[EnumName("BGM_琪露诺_纯循环")]
	A309 = 309 ,
	[EnumName("BGM_皮丝")]
	A310 = 310 ,
	[EnumName("BGM_妖梦")]
	A311 = 311 ,
	[EnumName("雨天BGM")]
	A312 = 312 ,
	[EnumName("雪天BGM")]
	A313 = 313 ,
	[EnumName("晴天BGM")]
	A314 = 314 ,
	[EnumName("BGM_萃香")]
	A315 = 315 ,
	[EnumName("BGM_场景曲_幽寂村落")]
	A316 = 316 ,
	[EnumName("BGM_超级阴阳玉")]
	A317 = 317 ,
	[EnumName("BGM_追逐战_P1")]
	A318 = 318 ,
	[EnumName("BGM_追逐战_P2")]
	A319 = 319 ,
	[EnumName("BGM追逐战_P1到P2")]
	A320 = 320 ,
	[EnumName("BGM追逐战_风")]
	A321 = 321 ,
	[EnumName("BGM_幕间C")]
	A322 = 322 ,
	[EnumName("BGM_场景曲_街机房")]
	A323 = 323 ,
	[EnumName("BGM_场景曲_河童工厂")]
	A324 = 324 ,
	[EnumName("BGM_场景曲_日式庭院P1")]
	A325 = 325 ,
	[EnumName("BGM_场景曲_日式庭院P2")]
	A326 = 326 ,
	[EnumName("BGM_荷取")]
	A327 = 327 ,
	[EnumName("BGM_阿文")]
	A328 = 328 ,
	[EnumName("BGM_阿文P1")]
	A329 = 329 ,
	[EnumName("BGM_阿文P2")]
	A330 = 330 ,
	[EnumName("BGM_紧张刺激的漫画过场曲")]
	A331 = 331 ,



	//特效
	//铃仙
	[EnumName("小月球")]
	A400 = 400 ,

	//妖梦
	[EnumName("暴风雪")]
	A401 = 401 ,
	/// <summary>
	/// The 400 band mixes attack effects and scene backgrounds; the group comments above and below
	/// divide it by owner.
	/// </summary>
	[EnumName("冰护盾持续")]
	A402 = 402 ,
	[EnumName("冰护盾破碎")]
	A403 = 403 ,
	[EnumName("白光冲击波")]
	A404 = 404 ,
	[EnumName("吸血攻击1")]
	A405 = 405 ,
	[EnumName("吸血攻击2")]
	A406 = 406 ,
	[EnumName("红光冲击波")]
	A407 = 407 ,
	[EnumName("圆形冰结界")]
	A408 = 408 ,
	[EnumName("小型冰冻冲击")]
	A409 = 409 ,
	[EnumName("攻击玩偶")]
	A410 = 410 ,
	[EnumName("攻击阴阳玉")]
	A411 = 411 ,

	//皮丝
	[EnumName("护身鼓")]
	A412 = 412 ,
	[EnumName("欧拉分身")]
	A413 = 413 ,
	[EnumName("反弹冰球")]
	A414 = 414 ,
	[EnumName("冰气泡")]
	A415 = 415 ,

	//场景环境
	[EnumName("雨天")]
	A416 = 416 ,
	/// <summary>
	/// From 416 to 427 the entries are weather and scene environments. The 428–437 entries after
	/// them go back to mixed effects, plus one extra forest scene at 429.
	/// </summary>
	[EnumName("晴天")]
	A417 = 417 ,
	[EnumName("雪天")]
	A418 = 418 ,
	[EnumName("冰屋")]
	A419 = 419 ,
	[EnumName("森林")]
	A420 = 420 ,
	[EnumName("鲵吞亭")]
	A421 = 421 ,
	[EnumName("温泉街天守")]
	A422 = 422 ,
	[EnumName("温泉街")]
	A423 = 423 ,
	[EnumName("河童的工厂")]
	A424 = 424 ,
	[EnumName("天守中部通路")]
	A425 = 425 ,
	[EnumName("博丽大祭坛")]
	A426 = 426 ,
	[EnumName("联通梦境核心")]
	A427 = 427 ,

	[EnumName("符卡三发手榴弹")]
	A428 = 428 ,
	[EnumName("森林_1")]
	A429 = 429 ,
	[EnumName("兔子列车充能特效")]
	A430 = 430 ,
	[EnumName("关卡4打拳演出火焰")]
	A431 = 431 ,
	[EnumName("加血特效")]
	A432 = 432 ,
	[EnumName("加血持续特效")]
	A433 = 433 ,
	[EnumName("加攻持续特效")]
	A434 = 434 ,
	[EnumName("绝对零度1")]
	A435 = 435 ,
	[EnumName("绝对零度2")]
	A436 = 436 ,

	[EnumName("兔子洞行动")]
	A437=437,

	//漫画
	[EnumName("漫画页101")]
	A1000 = 1000 ,
	/// <summary>
	/// A comic value is 1000 plus a running index, not the page number in the label. The first
	/// three chapters start at 1000, 1010 and 1020. From chapter 4 on, pages follow directly, so
	/// 漫画页305 is 1024 and 漫画页401 is 1026. 1006 is an English edition of page 106.
	/// </summary>
	[EnumName("漫画页102")]
	A1001 = 1001 ,
	[EnumName("漫画页103")]
	A1002 = 1002 ,
	[EnumName("漫画页104")]
	A1003 = 1003 ,
	[EnumName("漫画页105")]
	A1004 = 1004 ,
	[EnumName("漫画页106")]
	A1005 = 1005 ,
	[EnumName("漫画页106_en")]
	A1006 = 1006 ,

	[EnumName("漫画页201")]
	A1010 = 1010 ,
	[EnumName("漫画页202")]
	A1011 = 1011 ,
	[EnumName("漫画页203")]
	A1012 = 1012 ,

	[EnumName("漫画页301")]
	A1020 = 1020 ,
	[EnumName("漫画页302")]
	A1021 = 1021 ,
	[EnumName("漫画页303")]
	A1022 = 1022 ,
	[EnumName("漫画页304")]
	A1023 = 1023 ,
	[EnumName("漫画页305")]
	A1024 = 1024 ,
	[EnumName("漫画页306")]
	A1025 = 1025 ,

	[EnumName("漫画页401")]
	A1026 = 1026 ,
	[EnumName("漫画页402")]
	A1027 = 1027 ,
	[EnumName("漫画页403")]
	A1028 = 1028 ,
	[EnumName("漫画页404")]
	A1029 = 1029 ,
	[EnumName("漫画页405")]
	A1030 = 1030 ,
	[EnumName("漫画页406")]
	A1031 = 1031 ,

	[EnumName("漫画页501")]
	A1032 = 1032 ,
	[EnumName("漫画页502")]
	A1033 = 1033 ,
	[EnumName("漫画页503")]
	A1034 = 1034 ,
	[EnumName("漫画页504")]
	A1035 = 1035 ,

	[EnumName("漫画页601")]
	A1036 = 1036 ,
	[EnumName("漫画页602")]
	A1037 = 1037 ,
	[EnumName("漫画页603")]
	A1038 = 1038 ,

	[EnumName("漫画页701")]
	A1039 = 1039 ,
	[EnumName("漫画页702")]
	A1040 = 1040 ,
	[EnumName("漫画页703")]
	A1041 = 1041 ,
	[EnumName("漫画页704")]
	A1042 = 1042 ,

	[EnumName("漫画页801")]
	A1043 = 1043 ,
	[EnumName("漫画页802")]
	A1044 = 1044 ,
	[EnumName("漫画页803")]
	A1045 = 1045 ,

	[EnumName("漫画页901")]
	A1046 = 1046 ,
	[EnumName("漫画页902")]
	A1047 = 1047 ,
	[EnumName("漫画页903")]
	A1048 = 1048 ,
	[EnumName("漫画页904")]
	A1049 = 1049 ,
	[EnumName("漫画页905")]
	A1050 = 1050 ,
	[EnumName("漫画页906")]
	A1051 = 1051 ,
	[EnumName("漫画页907")]
	A1052 = 1052 ,
	[EnumName("漫画页908")]
	A1053 = 1053 ,

	[EnumName("回忆A1")]
	A1501 = 1501 ,
	/// <summary>
	/// The flashback entries sit apart from the comic band, leaving 1054–1500 unassigned.
	/// </summary>
	[EnumName("回忆A2")]
	A1502 = 1502 ,

	//弹窗
	[EnumName("暂停教程弹窗_移动")]
	A2000 = 2000 ,
	/// <summary>
	/// Pause tutorials, item pictures and intermission backgrounds share one run from 2000 to 2031.
	/// 2029 and 2031 add two more pause tutorials after the other kinds.
	/// </summary>
	[EnumName("暂停教程弹窗_冲刺")]
	A2001 = 2001 ,
	[EnumName("暂停教程弹窗_配置界面")]
	A2002 = 2002 ,
	[EnumName("暂停教程弹窗_符卡切换释放")]
	A2003 = 2003 ,
	[EnumName("暂停教程弹窗_HUD_射击")]
	A2004 = 2004 ,
	[EnumName("暂停教程弹窗_飞行")]
	A2005 = 2005 ,
	[EnumName("暂停教程弹窗_兔子列车")]
	A2006 = 2006 ,
	[EnumName("暂停教程弹窗_地图仪")]
	A2007 = 2007 ,
	[EnumName("暂停教程弹窗_临时测试结语")]
	A2008 = 2008 ,
	[EnumName("暂停教程弹窗_挑战关卡")]
	A2009 = 2009 ,
	[EnumName("充能八卦炉图片")]
	A2010 = 2010 ,
	[EnumName("黯淡八卦炉图片")]
	A2011 = 2011 ,
	[EnumName("冰制八卦炉图片")]
	A2012 = 2012 ,
	[EnumName("破损的博丽神之酿图片")]
	A2013 = 2013 ,
	[EnumName("破损的博丽神之酿特写图片")]
	A2014 = 2014 ,
	[EnumName("完整的博丽神之酿图片")]
	A2015 = 2015 ,
	[EnumName("三月精的旗帜图片")]
	A2016 = 2016 ,
	[EnumName("河童通讯器图片")]
	A2017 = 2017 ,
	[EnumName("秘密文件图片")]
	A2018 = 2018 ,
	[EnumName("DD入队图片")]
	A2019 = 2019 ,
	[EnumName("铃仙入队图片")]
	A2020 = 2020 ,
	[EnumName("决着")]
	A2021 = 2021 ,
	[EnumName("NPC测试特效1")]
	A2022 = 2022 ,
	[EnumName("幕间1背景")]
	A2023 = 2023 ,
	[EnumName("幕间2背景")]
	A2024 = 2024 ,
	[EnumName("幕间3背景")]
	A2025 = 2025 ,
	[EnumName("幕间4背景")]
	A2026 = 2026 ,
	[EnumName("完美决着")]
	A2027 = 2027 ,
	[EnumName("操作教学")]
	A2028 = 2028 ,
	[EnumName("暂停教程弹窗_床")]
	A2029 = 2029 ,
	[EnumName("通用弹窗预制体")]
	A2030 = 2030 ,
	[EnumName("暂停教程弹窗_帮助模式")]
	A2031 = 2031 ,

	/// <summary>
	/// 测试用
	/// </summary>
	[EnumName("教程_移动")]
	A2100 = 2100 ,
	/// <summary>
	/// As with A227, the test summary above documents A2100 alone. 2109 and 2113 have labels that
	/// differ only by a trailing 1.
	/// </summary>
	[EnumName("教程_射击")]
	A2101 = 2101 ,
	[EnumName("教程_冲刺")]
	A2102 = 2102 ,
	[EnumName("教程_飞行1")]
	A2103 = 2103 ,
	[EnumName("教程_飞行2")]
	A2104 = 2104 ,
	[EnumName("教程_装备_cn")]
	A2105 = 2105 ,
	[EnumName("教程_释放符卡")]
	A2106 = 2106 ,
	[EnumName("教程_切换符卡")]
	A2107 = 2107 ,
	[EnumName("教程弹窗_视频9")]
	A2108 = 2108 ,
	[EnumName("执行下一事件触发器")]
	A2109 = 2109 ,
	[EnumName("大视频")]
	A2110 = 2110 ,
	[EnumName("大视频1")]
	A2111 = 2111 ,
	[EnumName("萃香")]
	A2112 = 2112 ,
	[EnumName("执行下一事件触发器1")]
	A2113 = 2113 ,
	/// <summary>
	/// Same label as EnumInteractableObject 5001 but a different number, so a cast between the two
	/// enums does not carry this meaning across.
	/// </summary>
	[EnumName("竞技场显示器")]
	A2114 = 2114 ,
	[EnumName("睡觉笨蛋_阿文关")]
	A2115 = 2115 ,
	[EnumName("阿文关演出用最高层遮罩")]
	A2116 = 2116 ,
	[EnumName("动画阿文")]
	A2117 = 2117 ,

	//各种宣言临时动画
	[EnumName("无敌宣言")]
	A3000 = 3000 ,
	/// <summary>
	/// 3001/3002 and 3007/3008 each give a base and a variant declaration for one speaker.
	/// </summary>
	[EnumName("妖梦宣言_狂化")]
	A3001 = 3001 ,
	[EnumName("妖梦宣言_常规")]
	A3002 = 3002 ,
	[EnumName("皮丝宣言")]
	A3003 = 3003 ,
	[EnumName("萃香宣言")]
	A3004 = 3004 ,
	[EnumName("魔理沙宣言")]
	A3005 = 3005 ,
	[EnumName("河童宣言")]
	A3006 = 3006 ,
	[EnumName("阿文宣言")]
	A3007 = 3007 ,
	[EnumName("阿文宣言_时符")]
	A3008 = 3008 ,

	//战斗通用元素
	[EnumName("无人机1")]
	A4000 = 4000 ,
	/// <summary>
	/// Drone 3 has left and right laser variants at 4003 and 4004, and drone 4 comes in four
	/// numbered parts, 4005–4008.
	/// </summary>
	[EnumName("无人机2")]
	A4001 = 4001 ,
	[EnumName("无人机3")]
	A4002 = 4002 ,
	[EnumName("无人机3_往左激光")]
	A4003 = 4003 ,
	[EnumName("无人机3_往右激光")]
	A4004 = 4004 ,
	[EnumName("无人机4_1")]
	A4005 = 4005 ,
	[EnumName("无人机4_2")]
	A4006 = 4006 ,
	[EnumName("无人机4_3")]
	A4007 = 4007 ,
	[EnumName("无人机4_4")]
	A4008 = 4008 ,
	[EnumName("奖励_加攻")]
	A4009 = 4009 ,
	[EnumName("奖励_加血")]
	A4010 = 4010 ,
	[EnumName("奖励_加一点血")]
	A4011 = 4011 ,
	[EnumName("奖励_加等级")]
	A4012 = 4012 ,
	[EnumName("奖励_无敌星")]
	A4013 = 4013 ,

	//弟弟和铃仙演出动画区
	[EnumName("弟弟1")]
	A4014 = 4014 ,
	[EnumName("弟弟2")]
	A4015 = 4015 ,
	[EnumName("铃仙1")]
	A4016 = 4016 ,
	[EnumName("铃仙2")]
	A4017 = 4017 ,
	[EnumName("铃仙3")]
	A4018 = 4018 ,

	[EnumName("大机器人")]
	A4019 = 4019 ,

	[EnumName("火箭机器人")]
	A4020 = 4020 ,

	[EnumName("物资预制体")]
	A4021 = 4021 ,

	[EnumName("河童工厂")]
	A4022 = 4022 ,
	[EnumName("阿文庭院")]
	A4023 = 4023 ,
	[EnumName("阿文庭院1")]
	A4024 = 4024 ,

	/// <summary>
	/// The rocket popups run 4025–4032, with the wormhole object following at 4033.
	/// </summary>
	[EnumName("小火箭初始弹窗")]
	A4025 = 4025 ,
	[EnumName("小火箭科技教学弹窗")]
	A4026 = 4026 ,
	[EnumName("蓄力教学弹窗")]
	A4027 = 4027 ,
	[EnumName("调整航向教学弹窗")]
	A4028 = 4028 ,
	[EnumName("加速减速教学弹窗")]
	A4029 = 4029 ,
	[EnumName("探测教学弹窗")]
	A4030 = 4030 ,
	[EnumName("小火箭记录弹窗")]
	A4031 = 4031 ,
	[EnumName("小火箭虫洞弹窗")]
	A4032 = 4032 ,
	[EnumName("虫洞")]
	A4033 = 4033 ,

	[EnumName("前情提要")]
	A4034 = 4034 ,

	[EnumName("急冻气泡")]
	A4035 = 4035 ,

	/// <summary>
	/// The highest value in this band, so the next free number here is 4037.
	/// </summary>
	[EnumName("攻击无人机")]
	A4036 = 4036 ,

}

#endregion

#endregion
