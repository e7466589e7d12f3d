/*
 * On every hit, whatever the tag, multiplies bullet.Damage by a random factor taken from
 * data.Range.
 */
using UnityEngine;

public class BulletPropertyLuckComp: BaseBulletPropertyComp, ICanBeHit
{
    [JetBrains.Annotations.UsedImplicitlyAttribute]
    public BulletPropertyLuckData data;
    public override void OnInit()
    {
        data = (BulletPropertyLuckData)compData;
        base.OnInit();
    }
    

    public void OnHit(ref Vector2 hitPoint, string collisionTag)
    {
        float m = Random.Range(data.Range.x, data.Range.y);
        // The effect compounds per hit: factors 1.2 then 0.8 leave 0.96 of the damage.
        bullet.Damage *= m;
    }
}
