/*
 * Turns its child transforms into anchors spread evenly on a circle of radius Distance and rotates
 * the whole ring each frame, with speed and radius driven by looping tween schedules. Each anchor
 * carries a PatrolParent whose Child is the object following it; a missing Child is queued and
 * respawned one at a time after RecoverInterval. Update also counts down lifetime and shoot timers
 * and raises CanShoot and FullCanShoot for the children to read. When the lifetime runs out, Stop
 * detaches the anchors and kills or destroys their children.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class Track : MonoBehaviour
{
    [System.Serializable]
    public struct SimpleRotate
    {
        public bool Open;
        public float Speed;
    }

    /// <summary>
    /// Only adds 180 degrees to each anchor's angle in ReNew; the ring's spin direction comes from
    /// the sign of the rotate speed.
    /// </summary>
    [FieldName("顺时针")]
    public bool Shun = true;
    [FieldName("生命周期")]
    public float LifeTime;
    [FieldName("离中心点距离")]
    public float Distance;
    [FieldName("子物体调整朝向")]
    public bool IsRotate;
    [FieldName("旋转速度")]
    public float RotateSpeed;

    [Header("简单旋转配置")]
    public SimpleRotate SimpleRotateData;

    [Header("速率")]
    public List<float> SpeedRateList;

    [HideInInspector]
    public float StartSmooth;
    [HideInInspector]
    public float FollowSmooth;
    [HideInInspector]
    public float SmoothTweenTime;
    [HideInInspector]
    public Ease SmoothEase;

    [HideInInspector]
    public List<SurroundsMgr.RailData.Data> RotateSpeedData;
    [HideInInspector]
    public List<SurroundsMgr.RailData.Data> DistanceData;

    [HideInInspector]
    public float RecoverInterval;
    [HideInInspector]
    public List<GameObject> Prefabs;
    [HideInInspector]
    public SurroundsMgr Parent;
    [HideInInspector]
    public float ShootDelay = 10;
    [HideInInspector]
    public float ShootInterval;
    [HideInInspector]
    public float FullShootCountDown = 99;
    [HideInInspector]
    public float AddSpeedRate = 10;
    [HideInInspector]
    public float CurShootCD;
    [HideInInspector]
    public float SpeedRate = 1;
    public bool CanShoot { get; set; }
    public bool FullCanShoot { get; set; }

    [HideInInspector]
    public bool CreateFinish;

    /// <summary>
    /// Anchor indexes whose child is gone, oldest first; ChildRebirth refills them strictly in this
    /// order.
    /// </summary>
    private Queue<int> MissingChildQueue = new Queue<int>();
    /// <summary>
    /// Kept at 9999 while idle so the countdown does not reach zero until ChildRebirth lowers it to
    /// RecoverInterval.
    /// </summary>
    private float m_RecoverCD = 9999;
    private Tween m_RotateTween;
    private Tween m_DistanceTween;

    private float m_LifeTime;
    void Start()
    {       
        if (LifeTime == 1e+08f) { m_LifeTime = LifeTime; }
    }

    private float m_OldCount;
    private float m_OldDistance;
    public void OnInit()
    {
        m_LifeTime = LifeTime;

        StartCoroutine(StartRotate());
        StartCoroutine(StartDistance());
    }

    IEnumerator StartRotate()
    {
        bool first = true;
        // Loops over the schedule for as long as it has entries: the first entry is applied
        // instantly once, every later step tweens from the current speed and then holds. Example:
        // entries (10, 0 s, 1 s) and (30, 2 s, 1 s) give speed 10 for 1 s, a 2 s tween to 30, a 1
        // s hold, then a zero-length tween back to 10.
        while (RotateSpeedData != null && RotateSpeedData.Count > 0)
        {
            foreach (var item in RotateSpeedData)
            {
                m_RotateTween.Kill();
                if (first)
                {
                    first = false;
                    RotateSpeed = item.TargetValue;
                }
                else
                {
                    m_RotateTween = DOTween.To(() => RotateSpeed, co => RotateSpeed = co, item.TargetValue, item.Time).SetEase(item.Ease);
                    yield return new WaitForSeconds(item.Time);
                }               
                yield return new WaitForSeconds(item.StayTime);
            }
        }
    }

    IEnumerator StartDistance()
    {
        bool first = true;
        // Same schedule logic as StartRotate, applied to the ring radius.
        while (DistanceData != null && DistanceData.Count > 0)
        {
            foreach (var item in DistanceData)
            {
                m_DistanceTween.Kill();
                if (first)
                {
                    first = false;
                    Distance = item.TargetValue;
                }
                else
                {
                    m_DistanceTween = DOTween.To(() => Distance, co => Distance = co, item.TargetValue, item.Time).SetEase(item.Ease);
                    yield return new WaitForSeconds(item.Time);
                }                
                
                yield return new WaitForSeconds(item.StayTime);
            }
        }
    }

    void OnDestroy()
    {
        Stop();        
    }

    void Stop()
    {
        // Children are copied out first because DetachChildren changes the set being enumerated.
        List<Transform> trans = new List<Transform>();
        foreach (Transform child in transform)
        {
            trans.Add(child);
        }
        // Detached anchors stop turning with the ring and are destroyed one second later.
        transform.DetachChildren();

        foreach (Transform child in trans)
        {
            Destroy(child.gameObject, 1f);
            if (child.GetComponent<PatrolParent>() != null && child.GetComponent<PatrolParent>().Child != null)
            {
                if (child.GetComponent<PatrolParent>().Child.GetComponent<Patrol>() != null)
                {                    
                    child.GetComponent<PatrolParent>().Child.GetComponent<Patrol>().Die(false, 0.3f);
                }
                else
                {
                    Destroy(child.GetComponent<PatrolParent>().Child);
                }
            }
        }
    }


    private void Update()
    {
        // A negative LifeTime turns the track off completely: no timers, rotation, layout or
        // respawn.
        if (LifeTime < 0) { return; }
        m_LifeTime -= Time.deltaTime;
        m_RecoverCD -= Time.deltaTime;
        CurShootCD -= Time.deltaTime;
        ShootDelay -= Time.deltaTime;

        if (m_LifeTime < 0)
        {
            Stop();            
            return;
        }

        // Counts down only while positive, so FullCanShoot is raised once and never cleared here.
        if (FullShootCountDown > 0)
        {
            FullShootCountDown -= Time.deltaTime;
            if (FullShootCountDown <= 0)
            {
                FullCanShoot = true;
            }
        }

        //引发射向玩家
        if (CurShootCD <= 0 && ShootInterval != 0 && ShootDelay < 0)
        {
            // After ShootDelay has passed, each ShootInterval raises CanShoot if at least one
            // anchor still holds a child; a zero interval disables this.
            CurShootCD = ShootInterval;
            for (int i = 0; i < transform.childCount; i++)
            {
                if (transform.GetChild(i).GetComponent<PatrolParent>().Child != null)
                {
                    CanShoot = true;
                    break;
                }
            }
        }

        if (SimpleRotateData.Open)
        {
            transform.Rotate(new Vector3(0, 0, Time.deltaTime * SimpleRotateData.Speed * SpeedRate));
        }
        else
        {
            // SpeedRateList is indexed by anchor count, which includes anchors whose child is
            // gone; e.g. list [1, 1.5, 2] with 5 anchors clamps to index 2 and doubles
            // RotateSpeed.
            transform.Rotate(new Vector3(0, 0, Time.deltaTime * RotateSpeed *
            (SpeedRateList != null && SpeedRateList.Count > 0 ? SpeedRateList[Mathf.Clamp(transform.childCount, 0, SpeedRateList.Count - 1)] : 1) * SpeedRate));
        }

        ReNew();

        if (!IsRotate)
        {
            // Resets each anchor's world rotation every frame, overriding ReNew's angles so the
            // children do not turn with the ring.
            foreach (var item in transform)
            {
                ((Transform)item).eulerAngles = Vector3.zero;
            }
        }       

        ChildRebirth();
    }

    void ReNew()
    {
        if (transform.childCount != m_OldCount || Distance != m_OldDistance)
        {
            // Rebuilds only when the anchor count or Distance changed; e.g. 4 anchors at Distance
            // 3 sit at (3,0), (0,3), (-3,0), (0,-3) with angles 0, 90, 180, 270.
            float r = 2 * Mathf.PI / transform.childCount;
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).localPosition = new Vector3(Mathf.Cos(r * i), Mathf.Sin(r * i), 0) * Distance;
                transform.GetChild(i).localEulerAngles = new Vector3(0, 0, (Shun ? 180 : 0) + r * i * 180 / Mathf.PI);
            }
            m_OldCount = transform.childCount;
            m_OldDistance = Distance;
        }
    }

    public void ChildRebirth()
    {
        if (Prefabs != null && Prefabs.Count > 0 && CreateFinish)
        {
            foreach (var item in transform)
            {
                if (((Transform)item).GetComponent<PatrolParent>().Child == null)
                {
                    // Any empty anchor starts the recovery countdown at RecoverInterval, but only
                    // while it is idle above that value, so a countdown already running is not
                    // restarted.
                    if (m_RecoverCD > RecoverInterval)
                    {
                        m_RecoverCD = RecoverInterval;
                        break;
                    }
                }
            }

            int i = 0;
            foreach (var item in transform)
            {
                // Index i counts anchors in child order, which matches the prefab order used when
                // the rail was built.
                if (((Transform)item).GetComponent<PatrolParent>().Child == null && !MissingChildQueue.Contains(i))
                {
                    MissingChildQueue.Enqueue(i);
                }
                i++;
            }

            i = 0;
            foreach (Transform item in transform)
            {
                // At most one anchor, the queue head, is refilled per countdown; resetting to 9999
                // lets the next frame restart the countdown for the next queued anchor.
                if (item.GetComponent<PatrolParent>().Child == null && m_RecoverCD <= 0 && i == MissingChildQueue.Peek())
                {
                    m_RecoverCD = 9999;
                    MissingChildQueue.Dequeue();
                    // Respawns the same prefab the anchor was created with, at the manager's
                    // position, then attaches the follow smoothing as in the initial creation.
                    var go = Instantiate(Prefabs[i]);
                    item.GetComponent<PatrolParent>().Child = go;
                    if (go.GetComponent<Patrol>() != null)
                    {
                        go.GetComponent<Patrol>().Track = this;
                    }
                    go.transform.position = transform.parent.transform.position;

                    var follow = go.GetComponent<TransformFollow>();
                    follow.Target = item.transform;
                    if (SmoothTweenTime != 0)
                    {
                        follow.Position.Smooth = StartSmooth;
                        DOTween.To(() => follow.Position.Smooth, co => follow.Position.Smooth = co, FollowSmooth, SmoothTweenTime).SetEase(SmoothEase);
                    }
                    else
                    {
                        follow.Position.Smooth = FollowSmooth;
                    }                   

                    if (Parent != null)
                    {
                        // Registering with the manager makes respawned children die along with it.
                        Parent.Children.Add(go);                        
                    }
                }
                i++;
            }
        }
    }
}
