/*
 * Once data.Delay counts down to zero, calls bullet.OnHit at the bullet's own position with its
 * destroy effect and clip ids. It has no condition, so the countdown starts from init.
 */
using JetBrains.Annotations;
using UnityEngine;

public class BulletPropertyDestoryComp : BaseBulletPropertyComp
{
	[UsedImplicitly] public BulletPropertyDestoryData data;

    public override void OnInit()
    {
        data = (BulletPropertyDestoryData)compData;
        base.OnInit();
    }

    public override void OnUpdate()
    {
        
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
