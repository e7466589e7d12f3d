/*
 * Rewrites Kappa animation names before they play. A name containing Top becomes Middle, stays
 * Top, or becomes Bottom depending on the arm bone's Z angle. An Air name other than 3_move_Air
 * becomes a Ground name while the boss is grounded.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

public class KappaSpine : BossSpine
{
    [FieldName("受传送带影响的动画")] public List<string> Anims;

    public override string AdjustAnimName(string animName)
    {
        print(animName);
        if (animName.Contains("Top"))
        {
            // Normalizes the angle to 0–360. Within 30° of 0 or 180 gives Middle, 30–150 keeps
            // Top, and everything else gives Bottom. For example, 100 keeps Top and 250 or exactly
            // 330 gives Bottom.
            var angle = (KappaConfig.Instance.Hand.eulerAngles.z + 360) % 360;
            if (angle < 30 || angle > 330 || (angle > 150 && angle < 210))
            {
                return animName.Replace("Top", "Middle");
            }
            else if (angle >= 30 && angle <= 150)
            {
                return animName;
            }
            else
            {
                return animName.Replace("Top", "Bottom");
            }
        }
        // Names containing Top have already returned above, so this rule applies only to the
        // others.
        if (animName.Contains("Air")&&!animName.Contains("3_move_Air")&&Boss.Instance.IsGround)
        {
            return animName.Replace("Air", "Ground");
        }
        return animName;
    }
}
