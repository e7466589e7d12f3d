/*
 * Fires fan-shaped waves: each wave spreads subShootPointCount angles across shootRange, or across
 * an equally wide range centred on a tracked target, and starts one PointShoot coroutine per
 * angle. InitData first copies the map, intervals and clamp range into base-class fields. Between
 * waves it waits a whole number of fixed-update steps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class CommonRangeEmitter : RangeEmitter
{
    [Header("固定扇形弹幕")]
    public CommonEmitterData commonEmitterData;
    private float old;
    protected override void InitData()
    {
        base.InitData();
        _map = commonEmitterData.map;
        waveInterval = aiEmitterData.waveInterval;
        pointInterval = aiEmitterData.pointInterval;
        ClampRange = commonEmitterData.Clamp;
    }
    protected override IEnumerator WaveShootInteral()
    {
        ShootingParamCheck();
        // Counts below 1 are treated as one shot per wave.
        int validBulletCount = commonEmitterData.subShootPointCount < 1 ? 1 : commonEmitterData.subShootPointCount;
        float waveCount = aiEmitterData.shootDuration / aiEmitterData.waveInterval;
        var angleInterval = 0f;
        // A span above 358 degrees is a full circle, so dividing by the count keeps the last shot
        // off the first: 0 to 360 with 4 shots gives 0, 90, 180, 270. Narrower spans divide by
        // count minus one so both edges fire: -30 to 30 with 5 shots steps by 15.
        if (Mathf.Abs(commonEmitterData.shootRange.y - commonEmitterData.shootRange.x) > 358)
        {
            angleInterval = (commonEmitterData.shootRange.y - commonEmitterData.shootRange.x) / (validBulletCount <= 1 ? 1 : validBulletCount);
        }
        else
        {
            angleInterval = (commonEmitterData.shootRange.y - commonEmitterData.shootRange.x) / (validBulletCount <= 1 ? 1 : validBulletCount - 1);
        }
        float halfRange = Mathf.Abs(commonEmitterData.shootRange.y - commonEmitterData.shootRange.x) / 2;
        Vector2 range = Vector2.zero;
        // A nonzero waveAcce adds 99 waves beyond the duration-based count.
        for (int i = 0; i < waveCount + (aiEmitterData.waveAcce != 0 ? 99 : 0); i++)
        {
            IsShooting = ShootCD;
            pointInterval = aiEmitterData.pointInterval;
            ToolFun.ExecuteEvents(aiEmitterData.waveEvent);
            force = UnityEngine.Random.Range(emitterBulletData.StartForceRange.x, emitterBulletData.StartForceRange.y);
            if (aiEmitterData.emitterTrackingData.isEnable && TargetBuffer.TargetTransStack.TryGetValue(_targetId) != null)
            {
                // With onlyFirst set, only wave 0 re-aims and later waves keep that range.
                if (!aiEmitterData.emitterTrackingData.onlyFirst || i == 0)
                {
                    var tran = TargetBuffer.TargetTransStack[_targetId].Peek();
                    float angle;
                    Vector3 laserFuturePos;
                    GetTrackingAngle(tran, out angle, out laserFuturePos, ClampRange != Vector2.zero);
                    // The tracked range keeps the configured width: a 60 degree span aimed at 100
                    // becomes 70 to 130.
                    range = new Vector2(angle - halfRange, angle + halfRange);
                }
            }
            else
            {
                // Without a target, onlyFirst keeps the range from earlier waves; the first wave
                // takes shootRange.
                if (!aiEmitterData.emitterTrackingData.onlyFirst || i == 0)
                {
                    range = commonEmitterData.shootRange;
                }
            }

            // ParentAngle adds the emitter's current z rotation to the shot angle but not to the
            // second argument.
            if (validBulletCount == 1)
            {
                StartCoroutine(PointShoot((commonEmitterData.ParentAngle ? transform.eulerAngles.z : 0) + (range.x + range.y) / 2, (range.x + range.y) / 2));
            }
            else
            {
                for (int j = 0; j < validBulletCount; j++)
                {
                    // Only the middle index (2 of 5, or 2 of 4) gets the range centre as its
                    // second argument; the rest pass -9999.
                    if (j == Mathf.FloorToInt(validBulletCount / 2))
                    {
                        StartCoroutine(PointShoot((commonEmitterData.ParentAngle ? transform.eulerAngles.z : 0) + (range.x + angleInterval * j), (range.x + range.y) / 2));
                    }
                    else
                    {
                        StartCoroutine(PointShoot((commonEmitterData.ParentAngle ? transform.eulerAngles.z : 0) + (range.x + angleInterval * j), -9999));
                    }
                }
            }
            old = Time.time;
            if (!emitterBulletData.PerBullet)
            {
                currentBulletId++;
            }
            var t = aiEmitterData.waveIntervalRange != Vector2.zero ? UnityEngine.Random.Range(aiEmitterData.waveIntervalRange.x, aiEmitterData.waveIntervalRange.y) : aiEmitterData.waveInterval;
            if (aiEmitterData.waveAcce != 0)
            {
                // With acceleration the wait comes from the waveInterval field set in InitData,
                // held at or above minWaveInterval.
                t = Mathf.Clamp(waveInterval, aiEmitterData.minWaveInterval, 99999);
            }
            // The wait is truncated to whole fixed steps: 0.5 s at a 0.02 s step waits 25 steps.
            var frameCount = (int)(t / Time.fixedDeltaTime);
            var currentTime = Time.time;
            for (var k = 0; k < frameCount; k++)
            {
                yield return new WaitForFixedUpdate();
            }
            old = Time.time;
        }
    }
}
