/*
 * Shakes the main camera from any number of tasks at once. SetVibration reads duration and
 * strength from the shake table and adds a task. Each LateUpdate removes last frame's offset, ages
 * every task and drops the finished ones, then sums one random offset per live task. A task with
 * duration 0 lasts until DelTask or ClearAllShake removes it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 相机震动：按震动配置（cfgCameraShake的param：[0]时长秒，0为一直震到DelTask，[1]幅度）给主相机加上随机偏移，
/// 幅度随时间减弱，震动结束时偏移去掉
/// </summary>
public class CameraShakeMgr : MonoSingleton<CameraShakeMgr>
{
    public class ShakeTask
    {
        public float Duration;
        public float Strength;
        public float Time;
    }

    private readonly List<ShakeTask> m_Tasks = new List<ShakeTask>();
    // The offset added to m_Camera last frame, taken off again before the next one is added.
    private Vector3 m_Offset;
    private Transform m_Camera;

    public static ShakeTask SetVibration(EnumCameraShakeData data)
    {
        List<float> param = BaseSingleTon<ConfigManager>.Instance.cfgCameraShake[data].param;
        var task = new ShakeTask { Duration = param[0], Strength = param[1] };
        Instance.m_Tasks.Add(task);
        return task;
    }

    public static void DelTask(ShakeTask task)
    {
        if (task == null) return;
        Instance.m_Tasks.Remove(task);
    }

    public void ClearAllShake()
    {
        m_Tasks.Clear();
        RemoveOffset();
    }

    private void LateUpdate()
    {
        RemoveOffset();
        if (m_Tasks.Count == 0 || Camera.main == null) return;
        m_Camera = Camera.main.transform;
        // Walking backwards keeps RemoveAt from skipping the task after the removed one.
        for (int i = m_Tasks.Count - 1; i >= 0; i--)
        {
            ShakeTask task = m_Tasks[i];
            task.Time += Time.deltaTime;
            if (task.Duration > 0 && task.Time >= task.Duration)
            {
                m_Tasks.RemoveAt(i);
                continue;
            }
            // This is a linear fade. Example: duration 2 and strength 0.1 at time 0.5 give 0.1 ×
            // (1 − 0.5/2) = 0.075.
            float strength = task.Duration > 0 ? task.Strength * (1 - task.Time / task.Duration) : task.Strength;
            m_Offset += (Vector3)(Random.insideUnitCircle * strength);
        }
        m_Camera.position += m_Offset;
    }

    private void RemoveOffset()
    {
        // The offset is taken off the transform that received it, so if the main camera changes,
        // the new camera gets no stray offset.
        if (m_Camera != null) m_Camera.position -= m_Offset;
        m_Offset = Vector3.zero;
        m_Camera = null;
    }
}
