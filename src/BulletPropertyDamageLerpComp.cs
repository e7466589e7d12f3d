/*
 * After data.Delay counts down to zero, tweens bullet.Damage linearly to data.TargetMultiplier
 * times its value at that moment, over data.FadeDuration, and optionally bullet.Exp the same way.
 * It has no condition, so it counts down from init, and OnDisable kills both tweens.
 */
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;

public class BulletPropertyDamageLerpComp : BaseBulletPropertyComp
{
	[UsedImplicitly] public BulletPropertyDamageLerpData data;
    Tween lerpTween;
    Tween lerpTween1;

    public override void OnInit()
    {
        data = (BulletPropertyDamageLerpData)compData;
        base.OnInit();
    }

    public override void OnDisable()
    {
        base.OnDisable();
        lerpTween.Kill();
        lerpTween1.Kill();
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
            Callback();
    }

    void Callback()
    {
        lerpTween?.Kill();
        lerpTween = DOTween.To(() => bullet.Damage, u => bullet.Damage = u, data.TargetMultiplier * bullet.Damage,
                               data.FadeDuration).SetEase(Ease.Linear);
        lerpTween1?.Kill();
        // The Exp tween runs only when both its multiplier and duration are nonzero. Its target is
        // fixed when it starts: Exp 10 with TargetMultiplier1 0.5 goes to 5.
        if (data.TargetMultiplier1 != 0 && data.FadeDuration1 != 0)
        {
            lerpTween1 = DOTween.To(() => bullet.Exp, u => bullet.Exp = u, data.TargetMultiplier1 * bullet.Exp,
                                    data.FadeDuration1).SetEase(Ease.Linear);
        }
    }
}
