/*
 * Sets up a laser device. Ready snaps it to height Y, freezes its body and loops the red or blue
 * Spine animation chosen by Red. After ReadyDelay it starts every emitter if Aim is off and
 * switches on following for a child AimPlayer if one exists. Update then lets that AimPlayer
 * follow only while the first emitter's IsShooting is below zero.
 */
using System.Collections;
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using UnityEngine;
using Animation = Spine.Animation;

public class KappaLaser : DeviceBase
{
    [FieldName("红")] public bool Red;

    [FieldName("会瞄准")] public bool Aim;

    [FieldName("允许射击的误差角度")] public float CanShootAngle;

    [FieldName("Spine组件")] public SkeletonAnimation Anim;

    [Header("发射器数组")]
    public List<Emitter> Emitters;

    [FieldName("落地后Y的值")] public float Y;

    #region 公开变量请写在上面

    AimPlayer m_AimPlayer;
    public override IEnumerator Ready()
    {
        if (m_Reading)
        {
            yield break;
        }

        if (Anim != null)
        {
            Anim.state.SetAnimation(0, Red ? "红" : "蓝" , true);
        }
        m_Reading = true;
        transform.eulerAngles =
            new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, 0);
        GetComponent<Rigidbody2D>().gravityScale = 0f;
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        transform.position = new Vector3(transform.position.x, Y);
        if (!string.IsNullOrEmpty(ReadyAnim))
        {
            GetComponent<Animator>().Play(ReadyAnim);
        }

        yield return new WaitForSeconds(ReadyDelay);
        m_Step = 1;
        if (!Aim)
        {
            Emitters.ForEach(a =>
            {
                a.StartShoot(0,0);
            });
        }

        // After the delay, a laser with no AimPlayer child keeps m_AimPlayer null, and Update
        // skips it.
        if (GetComponentInChildren<AimPlayer>() != null)
        {
            m_AimPlayer = GetComponentInChildren<AimPlayer>();
            m_AimPlayer.m_Follow = true;
        }
    }

    public override IEnumerator Active()
    {
        yield break;
    }

    public override void Update()
    {
        base.Update();
        if (m_AimPlayer != null)
        {
            // Once an AimPlayer is found, Emitters must have at least one entry. Only Emitters[0]
            // decides whether the aimer follows.
            m_AimPlayer.m_Follow = Emitters[0].IsShooting < 0;
        }
    }
    #endregion
}
