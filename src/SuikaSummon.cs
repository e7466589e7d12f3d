/*
 * Runs a small summoned unit that is launched upward, lands, walks toward the player and finally
 * pounces and explodes. Start waits for base initialisation before adding the launch force. While
 * grounded, each Update pins the unit to height Y, plays the landing once and holds for FallDelay.
 * After that it walks or starts its single pounce, with m_CanMove (set via CanMove) deciding which
 * is allowed. The pounce's tweens end in Bomb, and touching a BossCore-tagged collider after
 * landing also calls Bomb.
 */
using DG.Tweening;
using System.Threading.Tasks;
using UnityEngine;

public class SuikaSummon : Patrol
{
    [FieldName("射出的速度")]
    public float ShootForce;
    [FieldName("触发飞扑的距离")]
    public float Interval;
    [FieldName("检测范围")]
    public Vector2 CheckBoxSize;
    [FieldName("检测层级")]
    public LayerMask LayerMask;
    [FieldName("飞扑Y高度范围")]
    public Vector2 FeiPuY;
    [FieldName("飞扑最高点时间比例")]
    public float FeiPuYTimeRate;
    public Ease UpEase;
    public Ease DownEase;
    [FieldName("飞扑固定范围")]
    public Vector2 FeiPuRange;
    [FieldName("飞扑误差范围")]
    public Vector2 RandomR;
    [FieldName("飞扑最小距离")]
    public float MinDistance;
    [FieldName("飞扑用时范围")]
    public Vector2 FeiPuTime;
    [FieldName("爆炸特效")]
    public GameObject BombEffect;
    [FieldName("落地特效")]
    public GameObject FallEffecet;
    [FieldName("爆炸半径")]
    public float BombRadius;
    [FieldName("转向检测CD")]
    public float CheckCD;
    [FieldName("移动速度")]
    public float MoveSpeed;
    [EnumName("飞扑音效")]
    public EnumAudioClip FeipuClip;
    [FieldName("能被Boss击杀")]
    public bool CanKillByBoss = true;
    private float m_CanMove = 1f;
    /// <summary>
    /// 转向检测
    /// </summary>
    private float m_CheckCD;
    private bool m_FeiPu = false;
    private bool m_LuoDiBaoZha = false;
    private Tween Tween_X;
    private Tween Tween_Y;
    private Animator m_Anim;
    private Transform m_Facade;
    private bool m_FallFinish;
    /// <summary>
    /// Reading this property has a side effect: the first overlap sets m_FallFinish, which then
    /// stays true and enables the BossCore trigger check.
    /// </summary>
    public bool IsGround
    {
        get
        {
            var col = Physics2D.OverlapBox(transform.position, CheckBoxSize, 0, LayerMask);
            if (col != null)
            {
                m_FallFinish = true;
            }
            return col != null;
        }
    }
    [FieldName("开始移动延时")]
    public float FallDelay;
    [FieldName("移动的高度")]
    public float Y;
    bool Falling;
    int m_Dir;

    protected override async void Start()
    {
        m_Facade = transform.GetChild(0).GetChild(0);
        m_Anim = GetComponent<Animator>();
        base.Start();
        // This polls every 20 ms until m_InitFinish is set, and only then adds the launch force.
        while (!m_InitFinish)
        {
            await Task.Delay(20);
        }
        GetComponent<Rigidbody2D>().AddForce(transform.up * ShootForce, ForceMode2D.Force);
    }
    public void CanMove(int canMove)
    {
        m_CanMove = canMove;
    }
    object StartMove(object[] arg)
    {
        // Clearing FallDelay ends the grounded hold on the next Update.
        FallDelay = 0;
        return null;
    }

    /// <summary>
    /// 落地
    /// </summary>
    public void Fall()
    {
        Falling = true;
        m_Anim.Play("小萃香落地");
        if (FallEffecet != null)
        {
            ToolFun.ShowEffect(FallEffecet, transform.position, true);
        }
    }

