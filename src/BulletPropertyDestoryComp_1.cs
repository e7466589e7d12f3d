/*
 * Conditional delayed OnHit. CheckCondition runs first each update so the component can open on
 * its text condition. Only after it is enabled does data.Delay count down toward the bullet.OnHit
 * call at the bullet's own position.
 */
using JetBrains.Annotations;
using UnityEngine;

public class BulletPropertyDestoryComp_1 : BaseBulletPropertyComp
{
    [UsedImplicitly] public BulletPropertyDestoryData_1 data;

    public override void OnInit()
    {
        data = (BulletPropertyDestoryData_1)compData;
        data.Reset();
        _condition = data.Condition;
        _removes = data.Removes;
        _removeNormalAll = data.RemoveNormalAll;
        _removeAll = data.RemoveAll;
        base.OnInit();
    }

    public override void OnUpdate()
    {
        CheckCondition(typeof(BulletPropertyDestoryComp_1), 0);
        base.OnUpdate();
        if (!Enable || !Usable || bullet.isDestoryed)
            return;
        if (data.Delay < 0)
            return;
        data.Delay -= Time.deltaTime;
        if (data.Delay <= 0)
            bullet.OnHit(bullet.transform.position, bullet.destoryEffectId, bullet.destoryClipId, true);
    }
}
