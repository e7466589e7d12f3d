/*
 * Skill that adds nothing to NewBossSkillBase, so every movement hook ends at once.
 */
using Spine.Unity;
using UnityEngine;

public class DoremySkill : NewBossSkillBase
{
}
