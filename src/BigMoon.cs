/*
 * Drives a moon projectile that rides a patrol track until launched, flies along its up axis and
 * sinks into the ground on contact. Update launches it when the track sets FullCanShoot, or sets
 * CanShoot while its up axis points at the player's heart within ShootAngleRange degrees. Ground
 * contact spawns the emitter prefab, sounds, effects and a camera shake, sinks the moon and then
 * destroys it. OnDestroy removes what it created.
 */
using DG.Tweening;
using UnityEngine;

public class BigMoon : Patrol
{
    [FieldName("角度相差小于多少可射出")] public float ShootAngleRange = 2;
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
    [EnumName("撞地瞬间音效")] public EnumAudioClip Clip;
    [EnumName("持续撞击音效")] public EnumAudioClip ClipDuration;
    [FieldName("撞击瞬间特效")] public GameObject Effect;
    [FieldName("特效Y值")] public float EffectY;
    [FieldName("撞击持续特效")] public GameObject EffectDuration;
    private CameraShakeMgr.ShakeTask m_ShakeTask;
    private GameObject m_EmitterGo;
    private bool m_NotShooting = true;
    
    
    private bool m_Insert;
    private GameObject m_Effect;

    public override void Update()
    {
        base.Update();
        if (Track.FullCanShoot && !ShootEffectEnable && !m_Insert)
        {
            Trace = false;
            ShootEffectEnable = true;
        }
        else if (Track.CanShoot && !ShootEffectEnable && !m_Insert)
        {
            float curangle = Vector2.SignedAngle(Vector2.right, (Vector2) (Player.Heart.position - transform.position));
            if (Mathf.Abs(Vector2.SignedAngle(Vector2.right, transform.up) - curangle) < ShootAngleRange)
            {
                // Launching consumes CanShoot and raises the track's SpeedRate by AddSpeedRate.
                Track.CanShoot = false;
                Track.SpeedRate += Track.AddSpeedRate;
                ShootEffectEnable = true;
            }
        }

        if (ShootEffectEnable)
        {
            // Runs once per moon: it detaches from TransformFollow, clears the patrol parent's
            // Child and restarts that track's shoot cooldown at ShootInterval.
            if (m_NotShooting)
            {
                m_NotShooting = false;
                transform.GetComponent<TransformFollow>().Enable = false;
                transform.GetComponent<TransformFollow>().Target.GetComponent<PatrolParent>().Child = null;
                Track track = transform.GetComponent<TransformFollow>().Target.parent.GetComponent<Track>();
                track.CurShootCD = track.ShootInterval;
            }

            if (Trace)
            {
                Vector2 dir = Player.Heart.position - transform.position;
                float angle = Vector2.SignedAngle(transform.up, dir);
                Vector3 e = transform.eulerAngles;
                // Each frame turns a deltaTime times TraceStrength fraction of the way toward the
                // player.
                transform.eulerAngles = Vector3.Lerp(e, new Vector3(e.x, e.y, e.z + angle), Time.deltaTime * TraceStrength);
            }

            // The increment added at launch is subtracted again: SpeedRate 1.5 with AddSpeedRate
            // 0.5 moves at Speed times 1.
            transform.Translate(transform.up * Time.deltaTime * Speed * (Track.SpeedRate - Track.AddSpeedRate), Space.World);
        }
    }

    public override void OnTriggerStay2D(Collider2D collision)
    {
        base.OnTriggerStay2D(collision);
        if (collision.tag == TagEnum.Ground.ToString())
        {
            // m_Insert makes the landing run once and also blocks launching in Update.
            if (!m_Insert)
            {
                m_Insert = true;
                ShootEffectEnable = false;
                m_EmitterGo = GameObject.Instantiate(Emitter);
                // The emitter sits at the moon's x and the ground collider's y plus OffsetY, then
                // follows the moon.
                m_EmitterGo.transform.position = new Vector3(transform.position.x, collision.transform.position.y + OffsetY, 0);

                m_EmitterGo.GetComponent<TransformFollow>().Target = transform;

                AudioMgr.PlaySound(Clip, AudioMgr.AudioType.Sound);
                AudioMgr.PlaySound(ClipDuration, AudioMgr.AudioType.Sound);

                if (Effect != null)
                {
                    ToolFun.ShowEffect(Effect, new Vector3(transform.position.x, EffectY), true);
                }

                if (EffectDuration != null)
                {
                    m_Effect = ToolFun.ShowEffect(EffectDuration, new Vector3(transform.position.x, EffectY), false);
                    m_Effect.GetComponent<TransformFollow>().Target = transform;
                }

                m_ShakeTask = CameraShakeMgr.SetVibration(EnumBind.BigMoonCameraShake);
                // This is a distance along up whose vertical part equals InsertDepth: depth 2 with
                // up.y of -0.5 gives 4 units along up.
                float insertTime = Mathf.Abs(InsertDepth / transform.up.y);
                Vector3 targetPos = transform.position + insertTime * transform.up;
                float angle = Vector2.SignedAngle(Vector2.right, transform.up);
                // Sink time grows with tilt away from straight down: angle -90 gives TimeRange.x,
                // and 0 gives TimeRange.y. With a range of (1, 3), -45 gives 1 + 2/90 × 45 = 2
                // seconds.
                float time = TimeRange.x + (TimeRange.y - TimeRange.x) / 90f * Mathf.Abs(angle + 90);
                // When the sink ends, the duration effect and the moon are destroyed, which
                // triggers the cleanup in OnDestroy.
                transform.DOMove(targetPos, time, false).SetUpdate(UpdateType.Fixed).SetEase(Ease.Linear).onComplete += () =>
                {
                    if (m_Effect != null)
                    {
                        Destroy(m_Effect);
                    }
                    
                    Destroy(gameObject);
                };
            }
        }
    }

    public override void OnDestroy()
    {
        if (m_Effect != null)
        {
            Destroy(m_Effect);
        }

        // These checks cover destruction before landing, when no shake task or effect exists yet.
        if (m_ShakeTask != null)
        {
            CameraShakeMgr.DelTask(m_ShakeTask);
        }
        
        this.DestroySafe(m_EmitterGo);
        base.OnDestroy();
    }
}
