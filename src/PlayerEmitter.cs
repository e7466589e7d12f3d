/*
 * Handles the player's shots. Each Shoot call waits lauchDelay and counts, and only every cd-th
 * call fires. The shot then spawns bulletCountEachTime bullets, either at random angles inside
 * attackRange or spread evenly around its centre. SpawnBullet places each bullet
 * playerEmitterData.distance from the emitter along its direction and faces it along its own or
 * the centre direction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 文件名：PlayerEmitter
/// </summary>
public class PlayerEmitter : BulletEmitter
{
    [Header("玩家发射器数据")] [SerializeField] private PlayerEmitterData playerEmitterData;

    /// <summary>
    /// Counts Shoot calls since the last real shot. It is reset on spawn, on start and after each
    /// shot.
    /// </summary>
    private int _cd;

    public override void OnSpawn()
    {
        base.OnSpawn();
        _cd = 0;
    }

    protected override void InitData()
    {
        base.InitData();
        // A cd of 0 becomes 1, so every call fires.
        playerEmitterData.cd = playerEmitterData.cd == 0 ? 1 : playerEmitterData.cd;
    }

    protected override void Start()
    {
        // Set before base.Start so the base setup sees this as a player emitter.
        _userType = EmitterUserType.Player;
        base.Start();
        _cd = 0;
    }
    

    protected override IEnumerator Shoot(float angle=0)
    {
        yield return new WaitForSeconds(playerEmitterData.lauchDelay);
        // With cd 3, calls one and two return early, and the third fires and resets the counter.
        _cd++;
        if(_cd< playerEmitterData.cd)
            yield break;
        _cd = 0;
        AudioMgr.PlaySoundGP(EnumBind.PlayerShoot, 0f, AudioMgr.AudioType.Sound, true);
        if (playerEmitterData.random)
        {
            for (int i = 0; i < playerEmitterData.bulletCountEachTime; i++)
            {
                float theta = Random.Range(angle + playerEmitterData.attackRange.x, angle + playerEmitterData.attackRange.y);
                while (Mathf.Abs(-99999 - theta) < Mathf.Abs(playerEmitterData.attackRange.y - playerEmitterData.attackRange.x) / 8)
                {
                    theta = Random.Range(angle + playerEmitterData.attackRange.x, angle + playerEmitterData.attackRange.y);
                }
                SpawnBullet(angle, theta - angle);
            }
        }
        else
        {
            float offset = 0;
            // For a near-full circle, spacing is range/count so the first and last bullets do not
            // overlap. For example, (−180, 180) with 4 bullets gives 90. Otherwise range/(count−1)
            // puts bullets on both ends: (−30, 30) with 3 bullets gives 30.
            if (Mathf.Abs(playerEmitterData.attackRange.y - playerEmitterData.attackRange.x) > 358)
            {
                //这里-1是百分百均分，因为角度是360度，最大最小存在重叠，这里不除以-1会导致发射重复
                offset = (playerEmitterData.attackRange.y - playerEmitterData.attackRange.x) / (playerEmitterData.bulletCountEachTime<=1?1:playerEmitterData.bulletCountEachTime);
            }
            else
            {
                offset = (playerEmitterData.attackRange.y - playerEmitterData.attackRange.x) / (playerEmitterData.bulletCountEachTime<=1?1:playerEmitterData.bulletCountEachTime-1);
            }
            // The centre of attackRange, rotated by the incoming angle. All even spreads are
            // placed around it.
            var midAngle = (angle+playerEmitterData.attackRange.x + angle+playerEmitterData.attackRange.y) / 2;
            // Odd counts fire the centre bullet plus pairs at ±(i+1)·offset. Even counts use
            // ±(i+0.5)·offset. For example, 4 bullets over (−30, 30) give offset 20 and angles ±10
            // and ±30.
            if (playerEmitterData.bulletCountEachTime %2 == 1)
            {
                for (int i = 0; i < Mathf.CeilToInt(playerEmitterData.bulletCountEachTime/2); i++)
                {
                    SpawnBullet(midAngle, (i+1) * offset);
                    SpawnBullet(midAngle, -(i+1) * offset);
                }
                SpawnBullet(midAngle, 0);
            }
            else
            {
                for (int i = 0; i < Mathf.CeilToInt(playerEmitterData.bulletCountEachTime/2); i++)
                {
                    SpawnBullet(midAngle, (i + 0.5f) * offset);
                    SpawnBullet(midAngle, -(i + 0.5f) * offset);
                }
            }
        }
    }
    /// <summary>
    /// The bullet's direction is centerAngle + angle. isParallel makes every bullet face
    /// centerAngle while still spreading their positions. The −90 matches the bullet rotation used
    /// by the other emitters.
    /// </summary>
    private void SpawnBullet(float centerAngle, float angle)
    { 
        if ( (Player.Instance.JiaoXie <= 0 && _userType != EmitterUserType.Player) || _userType == EmitterUserType.Player)
        {
            var bullet = SpawnBullet(emitterBulletData, 0);
            bullet.transform.position = transform.position +
                                        new Vector3((Mathf.Cos((centerAngle+angle) * Mathf.PI / 180)),
                                            (Mathf.Sin((centerAngle+angle) * Mathf.PI / 180))) *
                                        playerEmitterData.distance;
            
            if (playerEmitterData.isParallel)
            {
                bullet.transform.eulerAngles = new Vector3(0, 0, centerAngle - 90);
            }
            else
            {
                bullet.transform.eulerAngles = new Vector3(0, 0, centerAngle + angle - 90);    
            }
            
            bullet.ClearToil();
            bullet.InitFinish(transform);
        }
    }
}
