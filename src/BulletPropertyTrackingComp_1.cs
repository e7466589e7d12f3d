/*
 * Homing variant driven by BulletPropertyTrackingData_1. Instead of a start delay it tracks from
 * activation, and it carries a trigger condition and removal settings for the base component. Each
 * OnUpdate runs CheckCondition first, then the base update, then the same find-and-turn steps as
 * the plain tracking component. Its target search starts from a larger distance, has no name-based
 * exclusion, and admits boss parts on the boss state alone.
 */
using JetBrains.Annotations;
using UnityEngine;

/// <summary>
/// 追踪型
/// </summary>
public class BulletPropertyTrackingComp_1 : BaseBulletPropertyComp
{
    [UsedImplicitly]
    public BulletPropertyTrackingData_1 data;

    private bool _enable;
    private Transform _transTarget;

    public override void OnInit()
    {
        data = (BulletPropertyTrackingData_1)compData;
        // Reset comes before the condition, removals and flags are copied into the base fields,
        // and those copies are in place before base.OnInit runs.
        data.Reset();
        _condition = data.Condition;
        _removes = data.Removes;
        _removeNormalAll = data.RemoveNormalAll;
        _removeAll = data.RemoveAll;
        base.OnInit();
    }

    public override void OnEnable()
    {
        base.OnEnable();
        _transTarget = null;
        // _enable is set true on every activation, and nothing else in this class clears it. Only
        // JuanRu and the base Enable and Usable checks pause tracking.
        _enable = true;
    }

    public override void OnUpdate()
    {
        // CheckCondition comes before the Enable, Usable and destroyed checks, so it runs even
        // when tracking is skipped.
        CheckCondition(typeof(BulletPropertyTrackingComp_1), 0f);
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
           // A null TargetBuffer result leaves the bullet without a target for this frame.
           _transTarget = t != null ? t : null;
        }
        else
        {
            //锁定boss模式去除
            if (!bullet.isFromEnemy && _transTarget != null)
            {
                if (_transTarget.gameObject.GetComponentInParent<Boss>() != null ||
                    _transTarget.gameObject.GetComponent<BossPart>() != null)
                {
                    // The target search below also skips the boss while it is a ghost.
                    if (!Boss.Instance.AsTarget || Boss.Instance.Ghost)
                    {
                        _transTarget = null;
                    }
                }
            }
            //丢失目标 寻找目标
            if (_transTarget != null && _transTarget.gameObject.activeInHierarchy)
            {
                // A kept target that is still active in the hierarchy is reused without searching.
                return;
            }

            // The search starts at 9999999 while penalised boss parts get 9999. Such a part is
            // therefore still chosen when no enemy is closer than 9999. For example, one
            // invincible boss part 5 units away and no other enemy makes that part the target.
            var distance = 9999999f;
            foreach (var enemy in BaseSingleTon<BattleManager>.Instance.EnemyDict.Values)
            {
                // Boss parts qualify whenever the boss is targetable, not a ghost, and inside its
                // trace range or has none; IsBoss is not checked here.
                if (enemy.Self.GetComponentInParent<Boss>() == null 
                    || (Boss.Instance.AsTarget 
                        && !Boss.Instance.Ghost
                        && (Boss.Instance.CurTraceRange == Vector4.zero|| ToolFun.InRange(Boss.Instance.transform.position, Boss.Instance.CurTraceRange)))
                    )
                {
                    var dis = Vector2.Distance(bullet.transform.position, enemy.Self.transform.position);
                    if (enemy.Self.GetComponentInParent<Boss>() != null && Boss.Instance.InvincibleStage)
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
        // Each frame the bullet turns by angle × t, where t = deltaTime × TrackLevel and Lerp
        // clamps t to 1. For example, 40° off at 0.02 s with TrackLevel 10 gives t = 0.2 and an 8°
        // turn.
        var thisTrans = bullet.transform;
        Vector3 direction = thisTrans.up;
        // The aim point is the target plus TrackOffset, flattened to 2D.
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
