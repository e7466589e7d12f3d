/*
 * Moves this transform toward Target's x/y position and z rotation each frame. It runs in
 * LateUpdate, or in FixedUpdate when FixedMode is set, with the matching delta time. Position and
 * rotation each have their own Smooth.
 */
using System;
using UnityEngine;

/// <summary>
/// 跟随目标的位置和旋转，平滑为0时直接对齐
/// </summary>
public class TransformFollow : MonoBehaviour
{
    [Serializable]
    public class PositionSetting
    {
        /// <summary>
        /// X and Y choose which axes follow. The z position is never changed.
        /// </summary>
        public bool X = true;
        public bool Y = true;
        [FieldName("平滑")]
        public float Smooth;
    }

    [Serializable]
    public class RotationSetting
    {
        public bool Z;
        [FieldName("平滑")]
        public float Smooth;
    }

    [FieldName("跟随目标")]
    public Transform Target;
    [FieldName("是否跟随")]
    public bool Enable = true;
    [FieldName("在物理帧跟随")]
    public bool FixedMode;
    public PositionSetting Position = new PositionSetting();
    public RotationSetting Rotation = new RotationSetting();

    private void LateUpdate()
    {
        if (!FixedMode) Follow(Time.deltaTime);
    }

    private void FixedUpdate()
    {
        if (FixedMode) Follow(Time.fixedDeltaTime);
    }

    private void Follow(float deltaTime)
    {
        if (!Enable || Target == null) return;
        // Same lerp as the camera and boss follow: a factor of deltaTime / Smooth per frame.
        Vector3 pos = transform.position;
        // A Smooth of 0 or less gives t = 1, a snap. With Smooth 0.2 at 60 fps, t is about 0.083,
        // so each frame closes about 8% of the gap. Lerp clamps t, so any frame longer than Smooth
        // also snaps.
        float t = Position.Smooth <= 0 ? 1 : deltaTime / Position.Smooth;
        if (Position.X) pos.x = Mathf.Lerp(pos.x, Target.position.x, t);
        if (Position.Y) pos.y = Mathf.Lerp(pos.y, Target.position.y, t);
        transform.position = pos;
        if (Rotation.Z)
        {
            Vector3 angles = transform.eulerAngles;
            t = Rotation.Smooth <= 0 ? 1 : deltaTime / Rotation.Smooth;
            // LerpAngle takes the shorter way round, so going from 350 to 10 turns through 0.
            angles.z = Mathf.LerpAngle(angles.z, Target.eulerAngles.z, t);
            transform.eulerAngles = angles;
        }
    }
}
