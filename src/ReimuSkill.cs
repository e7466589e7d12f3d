/*
 * Replaces the ReimuJump hook with one that, like the base version, ends at once.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class ReimuSkill : NewBossSkillBase
{
    public override IEnumerator ReimuJump(PointData pointData, int pointIndex)
    {
        yield break;
    }
}
