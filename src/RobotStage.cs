/*
 * Drives one stage of a robot boss fight. On Start it matches two collider sets to the boss's fist
 * flag, registers named handlers with EventMgr, and subscribes to Spine animation events that
 * restart effect objects, play sounds, spawn emitters and play arm Animator states. The CD
 * handlers read or write four integer countdowns through ToolFun.EventTemplate, and the reset
 * handlers reroll those countdowns from inspector ranges. BeforeSkill picks the next skill from
 * boss flags, the HP ratio and the countdowns, runs it for a computed time, waits for
 * Boss.Instance.CanContinue, exits it, waits the after-delay and then starts itself again.
 * OnDestroy unregisters every handler that Start registered with EventMgr.
 */
using Spine.Unity; using System.Collections; using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI; using System;

/// <summary>
/// 机器人boss的阶段
/// </summary>
public class RobotStage : BossStageBase
{
    /// <summary>
    /// Animator for the left arm. The Spine handler plays its connect and detach states, and the
    /// stagger case also plays its connect state.
    /// </summary>
    public Animator L;
    public Animator R;
    /// <summary>
    /// These colliders are enabled only while Boss.Instance.Fist equals 1. Start and EquipFistEvent
    /// both apply this rule.
    /// </summary>
    [Header("有拳相关的碰撞器")]
    public List<Collider2D> HasFistCollider;
    /// <summary>
    /// These colliders are enabled only while Fist equals 0. If Fist holds any other value, both
    /// lists end up disabled.
    /// </summary>
    [Header("无拳相关的碰撞器")]
    public List<Collider2D> NoFistCollider;
    /// <summary>
    /// The x and y values are passed to UnityEngine.Random.Range(int, int), whose upper bound is
    /// exclusive. For example, (3, 6) yields 3, 4 or 5, and equal bounds yield that value.
    /// </summary>
    [FieldName("卸载拳头的CD范围")]
    public Vector2Int UnloadFistCDRange;
    [FieldName("装备拳头的CD范围")]
    public Vector2Int LoadFistCDRange;
    [FieldName("去远处的CD范围")]
    public Vector2Int GoFarCDRange;
    [FieldName("回近处的CD范围")]
    public Vector2Int GoNearCDRange;
    /// <summary>
    /// BeforeSkill picks this skill first whenever Boss.Instance.HandDes is set and Fist is not 0.
    /// </summary>
    [FieldName("有拳断手技能")]
    public BossSkillBase HandDesHasFist;

    /// <summary>
    /// BeforeSkill picks this instead of HandDesHasFist when HandDes is set and Fist is exactly 0.
    /// </summary>
    [FieldName("无拳断手技能")]
    public BossSkillBase HandDesNoFist;

    [FieldName("装备拳头技能")]
    public BossSkillBase LoadFist;

    /// <summary>
    /// UnloadFist1 and UnloadFist2 are chosen with even odds in BeforeSkill.
    /// </summary>
    [FieldName("卸载拳头技能A")]
    public BossSkillBase UnloadFist1;

    [FieldName("卸载拳头技能B")]
    public BossSkillBase UnloadFist2;

    /// <summary>
    /// Far and near skills are chosen by testing Fist &gt; 0, so any positive Fist value selects
    /// the with-fist variant.
    /// </summary>
    [FieldName("到远处无拳")]
    public BossSkillBase FarNoHand;

    [FieldName("到远处有拳")]
    public BossSkillBase FarHand;

    [FieldName("到近处无手")]
    public BossSkillBase NearNoHand;

    [FieldName("到近处有手")]
    public BossSkillBase NearHand;


    [EnumName("捶地音效")]
    public EnumAudioClip ChuiDiClip;
    [FieldName("捶地特效")]
    public GameObject ChuiDiEffect;
    [FieldName("左手捶地发射器")]
    public Emitter ChuiDiEmitterL;
    [FieldName("右手捶地发射器")]
    public Emitter ChuiDiEmitterR;
    /// <summary>
    /// World Y used for cloned hammer emitters. X is copied from the template emitter, and Z
    /// becomes 0.
    /// </summary>
    [FieldName("捶地发射器高度")]
    public float ChuiDiY;

