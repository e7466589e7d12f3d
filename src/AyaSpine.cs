/*
 * Picks the Spine move and breath animation names from AyaConfig.Instance.State: zero selects the
 * HasCloth fields and any other value the NoCloth ones.
 */
using UnityEngine;

public class AyaSpine : BossSpine
{
    [FieldName("移动穿衣")] public string MoveHasCloth;
    [FieldName("移动脱衣")] public string MoveNoCloth;
    [FieldName("呼吸穿衣")] public string BreathHasCloth;
    [FieldName("呼吸脱衣")] public string BreathNoCloth;

    public override string GetMove(object obj = null)
    {
        if (AyaConfig.Instance.State != 0)
        {
            return MoveNoCloth;
        }
        else
        {
            return MoveHasCloth;
        }
    }

    public override string GetBreath(object obj = null)
    {
        if (AyaConfig.Instance.State != 0)
        {
            return BreathNoCloth;
        }
        else
        {
            return BreathHasCloth;
        }
    }
}
