/*
 * Walks the boss through the skill's list of points (AI) as a coroutine. At each point the boss
 * jumps in an arc, makes a straight DOTween move or stays put, then hands off to PointOhterLogic
 * with the time the move took. Jump reads its heights, speeds, eases and effects from the
 * BossPerformance_Suika cast of Boss.Instance.Performance, and stores its tweens in the shared
 * MoveTween1 and MoveTween2 fields. Boss.Instance.Move is set around each motion. Exit runs the
 * base exit first and only then stops the Performance component's coroutines.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class SuikaSkill : BossSkillBase
{
    [FieldName("跳跃的方式移动到第一个点位")]
    public bool JumpToFirstPoint;

    protected override IEnumerator OnEnter()
    {
        Debug.Log("进入" + Boss.Instance.name + "技能" + this.name);
        ResetData();
        BossPerformance_Suika p = Boss.Instance.Performance as BossPerformance_Suika;
        if (JumpToFirstPoint)
        {
            // The loop below still visits index 0 with a straight move. Because the jump snaps its
            // landing height, that move can still run if the boss ends up more than 0.6 units from
            // the point.
            yield return StartCoroutine(Jump(p, AI[0]));
        }
        int p_nIndex = 0;
        foreach (PointData i in AI)
        {
            PointData tmp = i;
            // These flags are reset before every point, so each point starts with the boss not
            // moving and with automatic direction adjustment off.
            Boss.Instance.Move = false;
            Boss.Instance.AutoAdjustDirInStayTime = false;
            Boss.Instance.AutoAdjustDirInPoint = false;
            // movetime stays 0 when the point has no target or the boss is already close, and
            // PointOhterLogic receives that 0.
            float movetime = 0;
            if (tmp.ViewPos != Vector2.zero || tmp.WorldPos != Vector2.zero || tmp.Offset != Vector2.zero)
            {
                // Jump mode is honoured only after the first point; index 0 always takes the
                // straight path.
                if (tmp.MoveMode == MoveMode.Jump && p_nIndex != 0)
                {
                    yield return StartCoroutine(Jump(p, tmp));
                }
                else
                {
                    // WorldPos wins when non-zero, and any axis equal to 9999 keeps the boss's
                    // current coordinate: WorldPos (9999, 2) with the boss at (4, 0) gives (4, 2).
                    // Otherwise ViewPos goes through ToolFun.屏幕坐标转世界坐标.
                    Vector2 v = tmp.WorldPos != Vector2.zero ? new Vector2(tmp.WorldPos.x == 9999 ? Boss.Instance.Trans.position.x : tmp.WorldPos.x, tmp.WorldPos.y == 9999 ? Boss.Instance.Trans.position.y : tmp.WorldPos.y) : (tmp.ViewPos != Vector2.zero ? (Vector2)ToolFun.屏幕坐标转世界坐标(tmp.ViewPos) : Vector2.zero);
                    if (tmp.OnlyX)
                    {
                        v = new Vector2(v.x, Boss.Instance.transform.position.y);
                    }
                    else if (tmp.OnlyY)
                    {
                        v = new Vector2(Boss.Instance.transform.position.x, v.y);
                    }
                    // A non-zero Offset replaces everything above, including OnlyX/OnlyY, and is
                    // measured from this component's transform, not the boss's.
                    if (tmp.Offset != Vector2.zero) v = (Vector2)transform.position + tmp.Offset;
                    // Targets within 0.6 units count as reached, so there is no tween and no wait.
                    if (Vector2.Distance(v, Boss.Instance.transform.position) > 0.6)
                    {
                        Boss.Instance.Move = true;
                        // MoveTime overrides speed; for example, 6 units at MoveSpeed 3 gives 2
                        // seconds.
                        movetime = tmp.MoveTime != 0 ? tmp.MoveTime : Vector2.Distance(v, Boss.Instance.Trans.position) / tmp.MoveSpeed;
                        // A yaw of 180 faces right and 0 faces left. The Spine's local rotation is
                        // cleared so only the root sets facing.
                        Boss.Instance.Trans.eulerAngles = new Vector3(0, v.x - transform.position.x > 0 ? 180 : 0, 0);
                        Boss.Instance.Spine.transform.localEulerAngles = Vector3.zero;
                        MoveTween1 = Boss.Instance.Trans.DOMove(v, movetime).SetUpdate(UpdateType.Fixed).SetEase(tmp.Curve == Ease.Unset ? Ease.Linear : tmp.Curve);
                        if (p_nIndex == 0 || (!FullAttackAnim && FollowAxis == Vector2.zero))
                        {
                            // The animation is picked from the real speed (distance over
                            // movetime). It is forced only on the first point, or when
                            // FullAttackAnim is off and FollowAxis is zero.
                            Boss.Instance.Spine.SetAnimForce(Boss.Instance.Spine.GetMove(Vector2.Distance(v, Boss.Instance.Trans.position) / movetime));
                        }
                        yield return new WaitForSeconds(movetime);
                        Boss.Instance.Move = false;
                    }
                }
            }
            yield return StartCoroutine(PointOhterLogic(tmp, p_nIndex, movetime));
            p_nIndex++;
        }
        if (AutoNext)
        {
            // SkillTime is capped at AutoNextDelay before the final wait, so the smaller of the
            // two decides how long the skill lingers.
            Boss.Instance.SkillTime = Mathf.Min(AutoNextDelay, Boss.Instance.SkillTime);
            yield return new WaitForSeconds(Boss.Instance.SkillTime);
        }
    }


    /// <summary>
    /// Arcs the boss to a point's position. X moves over the whole jump time, while Y rises to a
    /// peak for the pointUse share and falls to the landing height for the rest. Inv is held for
    /// the duration. It returns at once when neither WorldPos nor ViewPos is set, and Offset is not
    /// used here.
    /// </summary>
    public IEnumerator Jump(BossPerformance_Suika p, PointData tmp)
    {
        if (tmp.WorldPos == Vector2.zero && tmp.ViewPos == Vector2.zero) yield break;
        Boss.Instance.Inv = true;
        print("跳跃之前设置为false");
        Vector2 v = tmp.WorldPos != Vector2.zero ? new Vector2(tmp.WorldPos.x == 9999 ? Boss.Instance.Trans.position.x : tmp.WorldPos.x, tmp.WorldPos.y == 9999 ? Boss.Instance.Trans.position.y : tmp.WorldPos.y) : (tmp.ViewPos != Vector2.zero ? (Vector2)ToolFun.屏幕坐标转世界坐标(tmp.ViewPos) : Vector2.zero);
        if (tmp.OnlyX)
        {
            v = new Vector2(v.x, Boss.Instance.transform.position.y);
        }
        else if (tmp.OnlyY)
        {
            v = new Vector2(Boss.Instance.transform.position.x, v.y);
        }
        if (Vector2.Distance(v, Boss.Instance.Trans.position) > 0.6)
        {
            Boss.Instance.Move = true;
            float rateYUse;
            float pointUse;
            // The rate and share come from the unsnapped target: within 0.5 vertically uses
            // RateY1/Point1, higher uses RateY/Point, and lower uses RateY2/Point2.
            if (Mathf.Abs(v.y - Boss.Instance.Trans.position.y) < 0.5f)
            {
                rateYUse = p.RateY1;
                pointUse = p.Point1;
            }
            else if (v.y > Boss.Instance.Trans.position.y)
            {
                rateYUse = p.RateY;
                pointUse = p.Point;
            }
            else
            {
                rateYUse = p.RateY2;
                pointUse = p.Point2;
            }
            // The landing height snaps to a level. A target less than 0.5 above takes whichever of
            // Ground_Y and Stage_Y is nearer, and a higher one takes Stage_Y. With Ground_Y 0 and
            // Stage_Y 3, a target at y 1 jumped to from y 2 lands at 0.
            if (v.y - Boss.Instance.Trans.position.y < 0.5f)
            {
                float yChange = Mathf.Abs(v.y - p.Ground_Y) < Mathf.Abs(v.y - p.Stage_Y) ? p.Ground_Y : p.Stage_Y;
                v = new Vector2(v.x, yChange);
            }
            else
            {
                v = new Vector2(v.x, v.y > Boss.Instance.Trans.position.y ? p.Stage_Y : p.Ground_Y);
            }
            Boss.Instance.Trans.eulerAngles = new Vector3(0, v.x - Boss.Instance.Trans.position.x > 0 ? 180 : 0, 0);
            Boss.Instance.Spine.Trans.localEulerAngles = Vector3.zero;
            Boss.Instance.Spine.SetAnimForce(p.JumpAnim);
            // The duration is distance over m_JumpSpeed, clamped to TimeRange; (0,0) to (5,3) at
            // speed 10 gives about 0.58 s.
            var jump = Vector2.Distance(v, Boss.Instance.Trans.position) / p.m_JumpSpeed;
            jump = Mathf.Clamp(jump, p.TimeRange.x, p.TimeRange.y);
            yield return new WaitForSeconds(p.JumpDelay);
            ToolFun.ShowEffect(p.JumpEffect, new Vector3(Boss.Instance.中心点.position.x + p.Offset1.x, Boss.Instance.中心点.position.y + p.Offset1.y), true);
            // The peak is the landing y plus rateYUse for a level jump, the landing y times
            // rateYUse for an upward jump, and the current y plus rateYUse for a downward jump.
            // Landing on 3 with RateY 1.5 peaks at 4.5.
            MoveTween1 = Boss.Instance.Trans.DOMoveY(
                Mathf.Abs(v.y - Boss.Instance.Trans.position.y) < 0.5f ? v.y + rateYUse : (v.y > Boss.Instance.Trans.position.y ? v.y * rateYUse : Boss.Instance.Trans.position.y + rateYUse), jump * pointUse).SetEase(p.m_JumpEaseY);
            // The descent tween is only created when the rise completes, and it replaces
            // MoveTween1.
            MoveTween1.onComplete += () =>
            {
                MoveTween1 = Boss.Instance.Trans.DOMoveY(v.y, jump * (1 - pointUse)).SetEase(p.m_JumpEaseY1);
            };
            MoveTween2 = Boss.Instance.Trans.DOMoveX(v.x, jump).SetEase(p.m_JumpEaseX);
            yield return new WaitForSeconds(jump);
            ToolFun.ShowEffect(p.FallEffect, new Vector3(Boss.Instance.中心点.position.x + p.Offset2.x, v.y + p.Offset2.y), true);
            Boss.Instance.Spine.SetAnimForce(Boss.Instance.Spine.GetBreath());
            Boss.Instance.Move = false;
        }
        Boss.Instance.Inv = false;
    }

    public override IEnumerator Exit(bool stopAllCoroutines = true ,bool stageEnd = false)
    {
        Debug.Log("退出" + Boss.Instance.name + "技能" + this.name);
        yield return base.Exit(stopAllCoroutines, stageEnd);
        Boss.Instance.Performance.StopAllCoroutines();
    }

}
