/*
 * Runs a laser attack as one coroutine sequence, with angles in degrees and 0 along the emitter's
 * right axis. InitData copies settings from aiEmitterData, laserEmitterData and childSetting into
 * base-class fields. Shoot then picks the sweep angles, shows warning lines, start effects, beam
 * bodies and end effects, and finally calls StopShoot. The newest beam body is kept in
 * _durationEffect, and while it exists Update can steer it toward a target, with CaclAngle setting
 * the turn direction. Sounds and their volume tweens are collected in _audios and _tweens, so both
 * the fade-out in Shoot and StopShoot can recycle or kill them.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 文件名：LaserEmitter
/// </summary>
public class LaserEmitter : EmitterA
{
    /// <summary>
    /// Supplies the tracking, warning, timing and distance values copied in InitData. Shoot,
    /// PlaySound, Rotate and StopShoot also read its sound id, durability and loop settings
    /// directly.
    /// </summary>
    [Header("AI发射器")] public AIEmitterDataBase aiEmitterData;

    /// <summary>
    /// Holds the beam count, the angles, the spread range, the effect prefabs and their durations.
    /// InitData rewrites a count of 0 to 1 on this shared data object.
    /// </summary>
    [Header("激光发射器数据")] public LaserEmitterData laserEmitterData;


    /// <summary>
    /// Passed to LaserHitAndChild on every beam body created by CreateDurationEffect.
    /// </summary>
    [Header("子物体设置")] public ChildSetting childSetting;

    /// <summary>
    /// Each CreateDurationEffect overwrites this, so with several beams only the last one created
    /// is steered in Update. Once that body is destroyed, the Unity null check makes Update skip
    /// tracking.
    /// </summary>
    private GameObject _durationEffect;

    /// <summary>
    /// Sweep start in degrees. It also sets the spawn offset direction and the centre of the
    /// multi-beam fan.
    /// </summary>
    private float _tempStartAngle;

    /// <summary>
    /// Sweep end. The beam body rotates by (end − start) over middleEffectDuration when it is not
    /// tracking.
    /// </summary>
    private float _tempEndAngle;

    /// <summary>
    /// Last z euler written by Update. It is already shifted by +180, and CreateEndEffect uses it
    /// directly when tracking.
    /// </summary>
    private float _trackingAngle = 0;

    /// <summary>
    /// Signed turn factor, nudged by CaclAngle and clamped to [-1, 1] in Update.
    /// </summary>
    private float _dir = 0;
    /// <summary>
    /// Per-second rate at which _dir1 ramps back toward 1 while the beam is off target.
    /// </summary>
    private const float Dir1Speed = 1;
    /// <summary>
    /// Used twice: as the degree tolerance for "on target" in CaclAngle, and as the per-second rate
    /// at which _dir1 decays there.
    /// </summary>
    private const float TrackingStopSpeed = 3;

    /// <summary>
    /// Volume fades and fade-outs. StopShoot kills these.
    /// </summary>
    private List<Tween> _tweens = new List<Tween>();
    /// <summary>
    /// Sources started by PlaySound. They are recycled after their fade-out or in StopShoot.
    /// </summary>
    private List<AudioSource> _audios = new List<AudioSource>();
    private Tween tween;
    /// <summary>
    /// Multiplier in [0, 1] on the tracking turn speed. It eases the turn down near the target and
    /// back up once the target moves away.
    /// </summary>
    private float _dir1 = 1f;
    
    #region 初始化

    /// <summary>
    /// Must run before base.StartShoot so the base emitter sees this laser's configuration.
    /// </summary>
    protected override void InitData()
    {
        _isPrejudgmentEnable = aiEmitterData.emitterTrackingData.isPrejudgmentEnable;
        _shootOffset = aiEmitterData.shootOffset;
        _targetId = aiEmitterData.emitterTrackingData.targetId;
        _normalJudgment = aiEmitterData.emitterTrackingData.commonPrejudgmentLevel;
        _sprintJudgment = aiEmitterData.emitterTrackingData.sprintPrejudgmentLevel;
        _flyJudgment = aiEmitterData.emitterTrackingData.flyPrejudgmentLevel;
        _subObjAsset = childSetting.subObjAsset;
        _subOffset = childSetting.subOffset;
        _isFollowParentRotate = childSetting.isFollowParentRotate;
        _delay = aiEmitterData.autoLauchDelay;
        _isAutoShoot = aiEmitterData.isAutoShoot;
        _userType = aiEmitterData.userType;
        _rotationDataList = aiEmitterData.rotationDataList;
        _warningLinePrefab = aiEmitterData.warningLine;
        _warningDuration = aiEmitterData.warningDuration;
        _distance = aiEmitterData.distance;
        // An unset (zero) Clamp means no restriction, and the full −180..180 range is used.
        ClampRange = laserEmitterData.Clamp == Vector2.zero ? new Vector2(-180, 180) : laserEmitterData.Clamp;
        // Forces at least one beam, so Shoot never divides by zero when computing interval1.
        laserEmitterData.count = laserEmitterData.count == 0 ? 1 : laserEmitterData.count;
    }

    #endregion

    #region 开始发射器

    /// <summary>
    /// The angle argument is ignored, and the base always receives 0.
    /// </summary>
    public override void StartShoot(float delay = 0, float angle = 0)
    {
        InitData();
        base.StartShoot(delay, 0);
        // Assigned after base.StartShoot, so it replaces any value the base set.
        IsShooting = 99f;
      
    }

    #endregion

    #region 发射

    protected override IEnumerator Shoot(float angle = 0)
    {
        // Lets the base shoot step finish before any laser-specific work starts.
        yield return base.Shoot();
        //方向角度
        _dir = 0;
        // A random range picks one angle for both start and end, so the beam does not sweep.
        if (laserEmitterData.RandomRange != Vector2.zero)
        {
            float tmp=0 ;
            tmp = Random.Range(laserEmitterData.RandomRange.x, laserEmitterData.RandomRange.y);
            _tempStartAngle = tmp;
            _tempEndAngle =  tmp;
        }
        else
        {
            _tempStartAngle = laserEmitterData.laserStartAngle;
            _tempEndAngle = laserEmitterData.laserEndAngle;
        }
        
        // With tracking, the start angle becomes the angle to the target and the sweep width is
        // kept. For example, start 0, end 90 and target at 30 give start 30 and end 120.
        if (aiEmitterData.emitterTrackingData.isEnable)
        {
            if (TargetBuffer.TargetTransStack.ContainsKey(_targetId) &&
                TargetBuffer.TargetTransStack[_targetId] != null &&
                TargetBuffer.TargetTransStack[_targetId].Count > 0)
            {

                GetTrackingAngle(TargetBuffer.TargetTransStack[_targetId].Peek(), out float offsetAngle, out Vector3 offsetVector, true);
                float tmpAngle = _tempEndAngle - _tempStartAngle;
                _tempStartAngle = offsetAngle;
                _tempEndAngle = _tempStartAngle + tmpAngle;
            }
        }
        
        // Every beam, including those in a fan, spawns at this one point: _distance along the
        // start angle.
        Vector3 offset = new Vector3(Mathf.Cos(_tempStartAngle * Mathf.PI / 180),
                               Mathf.Sin(_tempStartAngle * Mathf.PI / 180)) * _distance;
        
        // Angle step between fan beams. Beam i sits at start − |range.y − range.x|/2 +
        // interval1·i. For example, range (60, 0), count 3 and start 90 give beams at 60, 80 and
        // 100.
        float interval1 = (laserEmitterData.range.x - laserEmitterData.range.y) / laserEmitterData.count;

        // With one beam each step waits for the previous one: warning, sound, optional start
        // effect, then the body. This uses the single-float CreateWarningLine overload, not the
        // one defined below.
        if (laserEmitterData.count == 1)
        {
            if (laserEmitterData.startEffect != null)
            {
                yield return CreateWarningLine(_tempStartAngle);
                PlaySound();
                yield return CreateStartEffect(offset, _tempStartAngle);
                yield return CreateDurationEffect(offset, _tempStartAngle);
            }
            else
            {
                yield return CreateWarningLine(_tempStartAngle);
                PlaySound();
                yield return CreateDurationEffect(offset, _tempStartAngle);
            }
        }
        else
        {
            // Fan warning lines run in parallel. Index count/2 uses integer division, so count 4
            // gives index 2.
            for (int i = 0; i < laserEmitterData.count; i++)
            {
                //中间的不出预警线
                if (i != Mathf.FloorToInt(laserEmitterData.count / 2))
                {
                    StartCoroutine(CreateWarningLine(offset, _tempStartAngle -
                                                             Mathf.Abs((laserEmitterData.range.y -
                                                                        laserEmitterData.range.x) / 2) +
                                                             interval1 * i, _tempStartAngle));
                }
                else
                {
                    // The middle beam passes the −9999 sentinel, so it gets a warning line only
                    // when warningAll is set.
                    StartCoroutine(CreateWarningLine(offset, _tempStartAngle -
                                                             Mathf.Abs((laserEmitterData.range.y -
                                                                        laserEmitterData.range.x) / 2) +
                                                             interval1 * i, -9999));
                }
            }

            // The warning coroutines were started without waiting, so this wait keeps the effects
            // from appearing before the warning lines expire.
            yield return new WaitForSeconds(_warningDuration);
            if (laserEmitterData.startEffect != null)
            {
                for (int i = 0; i < laserEmitterData.count; i++)
                {
                    StartCoroutine(CreateStartEffect(offset, _tempStartAngle -
                                                             Mathf.Abs((laserEmitterData.range.y -
                                                                        laserEmitterData.range.x) / 2) +
                                                             interval1 * i));
                }


                // One sound covers the whole fan. The wait matches each start effect's lifetime.
                PlaySound();
                yield return new WaitForSeconds(laserEmitterData.startEffectDuration);
            }
            
            if (laserEmitterData.startEffect == null)
            {

                PlaySound();
            }

            // Bodies start in parallel, and the wait below matches their lifetime, so the end
            // effects follow them.
            for (int i = 0; i < laserEmitterData.count; i++)
            {
                StartCoroutine(CreateDurationEffect(offset, _tempStartAngle - Mathf.Abs((laserEmitterData.range.y -
                                                                                         laserEmitterData.range.x) / 2
                                                                                        ) + interval1 * i));
            }

            yield return new WaitForSeconds(laserEmitterData.middleEffectDuration);
        }
        
      
        // Releases the shared ID so another emitter with the same ID can play its sound again.
        // Each source then fades to 0 over endEffectDuration and is recycled when the fade
        // completes.
        if (aiEmitterData.shootClipId != SoundID.None && _audios.Count > 0)

        {
            if (AudioMgr.Instance.JGIDs.Contains(ID))
            {
                AudioMgr.Instance.JGIDs.Remove(ID);
            }
            foreach (var item in _audios)
            {
                var tween = DOTween.To(()=> item.volume, x=> item.volume = x, 0, laserEmitterData.endEffectDuration);
                _tweens.Add(tween);
                tween.onComplete += (() =>
                {
                    AudioMgr.RecyleAudio(item);
                    _audios.Remove(item);
                });
                
            }
        }

        // Both branches show end effects only when a start effect is configured. A single beam
        // uses _tempEndAngle directly.
        if (laserEmitterData.count == 1)
        {
            if (laserEmitterData.startEffect != null)
                yield return CreateEndEffect(offset, _tempEndAngle);
        }
        else
        {
            if (laserEmitterData.startEffect != null)
            {
                for (int i = 0; i < laserEmitterData.count; i++)
                {
                    StartCoroutine(CreateEndEffect(offset, _tempEndAngle - Mathf.Abs((laserEmitterData.range.y -
                                                                                      laserEmitterData.range.x) / 2
                                                                                     ) + interval1 * i));
                }

                yield return new WaitForSeconds(laserEmitterData.endEffectDuration);
            }
        }

        // Cleans up sounds, tweens, coroutines and child objects left from this sequence.
        StopShoot();

        if (aiEmitterData.canDestoryByDurability && aiEmitterData.durability <= 0)
        {
            Die = true;
        }
    }

    /// <summary>
    /// JGIDs is a set of emitter IDs on the shared AudioMgr. Without UniqueEmitterSoundId, only the
    /// first emitter with a given ID plays and registers it. With it, every call plays and nothing
    /// is registered. Playback waits EmitterSoundDelay seconds, converted to milliseconds, on a
    /// timer task kept in _delayTasks.
    /// </summary>
    void PlaySound()
    {
        if (aiEmitterData.shootClipId != SoundID.None)
        {
            if (!AudioMgr.Instance.JGIDs.Contains(ID) || laserEmitterData.UniqueEmitterSoundId)
            {
                if (!laserEmitterData.UniqueEmitterSoundId)
                    AudioMgr.Instance.JGIDs.Add(ID);

                _delayTasks.Add(TimeManager.Timer.AddTimeTask((int a) =>
                {
                    var audio = AudioMgr.PlaySound(aiEmitterData.shootClipId,
                        AudioMgr.AudioType.EnemyAttack,
                        false);

                    
                   
                    _audios.Add(audio);
                    // The volume is read before being set to 0, then tweened back to that level
                    // over startEffectDuration as a fade-in.
                    audio.loop = !laserEmitterData.NotLoop;
                    //初始化设置音量为0
                    var originVolume = audio.volume;
                    audio.volume = 0;
                    var tween = DOTween.To(()=>audio.volume, x=>audio.volume = x, originVolume, laserEmitterData.startEffectDuration);
                    _tweens.Add(tween);
                }, laserEmitterData.EmitterSoundDelay * 1000, TimeUnit.Millisecond, 1));
            }
        }
    }

    #endregion

    #region 预警

    /// <summary>
    /// The line is parented to the emitter, sits at its position and is rotated to angle − 180. It
    /// is destroyed after _warningDuration. A warningAngle of −9999 is a sentinel that suppresses
    /// the line unless warningAll is set.
    /// </summary>
    protected IEnumerator CreateWarningLine(Vector3 offset, float angle, float warningAngle = -9999)
    {
        if (_warningLinePrefab == null)
            yield break;
        
        if (!aiEmitterData.warningAll && warningAngle == -9999)
            yield break;

        var _warningLine = Instantiate(_warningLinePrefab, transform);
        _warningLine.transform.position = transform.position;
        _warningLine.transform.localEulerAngles = new Vector3(0, 0, angle - 180);

        yield return new WaitForSeconds(_warningDuration);
        Destroy(_warningLine);
    }

    #endregion

    #region  方法一

    /// <summary>
    /// When the emitter's name contains 世界, the z rotation is set in world space, otherwise in
    /// local space. The effect is removed after startEffectDuration.
    /// </summary>
    IEnumerator CreateStartEffect(Vector3 offset, float angle)
    {
        var start = Instantiate(laserEmitterData.startEffect, transform);
        start.transform.position = transform.position + offset;
        if (!name.Contains("世界"))
        {
            start.transform.localEulerAngles = new Vector3(0, 0, angle - 180);
        }
        else
        {
            start.transform.eulerAngles = new Vector3(0, 0, angle - 180);
        }

        yield return new WaitForSeconds(laserEmitterData.startEffectDuration);
        Destroy(start);
    }

    /// <summary>
    /// Attaches LaserHitAndChild so the body carries the hit effect and child settings. Without
    /// tracking, the body sweeps by (end − start) relative to its current rotation with the
    /// configured ease. With tracking, Update turns it instead.
    /// </summary>
    IEnumerator CreateDurationEffect(Vector3 offset, float angle)
    {
        var body = Instantiate(laserEmitterData.durationEffect, transform);
        body.AddComponent<LaserHitAndChild>().Init(laserEmitterData.hitEffect, childSetting.subObjAsset,
            childSetting.subOffset, childSetting.isFollowParentRotate);
        body.transform.position = transform.position + offset;
        if (!name.Contains("世界"))
        {
            body.transform.localEulerAngles = new Vector3(0, 0, angle - 180);
        }
        else
        {
            body.transform.eulerAngles = new Vector3(0, 0, angle - 180);
        }

        _durationEffect = body;
        //1、这里做旋转动画时，不需要考虑追踪角度，因为需要考虑追踪角度时直接变角度即可
        
        if (!laserEmitterData.needTrackTarget)
        {
            if (!name.Contains("世界"))
            {
                Tweens.Add(body.transform
                    .DOLocalRotate(new Vector3(0, 0, _tempEndAngle - _tempStartAngle),
                        laserEmitterData.middleEffectDuration, RotateMode.LocalAxisAdd)
                    .SetEase(laserEmitterData.rorationEase));
            }
            else
            {
                Tweens.Add(body.transform
                    .DORotate(new Vector3(0, 0, _tempEndAngle - _tempStartAngle),
                        laserEmitterData.middleEffectDuration, RotateMode.LocalAxisAdd)
                    .SetEase(laserEmitterData.rorationEase));
            }
        }
            
        

        // Matches the wait in Shoot, so the body disappears just as the end effects begin.
        yield return new WaitForSeconds(laserEmitterData.middleEffectDuration);
        Destroy(body);
    }

    /// <summary>
    /// While tracking, the end effect takes the beam's last steered z (_trackingAngle) and the
    /// emitter's y. Otherwise it uses angle − 180 like the other effects.
    /// </summary>
    IEnumerator CreateEndEffect(Vector3 offset, float angle)
    {
        var end = Instantiate(laserEmitterData.endEffect, transform);
        var pos = transform;
        end.transform.position = pos.position + offset;
        var isWorldModel = (name.Contains("世界"));

        if (laserEmitterData.needTrackTarget)
        {
            if (!isWorldModel)
            {
                //非世界地图
                end.transform.localEulerAngles = new Vector3(0, pos.localEulerAngles.y, _trackingAngle);
            }
            else
            {
                end.transform.eulerAngles = new Vector3(0, pos.eulerAngles.y, _trackingAngle);
            }
        }
        else 
        {
            if (!isWorldModel)
            {
                //非世界地图
                end.transform.localEulerAngles = new Vector3(0, 0, angle - 180);
            }
            else
            {
                end.transform.eulerAngles = new Vector3(0, 0, angle - 180);
            }
        }

        

        yield return new WaitForSeconds(laserEmitterData.endEffectDuration);
        Destroy(end);
    }

    /// <summary>
    /// angle is the target direction in −180..180. The beam heading is eulerAngles.z − 180. Within
    /// TrackingStopSpeed degrees, only _dir1 decays. Otherwise _dir1 grows and _dir moves by
    /// trakingAcce·deltaTime toward the shorter turn. For example, target 170 and heading −170 give
    /// 190 − 170 = 20, which is not over 180, so _dir decreases and the beam turns through ±180.
    /// </summary>
    private void CaclAngle(float angle)
    {
        
        if (Mathf.Abs((angle + 360) % 360 - ((_durationEffect.transform.eulerAngles.z - 180 + 360) % 360)) < TrackingStopSpeed)
        {
            _dir1 =  Mathf.Clamp01(_dir1 - Time.deltaTime * TrackingStopSpeed); 
            return;
        }
        
        var clac = laserEmitterData.trakingAcce * Time.deltaTime;
        _dir1 = Mathf.Clamp01(_dir1 + Time.deltaTime*Dir1Speed);
        // Same-sign cases compare headings directly. The mixed-sign cases below compare wrapped
        // 0..360 values to choose the direction.
        if (angle >= 0 && _durationEffect.transform.eulerAngles.z - 180 >= 0)
        {
            _dir = angle > (_durationEffect.transform.eulerAngles.z - 180) ? _dir + clac : _dir - clac;
            return;
        }

        if (angle <= 0 && _durationEffect.transform.eulerAngles.z - 180 <= 0)
        {
            _dir = angle > (_durationEffect.transform.eulerAngles.z - 180) ? _dir + clac : _dir - clac;
            return;
        }

        if (angle >= 0 && _durationEffect.transform.eulerAngles.z - 180 <= 0)
        {
            _dir = ((_durationEffect.transform.eulerAngles.z - 180 + 360) % 360 - angle) > 180 ? _dir + clac : _dir - clac;
            return;
        }

        if (angle <= 0 && _durationEffect.transform.eulerAngles.z - 180 >= 0)
        {
            _dir = (((angle + 360) % 360 - ((_durationEffect.transform.eulerAngles.z - 180 +360)%360))>180) ? _dir-clac : _dir+clac;
            return;
        }
    }

    private void HitCheck()
    {
    }

    #endregion

    #region 长发射器旋转

    /// <summary>
    /// Each cycle waits until the start effect and warning are over before running the base
    /// rotation. The loop repeats after loopInterval while isLoop is set, so with isLoop false it
    /// runs once.
    /// </summary>
    protected override IEnumerator Rotate()
    {
        do
        {
            yield return new WaitForSeconds(laserEmitterData.startEffectDuration + aiEmitterData.warningDuration);
            yield return base.Rotate();
            yield return new WaitForSeconds(aiEmitterData.loopInterval);
        } while (aiEmitterData.isLoop);
    }

    /// <summary>
    /// Stops every coroutine on this component, including a running Shoot and all effect
    /// coroutines. The child-destroy loop below then removes the effects those coroutines would
    /// have destroyed.
    /// </summary>
    public override void StopShoot()
    {
        IsShooting = ShootCD;
        if (AudioMgr.Instance.JGIDs.Contains(ID))
        {
            AudioMgr.Instance.JGIDs.Remove(ID);
        }

        {
            StopAllCoroutines();
        }

        //尝试回收所有音效
        if (aiEmitterData.shootClipId != SoundID.None)
        {
            // Killing a tween does not run its OnComplete in DOTween, so sources whose fade-out
            // was cut short are recycled here instead.
            _tweens.ForEach((a) => { a.Kill(); });
            _tweens.Clear();
            if (_audios.Count > 0)
            {
                if (AudioMgr.Instance.JGIDs.Contains(ID))
                {
                    AudioMgr.Instance.JGIDs.Remove(ID);
                }
                
                _audios.ForEach((a) => { AudioMgr.RecyleAudio(a); });
                _audios.Clear();
            }
        }

        // Removes every child of the emitter, including warning lines, start, body and end
        // effects.
        foreach (Transform child in transform)
        {
            Destroy(child.gameObject);
        }

        if (aiEmitterData.canDestoryByDurability && aiEmitterData.durability <= 0)
        {
            Die = true;
        }
        base.StopShoot();
    }

    #endregion
    
    protected override void Update()
    {
        // Runs only while a beam body exists and a target is present for _targetId.
        base.Update();
        if (_durationEffect == null) return;
        //追踪目标时
        if (laserEmitterData.needTrackTarget && TargetBuffer.GetTarget(_targetId) != null)
        {
            var target = TargetBuffer.TargetTransStack[_targetId].Peek();
            // trakingOffset shifts the aim point, and the angle is measured from the world right
            // axis.
            var sAngle = Vector2.SignedAngle(Vector2.right, target.position - transform.position + laserEmitterData.trakingOffset);
            CaclAngle(sAngle);
            _dir = Mathf.Clamp(_dir, -1 , 1);
            var angle = _durationEffect.transform.eulerAngles;
            // The turn per frame is _dir·_dir1·trakingLevel·deltaTime degrees, and y is copied
            // from the emitter.
            angle = new Vector3(0, transform.eulerAngles.y,
                angle.z  + _dir*_dir1*laserEmitterData.trakingLevel * Time.deltaTime);
            // The heading is normalised to −180..180 for Clamp, then shifted back by +180. For
            // example, z 350 plus 20 gives 370 − 180 = 190, which becomes −170 and then 10.
            var z = angle.z;
            z -= 180;
            while (z > 180)
            {
                z -= 360;
            }

            while (z < -180)
            {
                z += 360;
            }

            z = Clamp(z);
            z += 180;

            _durationEffect.transform.eulerAngles = new Vector3(angle.x, angle.y,z);
            // Stored for CreateEndEffect, so the end effect appears where the tracked beam
            // stopped.
            _trackingAngle = z;
        }

        HitCheck();
    }
}
