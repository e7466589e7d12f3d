/*
 * Spawns one bullet per wave directly at the target position predicted by GetTrackingAngle, after
 * showing a warning line toward it; with no tracked target it spawns at the world origin instead.
 * The wave count comes from shootDuration / waveInterval, and each wave waits either a fixed
 * interval or a random one drawn from a range.
 */
using System.Collections;
using UnityEngine;

public class GraspEmitter : AIEmitter
{
    protected override IEnumerator WaveShootInteral()
    {
        ShootingParamCheck();
        var waveCount = aiEmitterData.shootDuration / aiEmitterData.waveInterval;
        for (int i = 0; i < waveCount; i++)
        {
            ToolFun.ExecuteEvents(aiEmitterData.waveEvent);
            // The aim source is the entry Peek returns for this target, and the warning coroutine
            // runs to completion before the bullet appears.
            if (TargetBuffer.TargetTransStack.ContainsKey(_targetId))
            {
                var tran = TargetBuffer.TargetTransStack[_targetId].Peek();
                GetTrackingAngle(tran, out float angle1, out Vector3 futurePos);
                yield return StartCoroutine(CreateWarningLine(angle1));
                if ((Player.Instance.JiaoXie <= 0f && _userType != EmitterUserType.Player || _userType == EmitterUserType.Player))
                {
                    // A configured Prefab replaces SpawnBullet and only gets its position set.
                    if (emitterBulletData.Prefab != null)
                    {
                        var instance = Instantiate(emitterBulletData.Prefab);
                        instance.transform.position = futurePos;
                    }
                    else
                    {
                        var bullet = SpawnBullet(emitterBulletData, currentBulletId);
                        bullet.transform.position = futurePos;
                        if (!emitterBulletData.isBulletRotationDisable)
                        {
                            bullet.transform.eulerAngles = new Vector3(0, 0, angle1 - 90);
                        }
                        bullet.ClearToil();
                        bullet.InitFinish(transform);
                    }
                }
            }
            else if (Player.Instance.JiaoXie <= 0f && _userType != EmitterUserType.Player || _userType == EmitterUserType.Player)
            {
                if (emitterBulletData.Prefab != null)
                {
                    Instantiate(emitterBulletData.Prefab).transform.position = Vector3.zero;
                }
                else
                {
                    var bullet = SpawnBullet(emitterBulletData, currentBulletId);
                    bullet.transform.position = Vector3.zero;
                    bullet.ClearToil();
                    bullet.InitFinish(transform);
                }
            }

            // A nonzero waveIntervalRange picks a random wait inside it each wave; otherwise
            // waveInterval is used.
            var waveInterval = aiEmitterData.waveIntervalRange != Vector2.zero ? UnityEngine.Random.Range(aiEmitterData.waveIntervalRange.x, aiEmitterData.waveIntervalRange.y) : aiEmitterData.waveInterval;
            yield return new WaitForSeconds(waveInterval);
            // The bullet index advances only after the wait, so the next wave uses the next index.
            if (!emitterBulletData.PerBullet)
            {
                currentBulletId++;
            }
        }
    }
}
