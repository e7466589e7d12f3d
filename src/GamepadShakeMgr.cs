/*
 * Keeps a list of timed rumble tasks, counts their durations down each frame, and drives the
 * current gamepad's two motors with the strongest values that remain.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// 手柄震动：按震动配置（cfgShakeData的param：[0]低频马达，[1]高频马达，0到1，[2]时长秒）震动，
/// 同时有多个震动时每个马达取最大值，交给当前手柄的马达
/// </summary>
public class GamepadShakeMgr : MonoSingleton<GamepadShakeMgr>
{
    private class ShakeTask
    {
        public float Low;
        public float High;
        public float Duration;
    }

    private readonly List<ShakeTask> m_Tasks = new List<ShakeTask>();

    /// <summary>
    /// 当前低频马达速度
    /// </summary>
    public float LowSpeed { get; private set; }
    /// <summary>
    /// 当前高频马达速度
    /// </summary>
    public float HighSpeed { get; private set; }

    public static void SetVibration(EnumShakeData data)
    {
        List<float> param = BaseSingleTon<ConfigManager>.Instance.cfgShakeData[data].param;
        // The motor speeds change at once rather than waiting for the next Update.
        Instance.m_Tasks.Add(new ShakeTask { Low = param[0], High = param[1], Duration = param[2] });
        Instance.UpdateSpeeds();
    }

    public void ClearAllShake()
    {
        m_Tasks.Clear();
        UpdateSpeeds();
    }

    private void Update()
    {
        // Rumble runs in real time, also while the game is paused.
        m_Tasks.ForEach(a => a.Duration -= Time.unscaledDeltaTime);
        // A task whose duration falls to 0 or less is dropped. For example, tasks (0.3, 0.8) and
        // (0.6, 0.2) give speeds 0.6 and 0.8 until the first task ends.
        m_Tasks.RemoveAll(a => a.Duration <= 0);
        UpdateSpeeds();
    }

    private void UpdateSpeeds()
    {
        LowSpeed = 0;
        HighSpeed = 0;
        m_Tasks.ForEach(a =>
        {
            LowSpeed = Mathf.Max(LowSpeed, a.Low);
            HighSpeed = Mathf.Max(HighSpeed, a.High);
        });
        // With no gamepad connected nothing is sent, but LowSpeed and HighSpeed still report the
        // computed values.
        Gamepad.current?.SetMotorSpeeds(LowSpeed, HighSpeed);
    }
}
