/*
 * Conditional acceleration. OnInit copies the text condition and removal settings before
 * base.OnInit, and OnUpdate calls CheckCondition with level 0. When the component opens, OnEnable
 * starts Accelerate, which tweens bullet.Velocity from its current value to data.MaxVelocity over
 * data.AccTime.
 */
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;

public class BulletPropertyAcceleratingComp_1 : BaseBulletPropertyComp
{
	[UsedImplicitly] public BulletPropertyAcceleratingData_1 data;
    Tween acceTween;

    public override void OnInit()
    {
        data = (BulletPropertyAcceleratingData_1)compData;
        data.Reset();
        _condition = data.Condition;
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
        CheckCondition(typeof(BulletPropertyAcceleratingComp_1), 0);
        base.OnUpdate();
        
    }

    void Accelerate()
    {
        // Physics motion is converted only when the bullet moves faster than 0.1 under nonzero
        // gravity. A Rigidbody2D velocity of (3,4) becomes bullet.Velocity 5, and the tween starts
        // from that.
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
