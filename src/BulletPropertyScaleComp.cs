/*
 * Scales a bullet after a delay with a DOTween scale tween, and can end the bullet when the tween
 * finishes. OnUpdate counts data.Delay down each frame and starts the tween when it reaches zero.
 * OnComplete then calls the bullet's OnHit if IsDissapearAfterScale is set, and OnDisable kills
 * any running tween.
 */
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;

/// <summary>
/// 子弹伸缩组件
/// </summary>
public class BulletPropertyScaleComp : BaseBulletPropertyComp
{
    [UsedImplicitly] 
    public BulletPropertyScaleData data;

    private Tween scaleTween;
    
    public override void OnInit()
    {
        data = (BulletPropertyScaleData)compData;

        base.OnInit();
    }

    public override void OnDisable()
    {
        base.OnDisable();
        scaleTween.Kill(false);
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        
        if (!Enable || !Usable || bullet.isDestoryed) return;
        
        // Once Delay drops below zero the countdown stops, so the tween normally starts once. A
        // Delay that starts negative never starts it.
        if (data.Delay < 0) return;
        
        data.Delay-=Time.deltaTime;

        if (data.Delay <= 0)
        {
            Callback();
        }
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