    public override void Update()
    {
        base.Update();
        // While grounded, velocity and rotation are cleared and y is pinned to Y every frame. Fall
        // runs only once because it sets Falling.
        if (IsGround)
        {
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            transform.eulerAngles = Vector3.zero;
            transform.position = new Vector3(transform.position.x, Y, 0);
            if (!Falling)
            {
                Fall();
            }
            // Returning here also skips the pounce/walk decision and the m_CheckCD countdown until
            // FallDelay runs out.
            if (FallDelay > 0)
            {
                FallDelay -= Time.deltaTime;
                return;
            }
        }
        if (IsGround && !m_FeiPu)
        {
            // A pounce needs the player within Interval and m_CanMove at 0; anything else walks.
            // Because m_FeiPu is never cleared, this block stops running after one pounce.
            if (Vector2.Distance(Player.Heart.transform.position,transform.position) < Interval && m_CanMove == 0)
            {
                FeiPu();
            }
            else
            {
                FollowMove();
            }
        }
        m_CheckCD -= Time.deltaTime;
    }

    /// <summary>
    /// 跳向玩家移动
    /// </summary>
    private void FollowMove()
    {
        // Direction is re-read only after m_CheckCD runs down, so the unit keeps heading one way
        // for CheckCD seconds. The walk animation plays even when m_CanMove is not 1.
        if (m_CheckCD <= 0)
        {
            m_Dir = Player.Heart.transform.position.x > transform.position.x ? 1 : -1;
            m_CheckCD = CheckCD;
        }
        if (m_CanMove == 1)
        {
            transform.Translate(new Vector3(m_Dir * MoveSpeed * Time.deltaTime, 0, 0));
        }
        if (m_Dir == 1)
        {
            m_Anim.Play("小萃香移动1");
        }
        else
        {
            m_Anim.Play("小萃香移动");
        }
    }
    /// <summary>
    /// 飞扑
    /// </summary>
    private void FeiPu()
    {
        m_FeiPu = true;
        AudioMgr.PlaySound(FeipuClip, AudioMgr.AudioType.Sound);
        if (transform.position.x > Player.Instance.transform.position.x)
        {
            m_Anim.Play("小萃香飞扑");
        }
        else
        {
            m_Anim.Play("小萃香飞扑1");
        }
        var toX = 0f;
        var t = Random.Range(FeiPuTime.x, FeiPuTime.y);
        // A non-zero FeiPuRange lands a random fixed distance toward the player. Otherwise the
        // target is the player's x plus RandomR noise, pushed out to at least MinDistance: with
        // the unit at 0, the player at 1, noise 0.2 and MinDistance 2, the target 1.2 becomes 2.
        if (FeiPuRange != Vector2.zero)
        {
            var dir = Player.Instance.transform.position.x > transform.position.x ? 1 : -1;
            toX = transform.position.x + dir * Random.Range(FeiPuRange.x, FeiPuRange.y);
        }
        else
        {
            toX = Player.Instance.transform.position.x + Random.Range(RandomR.x, RandomR.y);
            if (Mathf.Abs(toX - transform.position.x) < MinDistance)
            {
                if (toX > transform.position.x)
                {
                    toX = transform.position.x + MinDistance;
                }
                else
                {
                    toX = transform.position.x - MinDistance;
                }
            }
        }
        Tween_X = transform.DOMoveX(toX, t).SetEase(Ease.Linear);
        var r = Random.Range(FeiPuY.x, FeiPuY.y);
        // Y rises by r, and the callback then drops it by r from the peak, so the unit returns to
        // its start height as X finishes. Bomb runs when that descent completes.
        Tween_Y = transform.DOMoveY(transform.position.y + r, t * FeiPuYTimeRate).SetEase(UpEase);
        Tween_Y.onComplete += () =>
        {
            Tween_Y = transform.DOMoveY(transform.position.y - r, t * (1 - FeiPuYTimeRate)).SetEase(DownEase);
            Tween_Y.onComplete += () =>
            {
                Bomb();
            };
        };
    }
    void Bomb()
    {
        Tween_X.Kill();
        Tween_Y.Kill();
        // The player is hit only inside BombRadius and in State.Normal, and Die is called whether
        // or not the hit lands.
        if (Vector2.Distance(Player.Heart.transform.position, transform.position) < BombRadius &&
            Player.CurrentState.State == State.Normal)
        {
            Player.Instance.Hit();
        }
        ToolFun.ShowEffect(BombEffect, transform.position, true);
        Die(false, 0.05f);
    }

    public override void OnDestroy()
    {
        Tween_X.Kill();
        Tween_Y.Kill();
        base.OnDestroy();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // This applies only after the first landing. Setting m_FeiPu before Bomb stops Update from
        // starting a walk or pounce.
        if (m_FallFinish)
        {
            if (collision.tag == TagEnum.BossCore.ToString())
            {
                if (CanKillByBoss)
                {
                    m_FeiPu = true;
                    Bomb();
                }
            }
        }
    }

}
