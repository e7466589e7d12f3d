/*
 * Steers a bullet toward a target each frame by rotating it, after a configurable start delay.
 * OnUpdate counts the delay down and then calls FindTarget. For enemy bullets FindTarget picks the
 * player. For player bullets it keeps the current target or reacquires the nearest eligible enemy.
 * SetEulerAngles then turns the bullet part of the way toward that target. OnEnable clears both
 * the target and the enabled flag.
 */
using JetBrains.Annotations;
using UnityEngine;

/// <summary>
/// 追踪型
/// </summary>
public class BulletPropertyTrackingComp : BaseBulletPropertyComp
{
    [UsedImplicitly]
    public BulletPropertyTrackingData data;

    /// <summary>
    /// _enable becomes true once Delay runs out, and stays true until OnEnable clears it.
    /// </summary>
    private bool _enable;
    private Transform _transTarget;

    public override void OnInit()
    {
        data = (BulletPropertyTrackingData)compData;
        base.OnInit();
    }

    public override void OnEnable()
    {
        base.OnEnable();
        _transTarget = null;
        _enable = false;
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        if (!Enable || !Usable || bullet.isDestoryed)
        {
            return;
        }

        // The countdown writes into data.Delay itself, and only a Delay of zero or more is
        // counted. For example, Delay 0.1 with 0.05 s frames enables tracking on the second frame.
        // A Delay that starts below zero never sets _enable.
        if (data.Delay >= 0)
        {
            data.Delay -= Time.deltaTime;
            if (data.Delay <= 0)
            {
                _enable = true;
            }
        }

        // While bullet.JuanRu is set, no target is sought and the bullet does not turn.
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
           // Enemy bullets fetch the player from TargetBuffer again every frame. A null result
           // leaves the bullet untracked for that frame.
           var t = TargetBuffer.GetTarget(EnumTargetId.Player);
           _transTarget = t != null ? t : null;
        }
        else
        {
            //锁定boss模式去除
            if (!bullet.isFromEnemy && _transTarget != null)
            {
                // A kept boss or boss-part target is dropped once the boss stops being targetable
                // or becomes a ghost, which forces a new search.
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
                // A kept target that is still active in the hierarchy is reused, so the
                // nearest-enemy search runs only when there is none.
                return;
            }

            // The search starts at 9999, and penalised enemies are set to exactly 9999, so the
            // strict < below never picks them. If the only candidate is a boss part during its
            // invincible stage, no target is chosen.
            var distance = 9999f;
            foreach (var enemy in BaseSingleTon<BattleManager>.Instance.EnemyDict.Values)
            {
                // By operator precedence this reads (not under a Boss and not IsBoss) or (boss
                // targetable, not a ghost, and inside CurTraceRange or with a zero range). When
                // the second half holds, every enemy qualifies, boss parts included.
                if (enemy.Self.GetComponentInParent<Boss>() == null && !enemy.IsBoss
                    || Boss.Instance.AsTarget && !Boss.Instance.Ghost && (Boss.Instance.CurTraceRange == Vector4.zero || ToolFun.InRange(Boss.Instance.transform.position, Boss.Instance.CurTraceRange))
                    )
                {
                    var dis = Vector2.Distance(bullet.transform.position, enemy.Self.transform.position);
                    if (enemy.Self.GetComponentInParent<Boss>() != null && Boss.Instance.InvincibleStage)
                    {
                        dis = 9999f;
                    }

                    // An enemy whose object name contains this marker gets the 9999 penalty and is
                    // never tracked.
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
        // The bullet turns by a fraction of the signed angle between its up axis and the aim
        // point. For example, 90° off with deltaTime 0.02 and TrackLevel 5 gives t = 0.1, a 9°
        // turn this frame. Vector3.Lerp clamps t at 1, so when TrackLevel × deltaTime ≥ 1 the
        // bullet snaps onto the target. The x and y angles are eased toward 0.
        var thisTrans = bullet.transform;
        Vector3 direction = thisTrans.up;
        // TrackOffset shifts the aim point, and converting to Vector2 drops z.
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
