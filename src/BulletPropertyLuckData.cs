/*
 * Holds a serialized Vector2 range for damage-multiplier variation, which Reset copies by value
 * into Range.
 */
using System;
using UnityEngine;
[Serializable]
public class BulletPropertyLuckData : BaseBulletPropertyData
{
    [FieldName("伤害倍率波动范围")]
    [SerializeField]
    private Vector2 range;
    public Vector2 Range { get; set; }
    public override void Reset()
    {
        Range= range;
    }
}
