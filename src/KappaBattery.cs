/*
 * Handles a turret device that lands, locks in place and aims through an AimPlayer child. Ready
 * plays the landing animation, freezes the body at height Y, waits ReadyDelay and turns on the
 * child's following; Active does nothing. Update then lets that aim follow at all times for PaoShe
 * turrets, and for other turrets only while the first emitter's IsShooting is negative.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;

public class KappaBattery : DeviceBase
{
	/// <summary>
	/// 是否抛射炮台
	/// </summary>
	[FieldName("抛射炮台")]
    public bool PaoShe;
	/// <summary>
	/// 射击匹配的角度
	/// </summary>
	[FieldName("允许射击的误差角度")]
	public float CanShootAngle;
	/// <summary>
	/// Spine组件
	/// </summary>
	[FieldName("Spine组件")]
	public SkeletonAnimation Anim;
	/// <summary>
	/// 发射器数组
	/// </summary>
	[Header("发射器数组")]
	public List<Emitter> Emitters;

	/// <summary>
	/// Null until Ready finds an AimPlayer child; Update leaves aiming alone while it is null.
	/// </summary>
	private AimPlayer m_AimPlayer;
	/// <summary>
	/// 准备
	/// </summary>
	public override IEnumerator Ready()
	{
		//防止Boss会执行两边这个函数导致每次射击卡卡的
		if (m_Reading)
		{
			yield break;
		}

		if (Anim != null)
		{
			// The landing clip plays once, then the idle clip loops.
			Anim.state.SetAnimation(0, "落地", false).Complete += (a) =>
			{
				Anim.state.SetAnimation(0, "idle", true);
			};
		}

		m_Reading = true;
		transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y,0);
		// Gravity and velocity are zeroed and y is snapped to Y, so the turret stays at its
		// landing height.
		GetComponent<Rigidbody2D>().gravityScale = 0;
		GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		transform.position = new Vector3(transform.position.x, Y);

        if (!string.IsNullOrEmpty(ReadyAnim))
            GetComponent<Animator>().Play(ReadyAnim);
        yield return new WaitForSeconds(ReadyDelay);
		m_Step = 1;
		if (GetComponentInChildren<AimPlayer>() != null)
		{
			m_AimPlayer = GetComponentInChildren<AimPlayer>();
            //开始跟随
            m_AimPlayer.m_Follow = true;
			// Override mode lets the bone take its rotation from this object instead of from the
			// animation.
			m_AimPlayer.GetComponent<SkeletonUtilityBone>().mode = SkeletonUtilityBone.Mode.Override;
        }
    }

	/// <summary>
	/// 激活
	/// </summary>
	public override IEnumerator Active()
	{
		yield break;
	}

	/// <summary>
	/// 落地的Y轴数值
	/// </summary>
	[FieldName("落地后Y的值")]
	public float Y;

    public override void Update()
    {
        base.Update();

		if(PaoShe)
		{
			// Lob turrets keep aiming all the time, even while firing.
			if (m_AimPlayer != null)
				m_AimPlayer.m_Follow = true;
			return;
        }


		// Only Emitters[0] is checked, so the other emitters do not affect aiming.
		if(m_AimPlayer != null)
		{
			//发射器不在射击时跟随瞄准
			m_AimPlayer.m_Follow = Emitters[0].IsShooting < 0 ? true : false;
		}
    }

}
