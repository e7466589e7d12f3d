/*
 * Homing variant driven by BulletPropertyTrackingData_2 with a TriggerLevel condition. OnInit
 * resets the data and loads the trigger level and removal settings into the base. Each OnUpdate
 * calls CheckCondition with an EventParamMgr value picked by the bullet's side, then the base
 * update, then the plain component's find-and-turn steps. Tracking starts at activation with no
 * delay. The target search matches the plain version, including the 9999 penalties and the
 * name-based exclusion.
 */
using JetBrains.Annotations;
using UnityEngine;

/// <summary>
/// 追踪型
/// </summary>
public class BulletPropertyTrackingComp_2 : BaseBulletPropertyComp
{
    [UsedImplicitly]
    public BulletPropertyTrackingData_2 data;

    private bool _enable;
    private Transform _transTarget;

    public override void OnInit()
    {
        data = (BulletPropertyTrackingData_2)compData;
        data.Reset();
        // The trigger level goes into _triggerLevel. Reset is called first so that data.Condition
        // holds the configured value.
        _triggerLevel = data.Condition;
        _removes = data.Removes;
        _removeNormalAll = data.RemoveNormalAll;
        _removeAll = data.RemoveAll;
        base.OnInit();
    }

    public override void OnEnable()
    {
        base.OnEnable();
        _transTarget = null;
        // There is no delay: every activation enables tracking at once and clears any previous
        // target.
        _enable = true;
    }

    public override void OnUpdate()
    {
        // Enemy bullets pass TraceEnemy and player bullets pass TracePlayer. This runs before the
        // Enable, Usable and destroyed checks.
        CheckCondition(typeof(BulletPropertyTrackingComp_2), bullet.isFromEnemy ? EventParamMgr.TraceEnemy : EventParamMgr.TracePlayer);
        base.OnUpdate();
        if (!Enable || !Usable || bullet.isDestoryed)
        {
            return;
        }

        if (!_enable || bullet.JuanRu)
        {
            return;
        }

        FindTarget();

        if (_transTarget == null)
        {
            return;
        }

        SetEulerAngles();
    }

    private void FindTarget()
    {
        if (bullet.isFromEnemy)
        {
           var t = TargetBuffer.GetTarget(EnumTargetId.Player);
           _transTarget = t != null ? t : null;
        }
        else
        {
            //锁定boss模式去除
            if (!bullet.isFromEnemy && _transTarget != null)
            {
                // A boss or boss-part target is released when the boss is not targetable or is a
                // ghost.
                if (_transTarget.gameObject.GetComponentInParent<Boss>() != null ||
                    _transTarget.gameObject.GetComponent<BossPart>() != null)
                {
                    if (!Boss.Instance.AsTarget || Boss.Instance.Ghost)
                    {
                        _transTarget = null;
                    }
                }
            }

            
            //丢失目标 寻找目标
            if (_transTarget != null && _transTarget.gameObject.activeInHierarchy)
            {
                return;
            }

            // Penalised enemies get exactly this starting value, so the strict < below never picks
            // them.
            var distance = 9999f;
            foreach (var enemy in BaseSingleTon<BattleManager>.Instance.EnemyDict.Values)
            {
                // This reads as (ordinary enemy) or (boss targetable, not a ghost, and within
                // CurTraceRange or with no range set). In the second case all enemies are
                // candidates.
                if (enemy.Self.GetComponentInParent<Boss>() == null && !enemy.IsBoss
                    || Boss.Instance.AsTarget && !Boss.Instance.Ghost && (Boss.Instance.CurTraceRange == Vector4.zero || ToolFun.InRange(Boss.Instance.transform.position, Boss.Instance.CurTraceRange))
                    )
                {
                    var dis = Vector2.Distance(bullet.transform.position, enemy.Self.transform.position);
                    if (enemy.Self.GetComponentInParent<Boss>() != null && Boss.Instance.InvincibleStage)
                    {
                        dis = 9999f;
                    }

                    // Any enemy whose object name contains this marker is excluded through the
                    // penalty.
                    if (enemy.Self.name.Contains("不会被追踪"))
                    {
                        dis = 9999f;
                    }
                    if (dis < distance)
                    {
                        distance = dis;
                        _transTarget = enemy.Self.transform;
                    }
                }
            }
        }
    }

    //自带偏移
    private void SetEulerAngles()
    {
        // The bullet turns by angle × t, where t = deltaTime × TrackLevel and Lerp clamps t to 1.
        // For example, 60° off at 0.02 s with TrackLevel 5 turns it 6° this frame.
        var thisTrans = bullet.transform;
        Vector3 direction = thisTrans.up;
        Vector2 toTarget = _transTarget.position + data.TrackOffset - thisTrans.position;
        //角度差
        float angle = Vector2.SignedAngle(direction, toTarget);
        //当前角度
        Vector3 curAngle = thisTrans.eulerAngles;
        //角度渐变
        curAngle =
            Vector3.Lerp(curAngle, new Vector3(0, 0, curAngle.z + angle), Time.deltaTime * data.TrackLevel);
        //插值法 避免角度过大 转向过急 让子弹无法回旋
        thisTrans.eulerAngles = curAngle;
    }
}
