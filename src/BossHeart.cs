/*
 * Handles hits on the boss's damage trigger and, while KappaConfig's bounce attack is active,
 * drives the boss's ground bounces. OnTriggerStay2D reads the damage, the damage type and a
 * cooldown from each attack object's name. It subtracts the damage from Boss.Instance.CurHP and
 * stores the cooldown in m_History, keyed by collider instance ID. Update counts those cooldowns
 * down and drops expired ones. OnTriggerEnter2D relaunches the boss at a random angle and speed on
 * ground contact, knocks it down when its bounces run out, or mirrors its motion off air walls.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
public class BossHeart : MonoBehaviour
{
    /// <summary>
    /// Seconds left before each attacking collider, keyed by GetInstanceID, may deal damage again;
    /// a collider with no entry, or with a negative value, can hit.
    /// </summary>
    Dictionary<int, float> m_History = new Dictionary<int, float>();
    private void Update()
    {
        // Uses an index with ElementAt rather than foreach, so entries can be written and removed
        // inside the loop.
        for (int i = 0; i < m_History.Count; i++)
        {
            var kv = m_History.ElementAt(i);
            m_History[kv.Key] = kv.Value - Time.deltaTime;
            // kv was read before the subtraction, so removal tests the previous value: a stored
            // 0.01 with deltaTime 0.0167 becomes -0.0067 and stays one more frame, in which
            // OnTriggerStay2D sees it below zero; the next frame removes it.
            if (kv.Value <= 0)
            {
                m_History.Remove(kv.Key);
                // A removal lowers the count by one, so the same index is read again instead of
                // skipping an entry.
                i--;
            }
        }
    }
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.tag == "PlayerAttack")
        {
            // Nothing is recorded while the boss is invincible, so a blocked hit can land as soon
            // as invincibility ends.
            if (Boss.Instance.Invincible) return;
           
            if (m_History.ContainsKey(collision.GetInstanceID()))
            {
                
                // A collider already in m_History may hit again only after its cooldown has gone
                // below zero.
                if (m_History[collision.GetInstanceID()] < 0)
                {
                    // Dashed names are read as category-damage-cooldown with an optional fourth
                    // tag: part 0 picks the DamageType, and parts 1 and 2 go through
                    // ToolFun.TortabexToFloat as damage and cooldown.
                    if (collision.gameObject.name.Contains("-"))
                    {
                        DamageType damageType = DamageType.Normal;
                        if (collision.gameObject.name.Split('-')[0].ToString() == "道具")
                            damageType = DamageType.Prop;
                        if (collision.gameObject.name.Split('-')[0].ToString() == "符卡")
                            damageType = DamageType.SpellCard;
                        // A fourth part becomes BattleManager.CurDamageTag, and the tag "空投" also
                        // plays sound A10003.
                        if (collision.gameObject.name.Split('-').Length > 3)
                        {
                            BaseSingleTon<BattleManager>.Instance.CurDamageTag = collision.gameObject.name.Split('-')[3].ToString();
                            if (collision.gameObject.name.Split('-')[3] == "空投")
                            {
                                print("播放空投砸中音效");
                                AudioMgr.PlaySound(EnumAudioClip.A10003, AudioMgr.AudioType.Sound, true, false);
                            }
                        }
                        // Damage is ToolFun.GetDamageRate for the type times
                        // Player.Instance.DamageRate times the parsed amount; the cooldown from
                        // part 2 then overwrites the entry.
                        Boss.Instance.CurHP -= (ToolFun.GetDamageRate(damageType)) * Player.Instance.DamageRate * ToolFun.TortabexToFloat(collision.gameObject.name.Split('-')[1]);
                            m_History[collision.GetInstanceID()] = ToolFun.TortabexToFloat(collision.gameObject.name.Split('-')[2]);
                            
                    
                    }
                    else
                    {
                        // Without a dash, Split returns just the name, so the category tests match
                        // only a name equal to the whole word; the full name is parsed as damage
                        // and the cooldown is fixed at 0.2 seconds.
                        DamageType damageType = DamageType.Normal;
                        if (collision.gameObject.name.Split('-')[0].ToString() == "道具")
                            damageType = DamageType.Prop;
                        if (collision.gameObject.name.Split('-')[0].ToString() == "符卡")
                            damageType = DamageType.SpellCard;
                        Boss.Instance.CurHP -= (ToolFun.GetDamageRate(damageType)) * Player.Instance.DamageRate * ToolFun.TortabexToFloat(collision.gameObject.name);
                        m_History[collision.GetInstanceID()] = 0.2f;
                    }
                    
                }
            }
            else
            {
                // First contact from this collider: same parsing and damage as above, but it adds
                // the cooldown entry.
                if (collision.gameObject.name.Contains("-"))
                {
                    DamageType damageType = DamageType.Normal;
                    if (collision.gameObject.name.Split('-')[0].ToString() == "道具")
                        damageType = DamageType.Prop;
                    if (collision.gameObject.name.Split('-')[0].ToString() == "符卡")
                        damageType = DamageType.SpellCard;
                    if (collision.gameObject.name.Split('-').Length > 3)
                    {
                        BaseSingleTon<BattleManager>.Instance.CurDamageTag = collision.gameObject.name.Split('-')[3].ToString();
                        if (collision.gameObject.name.Split('-')[3] == "空投")
                        {
                            print("播放空投砸中音效");
                            AudioMgr.PlaySound(EnumAudioClip.A10003, AudioMgr.AudioType.Sound, true, false);
                        }
                    }
                    Boss.Instance.CurHP -= ToolFun.GetDamageRate(damageType) * Player.Instance.DamageRate * ToolFun.TortabexToFloat(collision.gameObject.name.Split('-')[1]);
                    m_History[collision.GetInstanceID()] = ToolFun.TortabexToFloat(collision.gameObject.name.Split('-')[2]);
                }
                else
                {
                    DamageType damageType = DamageType.Normal;
                    if (collision.gameObject.name.Split('-')[0].ToString() == "道具")
                        damageType = DamageType.Prop;
                    if (collision.gameObject.name.Split('-')[0].ToString() == "符卡")
                        damageType = DamageType.SpellCard;
                    Boss.Instance.CurHP -= (ToolFun.GetDamageRate(damageType)) * Player.Instance.DamageRate * ToolFun.TortabexToFloat(collision.gameObject.name);
                    m_History[collision.GetInstanceID()] = 0.2f;
                }
            }
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (KappaConfig.Instance != null && KappaConfig.Instance.Bounce)
        {
            if (collision.CompareTag(TagEnum.Ground.ToString()))
            {
                // Each ground contact spends one bounce; once CurTimes goes below zero, the boss
                // is knocked down if A is false, or with A set ExitBounce is flagged and the boss
                // still relaunches this time.
                KappaConfig.Instance.CurTimes--;
                if (KappaConfig.Instance.CurTimes < 0 && !KappaConfig.Instance.A)
                {
                    // Knockdown: queue the fall animation before "12_land_dizzy", spawn a 5-second
                    // copy of PuDaoYanChen at the template's spot, stop bouncing, zero gravity and
                    // velocity, pin the boss at PuDaoY, set PuDao, then return without
                    // relaunching.
                    Boss.Instance.Spine.SetAnimQueue(new List<string>() { KappaConfig.Instance.FallAnim, "12_land_dizzy" }, true, null);
                    ToolFun.ExecuteEvents("【不对玩家造成伤害状态，1】");
                    GameObject gameObject = GameObject.Instantiate(KappaConfig.Instance.PuDaoYanChen);
                    gameObject.transform.position = KappaConfig.Instance.PuDaoYanChen.transform.position;
                    gameObject.transform.SetParent(null);
                    GameObject.Destroy(gameObject, 5);
                    gameObject.SetActive(true);
                    KappaConfig.Instance.Bounce = false;
                    Boss.Instance.Rigidbody2.gravityScale = 0;
                    Boss.Instance.Rigidbody2.velocity = Vector2.zero;
                    Boss.Instance.transform.position = new Vector3(Boss.Instance.transform.position.x, KappaConfig.Instance.PuDaoY);
                    KappaConfig.Instance.PuDao = true;
                    // The conveyor event gets +3.5 when the boss is in the right half of the main
                    // camera's view and -3.5 in the left half.
                    if (Camera.main.WorldToViewportPoint(Boss.Instance.transform.position).x > 0.5)
                    {
                        ToolFun.ExecuteEvents("【传送带速度，3.5，5】");
                    }
                    else
                    {
                        ToolFun.ExecuteEvents("【传送带速度，-3.5，5】");
                    }
                    return;
                }
                else if (KappaConfig.Instance.CurTimes < 0)
                {
                    KappaConfig.Instance.ExitBounce = true;
                }

                    GameObject gameObject1 = GameObject.Instantiate(KappaConfig.Instance.ZhanDiHuoHua);
                gameObject1.transform.position = new Vector3(KappaConfig.Instance.ZhanDiHuoHua.transform.position.x,KappaConfig.Instance.FanTanEffectY);
                gameObject1.transform.SetParent(null);
                GameObject.Destroy(gameObject1, 5);
                gameObject1.SetActive(true);
                Vector2 AA = Vector2.zero;
                Vector2 BB = Vector2.zero;
                float CC = 0;
                float DD = 0;
                // Index 1 to 4 selects speed range AA, angle range BB, near-player distance CC and
                // angle factor DD; any other index leaves them zero, so the rolled speed is 0.
                switch (KappaConfig.Instance.Index)
                {
                    case 1:
                        AA = KappaConfig.Instance.NoAimForceRange1;
                        BB = KappaConfig.Instance.NoAimAngleRange1;
                        CC = KappaConfig.Instance.Distance1;
                        DD = KappaConfig.Instance.AngleXiShu1;
                        break;
                    case 2:
                        AA = KappaConfig.Instance.NoAimForceRange2;
                        BB = KappaConfig.Instance.NoAimAngleRange2;
                        CC = KappaConfig.Instance.Distance2;
                        DD = KappaConfig.Instance.AngleXiShu2;
                        break;
                    case 3:
                        AA = KappaConfig.Instance.NoAimForceRange3;
                        BB = KappaConfig.Instance.NoAimAngleRange3;
                        CC = KappaConfig.Instance.Distance3;
                        DD = KappaConfig.Instance.AngleXiShu3;
                        break;
                    case 4:
                        AA = KappaConfig.Instance.NoAimForceRange4;
                        BB = KappaConfig.Instance.NoAimAngleRange4;
                        CC = KappaConfig.Instance.Distance4;
                        DD = KappaConfig.Instance.AngleXiShu4;
                        break;
                }
                float this_AA = Random.Range(AA.x, AA.y);
                float this_Angle = Random.Range(BB.x, BB.y);
                // Within CC of the player, the angle shifts by DD over the horizontal gap, capped
                // at AngleMax, signed by the player's side and the boss's direction; e.g. DD 6,
                // player 2 units right, moving right: the angle drops by min(3, AngleMax).
                if(Mathf.Abs(Player.Instance.transform.position.x- Boss.Instance.transform.position.x)< CC)
                {
                    float BC = Player.Instance.transform.position.x - Boss.Instance.transform.position.x;
                    this_Angle -= ((BC > 0) ? 1 : -1) * ((Boss.Instance.Rigidbody2.velocity.x < 0) ? -1 : 1) * Mathf.Clamp((DD / Mathf.Abs(BC)), 0, KappaConfig.Instance.AngleMax);
                }
                // Angles are rolled for rightward motion and mirrored about 90 for leftward
                // motion, so 60 becomes 120.
                if (Boss.Instance.Rigidbody2.velocity.x < 0)
                {
                    this_Angle = 180 - this_Angle;
                }
                // Below horizontal speed 2, the rolled angle is replaced by 93 when this object is
                // right of the player, or 87 otherwise.
                if (Mathf.Abs(Boss.Instance.Rigidbody2.velocity.x) < 2)
                {
                    if (transform.position.x > Player.Instance.transform.position.x)
                    {
                        this_Angle = 93;
                    }
                    else
                    {
                        this_Angle = 87;
                    }
                    
                }
                // The angle is clamped to 30..150 and scaled by the rolled speed; the boss faces
                // 180 on Y when moving right, otherwise 0.
                Boss.Instance.Rigidbody2.velocity = ToolFun.GetUnitVectorByAngle(Mathf.Clamp(this_Angle, 30, 150)) * this_AA;
                Boss.Instance.transform.eulerAngles = new Vector3(0, Boss.Instance.Rigidbody2.velocity.x > 0 ? 180 : 0);
            }
            else if (collision.CompareTag(TagEnum.AirWall.ToString()))
            {
                // Air walls reverse only the horizontal velocity and update the facing the same
                // way.
                Boss.Instance.Rigidbody2.velocity = new Vector2(-Boss.Instance.Rigidbody2.velocity.x, Boss.Instance.Rigidbody2.velocity.y);
                Boss.Instance.transform.eulerAngles = new Vector3(0, Boss.Instance.Rigidbody2.velocity.x > 0 ? 180 : 0);
            }
        }
    }
}
