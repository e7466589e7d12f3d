/*
 * Turns one breakable boss part (head or either hand) into a damage target that passes its damage
 * on to the shared Boss. Damage arrives either through Hit, throttled by one per-part cooldown, or
 * through OnTriggerStay2D from player attack colliders whose names carry the damage and a
 * per-collider cooldown kept in m_History. Both paths subtract from HP. The HP setter forwards
 * each change times Rate to Boss.Instance.CurHP and swaps Spine attachments as health falls past
 * Rate1 and then Rate2. On reaching zero it applies the break penalties once. Start must run first
 * so m_MaxHp holds the starting health used in those ratios.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BossPart : MonoBehaviour, IEnemy
{
    public Transform Center;
    [FieldName("血量")]
    public float m_Hp;
    /// <summary>
    /// Copied from m_Hp in Start; it is the denominator for the Rate1 and Rate2 health ratios.
    /// </summary>
    private float m_MaxHp;
    private bool m_ShowHitAnim = true;
    /// <summary>
    /// 破碎前伤害传递系数
    /// </summary>
    [FieldName("破碎前伤害传递系数")]
    public float Rate = 0;
    /// <summary>
    /// 破碎后伤害传递系数
    /// </summary>
    [FieldName("破碎后伤害传递系数")]
    public float DesRate = 0;
    /// <summary>
    /// 当前部位
    /// </summary>
    [FieldName("部位")]
    public Part Part;
    /// <summary>
    /// 一级破损
    /// </summary>
    [FieldName("一级破损")]
    public float Rate1;
    /// <summary>
    /// 二级破损
    /// </summary>
    [FieldName("二级破损")]
    public float Rate2;
    /// <summary>
    /// 死亡经验奖励
    /// </summary>
    [FieldName("死亡经验奖励")]
    public float DesExp;
    /// <summary>
    /// 部位破损伤害
    /// </summary>
    [FieldName("部位破损伤害")]
    public float DesDamage;
    /// <summary>
    /// 瞄准权重
    /// </summary>
    [FieldName("瞄准权重")]
    private float m_Weight = 1f;
    /// <summary>
    /// Damage-stage counter that rises by one each time a stage's visuals are applied; the guards
    /// in the HP setter read it to stop stages repeating.
    /// </summary>
    private int m_Step = 0;
    /// <summary>
    /// Set the first time health reaches zero; later HP writes still forward damage to the boss but
    /// skip every break and stage effect.
    /// </summary>
    private bool m_Die = false;
    /// <summary>
    /// Cooldown shared by every Hit call that passes a nonzero hitInterval; Update counts it down.
    /// </summary>
    protected float m_HitCD;

    private void Start()
    {
        IsBoss = true;
        Self = gameObject;
        m_MaxHp = m_Hp;
        switch (Part)
        {
            case Part.HandLeft:
                // Only the two hands get an AsEnemy component; the head gets none.
                gameObject.AddComponent<AsEnemy>();
                break;
            case Part.HandRight:
                gameObject.AddComponent<AsEnemy>();
                break;
        }
    }

    /// <summary>
    /// Maps a collider's instance ID to the seconds left before that collider may damage this part
    /// again.
    /// </summary>
    public Dictionary<int, float> m_History = new Dictionary<int, float>();
    public bool CanHit(int id)
    {
        // A collider may hit when it has no entry or when its entry has already gone negative
        // during Update's countdown.
        return !m_History.ContainsKey(id) || m_History[id] < 0;
    }
    public float HP
    {
        set
        {
            // Only a bullet type left pending by Hit overrides the damage tag; trigger hits set
            // the tag themselves before writing HP.
            if (EnumBullet != EnumBullet.None)
                BattleManager.Instance.CurDamageTag = EnumBullet.ToString();
            // Forwards the signed change scaled by Rate. For example, Rate 0.5 and health going
            // from 100 to 80 gives CurHP += -20 * 0.5 = -10, and a rise in health would raise boss
            // health the same way.
            Boss.Instance.CurHP += (value - m_Hp) * Rate;
            if (m_Hp > value)
            {
                if (m_ShowHitAnim)
                {
                    switch (Part)
                    {
                        case Part.Head:
                            Boss.Instance.Spine.Anim.AnimationState.SetAnimation(10, "r_arm_hit2", false);
                            break;
                        case Part.HandLeft:
                            Boss.Instance.Spine.Anim.AnimationState.SetAnimation(10, "r_arm_hit", false);
                            break;
                        case Part.HandRight:
                            Boss.Instance.Spine.Anim.AnimationState.SetAnimation(10, "l_arm_hit", false);
                            break;
                    }
                }
            }
            m_Hp = value;
            // When already dead, the change has been forwarded above (now scaled by DesRate), so
            // only the effects below are skipped.
            if (m_Die) return;
            if (m_Hp <= 0)
            {
                // These break penalties run exactly once: the boss loses a fixed DesDamage, the
                // player gains DesExp, and later damage forwards at DesRate.
                Boss.Instance.CurHP -= DesDamage;
                Player.Instance.CurExp += DesExp;
                m_Die = true;
                Rate = DesRate;
                Boss.Instance.HandDes = true;
                Boss.Instance.SkillTime = 0;
                Boss.Instance.SkipSkillAfterDelay = true;
                switch (Part)
                {
                    case Part.Head:
                        AudioMgr.PlaySound(EnumAudioClip.A50205);
                        Boss.Instance.Spine.Anim.Skeleton.SetAttachment("head", "head3");
                        Boss.Instance.Spine.Anim.Skeleton.SetAttachment("mouth_1", "mouth_2");
                        Boss.Instance.Spine.Anim.Skeleton.SetAttachment("mouth_2", "mouth_3");
                        Boss.Instance.Spine.Anim.Skeleton.SetAttachment("head_bottom", "head_bottom_3");
                        Boss.Instance.CurDes = 1;
                        break;
                    case Part.HandLeft:
                        AudioMgr.PlaySound(EnumAudioClip.A50205);
                        Boss.Instance.Spine.Anim.Skeleton.SetAttachment("arm_r", "arm_r3");
                        // Hand behaves like a two-bit mask: breaking this part clears the value-1
                        // bit (3 becomes 2, 1 becomes 0) and leaves 2 or 0 as they are.
                        if (Boss.Instance.Hand == 3)
                        {
                            Boss.Instance.Hand = 2;
                        }
                        else if (Boss.Instance.Hand == 1)
                        {
                            Boss.Instance.Hand = 0;
                        }
                        Boss.Instance.CurDes = 2;
                        break;
                    case Part.HandRight:
                        AudioMgr.PlaySound(EnumAudioClip.A50205);
                        Boss.Instance.Spine.Anim.Skeleton.SetAttachment("arm_l", "arm_l3");
                        // Mirror of the left case that clears the value-2 bit: 3 becomes 1 and 2
                        // becomes 0.
                        if (Boss.Instance.Hand == 3)
                        {
                            Boss.Instance.Hand = 1;
                        }
                        else if (Boss.Instance.Hand == 2)
                        {
                            Boss.Instance.Hand = 0;
                        }
                        Boss.Instance.CurDes = 3;
                        break;
                }
            }
            else if (m_Hp / m_MaxHp < Rate2)
            {
                // Rate2 is tested before Rate1, so it is the deeper threshold. With max 100, Rate1
                // 0.6 and Rate2 0.3, health 50 gives ratio 0.5 and stage 1, while health 20 gives
                // 0.2 and stage 2. A hit that crosses both thresholds at once skips stage 1's
                // attachments.
                switch (Part)
                {
                    case Part.Head:
                        if (m_Step > 1) break;
                        // Plays the damage sound, swaps the attachments, and switches the stage's
                        // YZ1_1 object off and back on so it restarts even if it was already
                        // active.
                        AudioMgr.PlaySound(EnumAudioClip.A50204);
                        Boss.Instance.Spine.Anim.Skeleton.SetAttachment("head", "head2");
                        Boss.Instance.Spine.Anim.Skeleton.SetAttachment("head_bottom", "head_bottom_2");
                        (Boss.Instance.Stages[0] as RobotStage).YZ1_1.SetActive(false);
                        (Boss.Instance.Stages[0] as RobotStage).YZ1_1.SetActive(true);
                        m_Step++;
                        break;
                    case Part.HandLeft:
                        if (m_Step > 1) break;
                        AudioMgr.PlaySound(EnumAudioClip.A50204);
                        Boss.Instance.Spine.Anim.Skeleton.SetAttachment("arm_r", "arm_r2");
                        (Boss.Instance.Stages[0] as RobotStage).YZ2_1.SetActive(false);
                        (Boss.Instance.Stages[0] as RobotStage).YZ2_1.SetActive(true);
                        m_Step++;
                        break;
                    case Part.HandRight:
                        if (m_Step > 1) break;
                        AudioMgr.PlaySound(EnumAudioClip.A50204);
                        Boss.Instance.Spine.Anim.Skeleton.SetAttachment("arm_l", "arm_l2");
                        (Boss.Instance.Stages[0] as RobotStage).YZ3_1.SetActive(false);
                        (Boss.Instance.Stages[0] as RobotStage).YZ3_1.SetActive(true);
                        m_Step++;
                        break;
                }
            }
            else if (m_Hp / m_MaxHp < Rate1)
            {
                // Stage 1 applies only while m_Step is still 0.
                switch (Part)
                {
                    case Part.Head:
                        if (m_Step != 0) break;
                        AudioMgr.PlaySound(EnumAudioClip.A50204);
                        Boss.Instance.Spine.Anim.Skeleton.SetAttachment("head", "head1");
                        Boss.Instance.Spine.Anim.Skeleton.SetAttachment("head_bottom", "head_bottom_1");
                        (Boss.Instance.Stages[0] as RobotStage).YZ1_1.SetActive(false);
                        (Boss.Instance.Stages[0] as RobotStage).YZ1_1.SetActive(true);
                        m_Step++;
                        break;
                    case Part.HandLeft:
                        if (m_Step != 0) break;
                        AudioMgr.PlaySound(EnumAudioClip.A50204);
                        Boss.Instance.Spine.Anim.Skeleton.SetAttachment("arm_r", "arm_r1");
                        (Boss.Instance.Stages[0] as RobotStage).YZ2_1.SetActive(false);
                        (Boss.Instance.Stages[0] as RobotStage).YZ2_1.SetActive(true);
                        m_Step++;
                        break;
                    case Part.HandRight:
                        if (m_Step != 0) break;
                        AudioMgr.PlaySound(EnumAudioClip.A50204);
                        Boss.Instance.Spine.Anim.Skeleton.SetAttachment("arm_l", "arm_l1");
                        (Boss.Instance.Stages[0] as RobotStage).YZ3_1.SetActive(false);
                        (Boss.Instance.Stages[0] as RobotStage).YZ3_1.SetActive(true);
                        m_Step++;
                        break;
                }
            }
            // Clears the pending bullet type so a later HP write that does not come through Hit
            // does not reuse it; this line is not reached when the part was already dead.
            EnumBullet = EnumBullet.None;
        }
        get { return m_Hp; }
    }
    /// <summary>
    /// Start sets Self and IsBoss, and Update keeps DeltaPos and OldPos current.
    /// </summary>
    public GameObject Self { get; set; }
    public Vector3 DeltaPos { get; set; }
    public Vector3 OldPos { get; set; }
    public float Weight
    {
        get { return m_Weight; }
        set { m_Weight = value; }
    }
    public bool IsBoss { get; set; }
    private void Update()
    {
        // Movement since the previous frame; OldPos starts at zero, so the first value is the
        // whole position.
        DeltaPos = transform.position - OldPos;
        OldPos = transform.position;
        m_HitCD -= Time.deltaTime;
        // Counts every cooldown down by one frame's time. Removal tests the value from before the
        // decrement, so an entry lingers one frame at a negative value, when CanHit already allows
        // hits; i-- keeps the loop on the element that shifts into the removed slot.
        for (int i = 0; i < m_History.Count; i++)
        {
            var item = m_History.ElementAt(i);
            m_History[item.Key] = item.Value - Time.deltaTime;
            if (item.Value <= 0)
            {
                m_History.Remove(item.Key);
                i--;
            }
        }
    }

    /// <summary>
    /// Bullet type from the latest Hit, held until the HP setter clears it.
    /// </summary>
    private EnumBullet EnumBullet;
    public virtual void Hit(float damage, float exp, float angle, bool sound = true, float hitInterval = 0, DamageType type = DamageType.Normal, bool sword = false, EnumBullet bullet = EnumBullet.None)
    {
        // With hitInterval 0 the cooldown is bypassed. Otherwise one shared m_HitCD throttles
        // every such hit: interval 0.5 accepts at most one hit per half second, whatever its
        // source.
        if (hitInterval != 0)
        {
            if (m_HitCD <= 0)
            {
                m_HitCD = hitInterval;
            }
            else return;
        }
        EnumBullet = bullet;
        BattleManager.Instance.CurDamageTag = bullet.ToString();
        // Experience is granted before the damage is applied, even when the damage is zero.
        Player.Instance.CurExp += exp * 1f;
        // Damage is scaled by the player's DamageRate and by the type's rate, then sent through
        // the HP setter.
        HP -= damage * Player.Instance.DamageRate * ToolFun.GetDamageRate(type);
        // The hit sound changes once boss health is at or below 30% of MaxHP.
        if (sound)
            AudioMgr.PlaySoundGP(Boss.Instance.CurHP / Boss.Instance.MaxHP > 0.3 ? EnumBind.BossHighHpHit : EnumBind.BossLowerHpHit);
    }

    /// <summary>
    /// Runs on every physics step while colliders overlap, so m_History is what limits repeated
    /// damage from one collider.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.tag == "PlayerAttack" && !Boss.Instance.Invincible)
        {
            if (CanHit(collision.GetInstanceID()))
            {
                BattleManager.Instance.CurDamageTag = EnumBullet.None.ToString();
                // Names containing '-' are read as category-damage-cooldown with an optional tag.
                // A first field of 道具 gives Prop damage and 符卡 gives SpellCard damage; field 1 is
                // the base damage and field 2 the seconds before the same collider can hit again,
                // both converted by ToolFun.TortabexToFloat.
                if (collision.gameObject.name.Contains("-"))
                {
                    var damageType = DamageType.Normal;
                    if (collision.gameObject.name.Split('-')[0].ToString() == "道具")
                    {
                        damageType = DamageType.Prop;
                    }

                    if (collision.gameObject.name.Split('-')[0].ToString() == "符卡")
                    {
                        damageType = DamageType.SpellCard;
                    }

                    // A fourth field, when present, becomes the damage tag.
                    if (collision.gameObject.name.Split('-').Length > 3)
                        BattleManager.Instance.CurDamageTag = collision.gameObject.name.Split('-')[3].ToString();

                    HP -= ToolFun.GetDamageRate(damageType) * Player.Instance.DamageRate * ToolFun.TortabexToFloat(collision.gameObject.name.Split('-')[1]);
                    m_History[collision.GetInstanceID()] = ToolFun.TortabexToFloat(collision.gameObject.name.Split('-')[2]);
                    return;
                }
                else
                {
                    // Without '-', Split returns the whole name, so a category matches only a name
                    // that is exactly 道具 or 符卡; the whole name is converted as damage, and the
                    // cooldown is fixed at 0.2 s.
                    var damageType = DamageType.Normal;
                    if (collision.gameObject.name.Split('-')[0].ToString() == "道具")
                    {
                        damageType = DamageType.Prop;
                    }

                    if (collision.gameObject.name.Split('-')[0].ToString() == "符卡")
                    {
                        damageType = DamageType.SpellCard;
                    }

                    HP -= ToolFun.GetDamageRate(damageType) * Player.Instance.DamageRate * ToolFun.TortabexToFloat(collision.gameObject.name);
                    m_History[collision.GetInstanceID()] = 0.2f;
                    return;
                }
            }
        }
    }
}
