/*
 * Accelerates the bullet once a delay runs out. OnUpdate counts data.Delay down while the
 * component is enabled and usable. Accelerate then zeroes the Rigidbody2D velocity and gravity,
 * sets bullet.Velocity to StartVelocity and tweens it to MaxVelocity over AccTime with DOTween.
 */
using UnityEngine;
using DG.Tweening;
using JetBrains.Annotations;

public class BulletPropertyAcceleratingComp : BaseBulletPropertyComp
{
	[UsedImplicitly] public BulletPropertyAcceleratingData data;
    Tween acceTween;

    public override void OnInit()
    {
        data = (BulletPropertyAcceleratingData)compData;
        base.OnInit();
    }

    public override void OnEnable()
    {
        base.OnEnable();
    }

    public override void OnDisable()
    {
        base.OnDisable();
        acceTween.Kill();
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        if (!Enable || !Usable || bullet.isDestoryed)
            return;
        // Delay is decremented in the data object itself; once it is below zero the countdown
        // stops.
        if (data.Delay < 0)
            return;
        data.Delay -= Time.deltaTime;
        if (data.Delay <= 0)
            Accelerate();
    }

    void Accelerate()
    {
        bullet.Rigidbody2D.velocity = Vector2.zero;
        bullet.Rigidbody2D.gravityScale = 0;
        bullet.Velocity = data.StartVelocity;
        acceTween?.Kill();
        acceTween = DOTween.To(() => bullet.Velocity, u => bullet.Velocity = u, data.MaxVelocity,
            data.AccTime).SetEase(data.Ease);
    }
}