    [EnumName("对拳音效")]
    public EnumAudioClip DuiQuanClip;
    [FieldName("对拳特效")]
    public GameObject DuiQuanEffect;
    [FieldName("对拳发射器")]
    public Emitter DuiQuanEmitter;

    [Header("-----------开关特效------------------")]
    [FieldName("入场火焰")]
    public GameObject RCHY;
    [FieldName("入场烟雾")]
    public GameObject RCYW;
    [FieldName("头部硬直特效")]
    public GameObject YZ1;
    [FieldName("头部小破特效")]
    public GameObject YZ1_1;
    [FieldName("左手硬直特效")]
    public GameObject YZ2;
    [FieldName("左手小破特效")]
    public GameObject YZ2_1;
    [FieldName("右手硬直特效")]
    public GameObject YZ3;
    [FieldName("右手小破特效")]
    public GameObject YZ3_1;
    [FieldName("爆炸火花A")]
    public GameObject BombA;
    [FieldName("爆炸火花B")]
    public GameObject BombB;
    [FieldName("爆炸火花C")]
    public GameObject BombC;
    /// <summary>
    /// Every entry is restarted together when the matching Spine event fires.
    /// </summary>
    [FieldName("对接火花")]
    public List<GameObject> DJHH;
    [FieldName("对接火花右")]
    public GameObject DJHHY;
    [FieldName("接收拳头")]
    public GameObject JSQT;
    [FieldName("接收拳头1")]
    public GameObject JSQT1;
    [FieldName("接收拳头2")]
    public GameObject JSQT2;
    [FieldName("接收拳头收扣")]
    public GameObject JSQTSK;
    /// <summary>
    /// Only the first two entries are restarted, and only when the list holds at least two.
    /// </summary>
    [Header("发射拳头")]
    public List<GameObject> FSQT;
    [FieldName("对拳抬手")]
    public GameObject DQTS;
    [FieldName("对拳抬手转手")]
    public GameObject DQTSZS;
    [FieldName("对拳抬手最高点")]
    public GameObject DQTSZGD;
    [FieldName("双手持握弹出")]
    public GameObject SSCWTC;
    [FieldName("双手持握抬手")]
    public GameObject SSCWTS;
    [FieldName("双手持握收手1")]
    public GameObject SSCWSS1;
    [FieldName("双手持握收手2")]
    public GameObject SSCWSS2;
    [FieldName("离场起飞")]
    public GameObject LCQF;

    /// <summary>
    /// These templates are cloned on each event rather than toggled, so overlapping shots each get
    /// their own short-lived instance.
    /// </summary>
    [Header("-----------创建特效--------------------")]
    [FieldName("加农炮发射1")]
    public GameObject JNPFS1;
    [FieldName("加农炮发射2")]
    public GameObject JNPFS2;

    [Header("------------音效------------------")]
    [EnumName("入场火焰音效")]
    public EnumAudioClip RCHYClip;
    [EnumName("硬直音效")]
    public EnumAudioClip YZClip;
    [EnumName("对接火花音效")]
    public EnumAudioClip DJHHClip;
    [EnumName("对接火花右音效")]
    public EnumAudioClip DJHHYClip;
    [EnumName("爆炸火花音效")]
    public EnumAudioClip BZHHClip;
    [EnumName("接收拳头音效")]
    public EnumAudioClip JSQTClip;
    [EnumName("接收拳头1音效")]
    public EnumAudioClip JSQT1Clip;
    [EnumName("接收拳头2音效")]
    public EnumAudioClip JSQT2Clip;
    [EnumName("接收拳头收扣音效")]
    public EnumAudioClip JSQTSKClip;
    [EnumName("发射拳头音效")]
    public EnumAudioClip FSQTClip;
    [EnumName("对拳抬手音效")]
    public EnumAudioClip DQTSClip;
    [EnumName("对拳抬手转手音效")]
    public EnumAudioClip DQTSZSClip;
    [EnumName("对拳抬手最高点音效")]
    public EnumAudioClip DQTSZGDClip;
    [EnumName("双手持握弹出音效")]
    public EnumAudioClip SSCWTCClip;
    [EnumName("双手持握抬手音效")]
    public EnumAudioClip SSCWTSClip;
    [EnumName("双手持握收手1音效")]
    public EnumAudioClip SSCWSS1Clip;
    [EnumName("双手持握收手2音效")]
    public EnumAudioClip SSCWSS2Clip;
    [EnumName("离场起飞音效")]
    public EnumAudioClip LCQFClip;

