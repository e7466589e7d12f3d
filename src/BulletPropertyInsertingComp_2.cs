/*
 * Makes a bullet embed itself on striking ground; after data.InsertDelay seconds it is either
 * destroyed or explodes, and the explosion can hit the player if the bullet came from an enemy.
 * The insertion tween ends in OnInsertingComplete, which starts a one-shot timer for OnDestory or
 * OnExplosion. While waiting, explosive bullets show the Blick child and fade its particles.
 * OnInit stores data.Condition in _triggerLevel, and OnUpdate passes CheckCondition an event
 * parameter chosen by which side fired the bullet. Tween handles and timer ids are held for
 * OnDisable to cancel.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

public class BulletPropertyInsertingComp_2: BaseBulletPropertyComp, ICanBeHit
{
    [JetBrains.Annotations.UsedImplicitlyAttribute]
    public BulletPropertyInsertingData_2 data;
    private Rigidbody2D _compRigidbody;
    private Transform _objBlick;
    /// <summary>
    /// Holds the insertion tween and any particle fades so OnDisable can kill them.
    /// </summary>
    private List<Tween> tweens = new List<Tween>();
    /// <summary>
    /// Timer ids returned by AddTimeTask, needed to delete pending callbacks.
    /// </summary>
    private List<int> delayTasks = new List<int>();
    

    public override void OnInit()
    {
        data = (BulletPropertyInsertingData_2)compData;
        bullet = (Bullet)parent;
        _objBlick = bullet.transform.Find("Facade/Blick");
        _compRigidbody = bullet.Rigidbody2D;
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
        _objBlick.gameObject.SetActive(false);
    }

    public override void OnDisable()
    {
        base.OnDisable();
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
        // Enemy bullets pass EventParamMgr.InsertEnemy, and the player's bullets pass
        // InsertPlayer.
        CheckCondition(typeof(BulletPropertyInsertingComp_2), bullet.isFromEnemy ? EventParamMgr.InsertEnemy : EventParamMgr.InsertPlayer);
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
        // Laser hits count only after OnHitGround has marked the bullet isDestoryed.
        if (!bullet.isDestoryed) {return;}
        if (!data.CanExploseWhenInsert)
        {
            hitPoint -= (Vector2)bullet.transform.up * 0.8f;
            return;
        }
        
        // 立刻爆炸
        hitPoint -= (Vector2)bullet.transform.up * 0.35f;
        // Hits the player only if one exists, the bullet came from an enemy, the heart is within
        // ExplosionRadius of the bullet, and the player is in State.Normal.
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
        if (bullet.JuanRu) {return;}
        bullet.isDestoryed = true;
        AudioMgr.PlaySound(bullet.hitClipId, AudioMgr.AudioType.Sound, true);
        var position = bullet.transform.position;
        AssetUtil.SpawnEffectAsync( bullet.reachEffectId, (Vector2)position,5);
        // Zeroing gravity and velocity leaves the tween in sole control of the position.
        _compRigidbody.gravityScale = 0;
        _compRigidbody.velocity = Vector2.zero;

        // The move runs over 0.1 s with OutCubic on the fixed step. For example, up (1,0),
        // InsertDeep 1 and jitter (0.05,−0.02) end at position + (1.05,−0.02).
        var tween = bullet.transform.DOMove((bullet.transform.up + new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(-0.1f, 0.1f))) * data.InsertDeep + position,0.1f).SetUpdate(UpdateType.Fixed).SetEase(Ease.OutCubic);
        tween.onComplete += OnInsertingComplete;
        tweens.Add(tween);
    }
    private void OnInsertingComplete()
    {
        // Insertion may end after the component was disabled or made unusable; nothing is
        // scheduled then.
        if (!bullet.gameObject.activeInHierarchy || !Enable || !Usable) {return;}
        if (!data.CanExploseWhenInsert)
        {
            delayTasks.Add(TimeManager.Timer.AddTimeTask(OnDestory, data.InsertDelay * 1000, TimeUnit.Millisecond, 1));
            return;
        }
       
        _objBlick.gameObject.SetActive(true);
        ParticleSystem[] psList = _objBlick.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem ps in psList)
        {
            var main = ps.main;
            float start = main.startLifetime.constant;
            // Particle lifetimes fall linearly to zero over InsertDelay + 1 seconds and are then
            // restored when the tween completes or is killed.
            var fadeTween = DOTween.To(() => main.startLifetime.constant , co => main.startLifetime = co, 0, data.InsertDelay + 1f).SetEase(Ease.Linear);
            fadeTween.onKill += () =>
            {
                ps.Stop();
                main.startLifetime = start;
                main.duration = start;
            };
            tweens.Add(fadeTween);
        }
        
        // Fires once after InsertDelay seconds, converted to milliseconds: 2 becomes 2000.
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
        // The hit point is 0.35 back along up, the same offset OnHitLaser applies for an explosive
        // bullet.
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
