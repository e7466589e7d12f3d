/*
 * Sets up a bullet emitter from an AIEmitterData asset and runs its shooting and rotation as
 * coroutines. Shoot repeats waves from the overridable WaveShootInteral while isLoop holds, then
 * calls StopShoot, which marks the emitter dead once durability is used up. Update shrinks the
 * wave and point intervals every frame.
 */
using System.Collections;
using UnityEngine;

public abstract class AIEmitter : BulletEmitter
{
    [Header("AI发射器")]
    public AIEmitterData aiEmitterData;
    protected int currentBulletId;
    protected float waveInterval;
    protected float pointInterval;


    protected override void InitData()
    {
        base.InitData();

        // Runs after base.InitData, so these asset values override whatever the base set in the
        // same fields.
        _isPrejudgmentEnable = aiEmitterData.emitterTrackingData.isPrejudgmentEnable;
        _shootOffset = aiEmitterData.shootOffset;
        _targetId = aiEmitterData.emitterTrackingData.targetId;

        _normalJudgment = aiEmitterData.emitterTrackingData.commonPrejudgmentLevel;
        _sprintJudgment = aiEmitterData.emitterTrackingData.sprintPrejudgmentLevel;
        _flyJudgment = aiEmitterData.emitterTrackingData.flyPrejudgmentLevel;

        _delay = aiEmitterData.autoLauchDelay;
        _isAutoShoot = aiEmitterData.isAutoShoot;
        _userType = aiEmitterData.userType;
        _rotationDataList = aiEmitterData.rotationDataList;
        _warningLinePrefab = aiEmitterData.warningLine;
        _warningDuration = aiEmitterData.warningDuration;

        _distance = aiEmitterData.distance;
    }

    protected override IEnumerator Rotate()
    {
        do
        {
            // isLoop is reread after each rotation pass and its pause, so clearing it stops the
            // loop.
            yield return base.Rotate();
            yield return new WaitForSeconds(aiEmitterData.loopInterval);
        } while (aiEmitterData.isLoop);
    }


    protected override IEnumerator Shoot(float angle = 0)
    {
        // The bullet sequence restarts at index 0 and is shuffled only when there are ids; with an
        // empty list both steps are skipped.
        if (emitterBulletData.bulletIdList.Count > 0)
        {
            currentBulletId = 0;
            BulletShuffle();
        }
        // Durability drops once per Shoot call, not once per wave.
        aiEmitterData.durability--;
        do
        {
            yield return WaveShootInteral();
            // The pause is counted in fixed steps and truncated: 0.5 s at 0.02 s per step gives 25
            // steps, and anything under one step gives 0.
            for (int frameCount = (int)(aiEmitterData.loopInterval / Time.fixedDeltaTime), i = 0; i < frameCount; i++)
            {
                yield return new WaitForFixedUpdate();
            }
        }
        while (aiEmitterData.isLoop);

        StopShoot();
    }


    public override void StopShoot()
    {
        base.StopShoot();
        if (aiEmitterData.canDestoryByDurability && aiEmitterData.durability<=0)
        {
            Die = true;
        }
    }

    protected virtual IEnumerator WaveShootInteral()
    {
        yield break;
    }

    protected void ShootingParamCheck()
    {
        var t = aiEmitterData.waveInterval;
        var yt = aiEmitterData.bulletCountEachTime * aiEmitterData.pointInterval;
    }

    protected override void Update()
    {
        // Both intervals shrink by deltaTime times their acceleration rate each frame.
        waveInterval -= Time.deltaTime * aiEmitterData.waveAcce;
        pointInterval -= Time.deltaTime * aiEmitterData.pointAcce;
        base.Update();
    }
}
