/*
 * Lists the kinds of effect a buff entry can apply. Each kind is labelled with its behaviour, and
 * several labels give the order of the kind's parameters in brackets.
 */
using UnityEngine;

public enum EnumBuffEffectType
{
    None = 0,
	[EnumNameAttribute("消耗型属性变更，血量经验等 【属性id，值】属性id<100时会使用这种效果类型")] PropertyConsumable = 1,
	[EnumNameAttribute("持久型属性变更，伤害系数等【属性id，值】 属性id>=100时会使用这种效果类型")] Property = 2,
	/// <summary>
	/// The names BaseBuff picks by property id: below 100 the consumable kind, 100 or more the lasting one.
	/// </summary>
	BaseProperty = PropertyConsumable,
	/// <summary>
	/// These aliases share values with PropertyConsumable and Property. A switch cannot list an
	/// alias and its target as separate cases, and ToString on 1 or 2 may return either name.
	/// </summary>
	AgentProperty = Property,
	/// <summary>
	/// The bracket gives the parameter order: trigger, event id, then any number of buff ids that
	/// are added once the condition is met.
	/// </summary>
	[EnumNameAttribute("触发型buff，满足触发条件后会动态添加给定buff  【触发，事件id，buff1，buff2....】")] Trigger = 3,
	[EnumNameAttribute("会升级与降级的buff")] DynamicBuff = 4,
	/// <summary>
	/// In the example [效果, 5, 10], 5 is this member's value and selects Shield, and 10 is the
	/// shield's lifetime in seconds.
	/// </summary>
	[EnumNameAttribute("特殊效果   【效果，5，10】 创建一个冰护盾，冰护盾持续10S")] Shield = 5,
	[EnumNameAttribute("攻击风格切换(射击道具)")] ChangeAttackMode = 6,
	[EnumNameAttribute("创建辅助物体到buff对象身上")] CreateAuxItem = 7,
	[EnumNameAttribute("清除敌人子弹")] ClearEnemyBullet = 8,
	[EnumNameAttribute("替换符卡发射器")] SpellCardAttackMode = 9,
	[EnumNameAttribute("符卡技能-吸血攻击")] Suck = 10,
	[EnumNameAttribute("创建一个预制体到世界给定位置")] CreatePrefabToWorldPos=11,
	[EnumNameAttribute("创建一个预制体到相对Buff对象的位置")] CreatePrefabToBuffTargetPos = 12,
	[EnumNameAttribute("创建一个预制体到相对屏幕的位置")] CreatePrefabToViewPos = 13,
	[EnumNameAttribute("创建一个预制体到主角瞄准的方向")] CreatePrefabToAimDir = 14,
	[EnumNameAttribute("符卡技能-迟缓激光")] IceLaser = 15,
	[EnumNameAttribute("计时增益减益Buff")] Buff = 16,
	[EnumNameAttribute("用一个buff 上一组buff  可以让这一个buff管理着一组buff的移除和添加")] BuffGroup = 17,
}
