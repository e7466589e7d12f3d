/*
 * Simulates one heat-sink unit in a mini-game run by ZZZMgr. While the unit is shown, its
 * temperature falls when the player's heart is within SanReRadius, and rises once AddDelay seconds
 * pass without the heart nearby. Update redraws the material value, tint, warnings, particles and
 * looping cooling sound from that temperature. Show and Hide switch the unit in and out. Die fires
 * when HP runs out or the temperature reaches MaxTemperature, and the last death among
 * ZZZMgr.Items starts BattleManager.ReStart. Start and the AddSlot event register the unit in
 * ZZZMgr.Items, which Die and the UI panel both read.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class SanReZhuangZhi : TortabexMono
{
    /// <summary>
    /// 左侧警告
    /// </summary>
    public bool L = false;
    /// <summary>
    /// L and R choose which BattlePanel edge warning this unit drives; if both are set, only L is
    /// used because Update checks them with else-if.
    /// </summary>
    public bool R = false;
    #region 组件属性
    /// <summary>
    /// Used by SanReZhuangZhiUI as an index into its row list, so it must fall inside the range of
    /// that panel's rows.
    /// </summary>
    [FieldName("散热装置ID")]
    public int ID;
    [FieldName("超温预警")]
    public GameObject Warning;
    [FieldName("升温特效")]
    public List<ParticleSystem> Up;
    [FieldName("降温特效")]
    public List<ParticleSystem> Down;
    [FieldName("爆炸特效")]
    public GameObject Bomb;
    [FieldName("动画组件")]
    public Animator Anim;
    #endregion
    #region 参数属性
    #region 基础属性
    [FieldName("血量")]
    public int m_HP;
    public int HP
    {
        get { return m_HP; }
        set
        {
            // A lower value is ignored while the hit cooldown runs. Example: with HitCD 1, a hit
            // takes HP 5 to 4 and sets CurHitCD to 1. A second hit 0.3 s later tries 3, but
            // CurHitCD is 0.7, so HP stays 4. Raising HP is never blocked.
            m_HP = m_HP > value && CurHitCD > 0 ? m_HP : value;
            if (m_HP <= 0)
            {
                Die(true);
            }
        }
    }
    /// <summary>
    /// Captured from the inspector m_HP in Start; Show refills HP to this value.
    /// </summary>
    private int m_MaxHp;
    [FieldName("扣血间隔")]
    public float HitCD;
    /// <summary>
    /// Above this temperature the unit's own warning and the screen-edge warnings turn on, and the
    /// UI row shows its exclamation mark.
    /// </summary>
    public float m_ShowWarningTemperature = 75;

    private FollowUI uiGo;
    #endregion
    #region 属性状态
    /// <summary>
    /// Seconds left before HP can drop again; it counts down every frame in Update.
    /// </summary>
    [HideInInspector]
    public float CurHitCD;
    [HideInInspector]
    public bool IsShow;
    [HideInInspector]
    public bool IsDie;
    [HideInInspector]
    public float Weight;

    [HideInInspector]
    public float CurTemperature;
    /// <summary>
    /// Seconds since the heart last cooled this unit; heating begins once it exceeds
    /// ZZZMgr.AddDelay.
    /// </summary>
    [HideInInspector]
    public float Delay;
    /// <summary>
    /// Set to 1 by Hide and reduced by elapsed time each frame.
    /// </summary>
    [HideInInspector]
    public float Hiding;
    #endregion
    #region 动态变色
    /// <summary>
    /// Tint stops: under the formulas below, StartColor is reached at 0, MiddleColor at 60 and
    /// EndColor at 100.
    /// </summary>
    private Color StartColor = new Color(83 / 255f, 191 / 255f, 1f, 1f);
    private Color MiddleColor = new Color(1f, 149 / 255f, 84 / 255f, 1f);
    private Color EndColor = new Color(253 / 255f, 44 / 255f, 28 / 255f, 1f);
    #endregion
    private SpriteRenderer SR;
    #endregion
    #region 私有变量
    /// <summary>
    /// Set from ZZZMgr.MinusDelay in Show; cooling can begin only after this drops below zero.
    /// </summary>
    private float m_CurMinusDelay = 0;
    [FieldName("特效淡出用时")]
    public float FadeOutTime = 0.2f;
    [FieldName("特效淡入用时")]
    public float FadeInTime = 0.2f;
    public Material Material;
    public SpriteRenderer SpriteRenderer;
    #endregion
    #region 音效
    /// <summary>
    /// Fade tween for the cooling sound; it is killed before each new fade so that fade-in and
    /// fade-out never run together.
    /// </summary>
    private Tween m_AudioTween;
    private AudioSource m_DownAudio;
    #endregion

    private void Start()
    {
        EventMgr.RegisterEvent(EventName.AddSlot, AddSlot);
        // Must run before any Show, which refills HP from m_MaxHp.
        m_MaxHp = m_HP;
        // The Contains check lets Start and a later AddSlot event register the unit without adding
        // it twice.
        if (ZZZMgr.Instance != null && !ZZZMgr.Instance.Items.Contains(this))
        {
            AddSlot(null);
            Weight = ZZZMgr.Instance.InitWeight;
        }
    }

    /// <summary>
    /// Handler for the AddSlot event: adds this unit to ZZZMgr.Items once and clears its dead,
    /// shown, effect and sound state.
    /// </summary>
    private object AddSlot(object[] arg)
    {
        // Re-adds the unit if the list was cleared, then revives it as hidden so Show can run
        // again.
        if (!ZZZMgr.Instance.Items.Contains(this))
        {
            ZZZMgr.Instance.Items.Add(this);
        }
        IsDie = false;
        IsShow = false;
        if (Bomb != null)
        {
            Bomb.SetActive(false);
        }
        if (Up != null)
        {
            Up.ForEach(a => a.enableEmission = false);
        }
        if (Down != null)
        {
            Down.ForEach(a => a.enableEmission = false);
        }
        if (m_DownAudio != null)
        {
            RecyleAudio();
        }
        return null;
    }

    private void OnEnable()
    {
        ResetState();
    }

    /// <summary>
    /// 重置状态
    /// </summary>
    public void ResetState()
    {
        if (Up != null)
        {
            Up.ForEach(a => a.enableEmission = false);
        }
        if (Down != null)
        {
            Down.ForEach(a => a.enableEmission = false);
        }
        if (Bomb != null)
        {
            Bomb.SetActive(false);
        }
        if (m_DownAudio != null)
        {
            RecyleAudio();
        }
        
        // Unity calls OnEnable before Start, so this reset also runs on first enable; the hidden
        // pose is set before the ZZZMgr check, so it applies even without a manager.
        Anim.Play("散热装置隐藏保持");

        if (ZZZMgr.Instance == null)
        {
            return;
        }
        Material.SetFloat("Value", ToolFun.Remap(ZZZMgr.Instance.InitTemperature, 0f, ZZZMgr.Instance.MaxTemperature, -2.5f, 1.6f));
        // Example with InitTemperature 30 and MaxTemperature 100: the ratio 0.3 is not above 0.6,
        // so the tint is Start + 0.5·(Middle − Start), halfway between the two. At exactly 60,
        // both formulas give MiddleColor.
        if (ZZZMgr.Instance.InitTemperature / ZZZMgr.Instance.MaxTemperature > 0.6f)
        {
            SpriteRenderer.color = (MiddleColor + (ZZZMgr.Instance.InitTemperature - 60f) / 40f * (EndColor - MiddleColor));
        }
        else
        {
            SpriteRenderer.color = (StartColor + (ZZZMgr.Instance.InitTemperature) / 60f * (MiddleColor - StartColor));
        }
    }

    #region 散热装置
    /// <summary>
    /// 展示
    /// </summary>
    /// <param name="temperature">初始温度</param>
    /// <param name="first">是否为第一次弹出</param>
    public void Show(float temperature, bool first = false)
    {
        if (IsDie)
        {
            return;
        }
        if (IsShow)
        {
            return;
        }
        // The tint comes from ZZZMgr.InitTemperature, not from the requested temperature.
        // CurTemperature tweens to the requested value over 0.5 s, and Update recolors from it
        // afterwards.
        Material.SetFloat("Value", ToolFun.Remap(ZZZMgr.Instance.InitTemperature, 0f, ZZZMgr.Instance.MaxTemperature, -2.5f, 1.6f));
        if (ZZZMgr.Instance.InitTemperature / ZZZMgr.Instance.MaxTemperature > 0.6f)
        {
            SpriteRenderer.color = (MiddleColor + (ZZZMgr.Instance.InitTemperature - 60f) / 40f * (EndColor - MiddleColor));
        }
        else
        {
            SpriteRenderer.color = (StartColor + (ZZZMgr.Instance.InitTemperature) / 60f * (MiddleColor - StartColor));
        }
        Warning.SetActive(false);
        Anim.Play(first ? "散热装置首次出现" : "出现");
        // IsShow is still false at this point, and this assignment only raises or keeps HP, so the
        // cooldown guard in the setter does not block the refill.
        HP = m_MaxHp;
        IsShow = true;
        Tweens.Add(DOTween.To(() => CurTemperature, x => CurTemperature = x, temperature, 0.5f));
        ZZZMgr.Instance.WeightAdjust(this);
        // Restarts the grace period before the heart can cool this unit.
        m_CurMinusDelay = ZZZMgr.Instance.MinusDelay;
    }

    /// <summary>
    /// 隐藏
    /// </summary>
    public void Hide()
    {
        if (IsDie)
        {
            return;
        }
        if (!IsShow)
        {
            return;
        }
        Anim.Play("隐藏");
        IsShow = false;
        // Hide leaves CurTemperature as it is.
        Hiding = 1;
        if (Up != null)
        {
            Up.ForEach(a => a.enableEmission = false);
        }
        if (Down != null)
        {
            Down.ForEach(a => a.enableEmission = false);
        }
        if (Bomb != null)
        {
            Bomb.SetActive(false);
        }
        if (m_DownAudio != null)
        {
            RecyleAudio();
        }
    }

    /// <summary>
    /// 死亡
    /// </summary>
    public void Die(bool hp)
    {
        if (IsDie)
        {
            return;
        }
        // The dialogue event depends on the death cause: hp is true when HP ran out and false when
        // the unit overheated.
        if (GameManager.Instance.SRZZNumb == 3 && SayMgr.Instance.m_Close)
        {
            if (hp)
            {
                ToolFun.ExecuteEvents($"【通讯对话，80】");
            }
            else
            {
                ToolFun.ExecuteEvents($"【通讯对话，60】");
            }
        }
        // The SRZZNumb check above reads the count before this decrement.
        GameManager.Instance.SRZZNumb--;
        IsDie = true;
        Anim.Play("死亡");
        if (Bomb != null)
        {
            Bomb.SetActive(true);
        }
        if (Up != null)
        {
            Up.ForEach(a => a.enableEmission = false);
        }
        if (Down != null)
        {
            Down.ForEach(a => a.enableEmission = false);
        }
        if (m_DownAudio != null)
        {
            RecyleAudio();
        }
        #region 结束判断
        // The game is over only if every unit in ZZZMgr.Items is dead, including this one, which
        // was marked dead above.
        bool isGameover = true;
        ZZZMgr.Instance.Items.ForEach(a =>
        {
            if (a.IsDie == false)
            {
                isGameover = false;
            }
        });
        #endregion
        // Update returns early for dead units, so this tween redraws the material and tint itself
        // while cooling the display to 0 over 0.25 s.
        Tweens.Add(DOTween.To(() => CurTemperature, x =>
        {
            CurTemperature = x;
            Material.SetFloat("Value", ToolFun.Remap(CurTemperature, 0f, ZZZMgr.Instance.MaxTemperature, -2.5f, 1.6f));
            if (CurTemperature / ZZZMgr.Instance.MaxTemperature > 0.6f)
            {
                SpriteRenderer.color = (MiddleColor + (CurTemperature - 60f) / 40f * (EndColor - MiddleColor));
            }
            else
            {
                SpriteRenderer.color = (StartColor + (CurTemperature) / 60f * (MiddleColor - StartColor));
            }
        }, 0f, 0.25f));
        if (isGameover)
        {
            // The coroutine runs on GameManager rather than on this unit.
            GameManager.Instance.StartCoroutine(BattleManager.Instance.ReStart(true));
        }
    }
    #endregion

    private void Update()
    {
        #region 声音回收
        // Stops the cooling loop once the player dies, even if this unit is still shown.
        if (m_DownAudio != null && Player.Instance != null && Player.Instance.Die)
        {
            RecyleAudio();
        }
        #endregion
        #region 左右显示警告
        if (IsShow && !IsDie && CurTemperature > m_ShowWarningTemperature)
        {
            if (L)
            {
                // Viewport x below −0.05 means the unit is more than 5% beyond the left screen
                // edge; R uses x above 1.05 for the right edge.
                BattlePanel.Instance.WarningL.SetActive((Camera.main.WorldToViewportPoint(transform.position).x < (-0.05f)));
            }
            else if (R)
            {
                BattlePanel.Instance.WarningR.SetActive((Camera.main.WorldToViewportPoint(transform.position).x > 1.05f));
            }
        }
        else
        {
            if (L)
            {
                BattlePanel.Instance.WarningL.SetActive(false);
            }
            else if (R)
            {
                BattlePanel.Instance.WarningR.SetActive(false);
            }
        }
        #endregion
        #region 显示警告
        if (Warning != null)
        {
            // Uses the same conditions as the UI row's exclamation mark.
            if (IsDie || IsShow == false || CurTemperature < m_ShowWarningTemperature)
            {
                Warning.SetActive(false);
            }
            else
            {
                Warning.SetActive(true);
            }
        }
        #endregion
        #region 散热装置
        // Hiding and the hit cooldown count down every frame, even while the unit is dead or hidden.
        Hiding -= Time.deltaTime;
        CurHitCD -= Time.deltaTime;
        // Everything below runs only for a live, shown unit while ZZZMgr is started, timing and
        // displaying heat sinks.
        if (IsDie)
        {
            return;
        }
        if (!IsShow)
        {
            return;
        }
        if (ZZZMgr.Instance == null || ZZZMgr.Instance.ZZZStart == false)
        {
            return;
        }
        if (ZZZMgr.Instance.StartT == false)
        {
            return;
        }
        if (ZZZMgr.Instance.m_ShowSanReZhuangZhi == false)
        {
            return;
        }
        m_CurMinusDelay -= Time.deltaTime;
        // uiGo is never assigned in this class, so this text update depends on other code setting
        // it.
        if (uiGo != null)
        {
            uiGo.Text.text = CurTemperature.ToString();
        }
        Material.SetFloat("Value", ToolFun.Remap(CurTemperature, 0f, ZZZMgr.Instance.MaxTemperature, -2.5f, 1.6f));
        if (CurTemperature / ZZZMgr.Instance.MaxTemperature > 0.6f)
        {
            SpriteRenderer.color = (MiddleColor + (CurTemperature - 60f) / 40f * (EndColor - MiddleColor));
        }
        else
        {
            SpriteRenderer.color = (StartColor + (CurTemperature) / 60f * (MiddleColor - StartColor));
        }

        // Cooling branch: it returns early, so the heating logic below is skipped and Delay
        // restarts from zero.
        if (Vector2.Distance(Player.Heart.transform.position, transform.position) < ZZZMgr.Instance.SanReRadius && m_CurMinusDelay < 0)
        {
            if (Up != null)
            {
                Up.ForEach(a => a.enableEmission = false);
            }
            if (Down != null)
            {
                Down.ForEach(a => a.enableEmission = true);
            }
            CurTemperature -= Time.deltaTime * ZZZMgr.Instance.MinusSpeed;
            #region 音效
            if (m_DownAudio == null)
            {
                // The sound starts silent and fades up to its own volume over 0.5 s; loop is
                // forced on so it lasts while cooling continues.
                m_DownAudio = AudioMgr.PlaySound(ZZZMgr.Instance.DownClip, AudioMgr.AudioType.Sound, true, false);
                float t = m_DownAudio.volume;
                m_DownAudio.volume = 0;
                m_DownAudio.loop = true;
                m_AudioTween.Kill();
                m_AudioTween = DOTween.To(() => m_DownAudio.volume, x => m_DownAudio.volume = x, t, 0.5f);
            }
            #endregion
            // Cooling to zero hides the unit instead of killing it.
            if (CurTemperature <= 0)
            {
                Hide();
            }
            Delay = 0;
            return;
        }
        // Leaving the radius, or standing in it during the grace period, counts toward AddDelay.
        Delay += Time.deltaTime;
        #region 音效
        if (m_DownAudio != null)
        {
            RecyleAudio();
        }
        #endregion
        if (Delay > ZZZMgr.Instance.AddDelay)
        {
            if (Up != null)
            {
                Up.ForEach(a => a.enableEmission = true);
            }
            if (Down != null)
            {
                Down.ForEach(a => a.enableEmission = false);
            }
            CurTemperature += Time.deltaTime * ZZZMgr.Instance.AddSpeed;
            // Clamped before Die, so the death tween starts from exactly MaxTemperature.
            if (CurTemperature >= ZZZMgr.Instance.MaxTemperature)
            {
                CurTemperature = ZZZMgr.Instance.MaxTemperature;
                Die(false);
            }
        }
        else
        {
            if (Up != null)
            {
                Up.ForEach(a => a.enableEmission = false);
            }
            if (Down != null)
            {
                Down.ForEach(a => a.enableEmission = false);
            }
        }
        #endregion
    }

    #region 音效
    /// <summary>
    /// Fades out over 0.5 s and returns the source to AudioMgr after 1000 ms. The local copy keeps
    /// the source for the closures after m_DownAudio is cleared, so a new cooling sound can start
    /// at once.
    /// </summary>
    public void RecyleAudio()
    {
        if (m_DownAudio != null)
        {
            m_AudioTween.Kill();
            m_DownAudio.loop = false;

            AudioSource audio = m_DownAudio;
            m_AudioTween = DOTween.To(() => audio.volume, x => audio.volume = x, 0, 0.5f);
            TimeManager.Timer.AddTimeTask(a =>
            {
                AudioMgr.RecyleAudio(audio);
            }, 1000d, TimeUnit.Millisecond, 1);
            m_DownAudio = null;
        }
    }
    #endregion
    private void OnDestroy()
    {
        if (uiGo != null)
        {
            Destroy(uiGo.gameObject);
        }
        // Unregisters the handler that Start registered.
        EventMgr.UnRegisterEvent(EventName.AddSlot, AddSlot);
    }

    #region 点击及碰撞
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // An enemy bullet is consumed through OnHit and costs one HP; enemy-tagged colliders cost
        // one HP without being consumed.
        if (collision.GetComponentInParent<Bullet>() != null && collision.GetComponentInParent<Bullet>().isFromEnemy)
        {
            collision.GetComponentInParent<Bullet>().OnHit(collision.GetComponentInParent<Bullet>().transform.position, null);
            HP--;
            // HP drops before the cooldown is armed, so the first hit always lands.
            if (CurHitCD <= 0) CurHitCD = HitCD;
        }
        else if (collision.tag == TagEnum.EnemyClone.ToString() || collision.tag == TagEnum.EnemyClone1.ToString() || collision.tag == TagEnum.BossCore.ToString())
        {
            HP--;
            if (CurHitCD <= 0) CurHitCD = HitCD;
        }
    }
    #endregion
}
