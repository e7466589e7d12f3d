/*
 * Base for skills that walk through a list of AI points. OnEnter first moves to the first point,
 * using a transition mode chosen from the skill's air or ground flag and whether the boss is
 * grounded. Then, for each point, it clears old timer tasks, runs enter events, moves with that
 * point's mode, runs extra point logic and runs exit events. Move dispatches to virtual movement
 * hooks that do nothing here. Exit lowers the current stage's special-skill CD.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NewBossSkillBase : BossSkillBase
{
    [FieldName("特殊技能，特殊技能不增加CD")]
    public bool SpecialSkill;

    [EnumName("通用移动模式")] public MoveMode NormalMoveMode;
    [EnumName("空中接地面技能移动模式")] public MoveMode AirToGroundMoveMode;
    [EnumName("地面接空中技能移动模式")] public MoveMode GroundToAirMoveMode;
    [FieldName("空中技能")] public bool Air;
    [FieldName("地面技能")] public bool Ground;


    protected override IEnumerator OnEnter()
    {
        ResetData();
        // An air skill starting on the ground uses GroundToAirMoveMode, a ground skill starting
        // airborne uses AirToGroundMoveMode, and anything else uses NormalMoveMode. All three
        // target AI[0], so AI needs at least one point, and the loop then reaches that point again
        // with its own MoveMode.
        if (Air && Boss.Instance.IsGround)
        {
            yield return StartCoroutine(Move(GroundToAirMoveMode, AI[0],0));
        }
        else if (Ground && !Boss.Instance.IsGround)
        {
            yield return StartCoroutine(Move(AirToGroundMoveMode, AI[0],0));
        }
        else
        {
            yield return StartCoroutine(Move(NormalMoveMode, AI[0],0));
        }

        var pointIndex = 0;
        foreach (var pointData in AI)
        {
            CurPointData = pointData;
            foreach (var t in TaskAs)
            {
                // Timer tasks left by the previous point's enter events are removed before this
                // point adds its own to TaskAs.
                TimeManager.Timer.DeleteTimeTask(t);
            }

            if (pointData.StopLast)
            {
                // The index wraps, so on point 0 the last point's emitters stop; with 4 points, (0
                // - 1 + 4) % 4 = 3.
                AI[(pointIndex - 1+AI.Count)%AI.Count].Emitters.ForEach((a) => { a.StopShoot(); });
                AI[(pointIndex - 1+AI.Count)%AI.Count].Emitters1.ForEach((a) => { a.StopShoot(); });
            }

            ToolFun.ExecuteEvents(pointData.EnterEvent, TaskAs);
            // The elapsed move time in game seconds is handed to PointOhterLogic.
            var time = Time.time;
            yield return StartCoroutine(Move(pointData.MoveMode, pointData, pointIndex));
            yield return StartCoroutine(PointOhterLogic(pointData, pointIndex, Time.time - time));
            pointIndex++;
            // Exit events follow the same clear-then-add pattern, using TaskBs.
            foreach (var t in TaskBs)
            {
                TimeManager.Timer.DeleteTimeTask(t);
            }

            ToolFun.ExecuteEvents(pointData.ExitEvent, TaskBs);
        }

        if (AutoNext)
        {
            // SkillTime can only be lowered here, never raised: 5 with AutoNextDelay 2 becomes 2.
            Boss.Instance.SkillTime = Mathf.Min(AutoNextDelay, Boss.Instance.SkillTime);
            yield return new WaitForSeconds(Boss.Instance.SkillTime);
        } 
    }

    /// <summary>
    /// The decrement runs as soon as Exit is called, because this method returns the base
    /// enumerator instead of yielding. The current stage must be a NewBossStageBase, or the cast
    /// gives null. Special skills leave the CD unchanged.
    /// </summary>
    public override IEnumerator Exit(bool stopAllCoroutines = true, bool stageEnd = false)
    {
        ((Boss.Instance.Stages[Boss.Instance.CurrentStageIndex] as NewBossStageBase)).CurSpecialSkillCD -= SpecialSkill ? 0 : 1;
        return base.Exit(stopAllCoroutines, stageEnd);
    }

    protected IEnumerator Move(MoveMode mode, PointData pointData, int pointIndex)
    {
        // Movement flags are cleared before any hook runs; a mode not listed skips straight to the
        // end.
        Boss.Instance.Move = false;
        Boss.Instance.AutoAdjustDirInStayTime = false;
        Boss.Instance.AutoAdjustDirInPoint = false;
        switch (mode)
        {
            case MoveMode.None:
                yield return StartCoroutine(NormalMove(pointData, pointIndex));
                break;
            case MoveMode.Jump:
                yield return StartCoroutine(JumpMove(pointData, pointIndex));
                break;
            case MoveMode.Flash:
                yield return StartCoroutine(FlashMove(pointData, pointIndex));
                break;
            case MoveMode.MarisaFall:
                yield return StartCoroutine(MarisaFall(pointData, pointIndex));
                break;
            case MoveMode.MarisaFly:
                yield return StartCoroutine(MarisaFly(pointData, pointIndex));
                break;
            case MoveMode.ReimuJump:
                yield return StartCoroutine(ReimuJump(pointData, pointIndex));
                break;
        }

        Boss.Instance.Move = false;
    }

    /// <summary>
    /// The default hooks end at once; subclasses override the ones their point data uses.
    /// </summary>
    public virtual IEnumerator NormalMove(PointData pointData, int pointIndex)
    {
        yield break;
    }

    public virtual IEnumerator JumpMove(PointData pointData, int pointIndex)
    {
        yield break;
    }

    public virtual IEnumerator FlashMove(PointData pointData, int pointIndex)
    {
        yield break;
    }

    public virtual IEnumerator MarisaFall(PointData pointData, int pointIndex)
    {
        yield break;
    }

    public virtual IEnumerator MarisaFly(PointData pointData, int pointIndex)
    {
        yield break;
    }


    public virtual IEnumerator ReimuJump(PointData pointData, int pointIndex)
    {
        yield break;
    }

    public Vector2 GetTargetPoint(PointData pointData)
    {
        // Rules in order: a nonzero WorldPos, else a nonzero ViewPos converted to world, else
        // zero. OnlyX or OnlyY (OnlyX wins) then pins the other axis to the boss, and a nonzero
        // Offset replaces all of that.
        var vector = Vector2.zero;
        if (pointData.WorldPos != Vector2.zero)
        {
            // A value of 9999 keeps the boss's current coordinate on that axis, e.g. WorldPos
            // (9999, 3) with the boss at (5, -1) gives (5, 3).
            vector = new Vector2(
                pointData.WorldPos.x == 9999 ? Boss.Instance.Trans.position.x : pointData.WorldPos.x,
                pointData.WorldPos.y == 9999 ? Boss.Instance.Trans.position.y : pointData.WorldPos.y);
        }
        else if (pointData.ViewPos != Vector2.zero)
        {
            vector = ToolFun.屏幕坐标转世界坐标(pointData.ViewPos);
        }

        if (pointData.OnlyX)
        {
            vector = new Vector2(vector.x, Boss.Instance.transform.position.y);
        }
        else if (pointData.OnlyY)
        {
            vector = new Vector2(Boss.Instance.transform.position.x, vector.y);
        }

        if (pointData.Offset != Vector2.zero)
        {
            // Offset is added to this component's own position, not the boss's.
            vector = (Vector2)transform.position + pointData.Offset;
        }

        return vector;
    }
}
