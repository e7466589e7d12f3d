/*
 * A Slate action track for actor groups that holds the skill's target list, which SetSkillTargets
 * replaces as a whole.
 */
using Slate;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
namespace Dranelor
{
	[Category("技能")]
	[Description("处理技能相关的轨道")]
	[Attachable(typeof(ActorGroup))]
	[Name("技能轨道")]
	public class SkillTrack: ActionTrack
	{
		public List<ThingWithComps> skillTargets = new List<ThingWithComps>();

		public void SetSkillTargets(List<ThingWithComps> newTargets)
		{
			skillTargets = newTargets;
		}
	}
}
