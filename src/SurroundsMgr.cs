/*
 * Spawns a series of orbiting rails, one Track object per RailData entry, each spaced NextTime
 * after the previous and then running side by side. For each rail it creates one empty anchor per
 * prefab under the Track, then instantiates the prefabs one per CreateInterval and makes each
 * follow its anchor through TransformFollow. Every spawned object, including ones the Track
 * respawns later, is kept in Children, so destroying the manager, directly or through the
 * DesAllBossSummon event, takes all of them down with it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class SurroundsMgr : MonoBehaviour
{
    /// <summary>
    /// Inspector configuration for one rail; CreateOneRail copies it field by field onto the Track
    /// it creates.
    /// </summary>
    [System.Serializable]
    public struct RailData
    {               
        [FieldName("生命周期")]
        public float LifeTime;
        [FieldName("子物体预制体")]
        public List<GameObject> Prefabs;
        [FieldName("子物体调整朝向")]
        public bool IsRotate;
        [FieldName("补充物体间隔")]
        public float RecoverInterval;
        [FieldName("创建物体间隔")]
        public float CreateInterval;

        [Header("轨道旋转配置数据")]
        public List<Data> RotateSpeedData;

        [Header("轨道距离配置数据")]
        public List<Data> DistanceData;       

        [FieldName("顺时针")]
        public bool   Shun;
        [FieldName("起始平滑")]
        public float  StartSmooth;
        [FieldName("跟随平滑度")]
        public float  FollowSmooth;
        [FieldName("平滑动画时长")]
        public float SmoothTweenTime;
        [FieldName("平滑动画曲线")]
        public Ease SmoothEase;

        [Header("甩分身的数据")]
        public Shoot ShootData;

        [Header("轨道简易旋转配置")]
        public Track.SimpleRotate SimpleRotate;

        [FieldName("等待多久创建下一条轨道")]
        public float NextTime;

        /// <summary>
        /// One step of a rotate-speed or distance schedule: Track tweens to TargetValue over Time
        /// with Ease, then holds for StayTime.
        /// </summary>
        [System.Serializable]
        public struct Data
        {
            [FieldName("目标值")]
            public float TargetValue;
            [FieldName("过度时长")]
            public float Time;
            [FieldName("停留时长")]
            public float StayTime;
            [FieldName("曲线")]
            public Ease Ease;
        }
    }

    [System.Serializable]
    public struct Shoot
    {          
        [FieldName("甩出去的间隔")]
        public float ShootInterval;
        [FieldName("将剩余物体全部射出的倒计时")]
        public float FullShootCountDown;
        [FieldName("等待多久开始甩东西出去")]
        public float ShootDelay;
        [FieldName("飞行速度倍率增加")]
        public float AddSpeedRate;      
    }

    [Header("轨道数据")]
    public List<RailData> RailDatas;


    /// <summary>
    /// Filled here and by Track.ChildRebirth through its Parent link; entries may already be
    /// destroyed, hence the null check in OnDestroy.
    /// </summary>
    [HideInInspector]
    public List<GameObject> Children = new List<GameObject>();

    void Start()
    {
        // The event handler destroys the manager, which runs OnDestroy and releases every spawned
        // child.
        EventMgr.RegisterEvent(EventName.DesAllBossSummon, Des);
        StartCoroutine(CreateAllRail());       
    }

    System.Object Des(object[] arg)
    {
        Destroy(gameObject);
        return null;
    }

    void OnDestroy()
    {
        StopAllCoroutines();
        EventMgr.UnRegisterEvent(EventName.DesAllBossSummon, Des);

        foreach (var child in Children)
        {
            if (child != null)
            {
                if (child.GetComponent<Patrol>() != null)
                {                  
                    // Objects with a Patrol go through its Die call with a 0.3 delay instead of
                    // being destroyed outright.
                    child.GetComponent<Patrol>().Die(false, 0.3f);
                }
                else
                {
                    Destroy(child);
                }
            }
        }
    }

    IEnumerator CreateAllRail()
    {
        foreach (var item in RailDatas)
        {
            StartCoroutine(CreateOneRail(item));
            // The next rail starts after this rail's NextTime, not after it has finished filling.
            yield return new WaitForSeconds(item.NextTime);
        }
    }


    IEnumerator CreateOneRail(RailData data)
    {
        GameObject go = new GameObject();
        go.transform.SetParent(transform);
        go.transform.LocalIdentity();      

        var track = go.AddComponent<Track>();
        track.LifeTime = data.LifeTime;
        track.IsRotate = data.IsRotate;
        track.Shun = data.Shun;
        track.SimpleRotateData = data.SimpleRotate;
        track.StartSmooth = data.StartSmooth;
        track.FollowSmooth = data.FollowSmooth;
        track.SmoothTweenTime = data.SmoothTweenTime;
        track.SmoothEase = data.SmoothEase;
        track.RotateSpeedData = data.RotateSpeedData;
        track.DistanceData = data.DistanceData;
        track.RecoverInterval = data.RecoverInterval;
        track.Prefabs = data.Prefabs;
        track.Parent = this;
        track.ShootInterval = data.ShootData.ShootInterval;
        track.ShootDelay = data.ShootData.ShootDelay;
        // A zero full-shoot countdown in the data becomes 9999999, so FullCanShoot is not set for
        // that long.
        track.FullShootCountDown = data.ShootData.FullShootCountDown == 0 ? 9999999 : data.ShootData.FullShootCountDown;
        track.AddSpeedRate = data.ShootData.AddSpeedRate;
        track.OnInit();

        // All anchors are created before any child appears, so the Track's ring layout already
        // uses the final count and positions do not shift while children are added.
        List<GameObject> emptys = new List<GameObject>();
        for (int i = 0; i < data.Prefabs.Count; i++)
        {
            var empty = new GameObject();
            empty.transform.SetParent(go.transform);
            empty.transform.LocalIdentity();
            emptys.Add(empty);
        }

        for (int i = 0; i < data.Prefabs.Count; i++)
        {
            var parent = emptys[i].AddComponent<PatrolParent>();
            var childeGO = Instantiate(data.Prefabs[i]);
            parent.Child = childeGO;
            if (childeGO.GetComponent<Patrol>() != null)
            {
                childeGO.GetComponent<Patrol>().Track = track;
            }
            // Children spawn at the manager's position and travel to their anchors through
            // TransformFollow.
            childeGO.transform.position = transform.position;

            var follow = childeGO.GetComponent<TransformFollow>();
            follow.Target = emptys[i].transform;
            // With a nonzero tween time the follow smoothing starts at StartSmooth and eases to
            // FollowSmooth; otherwise FollowSmooth applies at once.
            if (data.SmoothTweenTime != 0)
            {
                follow.Position.Smooth = data.StartSmooth;
                DOTween.To(() => follow.Position.Smooth, co => follow.Position.Smooth = co, data.FollowSmooth, data.SmoothTweenTime).SetEase(data.SmoothEase);
            }
            else
            {
                follow.Position.Smooth = data.FollowSmooth;
            }
            Children.Add(childeGO);
            yield return new WaitForSeconds(data.CreateInterval);
        }
        // Track.ChildRebirth does nothing until this is set, so no respawn happens during the
        // initial staggered creation.
        track.CreateFinish = true;
    }   
}
