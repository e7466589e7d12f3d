/*
 * Makes a bullet stick into the ground and then either vanish or explode. A "Ground" hit stops its
 * physics and tweens it a short way further in. When that tween ends, a timer fires after
 * data.InsertDelay seconds and calls OnDestory, or OnExplosion if data.CanExploseWhenInsert is
 * set; the explosion can also hit the player. Laser hits on an inserted bullet shift the reported
 * hit point, and on explosive ones may hit the player at once. Tweens and timers are tracked in
 * lists so OnDisable can cancel them.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

public class BulletPropertyInsertingComp: BaseBulletPropertyComp, ICanBeHit
{
    [JetBrains.Annotations.UsedImplicitlyAttribute]
    public BulletPropertyInsertingData data;
    private Rigidbody2D _compRigidbody;
    /// <summary>
    /// The child "Facade/Blick" is shown only while an explosive bullet waits to go off.
    /// </summary>
    private Transform _objBlick;
    private List<Tween> tweens = new List<Tween>();
    private List<int> delayTasks = new List<int>();
    

    public override void OnInit()
    {
        data = (BulletPropertyInsertingData)compData;
        bullet = (Bullet)parent;
        _objBlick = bullet.transform.Find("Facade/Blick");
        _compRigidbody = bullet.Rigidbody2D;
        base.OnInit();
    }

    public override void OnEnable()
    {
        base.OnEnable();
        _objBlick.gameObject.SetActive(false);
    }

    public override void OnDisable()
    {
        base.OnDisable();
        // Timers and tweens are cancelled before the lists are cleared, so a pooled bullet gets no
        // late callbacks. Killing the fade tweens also runs their onKill restore.
        delayTasks.ForEach(a =>
        {
            TimeManager.Timer.DeleteTimeTask(a);
        });
        tweens.ForEach(a=>{a.Kill();});
        delayTasks.Clear();
        tweens.Clear();
    }

    public void OnHit(ref Vector2 hitPoint, string collisionTag)
    {
        switch (collisionTag)
        {
            case "EliminateEnemyBullet":
            case "EliminatePlayerBullet":
                OnHitLaser(ref hitPoint);
                break;
            case "Ground":
                OnHitGround(ref hitPoint);
                break;
        }
    }
    private void OnHitLaser(ref Vector2 hitPoint)
    {
        // Only an inserted bullet reacts here, because OnHitGround is what sets isDestoryed.
        if (!bullet.isDestoryed) {return;}
        if (!data.CanExploseWhenInsert)
        {
            // hitPoint is passed by ref, so the caller sees it moved 0.8 back along up, the same
            // offset OnDestory uses; the 0.35 below matches OnExplosion.
            hitPoint -= (Vector2)bullet.transform.up * 0.8f;
            return;
        }
        hitPoint -= (Vector2)bullet.transform.up * 0.35f;
        if (Player.Instance != null &&
            bullet.isFromEnemy &&
            Vector3.Distance(Player.Heart.position, bullet.transform.position) <= data.ExplosionRadius &&
            Player.CurrentState.State == State.Normal
            )
        {
            Player.Instance.Hit();
        }
    }
    
    private void OnHitGround(ref Vector2 hitPoint)
    {
        // A bullet with JuanRu set is not inserted.
        if (bullet.JuanRu) {return;}
        bullet.isDestoryed = true;
        AudioMgr.PlaySound(bullet.hitClipId, AudioMgr.AudioType.Sound, true);
        var position = bullet.transform.position;
        AssetUtil.SpawnEffectAsync( bullet.reachEffectId, (Vector2)position,5);
        _compRigidbody.gravityScale = 0;
        _compRigidbody.velocity = Vector2.zero;
        if (data.NeedHideBody)
        {
            bullet.Body.SetActive(false);
        }

        // The target is position + (up + jitter) * InsertDeep, with jitter up to ±0.1 per axis.
        // For example, up (0,−1) with InsertDeep 0.5 lands about 0.5 lower, within ±0.05 per axis.
        // The move runs in fixed update over 0.1 s.
        var tween = bullet.transform.DOMove((bullet.transform.up + new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(-0.1f, 0.1f))) * data.InsertDeep + position,0.1f).SetUpdate(UpdateType.Fixed).SetEase(Ease.OutCubic);
        tween.onComplete += OnInsertingComplete;
        tweens.Add(tween);
    }
    private void OnInsertingComplete()
    {
        // The tween may finish after the bullet was deactivated or the component switched off; in
        // that case nothing is scheduled.
        if (!bullet.gameObject.activeInHierarchy || !Enable || !Usable) {return;}
        if (!data.CanExploseWhenInsert)
        {
            // InsertDelay is in seconds and the timer takes milliseconds, so 1.5 becomes 1500 ms,
            // run once.
            delayTasks.Add(TimeManager.Timer.AddTimeTask(OnDestory, data.InsertDelay * 1000, TimeUnit.Millisecond, 1));
            return;
        }
        _objBlick.gameObject.SetActive(true);
        if (!data.NeedHideBody)
        {
            // Particles fade only when the body stays visible.
            ParticleSystem[] psList = _objBlick.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem ps in psList)
            {
                var main = ps.main;
                float start = main.startLifetime.constant;
                // Shrinks each particle system's start lifetime to zero over InsertDelay + 1 s;
                // the kill callback then puts the original values back for reuse.
                var fadeTween = DOTween.To(() => main.startLifetime.constant , co => main.startLifetime = co, 0, data.InsertDelay + 1f).SetEase(Ease.Linear);
                fadeTween.onKill += () =>
                {
                    ps.Stop();
                    main.startLifetime = start;
                    main.duration = start;
                };
                tweens.Add(fadeTween);
            }
        }
        
        delayTasks.Add(TimeManager.Timer.AddTimeTask(OnExplosion, data.InsertDelay * 1000, TimeUnit.Millisecond, 1));
    }

    private void OnDestory(int tid)
    {
        if (!bullet.gameObject.activeInHierarchy) {return;}
        var t = bullet.transform;
        bullet.OnHit(t.position - t.up * 0.8f, bullet.destoryEffectId, bullet.destoryClipId, true, "Ground");
    }

    private void OnExplosion(int tid)
    {
        if (!bullet.gameObject.activeInHierarchy) {return;}
        var t = bullet.transform;
        bullet.OnHit(t.position - t.up * 0.35f, data.ExplosionEffectId, data.ExplosionClipId);
        if (Player.Instance != null &&
            Player.CurrentState.State == State.Normal &&
            bullet.isFromEnemy &&
            Vector3.Distance(Player.Heart.position, t.position) <= data.ExplosionRadius
            )
        {
            Player.Instance.Hit();
        }
    }
}
