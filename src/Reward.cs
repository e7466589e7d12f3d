/*
 * A pickup spawned by RewardTool. On Start it is pushed up and toward the player's side. After it
 * touches the ground, it floats and drifts with OtherMoveManager's delta. When the player's core
 * touches it, it plays an effect and sound, shows an optional screen-space popup, runs the Effect
 * event string and flings out fragments that fade, then the pickup is destroyed. Des ends it early
 * when Lifetime runs out or on the 清理战场 and BossDes events, and the 吸入 event turns on its
 * TransformFollow.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;

/// <summary>
/// 怪物掉下来的奖励
/// </summary>
public class Reward : MonoBehaviour
{
    [FieldName("效果UI要创建的位置")]
    public Transform UITrans;

    [FieldName("效果UI预制体")]
    public GameObject UIPrefab;
    [UnityEngine.HideInInspector]
    [FieldName("效果")]
    public string Effect;
   
    [FieldName("生命周期")]
    public float Lifetime;

    [FieldName("每间隔一米力度")]
    public float ForceRate;
    [FieldName("力度范围")]
    public Vector2 ForceRange;

    [FieldName("吃到时的特效")]
    public GameObject EatEffect;
    [EnumName("吃到的音效")]
    public EnumAudioClip EatClip;

    
    [FieldName("销毁特效")]
    public GameObject DesEffect;

    [FieldName("动画控制组件")]
    public Animator Anim;

    /// <summary>
    /// Set on the first ground contact; from then on, Update adds OtherMoveManager's per-frame
    /// delta to the position.
    /// </summary>
    private bool m_CanOtherMove;

    [UnityEngine.Header("碎片")]
    public List<GameObject> Clips;
    [FieldName("碎片1随机角度范围")]
    public Vector2 AngleRange1;
    [FieldName("碎片2随机角度范围")]
    public Vector2 AngleRange2;
    [FieldName("碎片炸出去的力度范围")]
    public Vector2 ClipForceRange;
    [FieldName("淡出用时")]
    public float FadeTime;
    [FieldName("淡出延时")]
    public float Delay;
    private GameObject m_Go;
    private void Start()
    {
        EventMgr.RegisterEvent("清理战场", Des);
        EventMgr.RegisterEvent(EventName.BossDes, Des);
        // The angle is 45 degrees (up and right) when the player's heart lies to the right,
        // otherwise 135 (up and left). The strength is ForceRate times the horizontal distance,
        // clamped to ForceRange: with ForceRate 10, distance 3 and range (20, 50) the force is 30,
        // and distance 1 gives 20.
        float angle = (Player.Heart.transform.position.x - transform.position.x > 0 ? 45 : 135);
        GetComponentInChildren<Rigidbody2D>().AddForce(new Vector2(Mathf.Cos(angle * Mathf.PI / 180), Mathf.Sin(angle * Mathf.PI / 180)) * Mathf.Clamp(ForceRate * Mathf.Abs(transform.position.x - Player.Heart.transform.position.x), ForceRange.x, ForceRange.y), ForceMode2D.Force);
        EventMgr.RegisterEvent("吸入", XiRu);
    }
    private object XiRu(object[] arg)
    {
        GetComponent<TransformFollow>().Enable = true;
        return null;
    }
    void Update()
    {
        // Lifetime counts down in seconds from the inspector value. Once it goes negative, the
        // pickup is destroyed through Des, like any clearing event.
        Lifetime -= Time.deltaTime;
        if (Lifetime < 0)
        {
            Des(null);
        }
        if (m_CanOtherMove)
        {
            transform.position += (Vector3)Singleton<OtherMoveManager>.Instance.MoveDelta();
        }
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        // On ground contact the pickup stops, plays its float animation and turns off its collider
        // and gravity, so it rests in place and only the drift moves it.
        if (collision.collider.tag == TagEnum.Ground.ToString())
        {
            m_CanOtherMove = true;
            GetComponentInChildren<Rigidbody2D>().velocity = Vector2.zero;
            Anim.Play("上下浮动动画");
            GetComponent<Collider2D>().enabled = false;
            GetComponent<Rigidbody2D>().gravityScale = 0;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // PlayerCore eats the pickup; Rebound mirrors its horizontal velocity and keeps the
        // vertical part.
        if (collision.tag == TagEnum.PlayerCore.ToString())
        {
            Eat();
        }
        else if (collision.tag == TagEnum.Rebound.ToString())
        {
            Vector2 v = GetComponentInChildren<Rigidbody2D>().velocity;
            GetComponentInChildren<Rigidbody2D>().velocity= new Vector2(-v.x, v.y);
        }
    }
    /// <summary>
    /// Guards Eat so that a second trigger before the object is destroyed does not pay out twice.
    /// </summary>
    bool m_Enable = true;
    /// <summary>
    /// 被吃到
    /// </summary>
    private void Eat()
    {
        if(!m_Enable)
        {
            return;
        }
        m_Enable = false;
        ToolFun.ShowEffect(this.EatEffect, transform.position);
        AudioMgr.PlaySound(this.EatClip, AudioMgr.AudioType.Sound);
        if (UIPrefab != null)
        {
            // The popup lives under DynamicPanel at the screen position of UITrans. AutoAdjustAn
            // gets the world position, and the popup is destroyed after 2 s.
            m_Go = Instantiate(this.UIPrefab, DynamicPanel.Instance.transform);
            Vector3 pos = Camera.main.WorldToScreenPoint(UITrans.position);
            m_Go.transform.position = pos + new Vector3(0, 0, 0);
            m_Go.AddComponent<AutoAdjustAn>().Pos= UITrans.position;
            Destroy(m_Go, 2);
        }
        // Effect is the first half of the string that RewardTool passed to CreateRewardGo.
        ToolFun.ExecuteEvents(this.Effect, null);
        int index = 0;
        Clips.ForEach(a =>
        {
            GameObject go = Instantiate(a);
            go.transform.position = transform.position;
            // The fade starts Delay seconds later and lasts FadeTime. The null check covers a
            // fragment already destroyed by the 5 s Destroy below.
            TimeManager.Timer.AddTimeTask(b => { if(go!=null)go.GetComponent<SpriteRenderer>().DOFade(0, FadeTime).SetEase(Ease.Linear); }, Delay * 1000, TimeUnit.Millisecond, 1);
            Vector2 forceDir = Vector2.zero;
            // Only the first fragment uses AngleRange2; every later one uses AngleRange1. The
            // angle in degrees becomes a unit direction, scaled by a random strength from
            // ClipForceRange.
            if (index == 0)
            {
                float angle = UnityEngine.Random.Range(AngleRange2.x, AngleRange2.y);
                forceDir = new Vector3(Mathf.Cos(angle * Mathf.PI / 180), Mathf.Sin(angle * Mathf.PI / 180));
            }
            else
            {
                float angle = UnityEngine.Random.Range(AngleRange1.x, AngleRange1.y);
                forceDir = new Vector3(Mathf.Cos(angle * Mathf.PI / 180), Mathf.Sin(angle * Mathf.PI / 180));
            }
            go.GetComponent<Rigidbody2D>().AddForce(forceDir*UnityEngine.Random.Range(ClipForceRange.x, ClipForceRange.y), ForceMode2D.Force);
            Destroy(go, 5);
            index++;
        }
        
        );
        Des(null);
    }
    /// <summary>
    /// The timeout, Eat and both clearing events all end here, so each path shows DesEffect before
    /// the object goes.
    /// </summary>
    private object Des(object[] objs)
    {
        ToolFun.ShowEffect(this.DesEffect, transform.position);
        Destroy(gameObject);
        return null;
    }

    private void OnDestroy()
    {
        // Unregistering here keeps the event manager from calling handlers of a destroyed pickup.
        EventMgr.UnRegisterEvent("清理战场", Des);
        EventMgr.UnRegisterEvent("吸入", XiRu);
        EventMgr.UnRegisterEvent(EventName.BossDes, Des);
    }
}
