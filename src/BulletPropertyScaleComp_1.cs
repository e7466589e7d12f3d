/*
 * Scales a bullet with a DOTween scale tween as soon as the component is enabled, and can end the
 * bullet when the tween finishes. OnInit resets the data and passes its condition and removal
 * settings to the base class before base.OnInit runs. Each OnUpdate runs CheckCondition before the
 * base update. OnDisable kills any running tween.
 */
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;

public class BulletPropertyScaleComp_1 : BaseBulletPropertyComp
{
    [UsedImplicitly] 
    public BulletPropertyScaleData_1 data;

    private Tween scaleTween;
    
    public override void OnInit()
    {
        data = (BulletPropertyScaleData_1)compData;
        
        // Reset runs before the fields are copied, so the base class receives the reset values.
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

        // Starts the tween on every enable, with no delay.
        Callback();
    }
    
    public override void OnDisable()
    {
        base.OnDisable();
        // Kill(false) stops the tween where it is, without jumping to the end scale.
        scaleTween.Kill(false);
    }

    public override void OnUpdate()
    {
        CheckCondition(typeof(BulletPropertyScaleComp_1), 0);
        base.OnUpdate();
    }

    private void Callback()
    {
        // Kill(false) stops any earlier tween without jumping it to its end scale.
        scaleTween.Kill(false);

        float multi = bullet.isFromEnemy ? Player.Instance.EnemyBulletScaleRate : Player.Instance.PlayerBulletScaleRate;
        
        // The target scale is TargetMultiper times the enemy or player rate, so 2 × 1.5 gives (3,
        // 3, 3), reached over Duration with Ease.
        scaleTween = bullet.transform.DOScale(Vector3.one * data.TargetMultiper * multi, data.Duration).SetEase(data.Ease);
        
        scaleTween.onComplete += OnComplete;
    }

    private void OnComplete()
    {
        // An inactive component skips the disappear step even when the tween completes.
        if (!IsActive()) return;

        if (!data.IsDissapearAfterScale) return;
        bullet.OnHit(bullet.transform.position, bullet.destoryEffectId, bullet.destoryClipId, data.IsPlayDesEffectAfterScale);
    }
}
