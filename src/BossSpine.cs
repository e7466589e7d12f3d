/*
 * Holds the boss's breath, move and death Spine animation names; BossSkillBase reads them through
 * GetBreath and GetMove, and the base getters ignore their argument.
 */
using Spine;
using UnityEngine;

public class BossSpine : SpineBase
{
	[FieldName("Boss呼吸动画")]
	public string Breath;

	[FieldName("Boss移动动画")]
	public string Move;

	[FieldName("Boss死亡动画")]
	public string Death;

	public Spine.AnimationStateData StateData => Anim.SkeletonDataAsset.GetAnimationStateData();
	public Transform Trans => transform;

	public virtual string GetBreath(object obj = null)
	{
		return Breath;
	}

	public virtual string GetMove(object obj = null)
	{
		return Move;
	}

	public virtual string GetDeath(object obj = null)
	{
		return Death;
	}
}
