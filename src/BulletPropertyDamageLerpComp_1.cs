/*
 * Conditional damage lerp. Once CheckCondition opens it on the text condition, OnEnable tweens
 * bullet.Damage linearly to data.TargetMultiplier times the current damage over data.FadeDuration,
 * with no delay and no Exp tween.
 */
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;

public class BulletPropertyDamageLerpComp_1 : BaseBulletPropertyComp
{
	[UsedImplicitly] public BulletPropertyDamageLerpData_1 data;
    Tween lerpTween;

    public override void OnInit()
    {
        data = (BulletPropertyDamageLerpData_1)compData;
        data.Reset();
        _condition = data.Condition;
        _removes = data.Removes;
        _removeNormalAll = data.RemoveNormalAll;
        _removeAll = data.RemoveAll;
        base.OnInit();
    }

    public override void OnDisable()
    {
        base.OnDisable();
        lerpTween.Kill();
    }

    public override void OnEnable()
    {
        base.OnEnable();
        Callback();
    }

    public override void OnUpdate()
    {
        CheckCondition(typeof(BulletPropertyDamageLerpComp_1), 0);
        base.OnUpdate();
        
    }

    void Callback()
    {
        lerpTween?.Kill();
        // The target is computed once when the tween starts: damage 20 with multiplier 1.5 ends at
        // 30.
        lerpTween = DOTween.To(() => bullet.Damage, u => bullet.Damage = u, data.TargetMultiplier * bullet.Damage,
                               data.FadeDuration).SetEase(Ease.Linear);
    }
}
