/*
 * Computes the aim angle from the emitter to a target and can lead a moving target using the
 * per-frame deltas that TargetBuffer records.
 */
using UnityEngine;
public class EmitterA : Emitter
{
    protected bool _isPrejudgmentEnable = false;
    protected Vector3 _shootOffset;   
    protected EnumTargetId _targetId;
    protected float _normalJudgment;
    protected float _sprintJudgment;
    protected float _flyJudgment;

    //子物体相关
    protected GameObject _subObjAsset;
    protected Vector3 _subOffset;
    protected NullableBool _isFollowParentRotate;


    /// <summary>
    /// The angle is in signed degrees from +x to the aim point. With prejudgment, the lead time is
    /// distance times a factor picked from the player's state, or the normal factor when there is
    /// no player. Distance 10 and factor 0.05 give 0.5, so a delta of (0.2, 0) adds (0.1, 0).
    /// needClamp limits the result to ClampRange.
    /// </summary>
    protected void GetTrackingAngle(Transform targetTrans, out float angle, out Vector3 futurePos, bool needClamp = false)
    {
        var selfPos = transform.position;
        var targetPos = targetTrans.position;
        if (!_isPrejudgmentEnable)
        {
            futurePos = targetPos + _shootOffset;
            angle = Vector2.SignedAngle(Vector2.right, futurePos - selfPos);
            if (needClamp)
            {
                angle = Clamp(angle);
            }
            return;
        }
        float judgment = 0;
        if (!Player.Instance)
        {
            judgment = _normalJudgment;
        }
        else
        {
            judgment = Player.CurrentState.State == State.Sprint ? _sprintJudgment
                : (Player.CurrentState.State == State.Fly ? _flyJudgment : _normalJudgment);
        }
        var futureSecond = Vector2.Distance(selfPos, targetPos) * judgment;
        // TargetBuffer has no delta yet for this id until the target has been tracked for two
        // frames; the delta then stays zero and no lead is applied.
        TargetBuffer.TargetDeltaDict.TryGetValue(_targetId, out var targetDelta);
        futurePos = targetPos + _shootOffset + targetDelta * futureSecond;
        angle = Vector2.SignedAngle(Vector2.right, futurePos - selfPos);

        if (needClamp)
        {
            angle = Clamp(angle);
        }
    }
}
