/*
 * Same acceleration as the _1 variant, but gated by trigger level: data.Condition is stored in
 * _triggerLevel instead of a text condition. On enabling, gravity-driven motion is folded into
 * bullet.Velocity, and the speed tweens to data.MaxVelocity over data.AccTime.
 */
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;

public class BulletPropertyAcceleratingComp_2 : BaseBulletPropertyComp
{
	[UsedImplicitly] public BulletPropertyAcceleratingData_2 data;
    Tween acceTween;

    public override void OnInit()
    {
        data = (BulletPropertyAcceleratingData_2)compData;
        data.Reset();
        _triggerLevel = data.Condition;
        _removes = data.Removes;
        _removeNormalAll = data.RemoveNormalAll;
        _removeAll = data.RemoveAll;
        base.OnInit();
    }

    public override void OnEnable()
    {
        base.OnEnable();
        Accelerate();
    }

    public override void OnDisable()
    {
        base.OnDisable();
        acceTween.Kill();
    }

    public override void OnUpdate()
    {
        // The level comes from EventParamMgr, AcceEnemy for enemy bullets and AccePlayer
        // otherwise. The component opens once that level exceeds the int value of _triggerLevel.
        CheckCondition(typeof(BulletPropertyAcceleratingComp_2), bullet.isFromEnemy ? EventParamMgr.AcceEnemy : EventParamMgr.AccePlayer);
        base.OnUpdate();
        
    }

    void Accelerate()
    {
        if (bullet.Rigidbody2D.velocity.magnitude > 0.1f && bullet.Rigidbody2D.gravityScale != 0)
        {
            bullet.Rigidbody2D.gravityScale = 0;
            bullet.Velocity = bullet.Rigidbody2D.velocity.magnitude;
            bullet.Rigidbody2D.velocity = Vector2.zero;
        }
        acceTween?.Kill();
        acceTween = DOTween.To(() => bullet.Velocity, u => bullet.Velocity = u, data.MaxVelocity,
            data.AccTime).SetEase(data.Ease);
    }
}
