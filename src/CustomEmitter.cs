/*
 * Fires data-driven patterns: Shoot resets and shuffles the bullet choice, spends one durability,
 * then repeats WaveShootInteral with the custom loop interval while isLoop is set, and finally
 * calls StopShoot. Each wave repetition starts a coroutine for every point without waiting for it,
 * so points fire in parallel and can overlap the next repetition.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CustomEmitter : AIEmitter
{
    [Header("自定义数据")]
    public CustomEmitterData1 customEmitterData;

    protected override IEnumerator Shoot(float angle)
    {
        if (emitterBulletData.bulletIdList.Count > 0)
        {
            currentBulletId = 0;
            BulletShuffle();
        }
        aiEmitterData.durability--;
        do
        {
            yield return WaveShootInteral();
            yield return new WaitForSeconds(customEmitterData.loopInterval);
        } while (customEmitterData.isLoop);
        StopShoot();
    }

    protected override IEnumerator WaveShootInteral()
    {
        if (customEmitterData.customEmitterWaveDataList.Count <= 0)
        {
        }
        else
        {
            foreach (var wave in customEmitterData.customEmitterWaveDataList)
            {
                // repeatCount -1 means 9999 repetitions; otherwise 0 fires once and 2 fires three
                // times.
                var validBulletCount = wave.repeatCount == -1 ? 9999 : wave.repeatCount + 1;
                for (int k = 0; k < validBulletCount; k++)
                {
                    foreach (var point in wave.customEmitterPointDatas)
                    {
                        StartCoroutine(Shoot(point));
                    }
                    yield return new WaitForSeconds(wave.waveInterval);
                    if (!emitterBulletData.PerBullet)
                    {
                        currentBulletId++;
                    }
                }
            }
        }
    }

    private IEnumerator Shoot(CustomEmitterPointData1 customEmitterPointData)
    {
        // Position and angle are captured before the warning line waits, so straight launch uses
        // where the emitter was when the point started.
        Transform t = transform;
        var firstBulletPos = t.position;
        var firstBulletEmitterAngle = t.eulerAngles.z;
        yield return StartCoroutine(CreateWarningLine(customEmitterPointData.generationAngle));
        for (int i = 0; i < customEmitterPointData.bulletCountEachTime; i++)
        {
            if (!aiEmitterData.togetherLaunch)
            {
                yield return new WaitForSeconds(customEmitterPointData.pointInterval);
            }
            // The first emptyBulletCount shots still wait their interval but spawn nothing,
            // leaving a gap at the start of the stream.
            if (i < customEmitterPointData.emptyBulletCount)
            {
                continue;
            }
            AudioMgr.PlaySoundGP(aiEmitterData.shootClipId, aiEmitterData.clipInterval, AudioMgr.AudioType.EnemyAttack);
            var angle = aiEmitterData.isStraightLaunch ? customEmitterPointData.generationAngle + firstBulletEmitterAngle : customEmitterPointData.generationAngle + t.eulerAngles.z;
            var gunPos = aiEmitterData.isStraightLaunch ? firstBulletPos : t.position;

            // Player-owned emitters always fire; others fire only while Player.Instance.JiaoXie is
            // zero or below.
            if (Player.Instance.JiaoXie <= 0f && _userType != EmitterUserType.Player || _userType == EmitterUserType.Player)
            {
                var enemyBullet = SpawnBullet(emitterBulletData, 0);
                // The bullet sits distance units out along the angle: 90 degrees and distance 2
                // place it 2 units above the gun.
                enemyBullet.transform.position = gunPos + new Vector3(Mathf.Cos(angle * Mathf.PI / 180), Mathf.Sin(angle * Mathf.PI / 180)) * customEmitterPointData.distance;
                if (!emitterBulletData.isBulletRotationDisable)
                {
                    // A nonzero bulletDir overrides the launch angle; the minus 90 offset matches
                    // the rotation the other emitters apply.
                    enemyBullet.transform.eulerAngles = new Vector3(0, 0, customEmitterPointData.bulletDir != 0 ? customEmitterPointData.bulletDir - 90 : angle - 90);
                }
                enemyBullet.ClearToil();
                enemyBullet.InitFinish(transform);
            }
        }
    }
}