    private int m_Stage = 1;
    /// <summary>
    /// The fight phase as BeforeSkill uses it. It starts at 1, moves from 1 to 2 and from below 3
    /// to 3 there, and never decreases.
    /// </summary>
    private int m_CurStage = 1;

    /// <summary>
    /// BeforeSkill treats a value of 0 or less as ready. These start at 0 and change only through
    /// the CD events, the reset events and the clamp in BeforeSkill.
    /// </summary>
    private int m_CurUnloadFistCD;
    private int m_CurLoadFistCD;
    private int m_CurGoFarCD;
    private int m_CurGoNearCD;

    void Start()
    {
        // Applies the initial fist state to the colliders. EquipFistEvent repeats the same two
        // loops after every change.
        HasFistCollider.ForEach(b =>
        {
            b.enabled = Boss.Instance.Fist == 1;
        });

        NoFistCollider.ForEach(b =>
        {
            b.enabled = Boss.Instance.Fist == 0;
        });


        // Each handler registered here is unregistered by the same name and method in OnDestroy.
        // Adding a registration means adding its pair there.
        EventMgr.RegisterEvent("卸载拳头CD", UnloadFistCDEvent);
        EventMgr.RegisterEvent("装备拳头CD", LoadFistCDEvent);
        EventMgr.RegisterEvent("去远处CD", GoFarCDEvent);
        EventMgr.RegisterEvent("回近处CD", GoNearCDEvent);
        EventMgr.RegisterEvent("重置卸载拳头CD", ResetUnloadFistCDEvent);
        EventMgr.RegisterEvent("重置装备拳头CD", ResetLoadFistCDEvent);
        EventMgr.RegisterEvent("重置去远处CD", ResetGoFarCDEvent);
        EventMgr.RegisterEvent("重置回近处CD", ResetGoNearCDEvent);

        EventMgr.RegisterEvent("拳头", EquipFistEvent);
        //Boss.Instance.Fist 1有拳头  0无拳头
        EventMgr.RegisterEvent("远屏", FarNearEvent);

        // Spine animation events drive effects and sounds by name. A name that matches no case
        // does nothing.
        Boss.Instance.Spine.Anim.state.Event += (a, b) =>
        {
            // The switch compares against the event's string form, so an event renamed in the
            // Spine data stops matching without any error.
            var name = b.ToString();
            switch (name)
            {
                case "捶地1":
                    AudioMgr.PlaySound(ChuiDiClip, AudioMgr.AudioType.EnemyAttack);
                    // Both the template emitter and the effect must be set, or neither appears.
                    // The sound still plays either way.
                    if (ChuiDiEmitterL != null && ChuiDiEffect != null)
                    {
                        print(11111);
                        //创建发射器
                        var Emitter = Instantiate(ChuiDiEmitterL);
                        // The clone keeps the template's X but is placed at height ChuiDiY, with Z
                        // set to 0 by the two-argument Vector3 constructor.
                        Emitter.transform.position = new Vector3(ChuiDiEmitterL.transform.position.x, ChuiDiY);
                        Emitter.StartShoot();
                        //特效 
                        ToolFun.ShowEffect(ChuiDiEffect, Emitter.transform.position, true);
                        // The clone is destroyed after two seconds. The template itself is never
                        // moved or fired here.
                        Destroy(Emitter.gameObject, 2);
                    }
                    break;
                // Works the same as 捶地1, but clones the right-hand emitter template.
                case "捶地2":
                    AudioMgr.PlaySound(ChuiDiClip, AudioMgr.AudioType.EnemyAttack);
                    if (ChuiDiEmitterR != null && ChuiDiEffect != null)
                    {
                        //创建发射器
                        var Emitter = Instantiate(ChuiDiEmitterR);
                        Emitter.transform.position = new Vector3(ChuiDiEmitterR.transform.position.x, ChuiDiY);
                        Emitter.StartShoot();
                        //特效 
                        ToolFun.ShowEffect(ChuiDiEffect, Emitter.transform.position, true);
                        Destroy(Emitter.gameObject, 2);
                    }
                    break;
                case "对拳":
                    AudioMgr.PlaySound(DuiQuanClip, AudioMgr.AudioType.EnemyAttack);
                    if (DuiQuanEmitter != null && DuiQuanEffect != null)
                    {
                        // Unlike the hammer cases, the placed emitter fires directly instead of a
                        // clone.
                        ToolFun.ShowEffect(DuiQuanEffect, DuiQuanEmitter.transform.position, true);
                        DuiQuanEmitter.StartShoot();
                    }
                    break;
                case "入场火焰":
                    if (RCHY != null)
                    {
                        // Turning the object off and then on re-runs its enable logic, so the
                        // effect restarts even if it is still active from an earlier event. Every
                        // toggled effect below uses the same pattern.
                        RCHY.SetActive(false);
                        RCHY.SetActive(true);
                    }
                    AudioMgr.PlaySound(RCHYClip, AudioMgr.AudioType.EnemyAttack);
                    break;
                case "入场烟雾":
                    if (RCYW != null)
                    {
                        RCYW.SetActive(false);
                        RCYW.SetActive(true);
                    }
                    break;

                #region 爆炸火花
                case "爆炸火花A":
                    if (BombA != null)
                    {
                        BombA.SetActive(false);
                        BombA.SetActive(true);
                    }
                    AudioMgr.PlaySound(BZHHClip, AudioMgr.AudioType.EnemyAttack);
                    break;
                case "爆炸火花B":
                    if (BombB != null)
                    {
                        BombB.SetActive(false);
                        BombB.SetActive(true);
                    }
                    AudioMgr.PlaySound(BZHHClip, AudioMgr.AudioType.EnemyAttack);
                    break;
                case "爆炸火花C":
                    if (BombC != null)
                    {
                        BombC.SetActive(false);
                        BombC.SetActive(true);
                    }
                    AudioMgr.PlaySound(BZHHClip, AudioMgr.AudioType.EnemyAttack);
                    break;
                #endregion

                case "接收拳头":
                    if (JSQT != null)
                    {
                        JSQT.SetActive(false);
                        JSQT.SetActive(true);
                    }
                    AudioMgr.PlaySound(JSQTClip, AudioMgr.AudioType.EnemyAttack);
                    break;
                case "接收拳头1":
                    if (JSQT1 != null)
                    {
                        JSQT1.SetActive(false);
                        JSQT1.SetActive(true);
                    }
                    AudioMgr.PlaySound(JSQT1Clip, AudioMgr.AudioType.EnemyAttack);
                    break;
                case "接收拳头2":
                    if (JSQT2 != null)
                    {
                        JSQT2.SetActive(false);
                        JSQT2.SetActive(true);
                    }
                    AudioMgr.PlaySound(JSQT2Clip, AudioMgr.AudioType.EnemyAttack);
                    break;
                case "接收拳头收扣":
                    // Uses Unity's object truth test, which is also false for a destroyed object,
                    // unlike the plain null checks around it.
                    if (JSQTSK)
                    {
                        JSQTSK.SetActive(false);
                        JSQTSK.SetActive(true);
                    }
                    AudioMgr.PlaySound(JSQTSKClip, AudioMgr.AudioType.EnemyAttack);
                    break;
                case "发射拳头":
                    // Requires at least two entries. Indexes 0 and 1 are restarted, and any
                    // further entries are left alone.
                    if (FSQT != null && FSQT.Count > 1)
                    {
                        FSQT[0].SetActive(false);
                        FSQT[0].SetActive(true);
                        FSQT[1].SetActive(false);
                        FSQT[1].SetActive(true);
                    }
                    AudioMgr.PlaySound(FSQTClip, AudioMgr.AudioType.EnemyAttack);
                    break;
                case "对拳抬手":
                    if (DQTS != null)
                    {
                        DQTS.SetActive(false);
                        DQTS.SetActive(true);
                    }
                    AudioMgr.PlaySound(DQTSClip, AudioMgr.AudioType.EnemyAttack);
                    break;
                case "对拳抬手转手":
                    if (DQTSZS != null)
                    {
                        DQTSZS.SetActive(false);
                        DQTSZS.SetActive(true);
                    }
                    AudioMgr.PlaySound(DQTSZSClip, AudioMgr.AudioType.EnemyAttack);
                    break;
                case "对拳抬手最高点":
                    if (DQTSZGD != null)
                    {
                        DQTSZGD.SetActive(false);
                        DQTSZGD.SetActive(true);
                    }
                    AudioMgr.PlaySound(DQTSZGDClip, AudioMgr.AudioType.EnemyAttack);
                    break;
                case "双手持握弹出":
                    if (SSCWTC != null)
                    {
                        SSCWTC.SetActive(false);
                        SSCWTC.SetActive(true);
                    }
                    AudioMgr.PlaySound(SSCWTCClip, AudioMgr.AudioType.EnemyAttack);
                    break;
                case "双手持握抬手":
                    if (SSCWTS != null)
                    {
                        SSCWTS.SetActive(false);
                        SSCWTS.SetActive(true);
                    }
                    AudioMgr.PlaySound(SSCWTSClip, AudioMgr.AudioType.EnemyAttack);
                    break;
                case "双手持握收手1":
                    if (SSCWSS1 != null)
                    {
                        SSCWSS1.SetActive(false);
                        SSCWSS1.SetActive(true);
                    }
                    AudioMgr.PlaySound(SSCWSS1Clip, AudioMgr.AudioType.EnemyAttack);
                    break;
                case "双手持握收手2":
                    if (SSCWSS2 != null)
                    {
                        SSCWSS2.SetActive(false);
                        SSCWSS2.SetActive(true);
                    }
                    AudioMgr.PlaySound(SSCWSS2Clip, AudioMgr.AudioType.EnemyAttack);
                    break;
                case "离场起飞":
                    if (LCQF != null)
                    {
                        LCQF.SetActive(false);
                        LCQF.SetActive(true);
                    }
                    AudioMgr.PlaySound(LCQFClip, AudioMgr.AudioType.EnemyAttack);
                    break;
                case "加农炮发射1":
                    if (JNPFS1 != null)
                    {
                        //创建
                        var go = Instantiate(JNPFS1, JNPFS1.transform.parent);
                        // The clone gets the template's parent and world position and is then
                        // activated. This lets the template stay inactive in the scene, and each
                        // shot has its own instance that is destroyed after two seconds.
                        go.transform.position = JNPFS1.transform.position;
                        go.SetActive(true);
                        Destroy(go, 2);
                    }
                    break;
                case "加农炮发射2":
                    print("加农炮发射2222");
                    if (JNPFS2 != null)
                    {
                        print("加农炮发射");
                        //创建
                        var go = Instantiate(JNPFS2, JNPFS2.transform.parent);
                        go.transform.position = JNPFS2.transform.position;
                        go.SetActive(true);
                        Destroy(go, 2);
                    }
                    break;
                case "对接火花":
                    AudioMgr.PlaySound(DJHHClip, AudioMgr.AudioType.EnemyAttack);
                    // Every entry in the list is restarted. The sound plays even when the list is
                    // empty or unset.
                    if (DJHH != null && DJHH.Count > 0)
                    {
                        DJHH.ForEach(c =>
                        {
                            c.SetActive(false);
                            c.SetActive(true);
                        });
                    }
                    break;
                case "对接火花右":
                    AudioMgr.PlaySound(DJHHYClip, AudioMgr.AudioType.EnemyAttack);
                    if (DJHHY != null)
                    {
                        DJHHY.SetActive(false);
                        DJHHY.SetActive(true);
                    }
                    break;
                case "硬直":
                    // The left arm's connect state plays for every stagger, before the
                    // part-specific effect is chosen.
                    L.Play("大机器人_左手_接入");
                    // CurDes selects the effect: 1 shows YZ1, 2 shows YZ2 and 3 shows YZ3. Any
                    // other value shows no effect, but the sound still plays.
                    if (Boss.Instance.CurDes == 1)
                    {
                        if (YZ1 != null)
                        {
                            YZ1.SetActive(false);
                            YZ1.SetActive(true);
                        }
                    }
                    else
                    if (Boss.Instance.CurDes == 2)
                    {
                        if (YZ2 != null)
                        {
                            YZ2.SetActive(false);
                            YZ2.SetActive(true);
                        }
                    }
                    else if (Boss.Instance.CurDes == 3)
                    {
                        if (YZ3 != null)
                        {
                            YZ3.SetActive(false);
                            YZ3.SetActive(true);
                        }
                    }
                    AudioMgr.PlaySound(YZClip, AudioMgr.AudioType.EnemyAttack);
                    break;
                // Both arms detach or connect together. The _1 variants below move only the right
                // arm.
                case "卸装手臂":
                    L.Play("大机器人_左手_卸装");
                    R.Play("大机器人_右手_卸装");
                    break;
                case "接入手臂":
                    L.Play("大机器人_左手_接入");
                    R.Play("大机器人_右手_接入");
                    break;
                case "卸装手臂_1":
                    R.Play("大机器人_右手_卸装");
                    break;
                case "接入手臂_1":
                    R.Play("大机器人_右手_接入");
                    break;
            }
        };
    }

