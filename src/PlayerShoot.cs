/*
 * Turns aim input into shots each frame: a gamepad stick or mouse position becomes an angle, which
 * may ease toward the previous angle and, on gamepad, snap onto the best-scored nearby enemy's
 * predicted position. Shoot casts a ray for ground, picks a cooldown from the attack type and
 * whether Fuka emitters are set, and calls ReallyShoot to fire the level or Fuka emitters at that
 * angle. Update owns the shared timers, m_AttackCDTime and Player.IsShooting; when they run out,
 * FZXS shrinks FZ, clears the aim and starts ResetHand. OnUpdate poses the hand and head bones
 * while HandReset is false. Two events swap the emitter lists; OnInit registers them and OnDestroy
 * removes them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DG.Tweening;
using Rewired;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Animations;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Utilities;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using UnityEngine.Experimental.Rendering;
using TMPro;
using Steamworks;
using UnityEngine.AddressableAssets;
using TMPro;
using UnityEngine.Events;
using Button = UnityEngine.UI.Button;
using Image = UnityEngine.UI.Image;


public class PlayerShoot : PlayerStateBase
{
    /// <summary>
    /// Indexed by Player.Instance.CurLevel. For A16 it multiplies the shot interval and sets the
    /// post-shot timer to half its value.
    /// </summary>
    [FieldName("各等级冰榴弹速率")] public List<float> A16Cfg;
    [FieldName("距离对权重的影响系数，权重减去距离乘这个洗漱")]
    public float DistanceRate = 0.01f;
    [FieldName("距离对权重的影响系数，权重减去角度差值乘这个系数")]
    public float AngleRate = 0.01f;

    [Header("射击参数设置")]
    public ShootData ShootDataSetting;
    private bool m_FangDa;
    private bool m_ShouXiao;
    private Tween m_FZShowTween;
    private Tween m_FZHideTween;
    [Serializable]
    public struct ShootData
    {
        [FieldName("射击间隔普攻")] public float AttackInterval;
        [FieldName("射击间隔符卡")] public float AttackIntervalFK;
        [FieldName("发射中心点")] public Transform ShootCenter;

        [FieldName("手柄辅助范围")] [Tooltip("当玩家射击角度跟命中角度相差小于这个范围的时候，会自动矫正到命中的角度")]
        public float AdjustRange;

        [FieldName("鼠标辅助范围")] [Tooltip("当玩家射击角度跟命中角度相差小于这个范围的时候，会自动矫正到命中的角度")]
        public float AdjustRangeMouse;

        [FieldName("预判强度")] [Tooltip("因为boss可能会移动，所以辅助射击的时候，应该要预判一下boss未来的位置，作为计算用的目标点")]
        public float PrognosisStrength;

        [FieldName("射击检测距离")] [Tooltip("当玩家离地面很近或者在地面上时，会无视朝底部射击的操作")]
        public float RayDistance;
        [FieldName("法阵")] public GameObject FZ;
        public GameObject JG;
        [FieldName("法阵出现用时")] public float FZShowTime;
        [FieldName("法阵缩小用时")] public float FZHideTime;
        [FieldName("法阵距离")] public float FZDistance;
        [FieldName("射击角度跟随速度")] public float ShootAngleFollowSpeed;

        [FieldName("头")] public Transform Head;
        [FieldName("呼吸同步系数")] public float BreathRate;
        [FieldName("呼吸初始")] public float BreathStart;
        [FieldName("呼吸范围")] public Vector2 BreathRange;
        [FieldName("飞行同步系数")] public float FlyRate;
        [FieldName("飞行初始")] public float FlyStart;
        [FieldName("飞行范围")] public Vector2 FlyRange;
        [FieldName("背身飞行同步系数")] public float Fly1Rate;
        [FieldName("背身初始")] public float Fly1Start;
        [FieldName("背身范围")] public Vector2 Fly1Range;
        [FieldName("头的默认角度")] public float DefaultAngleHead;
        [FieldName("头归位时长")] public float HeadTweenTime;

        [FieldName("手")] public Transform Hand;
        [FieldName("呼吸朝右射击手偏移")] public float BreathRightOffset;
        [FieldName("呼吸朝左射击手偏移")] public float BreathLeftOffset;
        [FieldName("飞行朝右射击手偏移")] public float FlyRightOffset;
        [FieldName("飞行朝左射击手偏移")] public float FlyLeftOffset;
        [FieldName("背身朝右射击手偏移")] public float Fly1RightOffset;
        [FieldName("背身朝左射击手偏移")] public float Fly1LeftOffset;
        [FieldName("手的默认角度")] public float DefaultAngle;
        [FieldName("手归位时长")] public float HandTweenTime;
    }

    private IEnemy m_TargetEnemy;
    private IEnemy m_OldEnemy;
    /// <summary>
    /// Kept in [0,360) after CalcShootAngleAndDir normalizes it. Set to DefaultDef.Float when there
    /// is no aim, which OnUpdate and Shoot both check for.
    /// </summary>
    public float m_ShootAngle = 0;
    private Vector2 m_ShootDir;
    /// <summary>
    /// Seconds since the last ReallyShoot. Update adds Time.deltaTime to it, and Shoot compares it
    /// against the interval for the current attack type.
    /// </summary>
    private float m_AttackCDTime;
    /// <summary>
    /// Set by the ground raycast in Shoot. While true, a ready shot is replaced by FZXS.
    /// </summary>
    public bool m_Near;
    private bool m_HandIsReset;
    #region 发射器
    [HideInInspector] public int LevelEmitterUniqueID;
    [HideInInspector] public int FukaEmitterUniqueID;
    private List<List<Emitter>> LevelEmitter = new List<List<Emitter>>();
    public EnumAttackType CurLevel = EnumAttackType.Default;
    public List<Emitter> FukaEmitter = new List<Emitter>();
    [Header("发射器组配置")]
    [Tooltip("将主角身下的单个发射器按照自己的设定拖拽赋值一下即可")]
    public List<GroupData> EmitterGroups;
    private Dictionary<EnumAttackType, GroupData> m_EmitterGroupDic;
    public Dictionary<EnumAttackType, GroupData> EmitterGroupDic
    {
        get
        {
            // Built on the first read, or again whenever empty. Dictionary.Add throws if two
            // EmitterGroups entries share a Name, so each EnumAttackType may appear only once.
            if (m_EmitterGroupDic == null|| m_EmitterGroupDic.Count == 0)
            {
                m_EmitterGroupDic = new Dictionary<EnumAttackType, GroupData>();
                foreach (var item in EmitterGroups)
                {
                    m_EmitterGroupDic.Add(item.Name, item);
                }
            }

            return m_EmitterGroupDic;
        }
    }
    [Serializable]
    public struct GroupData
    {
        [EnumName("枚举名")] public EnumAttackType Name;
        public List<Emitter> Emitters;
    }

    [Header("升级发射器组配置")]
    public List<UpgradeGroupData> LevelEmitterGroups;
    private Dictionary<EnumAttackType, UpgradeGroupData> m_LevelEmitterGroupDic;
    public Dictionary<EnumAttackType, UpgradeGroupData> LevelEmitterGroupDic
    {
        get
        {
            // Built lazily in the same way as EmitterGroupDic. A repeated Name in
            // LevelEmitterGroups makes Add throw.
            if (m_LevelEmitterGroupDic == null || m_LevelEmitterGroupDic.Count == 0)
            {
                m_LevelEmitterGroupDic = new Dictionary<EnumAttackType, UpgradeGroupData>();
                foreach (var item in LevelEmitterGroups)
                {
                    m_LevelEmitterGroupDic.Add(item.Name, item);
                }
            }

            return m_LevelEmitterGroupDic;
        }
    }
    [Serializable]
    public struct UpgradeGroupData
    {
        [EnumName("枚举名")]  public EnumAttackType Name;
        public List<Emitter> LV0;
        public List<Emitter> LV1;
        public List<Emitter> LV2;
        public List<Emitter> LV3;
        public List<Emitter> LV4;
        public List<Emitter> LV5;
        
        private List<List<Emitter>> m_Emitters;
        /// <summary>
        /// The list index is the player level, so LV0 is at 0 and LV5 at 5. Shoot and ReallyShoot
        /// index it with Player.Instance.CurLevel, which must therefore be within 0–5.
        /// </summary>
        public List<List<Emitter>> Emitters
        {
            get
            {
                if (m_Emitters== null|| m_Emitters.Count == 0)
                {
                    m_Emitters = new List<List<Emitter>>();
                    m_Emitters.Add(LV0);
                    m_Emitters.Add(LV1);
                    m_Emitters.Add(LV2);
                    m_Emitters.Add(LV3);
                    m_Emitters.Add(LV4);
                    m_Emitters.Add(LV5);
                }

                return m_Emitters;
            }
        }
    }
    #endregion

    #region 符卡管线武器
    /// <summary>
    /// True while shoot input is held or the shot timer runs. CalcShootAngleAndDir only eases the
    /// angle toward m_OldAngle when this is set.
    /// </summary>
    [HideInInspector] public bool follow = false;
    /// <summary>
    /// The angle the easing starts from. DefaultDef.Float means it is unset, and Update then seeds
    /// it from m_ShootAngle.
    /// </summary>
    [HideInInspector] public float m_OldAngle = 0;

    /// <summary>
    /// arg[0] is turned into a string and looked up in DataMgr.AttackTypeDic. The result sets
    /// CurLevel and picks that type's per-level emitter lists. An unknown name throws at either
    /// lookup.
    /// </summary>
    private object LevelEmitterEvent(object[] arg)
    {
        EnumAttackType Name = DataMgr.AttackTypeDic[arg[0].ToString()];
        CurLevel = Name;
        LevelEmitter = LevelEmitterGroupDic[Name].Emitters;
        return null;
    }

    /// <summary>
    /// A null arg falls back to the Default group. Otherwise arg[0] names the group. While
    /// FukaEmitter is non-empty, Shoot uses the Fuka intervals, and ReallyShoot no longer fires the
    /// level emitters.
    /// </summary>
    private object FukaEmitterEvent(object[] arg)
    {
        if (arg == null)
        {
            FukaEmitter = EmitterGroupDic[EnumAttackType.Default].Emitters;
        }
        else
        {
            EnumAttackType Name = DataMgr.AttackTypeDic[arg[0].ToString()];
            FukaEmitter = EmitterGroupDic[Name].Emitters;
        }

        return null;
    }
    /// <summary>
    /// Must run before either event is raised. OnDestroy removes the same two delegates.
    /// </summary>
    public void 初始化事件()
    {
        EventMgr.RegisterEvent(EventId.LevelEmitter_P.ToString(), LevelEmitterEvent);
        EventMgr.RegisterEvent(EventId.FukaEmitter_P.ToString(), FukaEmitterEvent);
    }

    #endregion

    #region 生命周期
    public override void OnDestroy()
    {
        // Removes the exact delegates that were registered, so a destroyed component is not called
        // by later events.
        EventMgr.UnRegisterEvent(EventId.LevelEmitter_P.ToString(), LevelEmitterEvent);
        EventMgr.UnRegisterEvent(EventId.FukaEmitter_P.ToString(), FukaEmitterEvent);
        base.OnDestroy();
    }

    public override void OnLateUpdate()
    {
        if (BaseSingleTon<BattleManager>.Instance.IsIntermission)
        {
            return;
        }
    }

    public override void OnUpdate()
    {
        if (BaseSingleTon<BattleManager>.Instance.IsIntermission)
        {
            return;
        }
        // Keyboard players only shoot while the window has focus. Gamepad input is handled whether
        // or not the window is focused.
        if (Player.CanShoot)
        {
            if ((InputMgr.IsKeyboard == true &&  Application.isFocused == true) || InputMgr.IsKeyboard != true)
            {
                Shoot();
                // Poses the hand and head only while an aim angle exists. Otherwise FZXS collapses
                // FZ and starts the bone reset.
                if (m_ShootAngle != DefaultDef.Float)
                {
                    // HandReset is set by ResetHand and cleared by FZCX. It stops this code from
                    // overwriting the reset tweens.
                    if (!HandReset)
                    {
                        float temp = 0;
                        // Turns the angle into a head offset within ±90. Example: 150 becomes
                        // 180−150 = 30. 200 becomes −160, then −180+160 = −20. Aiming behind the
                        // character therefore bends the head the same way as aiming ahead.
                        float value = m_ShootAngle > 180 ? m_ShootAngle -360 : m_ShootAngle;
                        if (Mathf.Abs(value) > 90)
                        {
                            temp = (value > 0 ? 180 : -180) - value;
                        }
                        else
                        {
                            temp = value;
                        }
                        // There are three poses, checked in order: shooting against the move
                        // direction uses the Fly1 values, horizontal input uses the Fly values,
                        // and anything else uses the Breath values. The first two return early so
                        // that only one pose applies.
                        if (Player.Instance.ShootDir != Player.Instance.MoveDir)
                        {
                            // A y rotation of 180 means the transform is mirrored. The Right
                            // offsets subtract the angle, while the Left offsets add it.
                            if (transform.eulerAngles.y == 180)
                            {
                                ShootDataSetting.Hand.localEulerAngles = new Vector3(0, 0,
                                    ShootDataSetting.Fly1RightOffset - m_ShootAngle);

                            }
                            else
                            {
                                ShootDataSetting.Hand.localEulerAngles = new Vector3(0, 0,
                                    ShootDataSetting.Fly1LeftOffset + m_ShootAngle);
                            }
                            // The head angle is Start + Rate × temp, clamped to the range.
                            // Example: Fly1Start 0, Fly1Rate 0.5, temp 30 gives 15, unless the
                            // range cuts it off.
                            float headEuler = Mathf.Clamp(ShootDataSetting.Fly1Start + ShootDataSetting.Fly1Rate * temp, ShootDataSetting.Fly1Range.x, ShootDataSetting.Fly1Range.y);
                            ShootDataSetting.Head.localEulerAngles = new Vector3(0, 0, headEuler);
                            return;
                        }

                        if (InputMgr.PlayerIsHorizontal1)
                        {
                            if (transform.eulerAngles.y == 180)
                            {
                                ShootDataSetting.Hand.localEulerAngles = new Vector3(0, 0,
                                    ShootDataSetting.FlyRightOffset - m_ShootAngle);
                            }
                            else
                            {
                                ShootDataSetting.Hand.localEulerAngles = new Vector3(0, 0,
                                    ShootDataSetting.FlyLeftOffset + m_ShootAngle);
                            }
                            float headEuler = Mathf.Clamp(ShootDataSetting.FlyStart + ShootDataSetting.FlyRate * temp, ShootDataSetting.FlyRange.x, ShootDataSetting.FlyRange.y);
                            ShootDataSetting.Head.localEulerAngles = new Vector3(0, 0, headEuler);
                            return;
                        }

                        if (transform.eulerAngles.y == 180)
                        {
                            ShootDataSetting.Hand.localEulerAngles = new Vector3(0, 0,
                                ShootDataSetting.BreathRightOffset - m_ShootAngle);
                        }
                        else
                        {
                            ShootDataSetting.Hand.localEulerAngles = new Vector3(0, 0,
                                ShootDataSetting.BreathLeftOffset + m_ShootAngle);
                        }

                        float headEulerBreath = Mathf.Clamp(ShootDataSetting.BreathStart + ShootDataSetting.BreathRate * temp,
                            ShootDataSetting.BreathRange.x, ShootDataSetting.BreathRange.y);
                        ShootDataSetting.Head.localEulerAngles = new Vector3(0, 0, headEulerBreath);
                    }
                }
                else
                {
                    FZXS();
                }
            }
        }
    }

    public override void OnFixedUpdate()
    {
        if (BaseSingleTon<BattleManager>.Instance.IsIntermission)
        {
            return;
        }

        if (Player.CanShoot)
        {
            // Runs only while the shot timer is positive, so FZ and JG follow the aim only during
            // shooting.
            if(Player.IsShooting >0)
                FixShoot();
        }
    }

    private void Update()
    {
        if (BaseSingleTon<BattleManager>.Instance.IsIntermission)
        {
            return;
        }
        // Runs before any Shoot checks, so a cooldown of c seconds is met once enough frames add
        // up past c.
        m_AttackCDTime += Time.deltaTime;

        // Player.IsShooting counts down here. ReallyShoot refills it to 0.2, or to 0.5 × A16Cfg
        // for A16. Values above 5 switch Shoot and CalcShootAngleAndDir to
        // Player.Instance.GetAngle(0).
        Player.IsShooting -= Time.deltaTime;
        // FZXS returns at once after its first call, so calling it every frame while the timer is
        // spent only hides FZ once.
        if (Player.IsShooting <= 0)
        {
            FZXS();
        }

        // With no input and the timer spent, the aim is cleared to the sentinel and easing stops.
        // While either is active, easing is on, and the first frame seeds m_OldAngle.
        if (!InputMgr.PlayerIsShoot1 && Player.IsShooting <= 0)
        {
            m_OldAngle = DefaultDef.Float;
            m_ShootAngle = DefaultDef.Float;
            follow = false;
        }
        else
        {
            follow = true;
            
            if (m_OldAngle == DefaultDef.Float)
            {
                m_OldAngle = m_ShootAngle;
            }
        }
    }

    #endregion

    public override void OnInit()
    {
        base.OnInit();
        初始化事件();

        // Needs a Default entry in LevelEmitterGroups, or the lookup throws. Without it,
        // LevelEmitter stays empty and indexing by level would fail.
        LevelEmitter = LevelEmitterGroupDic[EnumAttackType.Default].Emitters;
    }

    /// <summary>
    /// The easing threshold in degrees. Changes of Min or less skip easing and take the raw input
    /// angle.
    /// </summary>
    [FieldName("跟随最小度数")] public float Min;
    private bool m_XS;

    #region 射击瞄准相关函数

    private void Shoot()
    {
        CalcShootAngleAndDir();
        // Only updates ShootDir when the angle is more than 4° from vertical. Example: 88° leaves
        // it unchanged, 30° or 300° gives 1, and 150° gives −1.
        if ((Player.IsShooting < 5 && Mathf.Abs(Mathf.Abs(m_ShootAngle) - 90) > 4 && Math.Abs(Mathf.Abs(m_ShootAngle - 270)) > 4 && m_ShootAngle != DefaultDef.Float))
        {
            Player.Instance.ShootDir = Mathf.Abs(m_ShootAngle) < 90 || Mathf.Abs(m_ShootAngle) > 270 ? 1 : -1;
        }
        // Shoots on held input, when the timer is above 5, or with AutoShoot on.
        if (InputMgr.PlayerIsShoot1 || Player.IsShooting > 5 || Player.Instance.AutoShoot)
        {

            // Any Ground-tagged hit within RayDistance along the aim sets m_Near. The ready
            // branches below then call FZXS and return instead of firing.
            RaycastHit2D[] hits = Physics2D.RaycastAll(ShootDataSetting.ShootCenter.position, m_ShootDir,
                ShootDataSetting.RayDistance);
            m_Near = false;
            foreach (var hit in hits)
            {
                if (hit.collider.tag == "Ground")
                {
                    m_Near = true;
                    break;
                }
            }

            if (m_Near == false && Player.IsShooting < 5)
            {
                FZCX();
            }

            if (Player.IsShooting > 5 && (Mathf.Abs(Mathf.Abs(m_ShootAngle) - 90) > 4 && Math.Abs(Mathf.Abs(m_ShootAngle - 270)) > 4 && m_ShootAngle != DefaultDef.Float))
            {
                Player.Instance.ShootDir = Mathf.Abs(m_ShootAngle) < 90 || Mathf.Abs(m_ShootAngle) > 270 ? 1 : -1;
            }
            // The branches are checked in this order: A3 without Fuka uses the first level
            // emitter's PlayerEmitterA CDs[CurIndex]; A3 with Fuka uses ShootInterval; any other
            // type with Fuka uses ShootIntervalFK; A16 uses ShootInterval × A16Cfg; all others use
            // ShootInterval. Each interval is divided by ShootIntervalRate. Example: 0.3 / 1.5 =
            // 0.2 s.
            if (CurLevel == EnumAttackType.A3 && FukaEmitter.Count <= 0 &&
                m_AttackCDTime >
                (LevelEmitter[Player.Instance.CurLevel][0]
                     .GetComponent<PlayerEmitterA>().playerEmitterData
                     .CDs[PlayerEmitterA.CurIndex])
                / Player.Instance.ShootIntervalRate
                && Player.IsShooting < 5)
            {
                // Turns the character toward the shot when there is no horizontal input and
                // Player.Sprinting is below zero.
                if (!InputMgr.PlayerIsHorizontal1 && Player.Sprinting < 0)
                {
                    Player.Instance.MoveDir = Player.Instance.ShootDir;
                }
                if (m_Near)
                {
                    FZXS();
                    return;
                }
                ReallyShoot(m_ShootAngle);
            }else if(CurLevel == EnumAttackType.A3 && FukaEmitter.Count <= 0 && Player.IsShooting < 5)
            {

                // CurLevel is A3 in this branch, so the timer is always refilled to 0.2 while the
                // A3 cooldown runs.
                Player.IsShooting = CurLevel == EnumAttackType.A16 ? 0.5f * A16Cfg[Player.Instance.CurLevel] : 0.2f;
            }
            else if(CurLevel == EnumAttackType.A3 && FukaEmitter.Count > 0 &&
                m_AttackCDTime > (Player.Instance.ShootInterval) / Player.Instance.ShootIntervalRate
                && Player.IsShooting < 5)
            {
                if (!InputMgr.PlayerIsHorizontal1 && Player.Sprinting < 0)
                {
                    Player.Instance.MoveDir = Player.Instance.ShootDir;
                }
                if (m_Near)
                {
                    FZXS();
                    return;
                }
                ReallyShoot(m_ShootAngle);
            }
            else if (FukaEmitter.Count > 0 && CurLevel != EnumAttackType.A3 &&
                     m_AttackCDTime > (Player.Instance.ShootIntervalFK) / Player.Instance.ShootIntervalRate
                     && Player.IsShooting < 5)
            {
                if (!InputMgr.PlayerIsHorizontal1 && Player.Sprinting < 0)
                {
                    Player.Instance.MoveDir = Player.Instance.ShootDir;
                }

                if (m_Near)
                {
                    FZXS();
                    return;
                }
                ReallyShoot(m_ShootAngle);
            }
            else
            {
                // Because of branch order, A16 with Fuka emitters set never gets here; it uses
                // ShootIntervalFK instead.
                if (CurLevel == EnumAttackType.A16)
                {
                    // Example: ShootInterval 0.3 and A16Cfg 2 give 0.6. At a rate of 1, that means
                    // one shot per 0.6 s.
                    float temp = Player.Instance.ShootInterval * A16Cfg[Player.Instance.CurLevel];
                    if (m_AttackCDTime > (temp) / Player.Instance.ShootIntervalRate
                        && Player.IsShooting < 5)
                    {
                        if (!InputMgr.PlayerIsHorizontal1 && Player.Sprinting < 0)
                        {
                            Player.Instance.MoveDir = Player.Instance.ShootDir;
                        }

                        if (m_Near)
                        {
                            FZXS();
                            return;
                        }

                        ReallyShoot(m_ShootAngle);
                    }
                }
                else if (CurLevel != EnumAttackType.A3 &&
                         m_AttackCDTime > (Player.Instance.ShootInterval) / Player.Instance.ShootIntervalRate
                         && Player.IsShooting < 5)
                {
                    if (!InputMgr.PlayerIsHorizontal1 && Player.Sprinting < 0)
                    {
                        Player.Instance.MoveDir = Player.Instance.ShootDir;
                    }

                    if (m_Near)
                    {
                        FZXS();
                        return;
                    }

                    ReallyShoot(m_ShootAngle);
                }
            }
        }
    }

    private void FixShoot()
    {
        // Points FZ and JG along the aim, offset by −90. The check stops this while FZXS is
        // shrinking FZ.
        if (m_ShouXiao == false && InputMgr.PlayerIsShoot1 )
        {
            ShootDataSetting.FZ.transform.eulerAngles = new Vector3(0, 0, m_ShootAngle - 90);
            ShootDataSetting.JG.transform.eulerAngles = new Vector3(0, 0, m_ShootAngle - 90);
        }
    }

    private void CalcShootAngleAndDir() //计算射击方向和目标怪物
    {
        if (InputMgr.ShootGamepad != Vector2.zero)
        {
            // The stick takes priority over the mouse. If neither applies, the angle from the
            // previous frame is kept.
            m_ShootAngle = Vector2.SignedAngle(Vector2.right, InputMgr.ShootGamepad);
        }
        else if(InputMgr.IsKeyboard == true )
        {
            // The z value is the distance from the camera to ShootCenter's plane, so the mouse
            // point lands in the same plane as the shot origin.
            Vector3 temp = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y,
                ShootDataSetting.ShootCenter.position.z - Camera.main.transform.position.z));
            m_ShootAngle = Vector2.SignedAngle(Vector2.right, temp - ShootDataSetting.ShootCenter.position);
        }

        if (Player.IsShooting > 5)
        {
            m_ShootAngle = Player.Instance.GetAngle(0);
            FZXS();
        }

        // Maps SignedAngle output from [-180,180] into [0,360). Example: −30 becomes 330.
        m_ShootAngle = (m_ShootAngle + 360) % 360;
       
        if ( m_OldAngle != DefaultDef.Float && Mathf.Abs(m_ShootAngle - m_OldAngle) > Min)
        {
            if (follow)
            {
                // A speed of 0 turns easing off, and the raw angle is kept.
                if (ShootDataSetting.ShootAngleFollowSpeed != 0)
                {
                    // Steps from m_OldAngle toward the new angle the short way round. Example: old
                    // 350 and new 10 differ by 340 > 180, so mul = 1. With deltaTime 0.02, speed
                    // 200 and AimStrength 1, the angle moves to 354 and later wraps past 360.
                    if (m_OldAngle > m_ShootAngle)
                    {
                        int mul = -1;
                        if (m_OldAngle - m_ShootAngle > 180)
                        {
                            mul = 1;
                        }
                        m_ShootAngle = m_OldAngle + mul * Time.deltaTime * ShootDataSetting.ShootAngleFollowSpeed *
                            Player.Instance.AimStrength;
                    }
                    else
                    {
                        int mul = 1;
                        if (m_ShootAngle - m_OldAngle > 180)
                        {
                            mul = -1;
                        }
                        m_ShootAngle = m_OldAngle + mul * Time.deltaTime * ShootDataSetting.ShootAngleFollowSpeed *
                            Player.Instance.AimStrength;
                    }

                    m_ShootAngle = (m_ShootAngle + 360) % 360;
                    m_OldAngle = m_ShootAngle;
                }
            }
        }

        m_ShootDir = new Vector2(Mathf.Cos(m_ShootAngle * Mathf.PI / 180),
            Mathf.Sin(m_ShootAngle * Mathf.PI / 180));
        // Aim assist runs only for non-keyboard input. It is skipped when the timer is above 5,
        // and for A3 and A16 unless Fuka emitters are set.
        if (!InputMgr.IsKeyboard)
        {
            List<IEnemy> candidates = new List<IEnemy>();
            List<float> xL = new List<float>();
            if (!(Player.IsShooting > 5))
            {
                if (CurLevel != EnumAttackType.A3 && CurLevel != EnumAttackType.A16 || FukaEmitter.Count > 0)
                {
                    foreach (IEnemy value in BaseSingleTon<BattleManager>.Instance.EnemyDict.Values)
                    {
                        float sa = Vector2.SignedAngle(Vector2.right,
                            (Vector2)(value.Self.transform.position - ShootDataSetting.ShootCenter.position));

                        // An enemy becomes a candidate when its bearing from ShootCenter is within
                        // AdjustRange of the aim while the stick is moved, or within
                        // AdjustRangeMouse otherwise. xL keeps the bearings in the same order,
                        // which is why index must advance on every path through the loop.
                        if (ToolFun.GetAngleDistance(sa, m_ShootAngle) <
                            (InputMgr.ShootGamepad != Vector2.zero ? ShootDataSetting.AdjustRange : ShootDataSetting.AdjustRangeMouse))
                        {
                            xL.Add(sa);
                            candidates.Add(value);
                        }
                    }
                }
            }
            // res starts at 0, so a candidate only wins with a positive score. m_TargetEnemy keeps
            // its earlier value unless a candidate below replaces or clears it.
            float res = 0;
            int index = 0;
            foreach (IEnemy item in candidates)
            {
                // Skips a boss that is outside its CurTraceRange (a zero range means no limit), a
                // Ghost boss, or one with AsTarget off. If the skipped boss was the current
                // target, the target is cleared.
                if (item.Self.GetComponentInParent<Boss>()!=null || item.IsBoss == true)
                {
                    if (Boss.Instance.CurTraceRange !=Vector4.zero && ToolFun.InRange(Boss.Instance.transform.position, Boss.Instance.CurTraceRange) != true)
                    {
                        if (m_TargetEnemy == item)
                        {
                            m_TargetEnemy = null;
                        }

                        index++;
                        continue;
                    }
                }
                if (item.Self.GetComponentInParent<Boss>() != null || item.IsBoss == true)
                {
                    if (Boss.Instance.Ghost == true || Boss.Instance.AsTarget != true)
                    {
                        if (m_TargetEnemy == item)
                        {
                            m_TargetEnemy = null;
                        }

                        index++;
                        continue;
                    }
                }
                // The first invincible boss found while res is still 0 takes the target with the
                // tiny score 0.0001. Any later candidate with a positive score higher than that
                // still replaces it.
                if (item.Self.GetComponentInParent<Boss>() != null && Boss.Instance.InvincibleStage == true)
                {
                    if (res == 0)
                    {
                        res = 0.0001f;
                        m_TargetEnemy = item;
                    }
                }
                else if (item.Weight - Vector2.Distance(ShootDataSetting.ShootCenter.position,
                             item.Self.transform.position) * DistanceRate - Mathf.Abs(xL[index] - m_ShootAngle) * AngleRate > res)
                {
                    // Score = Weight − distance × DistanceRate − |bearing − aim| × AngleRate.
                    // Example: Weight 10, distance 200 at 0.01 and a 5° gap at 0.01 give 10 − 2 −
                    // 0.05 = 7.95.
                    res = item.Weight - Vector2.Distance(ShootDataSetting.ShootCenter.position,
                              item.Self.transform.position) * DistanceRate - Mathf.Abs(xL[index] - m_ShootAngle) * AngleRate;
                    m_TargetEnemy = item;
                }

                index++;
            }
            m_OldEnemy = m_TargetEnemy;
            // Re-aims only when this frame had candidates. The angle then points at the predicted
            // position and may leave [0,360). The Abs checks in Shoot still handle a negative
            // angle.
            if (m_TargetEnemy != null && m_TargetEnemy.Self != null && candidates.Count > 0)
            {
                 Vector3 futurePos =
                        GetFuturePos(0.74f,m_TargetEnemy.DeltaPos, ShootDataSetting.ShootCenter.transform.position, m_TargetEnemy.Self.transform.position);
                m_ShootAngle = Vector2.SignedAngle(Vector2.right,
                                futurePos - ShootDataSetting.ShootCenter.transform.position);

                    m_ShootDir = new Vector2(Mathf.Cos(m_ShootAngle * Mathf.PI / 180),
                    Mathf.Sin(m_ShootAngle * Mathf.PI / 180));
            }
        }
    }

    //预测未来坐标 预测击中位置
    //第一个参数 子弹速度
    //第二个参数 敌人右当前帧和上一帧的位置差 也就是速度
    //第三个参数 玩家射击的点 也就是玩家当前坐标
    //第四个参数 怪当前坐标
    public Vector3 GetFuturePos(float bulletSpeed, Vector3 enemyDelta, Vector3 playerPos, Vector3 enemyPos)
    {
        //求出夹角 角度转弧度
        float angle = Mathf.PI * Vector2.SignedAngle(enemyDelta, playerPos - enemyPos) / 180;
    
        //求出敌人和怪的直线距离
        float enemyDis = Vector2.Distance(playerPos, enemyPos);

        // Treats bullet and enemy travel as a triangle. For travel time t, with enemy speed v,
        // bullet speed s, distance d and angle θ, it solves (v²−s²)t² − 2vd·cosθ·t + d² = 0.
        // Example: v 0.1, s 0.74, d 3 and cos 0 give t ≈ 4.09.
        double result = (Fuction(enemyDelta.magnitude * enemyDelta.magnitude - bulletSpeed * bulletSpeed,
            -2 * enemyDelta.magnitude * enemyDis * Mathf.Cos(angle), (enemyDis) * enemyDis));

        // For A4, or a timer above 5, the delta is zeroed, so the enemy's current position is
        // returned.
        if (CurLevel == EnumAttackType.A4 || Player.IsShooting > 5)
        {
            enemyDelta = Vector2.zero;
        }
        // A moving enemy gets t + 5, clamped to [0,20] and used as a multiple of its per-frame
        // delta. Example: t 4.09 becomes 9.09, giving 0.909 units ahead for a delta of 0.1.
        return enemyPos + enemyDelta * Mathf.Clamp((float)result + (enemyDelta != Vector3.zero?5:0), 0, 20);
    }

    #endregion

    #region 发射支持

    /// <summary>
    /// Returns a root of a·t² + b·t + c = 0. It returns 0 when there is no real root and −b/2a for
    /// a double root. Otherwise it returns the (−b−√D)/2a root unless that root is negative, in
    /// which case it returns the other.
    /// </summary>
    public double Fuction(double a, double b, double c)
    {
        double answer1, answer2;

        double temp = b * b - 4 * a * c;
        if (temp < 0)
        {
            return 0;//没有实根
        }
        else if (temp > 0)
        {
            answer1 = (-b - Math.Sqrt(temp)) / (2.0f * a);
            answer2 = (-b + Math.Sqrt(temp)) / (2.0f * a);
            if (answer1 < 0)
            {
                return answer2;
            }
            else
            {
                return answer1;
            }
        }
        else
        {
            answer1 = answer2 = -b / (2.0f * a);
            return answer1;
        }
    }

    private void ReallyShoot(float shootAngle)
    {
        // Raises InputShoot before any emitter fires.
        BaseSingleTon<EventManager>.Instance.ExecuteEvent(EventId.InputShoot, new object[]{Player.Instance});

        ShootDataSetting.Hand.gameObject.SetActive(true);
        // Override mode lets the angles that OnUpdate writes control these bones. ResetHand later
        // gives the head back to Follow.
        ShootDataSetting.Hand.GetComponent<SkeletonUtilityBone>().mode = SkeletonUtilityBone.Mode.Override;

        ShootDataSetting.Head.gameObject.SetActive(true);
        ShootDataSetting.Head.GetComponent<SkeletonUtilityBone>().mode = SkeletonUtilityBone.Mode.Override;

        m_HandIsReset = false;

        m_AttackCDTime = 0;

        // Refilling the timer keeps Update from clearing the aim or hiding FZ between shots.
        Player.IsShooting = CurLevel == EnumAttackType.A16 ? 0.5f * A16Cfg[Player.Instance.CurLevel] : 0.2f;

        // The level emitters fire only when no Fuka emitters are set. The Fuka emitters fire
        // whenever CanFukaShoot is true.
        if (Player.CanLevelShoot && FukaEmitter.Count <= 0)
        {
            LevelEmitter[Player.Instance.CurLevel].ForEach(a => a.StartShoot(0, shootAngle));
        }

        if (Player.CanFukaShoot == true)
        {
            // Clears the easing start so the next Update seeds it from the current angle.
            m_OldAngle = DefaultDef.Float;
            FukaEmitter.ForEach(a => a.StartShoot(0, shootAngle));
        }
    }

    #endregion

    #region 动态法阵

    public int CurIndex = 0;
    public List<float> CDs;
    /// <summary>
    /// Shows FZ. m_FangDa stops repeat calls from restarting the grow tween. After the 50 ms wait,
    /// the m_ShouXiao check drops the grow if FZXS ran in the meantime.
    /// </summary>
    private async void FZCX()
    {
        // Clearing HandReset lets OnUpdate pose the bones again.
        HandReset = false;
        m_ShouXiao = false;
        m_FZHideTween.Kill();
        if (!m_FangDa)
        {
            if (Player.Instance.MonsterKasa !=null)
            {
                // MonsterKasa is shown only when Kasa is at least 1, and GDFJGo only when GDFJ is
                // at least 1.
                Player.Instance.MonsterKasa.SetActive(Player.Instance.Kasa>=1);
            }
            if (Player.Instance.GDFJGo != null)
            {
                Player.Instance.GDFJGo.SetActive(Player.Instance.GDFJ >= 1);
            }

            m_FZShowTween.Kill();
            m_FangDa = true;
            await Task.Delay(50);
            if (!m_ShouXiao)
            {
                m_FZShowTween = ShootDataSetting.FZ.transform.GetChild(0).DOScale(1f,
                    ShootDataSetting.FZShowTime);
                // FZCX is raised only after the grow tween completes. A tween killed earlier does
                // not raise it.
                m_FZShowTween.onComplete += () => { EventMgr.ExecuteEvent(EventName.FZCX); };
            }
        }
    }

    /// <summary>
    /// Hides FZ. Only the first call after an FZCX does any work, because m_ShouXiao makes later
    /// calls return early. Passing true sets the child's scale to zero at once instead of tweening
    /// it.
    /// </summary>
    public void FZXS(bool immediately = false)
    {
        // Cleared before the early return so that the next FZCX can show FZ again.
        m_FangDa = false;
        if (m_ShouXiao)
        {
            return;
        }

        EventMgr.ExecuteEvent(EventName.FZXS);
        m_FZShowTween.Kill();
        m_FZHideTween.Kill();
        m_ShouXiao = true;
        if (immediately)
        {
            ShootDataSetting.FZ.transform.GetChild(0).localScale = Vector3.zero;
        }
        else
        {
            m_FZHideTween = ShootDataSetting.FZ.transform.GetChild(0).DOScale(0f,
                ShootDataSetting.FZHideTime);
            }

        // Each hide also starts the bone reset, which stops OnUpdate from posing the bones.
        ResetHand();
    }

    #endregion

    #region 手重置

    private bool HandReset;
    private Tween m_HandResetTween;
    private Tween m_HeadResetTween;
    private float m_HandTargetAngle;

    /// <summary>
    /// Tweens the hand and head back to their default angles. Their completion callbacks set the
    /// Head bone's mode to Follow. Until FZCX clears HandReset, OnUpdate leaves the bones alone.
    /// </summary>
    private  void ResetHand()
    {
        HandReset = true;
        m_HandResetTween = ShootDataSetting.Hand.DOLocalRotate(new Vector3(0, 0, ShootDataSetting.DefaultAngle),
            ShootDataSetting.HandTweenTime);
        m_HandResetTween.onComplete += () =>
        {
            ShootDataSetting.Head.GetComponent<SkeletonUtilityBone>().mode = SkeletonUtilityBone.Mode.Follow;
        };
        m_HeadResetTween = ShootDataSetting.Head.DOLocalRotate(new Vector3(0, 0, ShootDataSetting.DefaultAngleHead),
            ShootDataSetting.HeadTweenTime);
        m_HeadResetTween.onComplete += () =>
        {
            ShootDataSetting.Head.GetComponent<SkeletonUtilityBone>().mode = SkeletonUtilityBone.Mode.Follow;
        };
    }
    #endregion
}
