/*
 * Slows the player's fall while up or jump is held in the air, using a hold timer, a float
 * strength from 0 to 1 and a full-strength countdown. The hold must first pass FlowTriggerTime.
 * After that the strength ramps up and the countdown runs. Once the countdown reaches zero, the
 * strength decays. Landing or letting go resets all three, so every float starts from zero
 * strength.
 */
using System;
using UnityEngine;

public class PlayerFlow : PlayerStateBase
{
    [HeaderAttribute("漂浮参数设置")]
    public PlayerFlow.FlowData FlowDataSetting;
    
    private float m_XuLiTime;
    private float m_FloatRate;
    private float m_FullFloatTime;
    
    [HideInInspector]
    public bool IsFlowing;

    public override void OnFixedUpdate()
    {
        if (!Player.IsGround && (InputMgr.PlayerIsUp1 || InputMgr.PlayerIsJump))
        {
            m_XuLiTime += Time.fixedDeltaTime;
            if (m_XuLiTime <= FlowDataSetting.FlowTriggerTime)
            {
                return;
            }
            IsFlowing = true;
            if (m_XuLiTime < FlowDataSetting.FlowTriggerTime + FlowDataSetting.MaxPowerTriggerTime)
            {
                // The ramp spreads over MaxPowerTriggerTime seconds: with 0.5 and a 0.02 step the
                // strength gains 0.04 per step and reaches 1 after 25 steps.
                m_FloatRate = Mathf.Clamp(m_FloatRate + Time.fixedDeltaTime / FlowDataSetting.MaxPowerTriggerTime, 0, 1);
            }

            if (InputMgr.PlayerIsHorizontal1)
            {
                if (Player.IsShooting > 0f && Player.Instance.ShootDir != Player.Instance.MoveDir)
                {
                    Player.Spine.SetAnim(Player.Spine.背身移动漂浮);
                }
                else
                {
                    Player.Spine.SetAnim(Player.Spine.移动漂浮);
                }
            }
            else
            {
                Player.Spine.SetAnim(Player.Spine.普通漂浮);
            }
            
            if (m_FullFloatTime > 0)
            {
                m_FullFloatTime -= Time.fixedDeltaTime;
            }
            else
            {
                m_FloatRate = Mathf.Clamp(m_FloatRate - FlowDataSetting.PowerDecreaseSpeed * Time.fixedDeltaTime, 0, 1);
            }
            // Each step removes FlowStrength times strength of the vertical speed, so with 0.5 at
            // full strength a fall of -8 becomes -4; upward speed is damped the same way.
            Player.Rigidbody2D.velocity = new Vector2(Player.Rigidbody2D.velocity.x,
                Player.Rigidbody2D.velocity.y - Player.Rigidbody2D.velocity.y * FlowDataSetting.FlowStrength * m_FloatRate);
            return;
        }
        
        IsFlowing = false;
        m_XuLiTime = 0;
        m_FloatRate = 0;
        m_FullFloatTime = FlowDataSetting.MaxPowerDurationTime;
    }

    [Serializable]
    public struct FlowData
    {
        [FieldName("漂浮强度")]
        public float FlowStrength;//漂浮强度
        
        [FieldName("漂浮触发所需长按时间")]
        public float FlowTriggerTime;//漂浮触发所需长按时间
        
        [FieldName("最大浮力触发所需时间，进入漂浮后才开始计时")]
        public float MaxPowerTriggerTime;//最大浮力触发所需时间，进入漂浮后才开始计时
        
        [FieldName("最大浮力持续时间")]
        public float MaxPowerDurationTime;//最大浮力持续时间
        
        [FieldName("浮力减弱速度")]
        public float PowerDecreaseSpeed;//浮力减弱速度
    }
}
