/*
 * Controls the player rocket: free flight that drains oxygen and fuel, capture into circular orbit
 * around stars, charged launches, black-hole warps and death. Update reads input each frame. It
 * either moves the rocket along its heading or advances its orbit angle around the current Star,
 * spending resources through the CurO and CurFuel setters, which also refresh the RocketPanel HUD.
 * Trigger contacts switch modes: a gravitational field calls Orbiting, black-hole tags start the
 * EnterBlackHole coroutine, and borders or a large fall end in Die. While charging, FixedUpdate
 * keeps a short history of the resource being spent so that Broke can roll it back. Start must
 * call InitPlayer before the first resource assignment, because the setters divide by MaxO and
 * MaxFuel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Threading.Tasks;

/// <summary>
/// Singleton-style component: Awake stores the instance in Instance and OnDestroy clears it, so
/// other code reaches the live rocket through PlayerRocket.Instance.
/// </summary>
public class PlayerRocket : MonoBehaviour
{
    /// <summary>
    /// Read on every access from GameManagerRocket.Instance, so that manager must exist whenever
    /// any tuning value is read here.
    /// </summary>
    public RocketConfig Config => GameManagerRocket.Instance.Config;

    [FieldNameAttribute("特效根节点")]
    public Transform Root;
    [FieldNameAttribute("小火箭本体")]
    public SpriteRenderer Body;
    [FieldNameAttribute("拖尾组件")]
    public TrailRenderer Trail;
    [FieldNameAttribute("火箭头")]
    public Transform Head;

    /// <summary>
    /// Aim-line sprite shown while charging; its height grows toward AimLineLength and it is hidden
    /// again on launch or release.
    /// </summary>
    public SpriteRenderer Sp;
    /// <summary>
    /// Growth rate of the aim line's height, in units per second of charging.
    /// </summary>
    public float FillSpeed;

    /// <summary>
    /// 侦查机数量
    /// </summary>
    private int m_ScoutCount = 0;
    /// <summary>
    /// Highest y reached so far; it never decreases during free flight because Update clamps new
    /// values to at least this one.
    /// </summary>
    private float m_Mileage;
    private float m_Speed;
    /// <summary>
    /// Seconds left to show the oxygen position marker; every CurO assignment sets it to 0.2 and
    /// Update counts it down.
    /// </summary>
    private float m_ShowO;
    /// <summary>
    /// Same countdown as m_ShowO, but for the fuel marker, set by every CurFuel assignment.
    /// </summary>
    private float m_ShowN;
    private Tween m_CurFuelTween;
    private float m_CurFuel;
    [HideInInspector]
    public bool UnlockN2;
    [HideInInspector]
    public float MaxO;
    [HideInInspector]
    public float MaxFuel;
    /// <summary>
    /// Multiplier on this frame's movement while speed-up is held; it stays 0, which turns the
    /// feature off, until science track 1 passes level 2.
    /// </summary>
    private float SpeedUpRate;
    /// <summary>
    /// Movement multiplier while slow-down is held; like SpeedUpRate, 0 turns the feature off.
    /// </summary>
    private float SpeedDownRate;
    /// <summary>
    /// 转动消耗，SpeedUp，SpeedDown消耗比例（负数表示消耗更快）
    /// </summary>
    private float TrunSpeedCostMinusRate;
    [HideInInspector]
    public float TurnSpeed;
    [HideInInspector]
    public float UpView;
    [HideInInspector]
    public float AimLineLength;
    [HideInInspector]
    public float ScoutDistance;
    [FieldNameAttribute("降低消耗的线")]
    public float Line = 0.08f;
    /// <summary>
    /// Factor applied to resource decreases once the level is under Line; 0.5 halves the drain.
    /// </summary>
    public float CostRate = 0.5f;


    /// <summary>
    /// Lets the record-beating sound play at most once per rocket.
    /// </summary>
    bool m_FirstExceed = true;
    [FieldNameAttribute("飞行")]
    public AudioSource Audio;
    /// <summary>
    /// Engine volume while slowing down, multiplied by the global sound volume.
    /// </summary>
    public float Volume1;
    /// <summary>
    /// Engine volume in normal flight, multiplied by the global sound volume.
    /// </summary>
    public float Volume2;
    /// <summary>
    /// Engine volume while speeding up, multiplied by the global sound volume.
    /// </summary>
    public float Volume3;
    /// <summary>
    /// Ignored after death. The stored value changes even during a black-hole warp (Black), but the
    /// label does not, because EnterBlackHole animates the label itself during that time.
    /// </summary>
    public float Mileage { get => m_Mileage; set
        {
            // Returns before storing, so a dead rocket keeps its final mileage for
            // GameManagerRocket.
            if (IsDie)
            {
                return;
            }

            m_Mileage = value;
            //破纪录
            if (value > SaveManager.Instance.CurSave2Data.RocketBestMileage && m_FirstExceed && value > 50 && SaveManager.Instance.CurSave2Data.RocketBestMileage > 50)
            {
                AudioMgr.PlaySound(Config.Best, AudioMgr.AudioType.Sound);
                m_FirstExceed = false;
            }

            if (Black)
            {

                return;
            }
            // Shows a zero label for negative heights, such as the start position at y = -12,
            // while the stored value stays negative.
            if (value <= 0)
            {
                RocketPanel.Instance.MileageText.text = "0。ly";
                return;
            }
            // Truncates toward zero: 57.9 is shown as 57.
            RocketPanel.Instance.MileageText.text = (int)value + "。ly";
        }
    }
    /// <summary>
    /// Combo progress inside the current level, compared against levelUpNeedHeight. It rises in
    /// Orbiting and decays in Update while orbiting.
    /// </summary>
    public float m_CurTotalY;
    [HideInInspector]
    public float OtherCostRate;
    /// <summary>
    /// Not read or written anywhere in this class.
    /// </summary>
    [HideInInspector]
    public float OtherXuliMax;
    [HideInInspector]
    public float StartJumpDistance;
    [HideInInspector]
    public bool CanXuli;
    [HideInInspector]
    public bool UnloackedSupply;
    [HideInInspector]
    public bool UnlockedReward;
    [HideInInspector]
    public bool CanDiaoTou;
    [HideInInspector]
    public bool CanZhuanXiang;
    /// <summary>
    /// Set once by Die; after that the setters and Update's control logic do nothing.
    /// </summary>
    [HideInInspector]
    public bool IsDie;
    /// <summary>
    /// True while the rocket is held in orbit by Star. It chooses between the orbit branch and the
    /// free-flight branch of Update.
    /// </summary>
    [HideInInspector]
    public bool Surrounding;
    /// <summary>
    /// Set to false for scripted movement (black-hole spiral, border death delay, death) so that
    /// Update skips all flight logic.
    /// </summary>
    [HideInInspector]
    public bool m_CanControl = false;
    [HideInInspector]
    public StarNormal Star;
    /// <summary>
    /// External push added to this frame's velocity; Update consumes it once and resets it to zero.
    /// </summary>
    [HideInInspector]
    public Vector3 OtherMove;

    private float m_OldY1;
    [HideInInspector]
    public float m_OldY = DefaultDef.Float;
    private float m_OldBlackWormholeY;
    /// <summary>
    /// Height skipped by the last black-hole warp. Orbiting adds it to m_OldY once so that the warp
    /// does not count as combo height.
    /// </summary>
    [HideInInspector]
    public float JumpHeight;
    /// <summary>
    /// Index into cfgRocketComboSetting. Orbiting raises it (stopping once it reaches 10) and
    /// Update lowers it as the combo decays.
    /// </summary>
    [HideInInspector]
    public int m_CurLevel;
    /// <summary>
    /// Countdown that makes Update skip the death check and all movement while it is positive. It
    /// is only decreased in this class, never set.
    /// </summary>
    private float m_CD;
    /// <summary>
    /// Orbit direction: +1 increases the angle (counterclockwise), -1 decreases it.
    /// </summary>
    private int m_CurSurroundingDir;
    /// <summary>
    /// Current orbit angle in degrees, measured from the +x axis around the star.
    /// </summary>
    private float m_SurrundingAngle;
    public static PlayerRocket Instance;
    [HideInInspector]
    public bool Succeed;
    private Tween m_StartMoveTween;

    /// <summary>
    /// Seconds after a landing before combo height starts to decay; Orbiting sets it from
    /// cutdownDelay.
    /// </summary>
    private float m_HeightCutdownDelay;
    /// <summary>
    /// True when the current star is a BubbleStar. The rocket then sits at the star's centre and
    /// only spins instead of moving around it.
    /// </summary>
    private bool m_Bubble;
    /// <summary>
    /// Allows shooting and orbit rotation. For bubble stars it stays false until the move-to-centre
    /// tween finishes.
    /// </summary>
    private bool m_Rotate;
    /// <summary>
    /// Last effect step passed to Effect, used to ignore repeated requests for the same step.
    /// </summary>
    private EffectStep m_Cur;
    /// <summary>
    /// Id of the pending timer task started by Effect, deleted whenever a new step begins so a
    /// stale callback cannot fire.
    /// </summary>
    private int m_TaskID;
    private bool m_CanDown;

    /// <summary>
    /// Setter logs each value. Its backing field m_OldY1 is separate from the public m_OldY that
    /// Orbiting uses.
    /// </summary>
    public float OldY { get => m_OldY1; set { m_OldY1 = value; print("高度:" + m_OldY1); } }

    public float OldBlackWormholeY { get => m_OldBlackWormholeY;
        set {
            m_OldBlackWormholeY = value;
            print(value);
        }
    }

    /// <summary>
    /// Turns the save data's science arrays into abilities and limits. Track 0 unlocks charging at
    /// level 1, fuel at 2, the larger fuel tank at 3 and the larger oxygen tank at 4. Track 1
    /// unlocks turning at 1, faster turning at 2, speed up and down at 3 and the cost reduction at
    /// 4. Each check needs the track's open state to be 1, except track 4.
    /// </summary>
    public void InitPlayer()
    {
        CanXuli = SaveManager.Instance.CurSave2Data.RocketScienceOpenState[0] == 1 && SaveManager.Instance.CurSave2Data.RocketScienceLevel[0] > 0;
        UnlockN2 = SaveManager.Instance.CurSave2Data.RocketScienceOpenState[0] == 1 && SaveManager.Instance.CurSave2Data.RocketScienceLevel[0] > 1;
        MaxFuel = SaveManager.Instance.CurSave2Data.RocketScienceOpenState[0] == 1 && SaveManager.Instance.CurSave2Data.RocketScienceLevel[0] > 2 ? Config.ScienceN2Max : Config.InitN2Max;
        MaxO = SaveManager.Instance.CurSave2Data.RocketScienceOpenState[0] == 1 && SaveManager.Instance.CurSave2Data.RocketScienceLevel[0] > 3 ? Config.ScienceO2Max : Config.InitO2Max;


        CanZhuanXiang = SaveManager.Instance.CurSave2Data.RocketScienceOpenState[1] == 1 && SaveManager.Instance.CurSave2Data.RocketScienceLevel[1] > 0;
        TurnSpeed = SaveManager.Instance.CurSave2Data.RocketScienceOpenState[1] == 1 && SaveManager.Instance.CurSave2Data.RocketScienceLevel[1] > 1 ? Config.TurnSpeed2 : SaveManager.Instance.CurSave2Data.RocketScienceOpenState[1] == 1 && SaveManager.Instance.CurSave2Data.RocketScienceLevel[1] > 0 ? Config.TurnSpeed1 : 0f;
        SpeedUpRate = SaveManager.Instance.CurSave2Data.RocketScienceOpenState[1] == 1 && SaveManager.Instance.CurSave2Data.RocketScienceLevel[1] > 2 ? Config.SpeedUpRate : 0;
        SpeedDownRate = SaveManager.Instance.CurSave2Data.RocketScienceOpenState[1] == 1 && SaveManager.Instance.CurSave2Data.RocketScienceLevel[1] > 2 ? Config.SpeedDownRate : 0;
        TrunSpeedCostMinusRate = SaveManager.Instance.CurSave2Data.RocketScienceOpenState[1] == 1 && SaveManager.Instance.CurSave2Data.RocketScienceLevel[1] > 3 ? Config.TrunSpeedCostMinusRate : 0;

        // Start jump distance range for the warp started by a BlackHole1 trigger: level 3 gives
        // range 1, level 4 gives range 2, and anything lower gives zero.
        JumpDistance = SaveManager.Instance.CurSave2Data.RocketScienceOpenState[2] == 1 && SaveManager.Instance.CurSave2Data.RocketScienceLevel[2] > 3 ? Config.StartJumpDistanceRange2 : SaveManager.Instance.CurSave2Data.RocketScienceOpenState[2] == 1 && SaveManager.Instance.CurSave2Data.RocketScienceLevel[2] > 2 ? Config.StartJumpDistanceRange1 : Vector2.zero;

        // Track 3: level 1 or 2 sets how far the camera can look up while orbiting; levels 3 and 4
        // set the aim line's maximum length.
        UpView = SaveManager.Instance.CurSave2Data.RocketScienceOpenState[3] == 1 && SaveManager.Instance.CurSave2Data.RocketScienceLevel[3] > 1 ? Config.ViewDistance2 : SaveManager.Instance.CurSave2Data.RocketScienceOpenState[3] == 1 && SaveManager.Instance.CurSave2Data.RocketScienceLevel[3] > 0 ? Config.ViewDistance1 : 0;
        AimLineLength = SaveManager.Instance.CurSave2Data.RocketScienceOpenState[3] == 1 && SaveManager.Instance.CurSave2Data.RocketScienceLevel[3] > 3 ? Config.AimLineLength2 : SaveManager.Instance.CurSave2Data.RocketScienceOpenState[3] == 1 && SaveManager.Instance.CurSave2Data.RocketScienceLevel[3] > 2 ? Config.AimLineLength1 : 0;

        // Track 4 ignores the open state. Scout count uses ScoutCount1 from level 1 and
        // ScoutCount2 above level 3; scout distance switches at level 2.
        ScoutCount = SaveManager.Instance.CurSave2Data.RocketScienceLevel[4] > 3 ? Config.ScoutCount2 : SaveManager.Instance.CurSave2Data.RocketScienceLevel[4] > 0 ? Config.ScoutCount1 : 0;
        ScoutDistance = SaveManager.Instance.CurSave2Data.RocketScienceLevel[4] > 1 ? Config.ScoutDistance2 : SaveManager.Instance.CurSave2Data.RocketScienceLevel[4] > 0 ? Config.ScoutDistance1 : 0;


        RocketPanel.Instance.PlaneParent.SetActive(ScoutCount > 0);

        // Exactly one oxygen gauge variant is enabled: variant 1 when the large tank is unlocked,
        // otherwise variant 2. Both fuel variants stay off until fuel is unlocked.
        RocketPanel.Instance.OI1.enabled = MaxO == Config.ScienceO2Max;
        RocketPanel.Instance.OI2.enabled = MaxO != Config.ScienceO2Max;
        RocketPanel.Instance.NI1.enabled = UnlockN2 && MaxFuel == Config.ScienceN2Max;
        RocketPanel.Instance.NI2.enabled = UnlockN2 && MaxFuel != Config.ScienceN2Max;

        // These gauges show the rollback ghost bar drawn by FixedUpdate, so they start empty.
        RocketPanel.Instance.OI1.fillAmount = 0;
        RocketPanel.Instance.OI2.fillAmount = 0;
        RocketPanel.Instance.NI1.fillAmount = 0;
        RocketPanel.Instance.NI2.fillAmount = 0;

        RocketPanel.Instance.OO1.gameObject.SetActive(MaxO == Config.ScienceO2Max);
        RocketPanel.Instance.OO2.gameObject.SetActive(MaxO != Config.ScienceO2Max);
        RocketPanel.Instance.ON1.gameObject.SetActive(UnlockN2 && MaxFuel == Config.ScienceN2Max);
        RocketPanel.Instance.ON2.gameObject.SetActive(UnlockN2 && MaxFuel != Config.ScienceN2Max);
    }

    /// <summary>
    /// Setter writes the remaining scout count to the HUD, so assign through it rather than through
    /// m_ScoutCount.
    /// </summary>
    private int ScoutCount
    {
        get => m_ScoutCount;
        set {
            m_ScoutCount = value;
            RocketPanel.Instance.RamainCount.text = value.ToString();
        }
    
    }
    /// <summary>
    /// Setter writes the value to the speed label with two decimals.
    /// </summary>
    public float Speed { get => m_Speed;
        set {
            m_Speed = value;
            RocketPanel.Instance.SpeedText.text = value.ToString("0.00");
        }
    }
    public float CurFuel { get => m_CurFuel; set
        {
            if (IsDie)
            {
                return;
            }

            // Only decreases are scaled here, so this branch can never push the value above
            // MaxFuel.
            if (value < m_CurFuel && m_CurFuel / MaxFuel < Line)
            {
                value = m_CurFuel + (value - m_CurFuel) * CostRate;
            }
            else
            {
                value = Mathf.Clamp(value, -9999f, MaxFuel);
            }

            if (Mathf.Abs(m_CurFuel - value) > 0.05 * MaxFuel)
            {
                m_CurFuel = value;
                // Any running fill tween is killed first so that it cannot later overwrite the
                // newer value.
                m_CurFuelTween.Kill();
                m_CurFuelTween = RocketPanel.Instance.FuelImage.DOFillAmount(m_CurFuel / MaxFuel, 0.25f);
            }
            else
            {
                m_CurFuel = value;
                m_CurFuelTween.Kill();
                RocketPanel.Instance.FuelImage.fillAmount = m_CurFuel / MaxFuel;
            }
            m_ShowN = 0.2f;
        } }
    private float m_CurO;
    private bool m_Queue;
    private bool m_CostFuel;
    private float m_OldO;
    Tween m_CurOTween;
    /// <summary>
    /// Works like CurFuel against MaxO. In addition, dropping below zero kills the rocket with
    /// death type 3, except while a charge is being recorded (m_Queue), when Broke or the charge
    /// logic deals with the value.
    /// </summary>
    public float CurO { get => m_CurO;
        set {
            if (IsDie)
            {
                return;
            }

            if (value < m_CurO && m_CurO / MaxO < Line)
            {
                value = m_CurO + (value - m_CurO) * CostRate;
            }
            else
            {
                value = Mathf.Clamp(value, -9999f, MaxO);
            }
            if (Mathf.Abs(m_CurO - value) > 0.05 * MaxO)
            {
                m_CurO = value;
                m_CurOTween.Kill();
                m_CurOTween = RocketPanel.Instance.OImage.DOFillAmount(m_CurO / MaxO, 0.25f);
            }
            else
            {
                m_CurO = value;
                m_CurOTween.Kill();
                RocketPanel.Instance.OImage.fillAmount = m_CurO / MaxO;
            }
            if (value < 0 && !m_Queue)
            {
                RocketPanel.Instance.DeathType.UpdateTrans(RocketPanel.Instance.DeathType3);
                Die();
            }
            m_ShowO = 0.2f;
        } }

    private Tween m_CurScoreTween;
    private float m_CurScore;
    /// <summary>
    /// The old target is captured before storing, so the counter always animates from the previous
    /// total to the new one over one second, even when a previous animation was still running.
    /// </summary>
    public float CurScore { get => m_CurScore;
        set {
            float temp = m_CurScore;
            m_CurScore = value;
            m_CurScoreTween.Kill();
            m_CurScoreTween = DOTween.To(() => temp, (x) =>
            {
                RocketPanel.Instance.ScoreText.text = Mathf.RoundToInt(x).ToString();
            }, value, 1);
        } }

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Sets up the HUD and the start position, then waits asynchronously until the game manager
    /// reaches step 1 before starting the climb toward y = 0.
    /// </summary>
    async void Start()
    {
        Audio.volume = AudioMgr.SoundVolume;
        XuliEffect.SetActive(false);
        // Combo font, multiplier text and fill start from m_CurLevel and m_CurTotalY, which are
        // zero on a fresh rocket. The decimal point in the multiplier is replaced by "。".
        RocketPanel.Instance.ScoreRate.font = RocketPanel.Instance.Fonts[m_CurLevel];
        RocketPanel.Instance.ScoreRate.text = "x" + ConfigManager.Instance.cfgRocketComboSetting[m_CurLevel].scoreRate.ToString().Replace(".", "。");
        RocketPanel.Instance.ScoreRateImage.fillAmount = m_CurTotalY / ConfigManager.Instance.cfgRocketComboSetting[m_CurLevel].levelUpNeedHeight;
        Effect(EffectStep.启动);
        // When RocketPanel's A flag is off the rocket starts lower, at y = -12; otherwise the
        // start sound plays instead.
        if (!RocketPanel.Instance.A)
        {
            transform.position = new Vector3(transform.position.x, -12);
        }
        else
        {
            AudioMgr.PlaySound(Config.Start, AudioMgr.AudioType.Sound);
        }

        Mileage = transform.position.y;

        Speed = 0;
        CurScore = 0;
        // Must come before the CurO and CurFuel assignments below, because both setters divide by
        // MaxO and MaxFuel.
        InitPlayer();
        CurO = MaxO;
        // Fuel starts full only when unlocked, otherwise at zero, so every cost branch in Update
        // falls through to oxygen.
        CurFuel = UnlockN2 ? MaxFuel : 0;
        CanDiaoTou = true;
        EventMgr.RegisterEvent(EventName.Mileage, MileafeEvent);
        EventMgr.RegisterEvent(EventName.JudgeHeight, JudgeHeightEvent);

        CameraFollowRocket.Instance.Target = transform;
        CameraFollowRocket.Instance.Follow = true;

        // Polls every 10 ms, so the climb starts within about one poll after step 1 begins.
        while(GameManagerRocket.Instance.Step != 1)
        {
            await Task.Delay(10);
        }

        // If a gravitational field already captured the rocket during the wait, no climb tween
        // starts.
        if (!Surrounding)
        {
            // The longer 2.5 s climb is used once, when A is set, and A is cleared so later
            // rockets take the 1.5 s climb.
            if (RocketPanel.Instance.A)
            {
                RocketPanel.Instance.A = false;
                m_StartMoveTween = transform.DOMoveY(0, 2.5f).SetEase(Ease.Linear);
            }
            else
            {
                m_StartMoveTween = transform.DOMoveY(0, 1.5f).SetEase(Ease.Linear);
            }
        }
    }

    /// <summary>
    /// Answers the JudgeHeight event with the highest star's y plus 15, through
    /// ToolFun.EventTemplate.
    /// </summary>
    private object JudgeHeightEvent(object[] arg)
    {
        float y = GameManagerRocket.Instance.CurStarMaxY + 15;
        return ToolFun.EventTemplate(y, arg, (x) => y = x);
    }

    /// <summary>
    /// Answers the Mileage event through ToolFun.EventTemplate, passing a setter that goes through
    /// the Mileage property and its rules.
    /// </summary>
    private object MileafeEvent(object[] arg)
    {
        return ToolFun.EventTemplate(Mileage, arg, (x) => Mileage = x);
    }

    /// <summary>
    /// Makes the Border trigger fatal. EnterBlackHole sets it to false and entering any new
    /// gravitational field sets it back to true.
    /// </summary>
    bool Border = true;
    /// <summary>
    /// Spiral centre for the black-hole animation. While it differs from DefaultDef.Vector3 and
    /// control is off, Update moves the rocket around it.
    /// </summary>
    Vector3 Center = DefaultDef.Vector3;
    /// <summary>
    /// Dispatches on the collider's tag. Every contact is ignored during a black-hole warp (Black).
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (Black)
        {
            return;
        }
        if (collision.tag == RocketTagEnum.GravitationalField.ToString())
        {
            // Does not re-enter the star that already holds the rocket. Star is cleared in
            // OnTriggerExit2D once the rocket is flying free.
            if (collision.GetComponentInParent<StarNormal>() != Star || Star == null)
            {
                Border = true;
                m_CanControl = true;
                // Kills the start climb so that it does not fight the orbit's position updates.
                m_StartMoveTween.Kill();
                Orbiting(collision);
            }
        }
        else if (collision.tag == RocketTagEnum.ReboundBoard.ToString())
        {
            // Maps angle z to 180 - z. This keeps the heading's x part and flips its y part: z =
            // 30 gives 150, turning an upward-left heading into a downward-left one, as when
            // bouncing off a horizontal surface.
            transform.eulerAngles = new Vector3(0f, 0, 180 - transform.eulerAngles.z);
        }
        else if (collision.tag == RocketTagEnum.ReboundStar.ToString())
        {
            // Reflects the reversed heading about the normal from the star centre to the nose. If
            // the normal is at angle φ from +x and the reversed heading sits angle a away from it,
            // the new heading is at φ + a, and subtracting 90 converts that direction into the z
            // angle whose transform.up points there.
            float angle = Vector2.SignedAngle(-transform.up, Head.position - collision.transform.position);
            print("法线角度:"+ angle);
            print(-transform.up);
            float eulerAngle = Vector2.SignedAngle(Vector2.right, Head.position - collision.transform.position) + angle - 90;
            transform.eulerAngles = new Vector3(0, 0, eulerAngle);
            print(eulerAngle);
        }
        else if (collision.tag == RocketTagEnum.BlackHole.ToString())
        {
            m_BlackHole = true;
            Star = collision.GetComponentInParent<StarNormal>();
            StartCoroutine(EnterBlackHole());
        }
        else if (collision.tag == RocketTagEnum.BlackHole1.ToString())
        {
            m_BlackHole = true;
            Star = collision.GetComponentInParent<StarNormal>();
            BlackCo = StartCoroutine(EnterBlackHole(true));
        }
        else if (collision.tag == RocketTagEnum.WhiteHole.ToString())
        {
            // A white hole turns the rocket around unless it arrived straight from a black hole;
            // either way the flag is cleared for the next pair.
            if (!m_BlackHole)
            {
                transform.eulerAngles += new Vector3(0f, 0, 180);
            }
            m_BlackHole = false;
        }
        else if (collision.tag == RocketTagEnum.Jump.ToString())
        {
            Jump();
        }
        else if (collision.tag == RocketTagEnum.Fuel.ToString())
        {
        }
        else if (collision.tag == "Border")
        {
            // Locks control and pausing at once, then kills the rocket 200 ms later unless it has
            // already died. The timer id is stored so that Clear can cancel it.
            if (Border)
            {
                CantPause = true;
                m_CanControl = false;
                DelayTaskID = TimeManager.Timer.AddTimeTask((a) =>
                {
                    if (!IsDie)
                    {
                        RocketPanel.Instance.DeathType.UpdateTrans(RocketPanel.Instance.DeathType2);
                        Die(true);
                    }
                }, 200, TimeUnit.Millisecond, 1);
            }
        }
        else if (collision.tag == "DontFollow")
        {
            CameraFollowRocket.Instance.Follow = false;
        }
        else if (collision.tag == "Left")
        {
            // These tags set the camera's horizontal follow range: left half, right half, or fixed
            // at x = 0.
            CameraFollowRocket.Instance.XRange = new Vector2(-27, 0);
        }
        else if (collision.tag == "Right")
        {
            CameraFollowRocket.Instance.XRange = new Vector2(0, 27);
        }
        else if (collision.tag == "Center")
        {
            CameraFollowRocket.Instance.XRange = new Vector2(0, 0);
        }
    }
    [HideInInspector]
    public bool Black;
    [HideInInspector]
    public bool Follow5;
    [HideInInspector]
    public Coroutine BlackCo;
    GameObject m_BG;
    [HideInInspector]
    public bool Black1;
    AudioSource m_BlackAudio;

    [HideInInspector]
    public float I;

    public GameObject HuanYingPrefab;
    /// <summary>
    /// Seconds between afterimage spawns during the reward stage.
    /// </summary>
    public float HuanYingCD = 0.05f;
    public float m_CurCD;
    /// <summary>
    /// Static id of the pending border-death timer, so the one cancelled by Clear is the last one
    /// scheduled by any instance.
    /// </summary>
    public static int DelayTaskID;
    public int DelayTaskID1;

    /// <summary>
    /// Set by black-hole contacts so that the matching white hole does not flip the heading.
    /// </summary>
    private bool m_BlackHole;
    /// <summary>
    /// Spiral radius used with Center; the rocket sits at Radius * 0.5 from Center.
    /// </summary>
    private float Radius;
    private float AngleSpeed;
    private float CurAngle;
    private int Dir;
    public bool Move;
    [HideInInspector]
    public bool CantPause;

    /// <summary>
    /// Destroys the warp background, cancels a pending border death and stops all coroutines,
    /// including a running warp.
    /// </summary>
    public void Clear()
    {
        if(m_BG != null)
        {
            Destroy(m_BG);
        }
        TimeManager.Timer.DeleteTimeTask(DelayTaskID);
        StopAllCoroutines();
    }

    /// <summary>
    /// Black-hole warp as one coroutine. It spirals into the star, hides the current field of
    /// stars, teleports the rocket up by a random distance, and drops back in with control
    /// restored. Steps are timed with WaitForSeconds, so the tween durations and waits must stay in
    /// step.
    /// </summary>
    public IEnumerator EnterBlackHole(bool start = false)
    {
        // The Animator stays off for the whole sequence and is turned back on only at the very
        // end.
        GetComponent<Animator>().enabled = false;
        DelayTaskID1 = TimeManager.Timer.AddTimeTask((x) => AudioMgr.PlaySound(Config.EnterBlackClip, AudioMgr.AudioType.Sound), Config.EnterBlackClipDelay * 1000, TimeUnit.Millisecond, 1);

        Black1 = true;

        Black = true;
        m_CanControl = false;
        Border = false;
        float duration = 1.5f;
        Center = Star.transform.position;
        // The spiral tightens from radius 5 to 1 while angular speed rises from 360 to 1080
        // degrees per second over 1.5 s, as the rocket shrinks to nothing.
        Radius = 5;
        AngleSpeed = 360;
        CurAngle = transform.eulerAngles.z;

        transform.DOScale(Vector3.zero, 1.5f);
        DOTween.To(() => Radius, (a) => Radius = a, 1f, duration);
        DOTween.To(() => AngleSpeed, (a) => AngleSpeed = a, 1080, duration);

        // This is transform.up written out from the z angle. The sign of its angle from the star
        // direction picks the spiral's turning direction.
        Vector2 dir1 = new Vector3(Mathf.Cos((transform.eulerAngles.z + 90) * Mathf.PI / 180), Mathf.Sin((transform.eulerAngles.z + 90) * Mathf.PI / 180));
        Vector2 target1 = Star.transform.position - transform.position;

        Dir = Vector2.SignedAngle(target1, dir1) > 0 ? -1 : 1;

        yield return new WaitForSeconds(duration);

        // Resetting Center stops the spiral movement in Update.
        Center = DefaultDef.Vector3;

        //收起轨道
        if (Surrounding)
        {
            Surrounding = false;
            m_OldPos = DefaultDef.Vector3;
            Star.Player = null;
            Star = null;
        }

        m_BG = Instantiate(CameraFollowRocket.Instance.RewardBg1, CameraFollowRocket.Instance.RewardBg1.transform.parent);
        m_BG.特效淡入淡出(true, 0.35f);
    

        Follow5 = true;
        transform.eulerAngles = Vector3.zero;
        transform.DOMove(new Vector3(0, CameraFollowRocket.Instance.transform.position.y, 0), 0.15f);
        transform.DOScale(Vector3.one * 1.2f, 0.15f);
        DelayTaskID1 = TimeManager.Timer.AddTimeTask((x) => m_BlackAudio = AudioMgr.PlaySound(Config.BlackDurationClip, AudioMgr.AudioType.Sound, false), Config.EnterBlackClipDelay1 * 1000, TimeUnit.Millisecond, 1);

        yield return new WaitForSeconds(0.15f);

        transform.eulerAngles = Vector3.zero;

        float oldy = Mileage;
        // BlackHole1 uses the upgrade range, other black holes use the config range.
        // ToolFun.GetRandomFormV2 picks a value from the range and the result is added to the
        // current mileage.
        float endy = Mileage + ToolFun.GetRandomFormV2(start ? JumpDistance : Config.BlackJumpDistanceRange);
        // JumpHeight is also added to OldY and OldBlackWormholeY so that later height comparisons
        // skip the warp. Orbiting consumes JumpHeight when it adds it to m_OldY on the next
        // landing.
        JumpHeight = endy - oldy;
        OldY += JumpHeight;
        OldBlackWormholeY += JumpHeight;

        // Counts the label up over 3.5 s. The Mileage setter leaves the label alone while Black is
        // true, so the two do not fight.
        DOTween.To(() => oldy, (x) => { RocketPanel.Instance.MileageText.text = (int)x + "。ly"; }, endy, 3.5f);
        // Every live star slides 50 units down and fades over one second, and the lists are
        // cleared after the wait below.
        GameManagerRocket.Instance.Stars.ForEach((a) =>
        {
            if (a != null && a.gameObject != null)
            {
                a.transform.DOMoveY(a.transform.position.y - 50, 1);
                a.GetComponentsInChildren<SpriteRenderer>().ForEach((b) =>
                {
                    b.DOFade(0, 1);
                });
                a.gameObject.特效淡入淡出(false, 1);
            }
        });

        GameManagerRocket.Instance.EmptyGroupGo.ForEach((c) =>
        {
            foreach (Transform d in c.transform)
            {
                // Only children without a StarBase are moved here; children that hold stars are
                // assumed to be handled through the Stars list above.
                if (d.GetComponentsInChildren<StarBase>().Length == 0)
                {
                    d.transform.DOMoveY(d.transform.position.y - 50, 1);
                    d.GetComponentsInChildren<SpriteRenderer>().ForEach((b) =>
                    {
                        b.DOFade(0, 1);
                    });
                    d.gameObject.特效淡入淡出(false, 1);
                }
            }
        });

        

        yield return new WaitForSeconds(1);

        GameManagerRocket.Instance.Stars.Clear();
        GameManagerRocket.Instance.ClearEmptyGroupGo();

        // Camera following is turned off before the teleport and the camera is moved by hand, so
        // neither jumps back toward the old spot.
        CameraFollowRocket.Instance.Follow = false;
        Mileage = endy;
        transform.position = new Vector3(0, Mileage, 0);
        transform.eulerAngles = Vector3.zero;
        CameraFollowRocket.Instance.transform.position = new Vector3(0, Mileage, -10);
        // Star generation markers restart 10 units above the new height and the next group comes
        // from the configured black group, so new stars spawn around the arrival point.
        GameManagerRocket.Instance.CurStarMaxY = Instance.Mileage + 10;
        GameManagerRocket.Instance.GroupChindMaxY = Instance.Mileage + 10;
        GameManagerRocket.Instance.GroupFirstStarY = Instance.Mileage + 10;
        GameManagerRocket.Instance.CurIndex = 0;
        GameManagerRocket.Instance.CurSmallGroup = GameManagerRocket.Instance.SmallGroupDic[GameManagerRocket.Instance.Config.BlackGroupId];
        yield return new WaitForSeconds(1);

        AudioMgr.RecyleAudio(m_BlackAudio);

        m_BG.特效淡入淡出(false, 1, true);

        // Drop of 25 for one second, then an instant scale of 0.4 and a 0.5 s rise of 35, with the
        // camera rising 20 at the same time.
        transform.DOMoveY(transform.position.y - 25, 1);
        yield return new WaitForSeconds(1);

        transform.DOScale(Vector3.one * 0.4f, 0);
        transform.DOMoveY(transform.position.y + 35, 0.5f);
        CameraFollowRocket.Instance.transform.DOMoveY(CameraFollowRocket.Instance.transform.position.y + 20, 0.5f);

        yield return new WaitForSeconds(0.5f);

        Follow5 = false;
        CameraFollowRocket.Instance.Follow = true;

        Speed = Config.Speed;
        Center = DefaultDef.Vector3;
        Black = false;
        m_CanControl = true;
        // Resetting the last position makes the first free-flight frame measure oxygen cost from
        // here instead of across the teleport.
        m_OldPos = DefaultDef.Vector3;

        yield return new WaitForSeconds(1.5f);
        Black1 = false;

        GetComponent<Animator>().enabled = true;
    }

    /// <summary>
    /// Forgets the star when leaving any trigger while flying free, so the same star's field can
    /// capture the rocket again later.
    /// </summary>
    private void OnTriggerExit2D(Collider2D collision)
    {
        if(Star != null && !Surrounding)
        {
            Star = null;
        }
    }

    /// <summary>
    /// Per-frame driver. HUD markers and the black-hole spiral always run. Flight logic stops early
    /// when a popup is open, the rocket is dead or not controllable, input is blocked, or a menu is
    /// open. The rest is either reward-stage movement, free flight, or orbiting.
    /// </summary>
    private void Update()
    {
        I -= Time.deltaTime;
        // The guide line is hidden during warps and until the saved best exceeds 50.
        GameManagerRocket.Instance.Line.gameObject.SetActive(!Black && SaveManager.Instance.CurSave2Data.RocketBestMileage > 50);

        m_ShowO -= Time.deltaTime;
        m_ShowN -= Time.deltaTime;

        if (m_ShowN > 0)
        {
            if(MaxFuel == Config.ScienceN2Max)
            {
                RocketPanel.Instance.ON1.gameObject.SetActive(true);
                RocketPanel.Instance.ON2.gameObject.SetActive(false);
                // Moves the marker along a bar of width N1 in proportion to the fill: half a tank
                // on a 200-wide bar puts it at x = 100.
                RocketPanel.Instance.ON1.anchoredPosition = new Vector2((RocketPanel.Instance.N1 * CurFuel / MaxFuel), 0);
            }
            else
            {
                RocketPanel.Instance.ON1.gameObject.SetActive(false);
                RocketPanel.Instance.ON2.gameObject.SetActive(true);
                RocketPanel.Instance.ON2.anchoredPosition = new Vector2((RocketPanel.Instance.N2 * CurFuel / MaxFuel), 0);
            }   
        }
        else
        {
            RocketPanel.Instance.ON1.gameObject.SetActive(false);
            RocketPanel.Instance.ON2.gameObject.SetActive(false);
        }

        if(m_ShowO > 0)
        {
            if (MaxO == Config.ScienceO2Max)
            {
                RocketPanel.Instance.OO1.gameObject.SetActive(true);
                RocketPanel.Instance.OO2.gameObject.SetActive(false);
                RocketPanel.Instance.OO1.anchoredPosition = new Vector2((RocketPanel.Instance.O1 * CurO / MaxO), 0);
            }
            else
            {
                RocketPanel.Instance.OO1.gameObject.SetActive(false);
                RocketPanel.Instance.OO2.gameObject.SetActive(true);
                RocketPanel.Instance.OO2.anchoredPosition = new Vector2((RocketPanel.Instance.O2 * CurO / MaxO), 0);
            }
        }
        else
        {
            RocketPanel.Instance.OO1.gameObject.SetActive(false);
            RocketPanel.Instance.OO2.gameObject.SetActive(false);
        }

        // While a popup exists the pending press is dropped, so a hold that started before the
        // popup cannot fire a shot after it closes.
        if (DynamicPanel.Instance.ExistTC)
        {
            m_Donw = false;
            return;
        }
        if(Time.timeScale == 0f)
        {
            Audio.Pause();
        }
        else
        {
            Audio.UnPause();
        }

        // The spiral runs before the death and control checks, because the rocket has no control
        // during a warp. Radius is halved when converted to distance.
        if(!m_CanControl && Center != DefaultDef.Vector3)
        {
            CurAngle += Dir * Time.deltaTime * AngleSpeed;
            transform.position = Center + new Vector3(Mathf.Cos(CurAngle * Mathf.PI / 180), Mathf.Sin(CurAngle * Mathf.PI / 180)) * Radius * 0.5f;
            transform.eulerAngles = new Vector3(0, 0, CurAngle);
        }

        if (IsDie)
        {
            return;
        }
        if (!m_CanControl)
        {
            return;
        }
        if(GameManagerRocket.Instance.CantOprate > 0)
        {
            return;
        }

        if (RocketPanel.Instance.Open1)
        {
            return;
        }
        // The warning shows while oxygen is under 20 percent of the maximum.
        RocketPanel.Instance.Warning.SetActive(CurO / MaxO < 0.2f);

        // Reward stage: horizontal input goes to BGMManager instead of the rocket, and afterimages
        // spawn every HuanYingCD seconds while it reports movement. The normal flight code is
        // skipped.
        if (GameManagerRocket.Instance.RewardStage && m_CanControl1 && BGMManager.Instance.R)
        {
            if(InputMgr.IsLeft1 || Input.GetMouseButton(0))
            {
                BGMManager.Instance.PlayerMove(-1);
            }
            else if(InputMgr.IsRight1 || Input.GetMouseButton(1))
            {
                BGMManager.Instance.PlayerMove(1);
            }
            m_OldPos = DefaultDef.Vector3;

            if (BGMManager.Instance.m_Move)
            {
                m_CurCD += Time.deltaTime;
                if (m_CurCD > HuanYingCD)
                {
                    m_CurCD = 0;
                    GameObject go = GameObject.Instantiate(HuanYingPrefab);
                    go.transform.position = transform.position;
                    Destroy(go, 1);
                }
            }
            return;
        }

        if (BGMManager.Instance.R1)
        {
            return;
        }

        //保底
        m_CD -= Time.deltaTime;
        if (m_CD > 0)
        {
            return;
        }

        // Falling more than 20 below the best height kills the rocket without the death animation.
        // With a best of 120, dropping below y = 100 ends the run.
        if (transform.position.y < Mileage - 20f && !Black1 && !BGMManager.Instance.R1 && !IsDie)
        {
            RocketPanel.Instance.DeathType.UpdateTrans(RocketPanel.Instance.DeathType2);
            Die(true);
        }

        if (!Surrounding)
        {
            // Seeds the last position after a reset so the first frame costs nothing.
            if (m_OldPos == DefaultDef.Vector3)
            {
                m_OldPos = transform.position;
            }

            // Oxygen cost is proportional to distance travelled. A move of 0.5 with OCost 50 and a
            // 0.2 reduction costs 0.8 * 0.5 / 50 = 0.008.
            CurO -= (1 - TrunSpeedCostMinusRate) * Vector3.Distance(transform.position, m_OldPos) / Config.OCost;
            m_OldPos = transform.position;

            // Mileage only ratchets upward, which is what the fall check above compares against.
            Mileage = Mathf.Clamp(transform.position.y, Mileage, 999999999);

            float rate = 1;
            // Speed-up and slow-down only scale this frame's movement; Speed itself is not
            // changed. They spend fuel while any is left and oxygen after that.
            if (InputMgr.IsUp2 && SpeedUpRate != 0 && m_CanControl1)
            {
                rate = SpeedUpRate;
                if(CurFuel > 0)
                {
                    CurFuel -= (1 - TrunSpeedCostMinusRate) * Time.deltaTime * Config.TrunSpeedCostN2Speed;
                }
                else
                {
                    CurO -= (1 - TrunSpeedCostMinusRate) * Time.deltaTime * Config.TrunSpeedCostO2Speed;
                }
                
                // Set selects the engine loop effect: 3 speeding up, 1 slowing down, 2 normal.
                Set(3);
                Audio.volume = Volume3 * AudioMgr.SoundVolume;
            }
            else if (InputMgr.IsDown2 && SpeedDownRate != 0 && m_CanControl1)
            {
                rate = SpeedDownRate;
                if (CurFuel > 0)
                {
                    CurFuel -= (1 - TrunSpeedCostMinusRate) * Time.deltaTime * Config.TrunSpeedCostN2Speed;
                }
                else
                {
                    CurO -= (1 - TrunSpeedCostMinusRate) * Time.deltaTime * Config.TrunSpeedCostO2Speed;
                }
                Set(1);
                Audio.volume = Volume1*AudioMgr.SoundVolume;
            }
            else
            {
                Set(2);
                Audio.volume = Volume2 * AudioMgr.SoundVolume;
            }

            // Adds the external push to the velocity. With Speed 10 upward and OtherMove (3, 0),
            // the new speed is about 10.44 and the heading tilts about 16.7 degrees toward +x.
            // Heading is taken from the rate-scaled vector but the stored Speed from the unscaled
            // one.
            float speed = (transform.up * Speed + OtherMove).magnitude;
            transform.eulerAngles = new Vector3(0f, 0, Vector2.SignedAngle(Vector2.up, transform.up * Speed * rate + OtherMove));
            Speed = speed;
            transform.Translate(transform.up * Time.deltaTime * Speed * rate, Space.World);
            OtherMove = Vector3.zero;

            // Turning changes the z angle by TurnSpeed degrees per second: left is positive
            // (counterclockwise), right negative. It costs fuel first and then oxygen. The left
            // mouse button also turns left in free flight.
            if (CanZhuanXiang)
            {
                //左旋转
                if (InputMgr.IsLeft2 || Input.GetMouseButton(0))
                {
                    if (m_CanControl1)
                    {
                        if (CurFuel > 0)
                        {
                            CurFuel -= (1 - TrunSpeedCostMinusRate) * Time.deltaTime * Config.TrunCostN2Speed;
                        }
                        else
                        {
                            CurO -= (1 - TrunSpeedCostMinusRate) * Time.deltaTime * Config.TrunCostO2Speed;
                        }
                        transform.eulerAngles += new Vector3(0, 0, Time.deltaTime * TurnSpeed);
                    }
                }
                else if (InputMgr.IsRight2 || Input.GetMouseButton(1))
                {
                    if (m_CanControl1)
                    {
                        if (CurFuel > 0)
                        {
                            CurFuel -= (1 - TrunSpeedCostMinusRate) * Time.deltaTime * Config.TrunCostN2Speed;
                        }
                        else
                        {
                            CurO -= (1 - TrunSpeedCostMinusRate) * Time.deltaTime * Config.TrunCostO2Speed;
                        }
                        transform.eulerAngles += new Vector3(0, 0, -Time.deltaTime * TurnSpeed);
                    }
                }
            }
        }
        else
        {
            // The engine sound is silent while orbiting.
            Audio.volume = 0;
        }


        

        if (Surrounding)
        {
            // A press only counts as starting a charge or shot if it begins while orbiting; m_Donw
            // records that.
            if (InputMgr.SouthDown || Input.GetMouseButtonDown(0) || InputMgr.RtDown)
            {
                if (m_CanControl1)
                {
                    m_Donw = true;
                }
            }
            // Holding up raises the camera offset toward UpView. Otherwise the offset eases back
            // and snaps to zero once it is within two frames' worth of movement.
            if (InputMgr.IsUp2 && m_CanControl1)
            {
                CameraFollowRocket.Instance.OFFSET = new Vector3(0, Mathf.Clamp
                    (CameraFollowRocket.Instance.OFFSET.y + Time.deltaTime * Config.ViewMoveSpeed, 0, UpView));
            }
            else
            {
                if(CameraFollowRocket.Instance.OFFSET != Vector3.zero)
                {
                    CameraFollowRocket.Instance.OFFSET = new Vector3(0, Mathf.Clamp
                        (CameraFollowRocket.Instance.OFFSET.y - Time.deltaTime * Config.ViewBackSpeed, 0, UpView));
                    if(Mathf.Abs(CameraFollowRocket.Instance.OFFSET.y) < Time.deltaTime * Config.ViewBackSpeed * 2)
                    {
                        CameraFollowRocket.Instance.OFFSET = Vector3.zero;
                    }
                   
                }
                
            }
            m_OldPos = DefaultDef.Vector3;


            //冲刺消耗
            m_HeightCutdownDelay -= Time.deltaTime;
            if(m_HeightCutdownDelay <= 0)
            {
                m_CurTotalY -= ConfigManager.Instance.cfgRocketComboSetting[m_CurLevel].cutDownSpeed* Time.deltaTime*ConfigManager.Instance.cfgRocketComboSetting[m_CurLevel].levelUpNeedHeight;
                if (m_CurTotalY < 0)
                {
                    if(m_CurLevel > 0)
                    {
                        m_CurLevel--;
                        m_CurTotalY = ConfigManager.Instance.cfgRocketComboSetting[m_CurLevel].levelUpNeedHeight;
                    }
                }
                RenewScoreRateUI();
            }

            bool charging = false;
            if(m_CanControl1 && !RocketPanel.Instance.m_InMenu)
            {
                // A charge needs a press that began in orbit, charging unlocked on track 0 and
                // oxygen left. The first 0.2 s of holding count as a tap and do nothing.
                if (InputMgr.South > 0.2f || Input.GetMouseButton(0))
                {
                    if (m_Donw && SaveManager.Instance.CurSave2Data.RocketScienceLevel[0] > 0 && CurO > 0)
                    {
                        charging = true;
                        m_XuliTime += Time.deltaTime;
                        if (m_XuliTime > 0.2f)
                        {
                            if (!m_Queue)
                            {
                                // Starts recording resource history so that a later Broke can
                                // restore the level from before the charge.
                                StartQueue();
                            }

                            XuliEffect.SetActive(true);

                            if (!Sp.enabled)
                            {
                                Sp.enabled = true;
                                Sp.size = new Vector2(Sp.size.x, 0);
                            }

                            Sp.size = new Vector2(Sp.size.x, Mathf.Clamp(Sp.size.y + Time.deltaTime * FillSpeed, 0, AimLineLength));
                            Effect(EffectStep.开始蓄力);

                            // Fuel is spent first. m_OldO saves the oxygen level at the moment
                            // fuel runs out, and FixedUpdate shows it as the oxygen ghost bar.
                            if (CurFuel > 0)
                            {
                                m_CostFuel = true;
                                CurFuel -= (1 - TrunSpeedCostMinusRate) * Time.deltaTime * Config.XuliCostN2;
                            }
                            else
                            {
                                if (m_CostFuel)
                                {
                                    m_OldO = CurO;
                                }
                                m_CostFuel = false;
                                CurO -= (1 - TrunSpeedCostMinusRate) * Time.deltaTime * Config.XuliCostO2;
                            }

                            if (m_XuliTime > 0.2f)
                            {
                                CameraShake.Instance.Shake();
                            }

                            m_CurTime += Time.deltaTime;
                            // The charge sound repeats at an interval that shrinks by
                            // IntervalDownSpeed per second down to MinInterval, so the ticks speed
                            // up the longer the hold lasts.
                            m_CurInterval = Mathf.Clamp(m_CurInterval - Time.deltaTime * Config.IntervalDownSpeed, Config.MinInterval, 9999999999);

                            if (m_CurTime > m_CurInterval)
                            {
                                AudioMgr.PlaySound(Config.XuliClip, AudioMgr.AudioType.Sound);
                                m_CurTime = 0;
                            }

                        }
                        else
                        {
                            XuliEffect.SetActive(false);
                        }

                    }
                }
            }

            if (!charging)
            {
                // Releasing a valid press launches the rocket. It needs m_Rotate, so a bubble star
                // cannot be left before the rocket has settled at its centre.
                if ((InputMgr.SouthUp || Input.GetMouseButtonUp(0)|| InputMgr.RtUp) && m_Donw && m_Rotate && m_CanControl1)
                {
                    Shoot();
                    return;
                }
                else if(InputMgr.ChangeSkill > 0.1 && m_Rotate &&m_Donw && m_CanControl1)
                {
                    Shoot(1);
                    m_CanControl1 = false;
                    return;
                }
                else
                {
                    XuliEffect.SetActive(false);
                    Sp.enabled = false;

                    m_XuliTime = 0;
                    m_CurInterval = Config.StartInterval;
                    // 99 exceeds any interval, so the first charge tick after a reset plays its
                    // sound at once.
                    m_CurTime = 99;
                }
            }
            
            // The turn input cancels a charge if one is held, restoring resources through Broke.
            // Otherwise it reverses the orbit direction and plays the turn animation, except in a
            // bubble. Either way the current press is dropped.
            if (CanDiaoTou && m_CanControl1)
            {
                if (Input.GetMouseButtonDown(1)|| InputMgr.EastDown || InputMgr.DownDown || InputMgr.LtDown)
                {
                    Effect(EffectStep.蓄力中断);
                    bool broken = false;
                    if (m_CanControl1)
                    {
                        if (InputMgr.South > 0.2f || Input.GetMouseButton(0))
                        {
                            if (m_Donw)
                            {
                                Broke();
                                XuliEffect.SetActive(false);
                                AudioMgr.PlaySound(Config.XuliStop, AudioMgr.AudioType.Sound);
                                broken = true;
                            }
                        }
                    }
                    if (!broken)
                    {
                        if (!m_Bubble)
                        {
                            DiaoTou();
                        }

                        AudioMgr.PlaySound(Config.TurnClip, AudioMgr.AudioType.Sound);
                        m_CurSurroundingDir = m_CurSurroundingDir == 1 ? -1 : 1;
                    }
                    m_Donw = false;
                }
            }

            // True while a charge is being held; it speeds up the orbit by XuliSpeedRate.
            var sp = m_CanControl1 && (InputMgr.South > 0.2f || Input.GetMouseButton(0)) && m_Donw && SaveManager.Instance.CurSave2Data.RocketScienceOpenState[0] == 1 && SaveManager.Instance.CurSave2Data.RocketScienceLevel[0] > 0;
            //匀速
            if (!Config.LinearVelocity)
            {
                m_SurrundingAngle += m_CurSurroundingDir * Time.deltaTime * (sp ? Star.CurOrbitSpeed * Config.XuliSpeedRate : Star.CurOrbitSpeed);
                
            }
            else
            {
                // With LinearVelocity the angular step is divided by Star.Gravity, which also sets
                // the orbit radius, so wider orbits turn more slowly.
                m_SurrundingAngle += m_CurSurroundingDir * Time.deltaTime * (sp ? Star.CurOrbitSpeed * Config.XuliSpeedRate /Star.Gravity : Star.CurOrbitSpeed / Star.Gravity);
            }

            if (!m_Bubble)
            {
                // Places the rocket on a circle around the star's first child, with radius Gravity
                // * 0.5 times that child's x scale.
                transform.position = Star.transform.GetChild(0).transform.position + new Vector3(Mathf.Cos(m_SurrundingAngle * Mathf.PI / 180), Mathf.Sin(m_SurrundingAngle * Mathf.PI / 180)) * Star.Gravity * 0.5f * Star.transform.GetChild(0).localScale.x;
            }
            if (m_Rotate && !m_Bubble)
            {
                // At orbit angle a, z = a points transform.up along the counterclockwise tangent.
                // Adding 180 for direction -1 keeps the nose pointing along the motion.
                transform.eulerAngles = new Vector3(0f, 0, (m_CurSurroundingDir == -1 ? 180 : 0) + m_SurrundingAngle);
            }
            else if (m_Rotate)
            {
                // In a bubble the rocket stays at the centre and only spins with the orbit angle.
                transform.eulerAngles = new Vector3(0f, 0, m_SurrundingAngle);
            }


        }
        else
        {
            XuliEffect.SetActive(false);
            Sp.enabled = false;

            if (CameraFollowRocket.Instance.OFFSET != Vector3.zero)
            {
                CameraFollowRocket.Instance.OFFSET = new Vector3(0, Mathf.Clamp
                        (CameraFollowRocket.Instance.OFFSET.y - Time.deltaTime * Config.ViewBackSpeed, 0, UpView));
                if (Mathf.Abs(CameraFollowRocket.Instance.OFFSET.y) < Time.deltaTime * Config.ViewBackSpeed * 2)
                {
                    CameraFollowRocket.Instance.OFFSET = Vector3.zero;
                }

            }
        }


        // Launching a scout needs an orbit and a remaining scout; it spawns at the star and lowers
        // the HUD count.
        if(Surrounding && ScoutCount > 0 && InputMgr.EDown && m_CanControl1)
        {
            ScoutCount--;
            var plane = Instantiate(Config.Plane);
            plane.transform.position = Star.transform.position;

        }

    }

    [HideInInspector]
    public Vector3 m_OldPos = DefaultDef.Vector3;
    Vector2 JumpDistance = Vector2.zero;

    /// <summary>
    /// Resource history while charging, oldest first. Type 1 holds fuel, type 0 holds oxygen.
    /// </summary>
    public Queue<(int Type, float Value)> QueueRecord = new Queue<(int Type, float Value)>();

    //FixedUpdate()时先算
    private void FixedUpdate()
    {
        // Records only while time runs at normal scale, so paused or slowed frames add no history.
        if (m_Queue && Time.timeScale == 1)
        {
            // The queue is trimmed before adding, so it holds at most 101 samples, about two
            // seconds at Unity's default 0.02 s fixed step.
            if(QueueRecord.Count > 100)
            {
                QueueRecord.Dequeue();
            }
            if (m_CostFuel)
            {
                QueueRecord.Enqueue((1, CurFuel));
            }
            else
            {
                QueueRecord.Enqueue((0, CurO));
            }

            // The oldest sample drives the ghost bars, so they trail the real gauges and show what
            // Broke would restore.
            var temp = QueueRecord.ElementAt(0);
            if(temp.Type == 0)
            {
                RocketPanel.Instance.OI1.fillAmount = temp.Value / MaxO;
                RocketPanel.Instance.OI2.fillAmount = temp.Value / MaxO;
            }
            else
            {
                // The oldest sample is fuel: the oxygen ghost stays empty while fuel is still
                // being burned and shows the saved m_OldO once oxygen is in use.
                if (m_CostFuel)
                {
                    RocketPanel.Instance.OI1.fillAmount = 0;
                    RocketPanel.Instance.OI2.fillAmount = 0;
                }
                else
                {
                    RocketPanel.Instance.OI1.fillAmount = m_OldO / MaxO;
                    RocketPanel.Instance.OI2.fillAmount = m_OldO / MaxO;
                }
                RocketPanel.Instance.NI1.fillAmount = temp.Value / MaxFuel;
                RocketPanel.Instance.NI2.fillAmount = temp.Value / MaxFuel;
            }
        }
    }

    public void StartQueue()
    {
        // Assumes fuel is spent first until the next charge tick decides.
        m_CostFuel = true;
        m_Queue = true;
        QueueRecord.Clear();
    }

    /// <summary>
    /// Stops recording, then clears the ghost bars 300 ms later unless a new recording has started
    /// in the meantime.
    /// </summary>
    public void Finish()
    {
        m_Queue = false;
        QueueRecord.Clear();
        TimeManager.Timer.AddTimeTask((a) =>
        {
            if (!m_Queue)
            {
                RocketPanel.Instance.OI1.fillAmount = 0;
                RocketPanel.Instance.OI2.fillAmount = 0;
                RocketPanel.Instance.NI1.fillAmount = 0;
                RocketPanel.Instance.NI2.fillAmount = 0;
            }
        }, 300, TimeUnit.Millisecond);
    }

    /// <summary>
    /// Cancels a charge by writing the oldest recorded value back through the setter. Since that is
    /// usually an increase, the low-tank scaling does not apply and the value is only clamped to
    /// the maximum.
    /// </summary>
    public void Broke()
    {
        if (QueueRecord.Count > 0)
        {
            var temp = QueueRecord.ElementAt(0);
            if (temp.Type == 0)
            {
                CurO = temp.Value;
            }
            else
            {
                CurFuel = temp.Value;
            }
        }

        Finish();
    }

    public void DiaoTou()
    {
        GetComponent<Animator>().Play("小火箭掉头");
    }

    /// <summary>
    /// Cancels the delayed warp sounds, the start climb and the event handlers registered in Start.
    /// </summary>
    private void OnDestroy()
    {
        TimeManager.Timer.DeleteTimeTask(DelayTaskID1);
        m_StartMoveTween?.Kill();
        Instance = null;
        EventMgr.UnRegisterEvent(EventName.Mileage, MileafeEvent);
        EventMgr.UnRegisterEvent(EventName.JudgeHeight, JudgeHeightEvent);
    }

    #region
    /// <summary>
    /// Shows only the engine loop child for index 1, 2 or 3; any other index hides all three.
    /// </summary>
    public void Set(int index)
    {
        Root.transform.Find("循环").Find("减速").gameObject.SetActive(index == 1);
        Root.transform.Find("循环").Find("普通").gameObject.SetActive(index == 2);
        Root.transform.Find("循环").Find("加速").gameObject.SetActive(index == 3);
    }

    /// <summary>
    /// Switches the rocket's visual state. A repeated step is ignored except the one that replays
    /// an impact. Any pending delayed follow-up from the previous step is cancelled first, so only
    /// the newest step's timer can fire.
    /// </summary>
    public void Effect(EffectStep step)
    {
        if(m_Cur == step && step != EffectStep.撞击)
        {
            return;
        }

        TimeManager.Timer.DeleteTimeTask(m_TaskID);

        m_Cur = step;
        switch (step)
        {
            case EffectStep.熄火:
                {
                    m_Xuli = false;
                    HideAllEffect();
                    // Deactivating and then reactivating the object re-enables it even if it was
                    // already active.
                    Root.Find("熄火").gameObject.SetActive(false);
                    Root.Find("熄火").gameObject.SetActive(true);
                    break;
                }
            case EffectStep.启动:
                {
                    m_Xuli = false;
                    Root.Find("钻头触发").gameObject.SetActive(false);
                    Root.Find("默认状态").gameObject.SetActive(false);
                    Root.Find("起喷").gameObject.SetActive(false);
                    Root.Find("起喷").gameObject.SetActive(true);
                    // After 300 ms the loop effect is re-enabled, but only if no other step has
                    // been requested since.
                    m_TaskID = TimeManager.Timer.AddTimeTask((a) =>
                    {
                        if(m_Cur == EffectStep.启动)
                        {
                            Root.Find("循环").gameObject.SetActive(false);
                            Root.Find("循环").gameObject.SetActive(true);
                        }
                    }, 300, TimeUnit.Millisecond);
                    break;
                }
            case EffectStep.开始蓄力:
                {
                    // Charging calls this step every frame; the m_Xuli guard returns before the
                    // animation restarts.
                    if (m_Xuli)
                        return;
                    m_Xuli = true;
                    HideAllEffect();
                    Root.GetComponent<Animator>().Play("进入蓄力");
                    break;
                }
            case EffectStep.结束蓄力:
                {
                    m_Xuli = false;
                    Root.GetComponent<Animator>().Play("结束蓄力");
                    m_TaskID = TimeManager.Timer.AddTimeTask((a) =>
                    {
                        // 500 ms after the end-of-charge animation, the normal start effect
                        // follows.
                        Effect(EffectStep.启动);
                    }, 500, TimeUnit.Millisecond);
                    break;
                }
            case EffectStep.蓄力中断:
                {
                    // An interruption only plays if a charge effect is actually running.
                    if(!m_Xuli)
                        return;
                    m_Xuli = false;
                    Root.GetComponent<Animator>().Play("蓄力中断");
                    break;
                }
            case EffectStep.默认状态:
                HideAllEffect();
                Root.Find("默认状态").gameObject.SetActive(false);
                Root.Find("默认状态").gameObject.SetActive(true);
                break;
            case EffectStep.撞击:
                Root.GetComponent<Animator>().Play("撞击");
                Root.Find("默认状态").gameObject.SetActive(false);
                Root.Find("钻头触发").gameObject.SetActive(false);
                Root.Find("钻头触发").gameObject.SetActive(true);
                m_TaskID = TimeManager.Timer.AddTimeTask((a) =>
                {
                    Root.Find("默认状态").gameObject.SetActive(true);
                }, 300, TimeUnit.Millisecond);
                break;
            default:
                break;
        }
    }

    public void HideAllEffect()
    {
        // Starts at index 2, so the first two children of Root are never hidden.
        for(int i = 2; i < Root.childCount; i++)
        {
            Root.GetChild(i).gameObject.SetActive(false);
        }
    }
    #endregion

    float m_CurInterval;
    float m_CurTime;
    float m_XuliTime;
    [FieldNameAttribute("蓄力特效")]
    public GameObject XuliEffect;

    /// <summary>
    /// Captures the rocket into orbit around the star that owns the collider. It grants first-visit
    /// resources and score, updates combo progress and level, and chooses the starting angle and
    /// direction.
    /// </summary>
    public void Orbiting(Collider2D collision)
    {
        // With ForbidPepetition the field's collider is disabled, so the same star can capture the
        // rocket only once.
        if (GameManagerRocket.Instance.Config.ForbidPepetition)
        {
            collision.enabled = false;
        }
        Effect(EffectStep.熄火);

        if (Mileage <= 0)
        {
            Mileage = 0;
        }
        Star = collision.GetComponentInParent<StarNormal>();
        if (Star != null)
        {
            Star.Disembark();

            // The highest landing height is raised only when going back is not allowed.
            if (GameManagerRocket.Instance.CurMaxDisembarkY < Star.transform.position.y && !GameManagerRocket.Instance.Config.CanBack)
            {
                GameManagerRocket.Instance.CurMaxDisembarkY = Star.transform.position.y;
            }
        }

        // A star gives its oxygen and fuel only once; O2 and N2 are fractions of the maximum, so
        // 0.3 refills 30 percent.
        if (Star.New)
        {
            if(Star.O2 != 0)
            {
                AudioMgr.PlaySound(GameManagerRocket.Instance.Config.AddO2, AudioMgr.AudioType.Sound);
                Star.StarGo.GetComponent<SpriteRenderer>().color = Color.gray;
                CurO += MaxO * Star.O2;
            }
            if(Star.N2 != 0)
            {
                AudioMgr.PlaySound(GameManagerRocket.Instance.Config.AddN2, AudioMgr.AudioType.Sound);
                Star.StarGo.GetComponent<SpriteRenderer>().color = Color.gray;
                CurFuel += MaxFuel * Star.N2;
            }
        }

        // The first landing only sets the reference height. Later landings first add any warp
        // height that was skipped.
        if (m_OldY == DefaultDef.Float)
        {
            m_OldY = transform.position.y;
        }
        else if(JumpHeight != 0)
        {
            m_OldY += JumpHeight;
            JumpHeight = 0;
        }


        // Only upward progress counts and the total never goes negative. Landing 20 above the last
        // landing adds 20.
        m_CurTotalY = Mathf.Clamp(m_CurTotalY + (transform.position.y - m_OldY), 0, 9999999);
        m_OldY = transform.position.y;

        // Carries progress across several levels. With needs of 50 and 80, a total of 140 ends at
        // level 2 with 10 left over. The loop stops once the level reaches 10.
        while(m_CurTotalY >= ConfigManager.Instance.cfgRocketComboSetting[m_CurLevel].levelUpNeedHeight && m_CurLevel < 10)
        {
            m_CurTotalY -= ConfigManager.Instance.cfgRocketComboSetting[m_CurLevel].levelUpNeedHeight;
            m_CurLevel++;
        }

        // The fill animates for 0.5 s, shortened to cutdownDelay when that is smaller, so the
        // tween ends before decay starts.
        RocketPanel.Instance.ScoreRateImage.DOFillAmount(m_CurTotalY / ConfigManager.Instance.cfgRocketComboSetting[m_CurLevel].levelUpNeedHeight, Mathf.Clamp(0.5f, 0, ConfigManager.Instance.cfgRocketComboSetting[m_CurLevel].cutdownDelay));

        RenewScoreRateUI(true, true);

        switch (m_CurLevel)
        {
            case 0:
                GamepadShakeMgr.SetVibration(EnumShakeData.A9);
                break;
            case 1:
                GamepadShakeMgr.SetVibration(EnumShakeData.A10);
                break;
            case 2:
                GamepadShakeMgr.SetVibration(EnumShakeData.A11);
                break;
            case 3:
                GamepadShakeMgr.SetVibration(EnumShakeData.A12);
                break;
            case 4:
                GamepadShakeMgr.SetVibration(EnumShakeData.A13);
                break;
            case 5:
                GamepadShakeMgr.SetVibration(EnumShakeData.A13);
                break;
            default:
                GamepadShakeMgr.SetVibration(EnumShakeData.A13);
                break;
        }
        m_HeightCutdownDelay = ConfigManager.Instance.cfgRocketComboSetting[m_CurLevel].cutdownDelay;

        // Score can go to a bubble star before m_Rotate is set true at the end of its move tween.
        m_Bubble = Star is BubbleStar;
        m_Rotate = !m_Bubble;
        Surrounding = true;


        if (m_Bubble)
        {
            Star.StarGo.DOScale(Star.StarGo.localScale.x / 1.5f, 0.25f).SetEase(Ease.OutBack);
            transform.DOMove(Star.transform.position, 0.25f).onComplete += () =>
            {
                m_SurrundingAngle = transform.eulerAngles.z;
                m_Rotate = true;
            };
        }

        if (Star.New)
        {
            Star.New = false;
            // A star with zero score stays at zero; any other score is replaced by the config's
            // value for the current mileage, then multiplied by the level's rate. A rate of 1.5
            // and a score of 20 give 30.
            Star.Score = Star.Score == 0 ? 0 : GameManagerRocket.Instance.Config.GetCurExtreStarScore(Instance.Mileage);
            int score = Mathf.RoundToInt(ConfigManager.Instance.cfgRocketComboSetting[m_CurLevel].scoreRate * Star.Score);

            Star.AddScore(score, ToolFun.StringToColor(ConfigManager.Instance.cfgRocketComboSetting[m_CurLevel].color), m_Bubble?Config.EnterBubble:GameManagerRocket.Instance.Config.AddSocreClips[Instance.m_CurLevel]);

            CurScore += score;
        }
        Star.Player = this;

        // Starts the orbit at the rocket's current bearing from the star, so the angle does not
        // jump on capture.
        m_SurrundingAngle = Vector2.SignedAngle(Vector2.right, Star.transform.position - transform.position) - 180;


        Vector2 dir1 = new Vector3(Mathf.Cos((transform.eulerAngles.z + 90) * Mathf.PI / 180), Mathf.Sin((transform.eulerAngles.z + 90) * Mathf.PI / 180));
        Vector2 target1 = Star.transform.position - transform.position;
        // A positive angle from the star direction to the heading picks -1 (clockwise); otherwise
        // +1.
        m_CurSurroundingDir = Vector2.SignedAngle(target1, dir1) > 0 ? -1 : 1;

        if(SaveManager.Instance.CurSave2Data.FirstGameStart)
        {
            SaveManager.Instance.CurSave2Data.FirstGameStart = false;
            EventMgr.ExecuteEvent(EventName.ShowTC, new object[] { "小火箭初始弹窗" });
        }
    }

    /// <summary>
    /// Refreshes the multiplier text and font for the current level. The fill is skipped when a
    /// tween is already animating it, and playAnim replays the multiplier animation.
    /// </summary>
    public void RenewScoreRateUI(bool dontSetFillamount = false, bool playAnim = false)
    {
        if (playAnim) { RocketPanel.Instance.ScoreRateAnim.Play("加分倍率动画"); }
        RocketPanel.Instance.ScoreRate.text = "x" + ConfigManager.Instance.cfgRocketComboSetting[m_CurLevel].scoreRate.ToString().Replace(".", "。");
        RocketPanel.Instance.ScoreRate.font = RocketPanel.Instance.Fonts[m_CurLevel];
        Color color = ToolFun.StringToColor(ConfigManager.Instance.cfgRocketComboSetting[m_CurLevel].color);

        if (!dontSetFillamount) { RocketPanel.Instance.ScoreRateImage.fillAmount = m_CurTotalY / ConfigManager.Instance.cfgRocketComboSetting[m_CurLevel].levelUpNeedHeight; }
    }
    #region

    /// <summary>
    /// True when the current press began while orbiting. Shooting, charging and the charge cancel
    /// all require it.
    /// </summary>
    public bool m_Donw = false;
    Vector3 m_AimAngle;

    bool m_Xuli;



    /// <summary>
    /// Runs once; later calls return at once. missing skips the one-second death animation, as for
    /// border and fall deaths. The game-over call and destruction happen after the optional wait.
    /// </summary>
    public async void Die(bool missing = false)
    {
        if (IsDie)
        {
            return;
        }

        CantPause = true;
        // Mileage is handed to the manager before IsDie is set, while the value is still final.
        GameManagerRocket.Instance.Mileage = Mileage;

        IsDie = true;

        m_CanControl = false;

        Root.GetComponent<Animator>().enabled = true;

        if (!missing)
        {
            Root.GetComponent<Animator>().enabled = true;
            Root.GetComponent<Animator>().Play("Die");
            await Task.Delay(1000);
        }

        GameManagerRocket.Instance.Gameover();
        StopAllCoroutines();
        Destroy(gameObject);
    }

    public void AddFuel(float value)
    {
        CurFuel += value;
    }

    /// <summary>
    /// Gates every player input in orbit and flight; Shoot with type 1 clears it.
    /// </summary>
    private bool m_CanControl1 = true;

    public void Jump()
    {
        I = 0.5f;
        StartCoroutine(BGMManager.Instance.Enter());
    }

    /// <summary>
    /// Leaves orbit and flies along the current heading at Config.Speed. Any recording charge is
    /// finished first. With type 1 it waits in 10 ms steps until the heading is within 3 degrees of
    /// m_AimAngle, then snaps to it.
    /// </summary>
    public async void Shoot(int type = 0)
    {
        if (m_Queue)
        {
            Finish();
        }

        I = 0.1f;
        XuliEffect.SetActive(false);
        m_Donw = false;
        Sp.enabled = false;
        EventMgr.ExecuteEvent("小火箭发射");

        if(type != 0)
        {
            while(Mathf.Abs(m_AimAngle.z - transform.eulerAngles.z) > 3f)
            {
                await Task.Delay(10);
            }
            transform.eulerAngles = m_AimAngle;
            m_CanControl = true;
        }

        // When a menu is open the rocket stays in orbit after the effects above are hidden.
        if (RocketPanel.Instance.m_InMenu)
        {
            return;
        }

        if(m_Cur == EffectStep.开始蓄力)
        {
            Effect(EffectStep.结束蓄力);
        }
        else
        {
            Effect(EffectStep.启动);
        }
        
        if (Star != null)
        {
            Star.PlayerExit();
            Star.Player = null;
        }
        // Grows a bubble star back by the 1.5 factor that Orbiting divided it by.
        if(Star is BubbleStar)
        {
            Star.StarGo.DOScale(Star.StarGo.localScale.x * 1.5f, 0.25f).SetEase(Ease.OutBack);
        }
        Surrounding = false;
        // Resets the last position so oxygen cost starts from the launch point.
        m_OldPos = DefaultDef.Vector3;

        Speed = Config.Speed;

        AudioMgr.PlaySound(Config.ShootClip, AudioMgr.AudioType.Sound);
    }


    #endregion

    /// <summary>
    /// Visual states handled by Effect. The numeric values matter only where steps are stored or
    /// compared, as in m_Cur.
    /// </summary>
    public enum EffectStep
    {
        熄火 = 0,
        启动 = 1,
        开始蓄力 = 2,
        结束蓄力 = 3,
        蓄力中断 = 4,
        默认状态 = 5,
        撞击 = 6,
    }
}
