/*
 * Fires one point, a burst of bulletCountEachTime bullets, each placed distance units from the
 * emitter along the firing angle. PointShoot first waits on a warning line or the warning
 * duration. It then either spawns the whole burst at once with staggered acceleration delays or
 * spawns one bullet per pointInterval. SpawnBullet resolves the final angle and position and uses
 * either a plain prefab pushed by Rigidbody2D force or a pooled bullet from BulletEmitter.
 * m_EventCD limits pointEvent to once per 0.02 s unless eventAll is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public abstract class RangeEmitter : AIEmitter
{
    private float m_EventCD;
    [FieldName("预制体减90度")]
    public bool AdjustAngle;
    [FieldName("点内随机角度")]
    [Tooltip("(鸡肋)是否让同一个点内的子弹角度有个随机的波动")]
    protected bool _isRandomAngle;
    [FieldName("点内随机强度")]
    [Tooltip("(鸡肋)波动的强度")]
    protected float _randomLevel;
    protected bool _map;
    protected override void Update()
    {
        m_EventCD -= Time.deltaTime;
        base.Update();
    }
    public virtual IEnumerator PointShoot(float angle, float warningAngle = -9999)
    {
        Transform tran = transform;
        // Position and angle are captured once, so straight-launch bullets keep them even if the
        // emitter moves or rotates during the warning or between bullets.
        Vector3 firstBulletPos = tran.position;
        float firstBulletEmitterAngle = name.Contains("1局部") ? tran.localEulerAngles.z : tran.eulerAngles.z;
        if (_warningLinePrefab != null)
        {
            if (aiEmitterData.warningAll)
            {
                if (name.Contains("1局部"))
                {
                    yield return StartCoroutine(CreateWarningLine(angle));
                }
                else
                {
                    yield return StartCoroutine(CreateWarningLine(angle + firstBulletEmitterAngle));
                }
            }
            else
            {
                // -9999 marks that no warning angle was given; then no line is drawn, but the
                // warning duration still elapses so the timing stays the same.
                if (warningAngle != -9999)
                {
                    if (name.Contains("1局部"))
                    {
                        yield return StartCoroutine(CreateWarningLine(warningAngle));
                    }
                    else
                    {
                        yield return StartCoroutine(CreateWarningLine(warningAngle + firstBulletEmitterAngle));
                    }
                }
                else
                {
                    yield return new WaitForSeconds(_warningDuration);
                }
            }
        }
        if (aiEmitterData.togetherLaunch)
        {
            for (int i = 0; i < (aiEmitterData.bulletCountEachTime); i++)
            {
                if (aiEmitterData.eventAll || m_EventCD < 0)
                {
                    m_EventCD = 0.02f;
                    ToolFun.ExecuteEvents(aiEmitterData.pointEvent);
                }
                // 后发先至
                if(aiEmitterData.pointAcce != 0)
                {
                    // Bullet i gets the sum of i intervals, each shortened by pointAcce times the
                    // time already summed and floored at minPointInterval. With interval 0.1,
                    // pointAcce 0.5 and minimum 0.02, bullets 0 to 3 get 0, 0.1, 0.15 and 0.175.
                    float oldTime = 0;
                    for (int l = 0; l < i; l++) 
                    {
                        var _oldTime = Mathf.Clamp(aiEmitterData.pointInterval - oldTime * aiEmitterData.pointAcce, aiEmitterData.minPointInterval, 99999.0f);
                        oldTime += _oldTime;
                    }
                    // All bullets spawn now; the delay goes into each bullet's acceleration delay,
                    // so they start moving at staggered times.
                    SpawnBullet(firstBulletEmitterAngle, firstBulletPos, angle, oldTime);
                }
                else
                {
                    SpawnBullet(firstBulletEmitterAngle, firstBulletPos, angle, aiEmitterData.pointInterval * i);
                }
            }
            
            // Waits the burst's full duration, truncated to whole fixed steps: 0.1 × 5 / 0.02 = 25
            // steps.
            int frameCount = (int)(aiEmitterData.pointInterval * aiEmitterData.bulletCountEachTime / Time.fixedDeltaTime);
            for (int i = 0; i < frameCount; i++)
            {
                yield return new WaitForFixedUpdate();
            }
        }
        else
        {
            for (int i = 0; i < aiEmitterData.bulletCountEachTime; i++)
            {
                if (aiEmitterData.eventAll || m_EventCD < 0)
                {
                    m_EventCD = 0.02f;
                    ToolFun.ExecuteEvents(aiEmitterData.pointEvent);
                }
                SpawnBullet(firstBulletEmitterAngle, firstBulletPos, angle);
                int frameCount = (int)(aiEmitterData.pointInterval / Time.fixedDeltaTime);
                if (aiEmitterData.pointAcce != 0)
                {
                    frameCount = (int)(Mathf.Clamp(pointInterval, aiEmitterData.minPointInterval, 99999.0f) / Time.fixedDeltaTime);
                }
                for (int k = 0; k < frameCount; k++)
                {
                    yield return new WaitForFixedUpdate();
                }
            }
        }
    }
    /// <summary>
    /// Straight launch uses the captured position and angle; otherwise the emitter's current
    /// transform is used, with local z when the name contains "1局部". The later rules override the
    /// earlier ones in order: Up, random jitter, then mirroring.
    /// </summary>
    private void SpawnBullet(float firstBulletEmitterAngle, Vector3 firstBulletPos, float angle, float acceDelay = 0)
    {
        AudioMgr.PlaySoundGP(aiEmitterData.shootClipId, aiEmitterData.clipInterval, AudioMgr.AudioType.EnemyAttack);
        Transform tran = transform;
        var targetPos = aiEmitterData.isStraightLaunch ? firstBulletPos : tran.position;
        angle = aiEmitterData.isStraightLaunch
            ? angle + firstBulletEmitterAngle
            : angle + (name.Contains("1局部") ? tran.localEulerAngles.z : tran.eulerAngles.z);

        if (Up)
        {
            angle = Vector2.SignedAngle(Vector2.right, transform.up);
        }

        if (_isRandomAngle)
        {
            angle = angle + UnityEngine.Random.Range(-1f, 1f) * _randomLevel;
        }

        // Mirroring applies only when the name contains "需要镜像" and the y rotation is 180: 30
        // degrees becomes 150.
        if (name.Contains("需要镜像") && transform.eulerAngles.y == 180)
        {
            angle = 180-angle;
        }

        var pos = new Vector3(Mathf.Cos(angle * Mathf.PI / 180), Mathf.Sin(angle * Mathf.PI / 180)) * aiEmitterData.distance;
        if (_map)
        {
            pos = ToolFun.MapV2(pos, tran.eulerAngles.z);
        }
        if (GetComponent<PosTool>() != null)
        {
            targetPos = GetComponent<PosTool>().Pos();
        }
        targetPos += (Vector3)pos;
        if (emitterBulletData.Prefab != null)
        {
            GameObject bullet = Instantiate(emitterBulletData.Prefab);
            bullet.transform.position = targetPos;
            if (!emitterBulletData.isBulletRotationDisable)
            {
                bullet.transform.eulerAngles = new Vector3(0, 0, AdjustAngle ? angle - 90 : angle);
            }

            // A random force from StartForceRange takes precedence over startForce; with neither
            // set, no force is applied.
            if (emitterBulletData.StartForceRange != Vector2.zero)
            {
                var f = ToolFun.GetRandomFormV2(emitterBulletData.StartForceRange);
                bullet.GetComponentInChildren<Rigidbody2D>().AddForce(ToolFun.GetUnitVectorByAngle(angle) * f, ForceMode2D.Force);
            }
            else if (emitterBulletData.startForce != 0)
            {
                bullet.GetComponentInChildren<Rigidbody2D>().AddForce(ToolFun.GetUnitVectorByAngle(angle) * emitterBulletData.startForce, ForceMode2D.Force);
            }
        }
        else if (Player.Instance != null && Player.Instance.JiaoXie <= 0 && _userType != EmitterUserType.Player || _userType == EmitterUserType.Player)
        {
            var bullet = SpawnBullet(emitterBulletData, currentBulletId);
            // With PerBullet, the id index advances for each bullet, so CreateBullet cycles
            // through the list by index % count.
            if (emitterBulletData.PerBullet)
            {
                currentBulletId++;
            }
            // Zero keeps the bullet's configured acceleration delay, so the first bullet of a
            // together launch is not overridden.
            if (acceDelay != 0)
            {
                bullet.bulletPropertyAcceleratingData.Delay = acceDelay;
            }
            bullet.transform.position = targetPos;
            if (!emitterBulletData.isBulletRotationDisable)
            {
                bullet.transform.eulerAngles = new Vector3(0, 0, angle - 90);
            }
            bullet.ClearToil();
            bullet.InitFinish(transform);
        }
    }
}
