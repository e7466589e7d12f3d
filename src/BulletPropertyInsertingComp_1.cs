/*
 * Lodges a bullet in the ground, then removes or detonates it after data.InsertDelay seconds.
 * OnHit routes laser-type tags to OnHitLaser and "Ground" to OnHitGround, which halts the
 * Rigidbody2D and tweens the bullet deeper. The tween's completion schedules OnDestory; with
 * data.CanExploseWhenInsert it instead shows the Blick child, fades its particles and schedules
 * OnExplosion. OnInit resets data and copies its condition and removal settings into base fields,
 * and OnUpdate runs CheckCondition for this type first. Tween handles and timer ids are kept so
 * OnDisable can cancel them.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

public class BulletPropertyInsertingComp_1: BaseBulletPropertyComp, ICanBeHit
{
    [JetBrains.Annotations.UsedImplicitlyAttribute]
    public BulletPropertyInsertingData_1 data;
    private Rigidbody2D _compRigidbody;
    private Transform _objBlick;
    private List<Tween> tweens = new List<Tween>();
    private List<int> delayTasks = new List<int>();
    

    public override void OnInit()
    {
        data = (BulletPropertyInsertingData_1)compData;
        bullet = (Bullet)parent;
        _objBlick = bullet.transform.Find("Facade/Blick");
        _compRigidbody = bullet.Rigidbody2D;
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
        // Hidden on each enable so a reused bullet starts without the warning effect.
        _objBlick.gameObject.SetActive(false);
    }

    public override void OnDisable()
    {
        base.OnDisable();
        // Every pending timer and tween is cancelled before clearing, which keeps callbacks off a
        // disabled bullet. Killed fade tweens restore particle lifetimes through onKill.
        delayTasks.ForEach(a =>
        {
            TimeManager.Timer.DeleteTimeTask(a);
        });
        tweens.ForEach(a=>{a.Kill();});
        delayTasks.Clear();
        tweens.Clear();
    }

    public override void OnUpdate()
    {
        CheckCondition(typeof(BulletPropertyInsertingComp_1));
        base.OnUpdate();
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
        // isDestoryed is set by OnHitGround, so a bullet that is still flying ignores laser hits
        // here.
        if (!bullet.isDestoryed) {return;}
        if (!data.CanExploseWhenInsert)
        {
            // Pulls the caller's hitPoint 0.8 back along up, matching where OnDestory reports its
            // hit.
            hitPoint -= (Vector2)bullet.transform.up * 0.8f;
            return;
        }
        
        // 立刻爆炸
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
        // A bullet with JuanRu set is left flying.
        if (bullet.JuanRu) {return;}
        bullet.isDestoryed = true;
        AudioMgr.PlaySound(bullet.hitClipId, AudioMgr.AudioType.Sound, true);
        var position = bullet.transform.position;
        AssetUtil.SpawnEffectAsync( bullet.reachEffectId, (Vector2)position,5);
        _compRigidbody.gravityScale = 0;
        _compRigidbody.velocity = Vector2.zero;

        // Jitter of ±0.1 per axis is added to up before scaling. With InsertDeep 0.4, the bullet
        // ends 0.4 along up, give or take 0.04 per axis.
        var tween = bullet.transform.DOMove((bullet.transform.up + new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(-0.1f, 0.1f))) * data.InsertDeep + position,0.1f).SetUpdate(UpdateType.Fixed).SetEase(Ease.OutCubic);
        tween.onComplete += OnInsertingComplete;
        tweens.Add(tween);
    }
    private void OnInsertingComplete()
    {
        if (!bullet.gameObject.activeInHierarchy || !Enable || !Usable) {return;}
        if (!data.CanExploseWhenInsert)
        {
            // One-shot timer after InsertDelay*1000 ms; its id is kept so OnDisable can delete it.
            delayTasks.Add(TimeManager.Timer.AddTimeTask(OnDestory, data.InsertDelay * 1000, TimeUnit.Millisecond, 1));
            return;
        }
       
        _objBlick.gameObject.SetActive(true);
        ParticleSystem[] psList = _objBlick.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem ps in psList)
        {
            var main = ps.main;
            float start = main.startLifetime.constant;
            // Each system's start lifetime falls linearly from its current value to zero over
            // InsertDelay + 1 s, one second longer than the explosion timer.
            var fadeTween = DOTween.To(() => main.startLifetime.constant , co => main.startLifetime = co, 0, data.InsertDelay + 1f).SetEase(Ease.Linear);
            fadeTween.onKill += () =>
            {
                ps.Stop();
                main.startLifetime = start;
                main.duration = start;
            };
            tweens.Add(fadeTween);
        }
        
        delayTasks.Add(TimeManager.Timer.AddTimeTask(OnExplosion, data.InsertDelay * 1000, TimeUnit.Millisecond, 1));
    }

    private void OnDestory(int tid)
    {
        if (!bullet.gameObject.activeInHierarchy) {return;}
        var t = bullet.transform;
        // Passes the Ground tag and the bullet's own destroy effect and clip, unlike OnExplosion.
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
