/*
 * A robot that chases a target in every LateUpdate and either rams or explodes. In Run mode, which
 * Robot sets, it steers its up axis toward the nearest Dranelor1 target and dies within 0.5 units.
 * Otherwise it walks straight at the nearest live, shown ZZZMgr item when ZZZP1 is on, or else at
 * the player. Inside BombRadius it starts Bomb, which charges for XuliTime, hurts the player and
 * items in range, then dies. m_Bomb stops movement and keeps Bomb from starting twice, and
 * OnDestroy releases the charge sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Robot1 : Robot
{
    [FieldName("移动速度")]
    public float MoveSpeed;

    [FieldName("追踪强度")]
    public float TrackLevel;

    [FieldName("爆炸半径")]
    public float BombRadius;
    [FieldName("爆炸特效")]
    public GameObject BombEffect;
    [EnumName("爆炸音效")]
    public EnumAudioClip BombClip;

    [FieldName("蓄力时长")]
    public float XuliTime;
    [FieldName("蓄力特效")]
    public GameObject XuliEffect;
    [EnumName("蓄力音效")]
    public EnumAudioClip XuliClip;

    private bool m_Bomb;

    private Transform m_Target;
    /// <summary>
    /// True when the target came from the player fallback; in that case the bomb starts only while
    /// the player is in State.Normal.
    /// </summary>
    private bool m_TargetIsPlayer;

    /// <summary>
    /// Kept so that OnDestroy can stop and recycle the charge sound if the robot dies mid-charge.
    /// </summary>
    private AudioSource m_XuliAudio;

    [FieldName("爆炸创建发射器")]
    public GameObject BombEmitter;
    private void LateUpdate()
    {

        if (m_Die)
        {
            return;
        }
        //三星转轴消失了，目标换人(爆炸特效)
        if (m_Target != null &&  m_Target.GetComponent<SanReZhuangZhi>() != null)
        {

            // A SanReZhuangZhi target that has died or is hidden is dropped, so the code below
            // picks a new one this frame.
            if (m_Target.GetComponent<SanReZhuangZhi>().IsDie || !m_Target.GetComponent<SanReZhuangZhi>().IsShow)
            {
                m_Target = null;
            }
        }
        //进入了射线
        if (Run && !m_Bomb)
        {
            float distance = 9999;
            // Running robots lock onto the nearest Dranelor1 target. If none is listed, the target
            // kept from before is used.
            if (TargetBuffer.TargetTransStack.ContainsKey(EnumTargetId.Dranelor1) && TargetBuffer.TargetTransStack[EnumTargetId.Dranelor1] != null && TargetBuffer.TargetTransStack[EnumTargetId.Dranelor1].Count > 0)
            {
                TargetBuffer.TargetTransStack[EnumTargetId.Dranelor1].ForEach(a => { if ((Vector2.Distance(a.position, transform.position)) < distance) { distance = Vector2.Distance(a.position, transform.position); m_Target = a; } });
            }
            if (m_Target == null)
            {
                return;
            }
            Vector2 vec = m_Target.position - transform.position;
            //计算夹角
            float dot = Vector2.SignedAngle(transform.up, vec);
            transform.eulerAngles = Vector3.Lerp(transform.eulerAngles, new Vector3(transform.eulerAngles.x, transform.eulerAngles.y,
                transform.eulerAngles.z + dot),
                Time.deltaTime * TrackLevel);
            // It then moves along its own up axis at MoveSpeed, so a lower TrackLevel gives wider
            // curves.
            transform.Translate(transform.up * Time.deltaTime * MoveSpeed, Space.World);
            if (Vector2.Distance(transform.position, m_Target.position) < 0.5f)
            {
                // Contact here calls Die with its defaults, so killDie is false and no kill is
                // counted.
                Die();
            }
        }
        else
        {
            if (m_Target == null)
            {
                float distance = 99999;
                // The nearest live, shown item wins; if none qualifies, the player becomes the
                // target.
                if (ZZZMgr.Instance != null && BaseSingleTon<BattleManager>.Instance.ZZZP1)
                {
                    ZZZMgr.Instance.Items.ForEach(
                    a =>
                    {
                        if (!a.IsDie &&a.IsShow&&(Vector2.Distance(transform.position, a.transform.position)) < distance)
                        {
                            distance = Vector2.Distance(transform.position, a.transform.position);
                            m_Target = a.transform;
                        }
                    });
                }
                if (m_Target == null)
                {
                    var t = TargetBuffer.GetTarget(EnumTargetId.Player);
                    m_Target = t;
                    m_TargetIsPlayer = true;
                }
                else
                {
                    m_TargetIsPlayer = false;
                }
            }
            else if (m_Target.GetComponent<SanReZhuangZhi>() == null)
            {
                float distance = 99999;
                if (ZZZMgr.Instance!=null&& BaseSingleTon<BattleManager>.Instance.ZZZP1) {
                    ZZZMgr.Instance.Items.ForEach(
                    a =>
                    {
                        if (!a.IsDie && a.IsShow && (Vector2.Distance(transform.position, a.transform.position)) < distance)
                        {
                            distance = Vector2.Distance(transform.position, a.transform.position);
                            m_Target = a.transform;
                        }
                    });
                }
                
            }
            if (!m_Bomb)
            {
                Vector2 vec = m_Target.position - transform.position;
                // A straight-line chase at MoveSpeed with no turning, unlike Run mode.
                transform.Translate(vec.normalized * Time.deltaTime * MoveSpeed, Space.World);
            }
            if (Vector2.Distance(transform.position, m_Target.position) <= BombRadius&&!m_Bomb)
            {
                // A player target triggers the bomb only in State.Normal; an item target triggers
                // it at once.
                if (!m_TargetIsPlayer || (m_TargetIsPlayer && Player.CurrentState.State == State.Normal))
                {
                    StartCoroutine(Bomb());
                }
            }
        }
    }
    public IEnumerator Bomb()
    {
        m_Bomb = true;
        if (XuliEffect != null)
        {
            // Turning the effect off and on again restarts it from the beginning for each charge.
            XuliEffect.SetActive(false);
            XuliEffect.SetActive(true);
        }
        m_XuliAudio = AudioMgr.PlaySound(this.XuliClip, AudioMgr.AudioType.EnemyAttack);
        yield return new WaitForSeconds(XuliTime);
        // A robot that dies during the charge does not explode.
        if (m_Die)
        {
            yield break;
        }
        //蓄力完成，寻找要炸死的目标
        //爆炸目标
        if (Vector2.Distance(transform.position, Player.Heart.transform.position) < BombRadius)
        {
            Player.Instance.Hit();
        }
        if (ZZZMgr.Instance != null && BaseSingleTon<BattleManager>.Instance.ZZZP1)
        {
            ZZZMgr.Instance.Items.ForEach(
            a =>
            {
                if (!a.IsDie && a.IsShow && (Vector2.Distance(transform.position, a.transform.position)) < BombRadius)
                {
                    a.HP--;
                }
            });
        }

        if(BombEmitter!=null)
        Instantiate(BombEmitter).transform.position = transform.position;
        ToolFun.ShowEffect(this.BombEffect, transform.position);
        AudioMgr.PlaySound(this.BombClip,AudioMgr.AudioType.Sound);

        // Die with its defaults counts no kill.
        Die();
    }
    public override void OnDestroy()
    {
        // Stops the source first, then hands it back to AudioMgr.
        if (m_XuliAudio != null)
        {
            m_XuliAudio.Stop();
            AudioMgr.RecyleAudio(m_XuliAudio);
        }
        base.OnDestroy();
    }
}
