/*
 * On every hit, multiplies bullet.Damage by a random factor between data.Range.x and data.Range.y.
 * OnInit first resets the data and copies its condition and removal settings into base fields, and
 * OnUpdate runs CheckCondition for this type before base.OnUpdate.
 */
using UnityEngine;

public class BulletPropertyLuckComp_1: BaseBulletPropertyComp, ICanBeHit
{
    [JetBrains.Annotations.UsedImplicitlyAttribute]
    public BulletPropertyLuckData_1 data;
    public override void OnInit()
    {
        data = (BulletPropertyLuckData_1)compData;
        data.Reset();
        _condition = data.Condition;
        _removes = data.Removes;
        _removeNormalAll = data.RemoveNormalAll;
        _removeAll = data.RemoveAll;
        base.OnInit();
    }

    public override void OnUpdate()
    {
        CheckCondition(typeof(BulletPropertyLuckComp_1));
        base.OnUpdate();
    }

    public void OnHit(ref Vector2 hitPoint, string collisionTag)
    {
        float m = Random.Range(data.Range.x, data.Range.y);
        bullet.Damage *= m;
    }
}
