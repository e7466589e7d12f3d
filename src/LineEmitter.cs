/*
 * Fires bullets from a row of points each wave. WaveShootInteral runs shootDuration/waveInterval
 * waves. Each wave works out a heading and picks points, evenly or at random, along either a fixed
 * segment from StartPoint to EndPoint or a line perpendicular to the heading centred by Range. It
 * then starts a PointShoot coroutine per point. PointShoot places the point relative to the
 * emitter when needed, waits for a warning line and spawns bullets through SpawnBullet.
 * HistroyPoint keeps recent random offsets so new points stay MinDistance apart across waves of
 * one call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 文件名：LineEmitter
/// </summary>
public class LineEmitter : AIEmitter
{
    /// <summary>
    /// Line geometry, point count, random spacing rules, an optional prefab and an optional aim
    /// target.
    /// </summary>
    public LineEmitterData Data;

    /// <summary>
    /// 用于记录已经被发射的点位置，防止密集重复发射
    /// </summary>
    private Queue<float> HistroyPoint = new Queue<float>();
    
    /// <summary>
    /// Clears HistroyPoint only once per call, so random spacing is still enforced between waves of
    /// the same call.
    /// </summary>
    protected override IEnumerator WaveShootInteral()
    {
        //这里清一遍记录，防止随机的点被记录后不使用然后导致下一批次发射基本都是跳过
        HistroyPoint.Clear();
        ShootingParamCheck();
        // Treats a point count below 1 as a single point.
        var validBulletCount = Data.PointCount < 1 ? 1 : Data.PointCount;
        // waveCount can be fractional, and the loop runs while the index is below it. For example,
        // 2.5 s at 1 s gives waves 0, 1 and 2.
        float waveCount = aiEmitterData.shootDuration / aiEmitterData.waveInterval;
        for (int triple = 0; triple < waveCount; triple++)
        {
            float angle = Data.Angle;
            // The heading comes from the tracked target when one is present. Otherwise it is the
            // emitter's z rotation plus Data.Angle.
            if (aiEmitterData.emitterTrackingData.isEnable && TargetBuffer.TargetTransStack.TryGetValue(_targetId) != null)
            {
                var target = TargetBuffer.TargetTransStack[_targetId].Peek();
                GetTrackingAngle(target, out angle, out Vector3 originLocalOffset, false);
            }
            else
            {
                angle = transform.eulerAngles.z + Data.Angle;
            }
            //如果线的起始点有赋值确定了值，则用线的起始点到重点算方向与垂直线向量，否则用线的起始点去朝方向
            if (Data.StartPoint != Vector2.zero)
            {
                // Segment points are used as given. PointShoot does not add the emitter position
                // when StartPoint is set.
                Vector2 wayV = (Data.EndPoint - Data.StartPoint);
                float Dis = wayV.magnitude;
                float verDis = Dis / validBulletCount;
                if (!Data.Random)
                {
                    // Even spacing starts at StartPoint and never reaches EndPoint. For example,
                    // length 10 with 4 points gives 0, 2.5, 5 and 7.5.
                    for (int i = 0; i < validBulletCount; i++)
                    {
                        StartCoroutine(PointShoot(Data.StartPoint+wayV.normalized*verDis*i,angle));
                    }
                }
                else
                {
                    for (int i = 0; i < validBulletCount; i++)
                    {
                        // pos is the distance along the segment. That same scalar is what
                        // HistroyPoint stores and compares.
                        var pos = Random.Range(0f, Dis);
                        // This retries until no point among the last RecordPointCount lies within
                        // MinDistance. If the segment is too short to guarantee a free spot, the
                        // check is skipped.
                        while (Dis > 2 * Data.MinDistance * HistroyPoint.Count)
                        {
                            //这一步就是要检查pos的坐标和已发射的那些坐标是否太近，太近的话就重新换个坐标，避免身体重叠太严重
                            var circle = false;
                            foreach (var VARIABLE in HistroyPoint)
                            {
                                if (Mathf.Abs(pos-VARIABLE) < Data.MinDistance)
                                {
                                    pos = Random.Range(0f, Dis);
                                    circle = true;
                                    break;
                                }
                            }
                            if(!circle){
                                break;}
                        }
                        //这里将pos坐标记录起来，后续标记点的距离到时候用首个点的距离X来当做标准，组合成随机生成的XY坐标
                        HistroyPoint.Enqueue(pos);
                        StartCoroutine(PointShoot(Data.StartPoint + wayV.normalized * pos, angle));
                        while (HistroyPoint.Count>Data.RecordPointCount)
                        {
                            HistroyPoint.Dequeue();
                        }
                    }
                }
            }
            else
            {
                //算出垂直与方向的向量
                Vector2 ver = new Vector2(
                    (Mathf.Cos((angle - 90) * Mathf.PI / 180)),
                    Mathf.Sin((angle - 90) * Mathf.PI / 180)
                );
                // ver is the unit vector at heading − 90. Range.x and Range.y are offsets along
                // it. For example, Range (4, −2) gives a line length of 6 centred at 1·ver, and
                // with 3 points the spacing is 2.
                Vector2 min = Data.Range.y * ver;
                Vector2 max = Data.Range.x * ver;
                Vector2 waypoint = max - min;
                Vector2 Halfpoint = (max + min) / 2;
                float waydis = waypoint.magnitude / validBulletCount;
                if (!Data.Random)
                {
                    //排列起来为偶，就从中心线往两侧扩散延伸依次生成子弹，反之就在两条相连平均线生成
                    if(validBulletCount %2 ==1){
                        // Odd counts put one bullet at the centre plus pairs at ±waydis·(i+1).
                        // validBulletCount/2 is integer division, so 3 points give 1 pair.
                        StartCoroutine(PointShoot(Halfpoint, angle));
                        for (int i = 0; i < Mathf.CeilToInt(validBulletCount / 2); i++)
                        {
                            StartCoroutine(PointShoot(Halfpoint + ver * waydis *(i+1), angle));
                            StartCoroutine(PointShoot(Halfpoint - ver * waydis *(i+1), angle)); 
                        }
                    }else{
                        // Even counts place pairs at ±(i+0.5)·waydis. For example, length 6 with 4
                        // points gives ±0.75 and ±2.25.
                        for (int i = 0; i < Mathf.CeilToInt(validBulletCount / 2); i++)
                        {
                            StartCoroutine(PointShoot(Halfpoint + ver * waydis *(i+0.5f), angle));
                            StartCoroutine(PointShoot(Halfpoint - ver * waydis *(i+0.5f), angle));
                        }
                    }
                    
                }
                else
                {
                    //随机发射
                    for (int i = 0; i < validBulletCount; i++)
                    {
                        // The random offset is measured from the centre and may be negative.
                        // History stores these signed offsets.
                        float normalValue = Random.Range(-waypoint.magnitude / 2, waypoint.magnitude / 2);
                        var target = Halfpoint + normalValue * ver;
                        // As above, the check is skipped when the line is too short to guarantee
                        // a free spot.
                        while (waypoint.magnitude > 2 * Data.MinDistance * HistroyPoint.Count)
                        {
                            //这一步就是要检查pos的坐标和已发射的那些坐标是否太近，太近的话就重新换个坐标，避免身体重叠太严重
                            var circle = false;
                            foreach (var VARIABLE in HistroyPoint)
                            {
                                // Spacing is checked by the offset along the line, so any line
                                // direction works.
                                if (Mathf.Abs(normalValue - VARIABLE) < Data.MinDistance)
                                {
                                    normalValue = Random.Range(-waypoint.magnitude / 2, waypoint.magnitude / 2);
                                    target = Halfpoint + normalValue * ver;
                                    circle = true;
                                    break;
                                }
                            }
                            if(!circle){
                                break;}
                        }
                        //这里将点沿直线的偏移量记录起来，后续用该偏移量来判断点的距离
                        HistroyPoint.Enqueue(normalValue);
                        while (HistroyPoint.Count>Data.RecordPointCount)
                        {
                            HistroyPoint.Dequeue();
                        }
                        StartCoroutine(PointShoot(target, angle));
                    }
                }
            }

            // Unless bullets get their own ids, the id advances once per wave.
            if(!emitterBulletData.PerBullet)
                currentBulletId++;
            // A non-zero waveIntervalRange gives each wave a random wait. waveCount above still
            // uses waveInterval.
            float interval = aiEmitterData.waveIntervalRange != Vector2.zero
                ? Random.Range(aiEmitterData.waveIntervalRange.x, aiEmitterData.waveIntervalRange.y)
                : aiEmitterData.waveInterval;
            yield return new WaitForSeconds(interval);
        }
    }

    /// <summary>
    /// 异或波形只包含了xy坐标信息，实际发射点和坐标信息需要进行计算，偏移
    /// 所以这个函数就是要完成发射点的计算和偏移
    /// </summary>
    /// <param name="pos"></param>
    public IEnumerator PointShoot(Vector2 pos, float angle)
    {
        //如果不是线段，是方向直线的话就需要计算实际发射点
        if (Data.StartPoint == Vector2.zero)
        {
            // Line-mode points are relative offsets, so the emitter position turns them into world
            // positions.
            pos += new Vector2(transform.position.x, transform.position.y);
        }

        //生成预警线
        yield return StartCoroutine(CreateWarningLine(angle));
        //按照配置生成一批弹幕
        if (aiEmitterData.togetherLaunch)
        {
            // Together mode spawns the whole batch in one frame at the same spot and staggers it
            // through the acceleration delay. For example, 3 bullets at 0.2 get delays 0, 0.2 and
            // 0.4, followed by a 0.6 s wait.
            for (int i = 0; i < aiEmitterData.bulletCountEachTime; i++)
            {
                SpawnBullet(pos, angle, aiEmitterData.pointInterval * i);
            }

            yield return new WaitForSeconds(aiEmitterData.pointInterval*aiEmitterData.bulletCountEachTime);
        }
        else
        {
            // Otherwise bullets are spawned one per pointInterval with no acceleration delay.
            for (int i = 0; i < aiEmitterData.bulletCountEachTime; i++)
            {
                SpawnBullet(pos, angle);
                yield return new WaitForSeconds(aiEmitterData.pointInterval);
            }
        }
    }

    /// <summary>
    /// The shoot sound is requested once per bullet.
    /// </summary>
    void SpawnBullet(Vector3 pos, float angle, float acceDelay = 0)
    {
        AudioMgr.PlaySoundGP(aiEmitterData.shootClipId, aiEmitterData.clipInterval, AudioMgr.AudioType.EnemyAttack, true);
        
        // Player emitters always spawn. Other emitters spawn only when Player.Instance exists and
        // its JiaoXie is 0 or less.
        if ( (Player.Instance != null && Player.Instance.JiaoXie <= 0 && _userType != EmitterUserType.Player) || _userType == EmitterUserType.Player)
        {
            if (Data.Prefab != null)
            {
                // The prefab path ignores acceDelay and skips ClearToil/InitFinish. Those apply
                // only to bullets from emitterBulletData.
                var bullet = Instantiate(Data.Prefab);
                bullet.transform.position = pos;
                if (!emitterBulletData.isBulletRotationDisable)
                {
                    // A configured target that is present overrides the wave angle. The -90 turns
                    // the bullet's up axis toward its travel direction.
                    if (Data.Target != EnumTargetId.NothingId && Data.Target != EnumTargetId.NoTarget && TargetBuffer.GetTarget(Data.Target) != null)
                    {
                        var target = TargetBuffer.GetTarget(Data.Target);
                        float sAngle = Vector2.SignedAngle(Vector2.right, target.position - pos);
                        bullet.transform.eulerAngles = new Vector3(0, 0, sAngle - 90);
                    }
                    else
                    {
                        bullet.transform.eulerAngles = new Vector3(0, 0, angle - 90);
                    }
                }
            }
            else
            {
                // Position and rotation are set before ClearToil and InitFinish, which run last.
                var bullet = SpawnBullet(emitterBulletData,currentBulletId);
                bullet.bulletPropertyAcceleratingData.Delay = acceDelay;
                bullet.transform.position = pos;
                if (!emitterBulletData.isBulletRotationDisable)
                {
                    if (Data.Target != EnumTargetId.NothingId && Data.Target != EnumTargetId.NoTarget && TargetBuffer.GetTarget(Data.Target) != null)
                    {
                        var target = TargetBuffer.GetTarget(Data.Target);
                        float sAngle = Vector2.SignedAngle(Vector2.right, target.position - pos);
                        bullet.transform.eulerAngles = new Vector3(0, 0, sAngle - 90);
                    }
                    else
                    {
                        bullet.transform.eulerAngles = new Vector3(0, 0, angle - 90);
                    }
                }
                bullet.ClearToil();
                bullet.InitFinish(transform);
            }
        }
    }
}
