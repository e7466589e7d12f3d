/*
 * Drives a launched projectile that, unless New is set, waits for the Track flags to allow a shot,
 * then flies along its up axis at Speed and can steer toward Player.Heart. On first contact with a
 * Ground-tagged collider it spawns a following emitter and starts a camera shake, sounds and
 * effects. It then tweens itself InsertDepth further down and destroys itself. OnDestroy releases
 * the effect, shake task and emitter, whichever way the object ended.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
///  重写
/// </summary>
public class NewMoon : Patrol
{
    public bool New;
    [FieldName("飞行速度")]
    public float Speed;
    [FieldName("是否时时追踪主角")]
    public bool Trace;
    [FieldName("追踪强度")]
    public float TraceStrength;
    [FieldName("溅射发射器预制体")]
    public GameObject Emitter;
    [FieldName("发射器相对于地面的偏移")]
    public float OffsetY;
    [FieldName("插入时长范围")]
    public Vector2 TimeRange;
    [FieldName("插入深度")]
    public float InsertDepth;
    [FieldName("顺时针")]
    public bool Dir;
    [EnumName("撞地瞬间音效")]
    public EnumAudioClip Clip;
    [EnumName("持续撞击音效")]
    public EnumAudioClip ClipDuration;
    [FieldName("撞击瞬间特效")]
    public GameObject Effect;
    [FieldName("特效Y值")]
    public float EffectY;
    [FieldName("撞击持续特效")]
    public GameObject EffectDuration;
    [FieldName("角度相差小于多少可射出")]
    public float ShootAngleRange = 2;
    private CameraShakeMgr.ShakeTask m_ShakeTask;
    private GameObject m_EmitterGo;
    /// <summary>
    /// Lets the first flying frame detach the TransformFollow exactly once.
    /// </summary>
    bool m_NotShooting = true;
    /// <summary>
    /// Set on the first ground contact; blocks both launching and repeated insertion.
    /// </summary>
    bool m_Insert;
    private GameObject m_Effect;

    public override void Update()
    {
        base.Update();
        if (!New)
        {
            if (Track.FullCanShoot && ShootEffectEnable == false && !m_Insert)
            {
                // A full shot flies straight without tracking.
                Trace = false;
                ShootEffectEnable = true;
            }
            else if (Track.CanShoot && ShootEffectEnable == false && !m_Insert)
            {
                float ang = Vector2.SignedAngle(Vector2.right, Player.Heart.position - transform.position);
                // Launches only when the current heading is within ShootAngleRange degrees of the
                // direction to Player.Heart; launching consumes CanShoot and raises
                // Track.SpeedRate for later shots.
                if (Mathf.Abs(Vector2.SignedAngle(Vector2.right, transform.up) - ang) < ShootAngleRange)
                {

                    Track.CanShoot = false;
                    Track.SpeedRate += Track.AddSpeedRate;
                    ShootEffectEnable = true;
                }
            }
        }

        
        if (ShootEffectEnable)
        {
            if (m_NotShooting)
            {
                m_NotShooting = false;
                transform.GetComponent<TransformFollow>().Enable = false;
            }
            if (Trace)
            {
                var offset = Player.Heart.position - transform.position;
                var dir = transform.up;
                float ang = Vector2.SignedAngle(dir, offset);

                var cur = transform.eulerAngles;
                // Eases the z angle toward the target: with ang 30, deltaTime 0.02 and
                // TraceStrength 5 the factor is 0.1, turning 3 degrees this frame.
                transform.eulerAngles = Vector3.Lerp(cur, new Vector3(cur.x, cur.y, cur.z + ang), Time.deltaTime * TraceStrength);
            }
            transform.Translate(Speed * Time.deltaTime * transform.up, Space.World);
        }


    }

    public override void OnTriggerStay2D(Collider2D collision)
    {
        base.OnTriggerStay2D(collision);
        if (collision.tag == TagEnum.Ground.ToString() && !m_Insert)
        {
            m_Insert = true;
            ShootEffectEnable = false;
            m_EmitterGo = Instantiate(Emitter);
            // Placed at this object's x and the ground collider's y plus OffsetY, then made to
            // follow this object.
            m_EmitterGo.transform.position = new Vector3(transform.position.x, collision.transform.position.y + OffsetY);
            m_EmitterGo.GetComponent<TransformFollow>().Target = transform;

            m_ShakeTask = CameraShakeMgr.SetVibration(EnumBind.BigMoonCameraShake);
            AudioMgr.PlaySound(Clip, AudioMgr.AudioType.Sound, true);
            AudioMgr.PlaySound(ClipDuration, AudioMgr.AudioType.Sound, true);
            if (Effect != null)
            {
                ToolFun.ShowEffect(Effect, new Vector3(transform.position.x, EffectY));
            }
            if(EffectDuration != null)
            {
                m_Effect = ToolFun.ShowEffect(EffectDuration, new Vector3(transform.position.x, EffectY), false);
                m_Effect.GetComponent<TransformFollow>().Target = transform;
            }
            // Moves along its heading until it is InsertDepth lower: dividing by up.y scales the
            // step so that the vertical drop equals InsertDepth.
            float time = Mathf.Abs(InsertDepth / transform.up.y);
            Vector3 target = transform.position + time * transform.up;
            float ang = Vector2.SignedAngle(Vector2.right, transform.up);
            // A straight-down dive (angle -90) takes TimeRange.x and each degree off vertical adds
            // a share, so with TimeRange (0.5, 1.5) a 45-degree dive gives 0.5 + 1/90*45 = 1.0
            // seconds.
            float duration = TimeRange.x + (TimeRange.y - TimeRange.x) / 90 * Mathf.Abs(ang + 90);
            transform.DOMove(target, duration).SetEase(Ease.Linear).SetUpdate(UpdateType.Fixed).onComplete += () => 
            {
                if(m_Effect != null)
                {
                    Destroy(m_Effect);
                }
                Destroy(this.gameObject);
            };

        }   
    }

    public override void OnDestroy()
    {
        if (m_Effect != null)
        {
            Destroy(m_Effect);
        }
        if (m_ShakeTask != null)
        {
            CameraShakeMgr.DelTask(m_ShakeTask);
        }
        this.DestroySafe(m_EmitterGo);
        base.OnDestroy();
    }
}
