/*
 * Schedules a round of shooting, runs the Shoot and Rotate coroutines side by side, and tears them
 * down again. StartShoot resets the z rotation to the angle captured in Start, then either starts
 * both coroutines at once or queues a timer task that starts them after the requested delay plus
 * _delay. Update counts _delay down and, for auto-shooting emitters, calls StartShoot once per
 * enable. StopShoot cancels coroutines, pending timer tasks, tweens and the warning line;
 * disabling, recycling, destroying and three global stop events all reach it.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
public abstract class Emitter : Thing
{
    protected float _delay;
    [FieldName("射完后多久射击下一轮")]
    public float ShootCD;
    /// <summary>
    /// Cooldown countdown: SpawnBullet sets it to ShootCD and Update subtracts frame time, so it
    /// stays positive until ShootCD seconds after the last shot.
    /// </summary>
    [HideInInspector]
    public float IsShooting;
    [FieldName("朝Up方向射击")]
    public bool Up;
    public bool DnotResetAngle;
    public int ID;
    [EnumName("伤害类型")]
    public DamageType DamageType;
    protected bool _isAutoShoot;
    protected Vector3 _startEulerAngles;
    /// <summary>
    /// InitData runs before m_Delay is copied, so the stored delay is whatever InitData leaves in
    /// _delay. Unity calls OnEnable before Start, so the first OnEnable restores a zero m_Delay and
    /// later enables restore this stored value.
    /// </summary>
    protected virtual void Start()
    {
        InitData();
        m_Delay = _delay;

        if (name.Contains("局部") || name.Contains("初始化使用本地坐标"))
        {
            _startEulerAngles = transform.localEulerAngles;
        }
        else
        {
            _startEulerAngles = transform.eulerAngles;
        }
        // These handlers stay registered until OnDestroy removes them, so disabled emitters still
        // receive the events; each handler returns early when the object is inactive in the
        // hierarchy.
        EventMgr.RegisterEvent(EventName.StopEnemyAllEmitter, StopEnemyAllEmitter);
        EventMgr.RegisterEvent(EventName.StopBossAllEmitter, StopBossAllEmitter);
        EventMgr.RegisterEvent(EventName.StopAllEmitter, StopAllEmitter);
    }
    /// <summary>
    /// Stops only emitters whose user type is Enemy; StopEnemyAllEmitter also covers Summon, and
    /// StopAllEmitter covers every type.
    /// </summary>
    private object StopBossAllEmitter(object[] arg)
    {
        if(!gameObject.activeInHierarchy)
        {
            return null;
        }
        if (_userType == EmitterUserType.Enemy)
        {
            StopShoot();
        }
        return null;
    }
    private object StopAllEmitter(object[] arg)
    {
        if (!gameObject.activeInHierarchy)
        {
            return null;
        }
        StopShoot();
        return null;
    }
    public EmitterUserType _userType;
    private void OnEnable()
    {
        auto = true;
        _delay = m_Delay;
    }
    protected List<RotationData> _rotationDataList;
    protected Coroutine _rotateCo;
    protected Coroutine _shootCo;
    protected GameObject _warningLinePrefab;
    protected GameObject _warningLine;
    protected float _warningDuration;
    protected float _distance;
    protected Vector2 ClampRange;
    /// <summary>
    /// Taking min and max first lets ClampRange be given in either order: (90, -30) clamps to [-30,
    /// 90].
    /// </summary>
    protected float Clamp(float angle)
    {
        return Mathf.Clamp(angle, Mathf.Min(ClampRange.x, ClampRange.y), Mathf.Max(ClampRange.x, ClampRange.y));
    }
    private float m_Delay;
    [HideInInspector]
    public bool Die;
    public List<DG.Tweening.Tween> Tweens = new List<DG.Tweening.Tween>();

    private object StopEnemyAllEmitter(object[] arg)
    {
        try
        {
            // Unity's overloaded == treats a destroyed object as null, so a destroyed emitter
            // returns here; any exception raised by these checks is logged and swallowed.
            if (this == null)
            {
                return null;
            }
            if (this.gameObject == null)
            {
                return null;
            }
        }
        catch (Exception e)
        {
            Debug.Log("关闭敌人发射器时出了问题");
            print(e.ToString());
            return null;
        }
        if (!gameObject.activeInHierarchy)
        {
            return null;
        }
        if (_userType == EmitterUserType.Enemy || _userType == EmitterUserType.Summon)
        {
            StopShoot();
        }
        return null;
    }
    protected virtual void Update()
    {
        if (Die)
        {
            Destroy(gameObject);
        }
        IsShooting -= Time.deltaTime;
        _delay -= Time.deltaTime;

        // auto is cleared so that only one StartShoot happens per enable; OnEnable sets it again.
        if (_delay <= 0 && _isAutoShoot && auto)
        {
            auto = false;
            StartShoot();
        }
    }
    protected List<int> _delayTasks = new List<int>();
    public override void OnRecycle()
    {
        base.OnRecycle();
        StopShoot();
    }
    protected virtual void InitData()
    {
        S = false;
    }
    /// <summary>
    /// InitData runs again for every round, and the base implementation sets S back to false, so
    /// Rotate waits for the round's first bullet.
    /// </summary>
    public virtual void StartShoot(float delay = 0, float angle = 0)
    {
        if (Die)
        {
            return;
        }
        name.Contains("枫叶柱发射器_瞄准");
        InitData();
        if (name.Contains("局部") || name.Contains("初始化使用本地坐标"))
        {
            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x,
                transform.localEulerAngles.y, _startEulerAngles.z);
        }
        else
        {
            transform.eulerAngles = new Vector3(transform.eulerAngles.x,
                transform.eulerAngles.y, _startEulerAngles.z);
        }

        // The task fires after (delay + _delay) seconds, passed in milliseconds: delay 0.5 with
        // _delay 1 gives 1500. Its id is kept so that StopShoot can cancel it before it fires.
        if (delay != 0 || _delay != 0)
        {
            _delayTasks.Add(TimeManager.Timer.AddTimeTask((a) =>
            {
                // A running Shoot or Rotate is stopped before the new one starts, so a second
                // StartShoot replaces the coroutines instead of stacking them.
                if (_shootCo != null)
                {
                    StopCoroutine(_shootCo);
                }
                _shootCo = StartCoroutine(Shoot(angle));
                if (_rotateCo != null)
                {
                    StopCoroutine(_rotateCo);
                }
                _rotateCo = StartCoroutine(Rotate());
            }, (delay + _delay) * 1000, TimeUnit.Millisecond, 1));
        }
        else
        {
            if (_shootCo != null)
            {
                StopCoroutine(_shootCo);
            }
            _shootCo = StartCoroutine(Shoot(angle));
            if (_rotateCo != null)
            {
                StopCoroutine(_rotateCo);
            }
            _rotateCo = StartCoroutine(Rotate());
        }
    }
    public virtual void StopShoot()
    {
        // Stops Shoot, Rotate and any other coroutine this component started. The timer tasks are
        // deleted too, otherwise a queued callback would start new coroutines after the stop.
        StopAllCoroutines();
        _delayTasks.ForEach((a) =>
        {
            TimeManager.Timer.DeleteTimeTask(a);
        });
        _delayTasks.Clear();
        Tweens.ForEach((a) =>
        {
            a.Kill();
        });
        Tweens.Clear();
        this.DestroySafe(_warningLine);
    }
    private void OnDisable()
    {
        StopShoot();
    }
    protected virtual IEnumerator Shoot(float angle = 0) { yield return null; }
    /// <summary>
    /// Plays _rotationDataList entry by entry in fixed steps. Each entry runs repeatTime + 1 times,
    /// or 99999 times for -1. Each pass is rorationDuration / fixedDeltaTime steps, so 1 s at 0.02
    /// gives 50. The first sweep runs every entry; later sweeps run only entries with Loop set, and
    /// the loop ends after a sweep with none. Any Loop entry therefore keeps the emitter rotating
    /// until it is stopped.
    /// </summary>
    protected virtual IEnumerator Rotate()
    {
        if (_rotationDataList != null)
        {
            if (_rotationDataList.Count == 0) yield break;

            // A laser sets S itself, so its rotation does not wait for a bullet; other emitters
            // start from a zero rotation.
            if (this is LaserEmitter)
            {
                S = true;
            }
            else
            {
                transform.eulerAngles = Vector3.zero;
            }

            bool first = true;
            int isLoop = 1;

            while (isLoop > 0)
            {
                isLoop = 0;
                foreach (var data in _rotationDataList)
                {
                    if (first || data.Loop)
                    {
                        isLoop++;

                        int repeat = data.repeatTime == -1 ? 99999 : data.repeatTime + 1;

                        for (int i = 0; i < repeat; i++)
                        {
                            float times = data.rorationDuration / Time.fixedDeltaTime;
                            if (data.TargetAngle)
                            {
                                // Turns toward velocity as an absolute angle and spreads the
                                // difference evenly: a target of 90 from z 30 over 50 steps turns
                                // 1.2 degrees per step.
                                float distance = data.velocity % 360 - transform.eulerAngles.z % 360;
                                for (int _i = 0; _i < times; _i++)
                                {
                                    // Every step waits while S is false, so rotation pauses until
                                    // the emitter has fired.
                                    while (!S)
                                    {
                                        yield return new WaitForFixedUpdate();
                                    }
                                    var angle = distance / times;
                                    transform.eulerAngles = new Vector3(0, 0, transform.eulerAngles.z + angle);
                                    yield return new WaitForFixedUpdate();
                                }
                            }
                            else if (data.isVelocityMode)
                            {
                                float velocity = data.velocity;
                                for (int _i = 0; _i < times; _i++)
                                {
                                    while (!S)
                                    {
                                        yield return new WaitForFixedUpdate();
                                    }
                                    velocity += data.accelerate * Time.fixedDeltaTime;
                                    transform.eulerAngles = new Vector3(0, 0,
                                        transform.eulerAngles.z + velocity * Time.fixedDeltaTime);
                                    yield return new WaitForFixedUpdate();
                                }
                            }
                            else
                            {
                                // Turns velocity degrees in total over the pass: 180 over 50 steps
                                // is 3.6 degrees per step.
                                for (int _i = 0; _i < times; _i++)
                                {
                                    while (!S)
                                    {
                                        yield return new WaitForFixedUpdate();
                                    }
                                    transform.eulerAngles = new Vector3(0, 0,
                                        transform.eulerAngles.z + data.velocity / times);
                                    yield return new WaitForFixedUpdate();
                                }
                            }
                        }
                    }
                }
                first = false;
            }
        }
    }
    /// <summary>
    /// Spawns the warning line as a child at the emitter's position, rotated to angle - 180, and
    /// destroys it after _warningDuration, so callers that yield on this coroutine fire only after
    /// the warning. With Up, the passed angle is replaced by the direction of transform.up.
    /// AdjustRotate1 is added unless the name contains "不矫正角度"; the Up case always adds it.
    /// </summary>
    protected virtual IEnumerator CreateWarningLine(float angle)
    {
        if (_warningLinePrefab == null) yield break;
        _warningLine = Instantiate(_warningLinePrefab, transform);
        _warningLine.transform.position = transform.position;
        if (Up)
        {
            angle = Vector2.SignedAngle(Vector2.right, transform.up);
            _warningLine.transform.eulerAngles = new Vector3(0, 0, angle - 180);
            _warningLine.AddComponent<AdjustRotate1>().Rotate = _warningLine.transform.eulerAngles;
        }
        else if (name.Contains("局部"))
        {
            _warningLine.transform.localEulerAngles = new Vector3(0, 0, angle - 180);
            _warningLine.name = "局部";
            if (!name.Contains("不矫正角度"))
            {
                _warningLine.AddComponent<AdjustRotate1>().Rotate = _warningLine.transform.localEulerAngles;
            }
        }
        else
        {
            _warningLine.transform.eulerAngles = new Vector3(0, 0, angle - 180);
            if (!name.Contains("不矫正角度"))
            {
                _warningLine.AddComponent<AdjustRotate1>().Rotate = _warningLine.transform.eulerAngles;
            }
        }

        yield return new WaitForSeconds(_warningDuration);
        Destroy(_warningLine);
    }
    protected virtual void OnDestroy()
    {
        EventMgr.UnRegisterEvent(EventName.StopEnemyAllEmitter, StopEnemyAllEmitter);
        EventMgr.UnRegisterEvent(EventName.StopBossAllEmitter, StopBossAllEmitter);
        EventMgr.UnRegisterEvent(EventName.StopAllEmitter, StopAllEmitter);
        StopShoot();
    }
    public bool S;
    bool auto = true;
}