    /// <summary>
    /// Passes the countdown's current value, the event arguments and a setter to
    /// ToolFun.EventTemplate, and returns its result. The setter is how this event changes
    /// m_CurUnloadFistCD.
    /// </summary>
    private object UnloadFistCDEvent(object[] arg)
    {
        return ToolFun.EventTemplate<int>(
           m_CurUnloadFistCD,
           arg,
           s =>
           {
               m_CurUnloadFistCD = s;
           }
           , OwnerType.None);
    }
    /// <summary>
    /// Uses the same pattern for the load countdown.
    /// </summary>
    private object LoadFistCDEvent(object[] arg)
    {
        return ToolFun.EventTemplate<int>(
           m_CurLoadFistCD,
           arg,
           s =>
           {
               m_CurLoadFistCD = s;
           }
           , OwnerType.None);
    }

    /// <summary>
    /// Uses the same read/write pattern as UnloadFistCDEvent, here and in GoNearCDEvent, for the
    /// far and near countdowns.
    /// </summary>
    private object GoFarCDEvent(object[] arg)
    {
        return ToolFun.EventTemplate<int>(
           m_CurGoFarCD,
           arg,
           s =>
           {
               m_CurGoFarCD = s;
           }
           , OwnerType.None);
    }

    private object GoNearCDEvent(object[] arg)
    {
        return ToolFun.EventTemplate<int>(
           m_CurGoNearCD,
           arg,
           s =>
           {
               m_CurGoNearCD = s;
           }
           , OwnerType.None);
    }

