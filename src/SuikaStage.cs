/*
 * Brings the boss to the stage's start position, either with a jump arc driven by
 * BossPerformance_Suika settings or with a straight linear DOTween move. The jump path mirrors
 * SuikaSkill.Jump without its effects or Inv handling, and keeps its tweens in m_MoveTween1 and
 * m_MoveTween2. Boss.Instance.Move is set while the boss travels and cleared afterwards. Each path
 * ends with a wait: EnterDelay when no move happens, JumpDelay plus the jump time for a jump, and
 * the longer of EnterDelay and the move time for a walk.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class SuikaStage : BossStageBase
{
    [FieldName("跳跃的方式移动到第一个点位")]
    public bool JumpToFirstPoint;

    public override IEnumerator MoveToFirstPoint()
    {
        if (JumpToFirstPoint)
        {
            BossPerformance_Suika p = Boss.Instance.Performance as BossPerformance_Suika;
            // StartPosWorld is used when non-zero; otherwise StartPosView is converted, even when
            // it is zero.
            Vector2 v = StartPosWorld != Vector2.zero ? StartPosWorld : (Vector2)ToolFun.屏幕坐标转世界坐标(StartPosView);
            if (OnlyX)
            {
                v = new Vector2(v.x, Boss.Instance.transform.position.y);
            }
            else if (OnlyY)
            {
                v = new Vector2(Boss.Instance.transform.position.x, v.y);
            }
            if (Vector2.Distance(v, Boss.Instance.Trans.position) > 0.6)
            {
                Boss.Instance.Move = true;
                float rateYUse;
                float pointUse;
                // As in SuikaSkill.Jump, the rate and share are chosen from the unsnapped target.
                // The landing y then snaps: a target less than 0.5 above takes the nearer of
                // Ground_Y and Stage_Y, and a higher one takes Stage_Y.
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
                // The jump time is distance over m_JumpSpeed clamped to TimeRange. Y spends the
                // pointUse share of it rising and the rest falling, while X moves across the whole
                // time.
                var jump = Vector2.Distance(v, Boss.Instance.Trans.position) / p.m_JumpSpeed;
                jump = Mathf.Clamp(jump, p.TimeRange.x, p.TimeRange.y);
                yield return new WaitForSeconds(p.JumpDelay);
                m_MoveTween1 = Boss.Instance.Trans.DOMoveY(
                    Mathf.Abs(v.y - Boss.Instance.Trans.position.y) < 0.5f ? v.y + rateYUse : (v.y > Boss.Instance.Trans.position.y ? v.y * rateYUse : Boss.Instance.Trans.position.y + rateYUse), jump * pointUse).SetEase(p.m_JumpEaseY);
                // The descent tween only exists once the rise completes, and it replaces
                // m_MoveTween1.
                m_MoveTween1.onComplete += () =>
                {
                    m_MoveTween1 = Boss.Instance.Trans.DOMoveY(v.y, jump * (1 - pointUse)).SetEase(p.m_JumpEaseY1);
                };
                m_MoveTween2 = Boss.Instance.Trans.DOMoveX(v.x, jump).SetEase(p.m_JumpEaseX);
                yield return new WaitForSeconds(jump);
                Boss.Instance.Spine.SetAnimForce(Boss.Instance.Spine.GetBreath());
                Boss.Instance.Move = false;
            }
            else
            {
                yield return new WaitForSeconds(EnterDelay);
            }
        }
        else
        {
            Boss.Instance.Move = false;
            // With neither start position set, the boss stays put and only EnterDelay passes.
            if (StartPosView != Vector2.zero || StartPosWorld != Vector2.zero)
            {
                Vector2 v = StartPosWorld != Vector2.zero ? StartPosWorld : (Vector2)ToolFun.屏幕坐标转世界坐标(StartPosView);
                if (OnlyX)
                {
                    v = new Vector2(v.x, Boss.Instance.transform.position.y);
                }
                else if (OnlyY)
                {
                    v = new Vector2(Boss.Instance.transform.position.x, v.y);
                }
                if (Vector2.Distance(v, Boss.Instance.transform.position) > 0.6)
                {
                    Boss.Instance.Move = true;
                    Boss.Instance.Spine.SetAnimForce(Boss.Instance.Spine.GetMove());
                    // MoveTime overrides speed: 8 units at MoveSpeed 4 takes 2 s, and with
                    // EnterDelay 3 the wait below lasts 3 s.
                    var movetime = MoveTime != 0 ? MoveTime : Vector2.Distance(v, Boss.Instance.transform.position) / MoveSpeed;
                    Boss.Instance.Trans.eulerAngles = new Vector3(0, v.x - transform.position.x > 0 ? 180 : 0, 0);
                    Boss.Instance.Spine.transform.localEulerAngles = Vector3.zero;
                    m_MoveTween1 = Boss.Instance.transform.DOMove(v, movetime).SetUpdate(UpdateType.Fixed).SetEase(Ease.Linear);
                    // The move animation is set twice, first with no speed and then with distance
                    // over movetime.
                    Boss.Instance.Spine.SetAnimForce(Boss.Instance.Spine.GetMove(Vector2.Distance(v, Boss.Instance.transform.position) / movetime));
                    yield return new WaitForSeconds(Mathf.Max(EnterDelay, movetime));
                    Boss.Instance.Move = false;
                }
                else
                {
                    yield return new WaitForSeconds(EnterDelay);
                }
            }
            else
            {
                yield return new WaitForSeconds(EnterDelay);
            }
        }
    }

}
