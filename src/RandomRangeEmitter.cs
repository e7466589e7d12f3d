/*
 * Emitter coroutine that fires each wave at one random angle and waits between waves by counting
 * physics steps.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 随机角度弹幕：每波在waveIntervalRange（x到y的角度范围）内随机取一个角度发射
/// </summary>
public class RandomRangeEmitter : RangeEmitter
{
    protected override void InitData()
    {
        base.InitData();
        waveInterval = aiEmitterData.waveInterval;
        pointInterval = aiEmitterData.pointInterval;
    }

    protected override IEnumerator WaveShootInteral()
    {
        ShootingParamCheck();
        // waveCount is a float, so the loop runs once per started interval: shootDuration 1 with
        // waveInterval 0.3 gives 3.33, and i takes 0 to 3, which is four waves.
        float waveCount = aiEmitterData.shootDuration / aiEmitterData.waveInterval;
        for (int i = 0; i < waveCount; i++)
        {
            IsShooting = ShootCD;
            ToolFun.ExecuteEvents(aiEmitterData.waveEvent);
            Vector2 range = aiEmitterData.waveIntervalRange;
            // The float overload of Random.Range picks an angle between range.x and range.y,
            // including both ends.
            StartCoroutine(PointShoot(Random.Range(range.x, range.y)));
            if (!emitterBulletData.PerBullet)
            {
                // Without PerBullet, the bullet id advances once per wave.
                currentBulletId++;
            }
            // Counted in physics steps, as in CommonRangeEmitter.
            int frameCount = (int)(aiEmitterData.waveInterval / Time.fixedDeltaTime);
            for (int k = 0; k < frameCount; k++)
            {
                yield return new WaitForFixedUpdate();
            }
        }
    }
}