    /// <summary>
    /// Rerolls the countdown from the inspector range, ignores any arguments and returns null. With
    /// a range of (2, 5), the countdown becomes 2, 3 or 4.
    /// </summary>
    private object ResetUnloadFistCDEvent(object[] arg)
    {
        m_CurUnloadFistCD = UnityEngine.Random.Range(UnloadFistCDRange.x, UnloadFistCDRange.y);
        return null;
    }
    private object ResetLoadFistCDEvent(object[] arg)
    {
        m_CurLoadFistCD = UnityEngine.Random.Range(LoadFistCDRange.x, LoadFistCDRange.y);
        return null;
    }

    private object ResetGoFarCDEvent(object[] arg)
    {
        m_CurGoFarCD = UnityEngine.Random.Range(GoFarCDRange.x, GoFarCDRange.y);
        return null;
    }

    private object ResetGoNearCDEvent(object[] arg)
    {
        m_CurGoNearCD = UnityEngine.Random.Range(GoNearCDRange.x, GoNearCDRange.y);
        return null;
    }

    /// <summary>
    /// Routes the fist value through EventTemplate first, then reapplies the collider rule to the
    /// value that may have changed. The colliders therefore match Fist even when the call only
    /// reads it.
    /// </summary>
    private object EquipFistEvent(object[] arg)
    {
        var a= ToolFun.EventTemplate<int>(
      Boss.Instance.Fist,
      arg,
      s =>
      {
          Boss.Instance.Fist = s;
      }
      , OwnerType.None);
        HasFistCollider.ForEach(b =>
        {
            b.enabled = Boss.Instance.Fist == 1;
        });

        NoFistCollider.ForEach(b =>
        {
            b.enabled = Boss.Instance.Fist == 0;
        });

        return a;
    }

    /// <summary>
    /// Reads or writes Boss.Instance.YuanPing. BeforeSkill branches on it: going far and loading or
    /// unloading fists require 0, and returning near requires 1.
    /// </summary>
    private object FarNearEvent(object[] arg)
    {
        return ToolFun.EventTemplate<int>(
      Boss.Instance.YuanPing,
      arg,
      s =>
      {
          Boss.Instance.YuanPing = s;
      }
      , OwnerType.None);
    }

    /// <summary>
    /// Must mirror Start's EventMgr registrations name for name, so that no handler of a destroyed
    /// instance stays registered there.
    /// </summary>
    private void OnDestroy()
    {
        EventMgr.UnRegisterEvent("卸载拳头CD", UnloadFistCDEvent);
        EventMgr.UnRegisterEvent("装备拳头CD", LoadFistCDEvent);
        EventMgr.UnRegisterEvent("去远处CD", GoFarCDEvent);
        EventMgr.UnRegisterEvent("回近处CD", GoNearCDEvent);
        EventMgr.UnRegisterEvent("重置卸载拳头CD", ResetUnloadFistCDEvent);
        EventMgr.UnRegisterEvent("重置装备拳头CD", ResetLoadFistCDEvent);
        EventMgr.UnRegisterEvent("重置去远处CD", ResetGoFarCDEvent);
        EventMgr.UnRegisterEvent("重置回近处CD", ResetGoNearCDEvent);
        EventMgr.UnRegisterEvent("拳头", EquipFistEvent);
        EventMgr.UnRegisterEvent("远屏", FarNearEvent);
    }

    /// <summary>
    /// Chooses at most one skill per call. The branches are tested in order, so an earlier match
    /// wins even when a later one would also hold. If nothing matches, the coroutine ends without
    /// restarting itself.
    /// </summary>
    public override IEnumerator BeforeSkill()
    {
        print("进入AAAAA");
        BossSkillBase aSkill = null;
        // A pending hand-destruction flag outranks every other branch and is cleared here, so it
        // triggers once per setting.
        if (Boss.Instance.HandDes)
        {
            print("进入A1");
            aSkill = Boss.Instance.Fist == 0 ? HandDesNoFist : HandDesHasFist;
            Boss.Instance.HandDes = false;
        }
        else if (m_CurStage < 3 && Boss.Instance.CurHP / Boss.Instance.MaxHP < 0.4f)
        {
            // Entering phase 3 when HP falls below 40% forces a move far, whatever the far
            // countdown or YuanPing. For example, 35 of 100 HP gives 0.35.
            print("进入A3");
            m_CurStage = 3;
            aSkill = Boss.Instance.Fist > 0 ? FarHand : FarNoHand;
        }
        else if (m_CurStage > 2 && m_CurGoFarCD <= 0 && Boss.Instance.YuanPing == 0)
        {
            // In phase 3, going far waits for the far countdown to reach 0 or below and requires
            // YuanPing 0.
            print("进入A4");
            aSkill = Boss.Instance.Fist > 0 ? FarHand : FarNoHand;
        }
        else if (m_CurStage > 2 && m_CurGoNearCD <= 0 && Boss.Instance.YuanPing == 1)
        {
            print("进入A5");
            aSkill = Boss.Instance.Fist > 0 ? NearHand : NearNoHand;
            // Returning near raises both fist countdowns to at least 1, so an expired countdown
            // cannot trigger loading or unloading on the very next pick. Values above 9999 are cut
            // to 9999.
            m_CurUnloadFistCD = Mathf.Clamp(m_CurUnloadFistCD, 1, 9999);
            m_CurLoadFistCD = Mathf.Clamp(m_CurLoadFistCD, 1, 9999);
        }
        else if (m_CurStage > 1 && m_CurLoadFistCD <= 0 && Boss.Instance.Fist == 0 && Boss.Instance.YuanPing == 0)
        {
            print("进入A6");
            // Loading a fist requires phase 2 or later, Fist 0, YuanPing 0 and an expired load
            // countdown.
            aSkill = LoadFist;
        }
        else if (m_CurStage == 1 && Boss.Instance.CurHP / Boss.Instance.MaxHP < 0.7f && Boss.Instance.CurHP / Boss.Instance.MaxHP > 0.4f && Boss.Instance.YuanPing == 0)
        {
            // Phase 1 moves to 2 only while the HP ratio is strictly between 0.4 and 0.7. For
            // example, 50 of 100 gives 0.5 and loads fists, while exactly 70 or 40 does not match.
            print("进入A2");
            m_CurStage = 2;
            aSkill = LoadFist;
        }
        else if (m_CurStage > 1 && m_CurUnloadFistCD <= 0 && Boss.Instance.Fist == 1 && Boss.Instance.YuanPing == 0)
        {
            print("进入A7");
            // Random.Range(0, 2) returns 0 or 1, so each unload variant has even odds.
            aSkill = UnityEngine.Random.Range(0, 2) > 0 ? UnloadFist1 : UnloadFist2;
        }

        if (aSkill != null)
        {
            print("进入A8");
            m_CurrentSkill = aSkill;
            // The extra time is read before Enter runs.
            var extraTime = m_CurrentSkill.GetExtraTime();
            m_CurrentSkill.Enter();
            // The wait is the skill's duration plus the boss's used preheat time plus the extra
            // time. For example, 2 + 0.5 + 0.3 gives 2.8 seconds.
            Boss.Instance.SkillTime = m_CurrentSkill.TotalDurationTime + Boss.Instance.PreheatTimeUsed + extraTime;

            // Counts down in 0.1 steps, one per 0.1-second wait, so 2.8 takes about 28 steps.
            // SkillTime is a shared boss field, so any write to it elsewhere lengthens or shortens
            // this wait.
            while (Boss.Instance.SkillTime > 0)
            {
                Boss.Instance.SkillTime -= 0.1f;
                yield return new WaitForSeconds(0.1f);
            }
            // After the time runs out, this checks every 0.05 seconds until the boss allows
            // continuing.
            while (!Boss.Instance.CanContinue)
            {
                yield return new WaitForSeconds(0.05f);
            }
            // Exit runs to completion before the after-delay. BeforeSkill then nests itself to
            // pick the next skill, so the chain continues only while each pick finds a skill.
            yield return StartCoroutine(m_CurrentSkill.Exit());
            yield return new WaitForSeconds(m_CurrentSkill.SkillAfterDelay);
            yield return StartCoroutine(BeforeSkill());
        }
    }
}
