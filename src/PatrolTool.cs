/*
 * Moves the object through a looping sequence of relative offsets with DOTween, tweening each
 * segment over its duration and then holding for its stay time. OnEnable picks the starting
 * segment: index 0 when FirstStart is set, otherwise an index drawn from a shuffled list shared
 * through the static RandomDic by all objects with the same name. Move waits until any StarBase
 * component reports Inited, rebuilds the position for the starting segment, then loops forever.
 * FixedUpdate pauses the tween and stretches the remaining wait while Enable is false, and
 * OnDisable stops the loop and kills the tween.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 巡逻工具(可用于来回移动或不规则移动等,可在轨迹中停留)
/// </summary>
public class PatrolTool : MonoBehaviour
{
    /// <summary>
    /// 从0号索引开始
    /// </summary>
    [FieldName("从0号索引开始")]
    public bool FirstStart;

    /// <summary>
    /// 巡逻移动数据
    /// </summary>
    [Header("移动数据")]
    public List<Data> Datas;

    [FieldName("不重置起始位置")]
    public bool NotResetStartPos;

    /// <summary>
    /// DefaultDef.Vector3 marks the start point as not yet captured, so the first recorded position
    /// is kept across re-enables.
    /// </summary>
    private Vector3 m_StartPos = DefaultDef.Vector3;

    private int m_CurIndex;

    private Tween m_MoveTween;

    private float m_Duration;

    [HideInInspector]
    public bool Enable = true;

    //启用时才移动
    private void OnEnable()
    {
        if (FirstStart)
        {
            StartCoroutine(Move(0));
        }
        else
        {
            //若包含名子,则依次获取,直到获取尽,重新随机
            if (RandomDic.ContainsKey(name))
            {
                // When every shared index has been used, a fresh random list is built while the
                // last picked index is kept in Item1.
                if (RandomDic[name].Item2.Count <= 0)
                {
                    RandomDic[name] = new ValueTuple<int, List<int>>(RandomDic[name].Item1,
                        ToolFun.GetRandomIndexList(Datas.Count));
                }

                var index = ToolFun.RandomGetIntItem(RandomDic[name].Item2, RandomDic[name].Item1);
                // Storing the picked index in Item1 passes it back to RandomGetIntItem on the next
                // enable with this name.
                RandomDic[name] = new ValueTuple<int, List<int>>(index, RandomDic[name].Item2);
                StartCoroutine(Move(index));
            }
            else
            {
                var randomList = ToolFun.GetRandomIndexList(Datas.Count);
                int index = ToolFun.RandomGetIntItem(randomList, -985412562);
                RandomDic.Add(name, new ValueTuple<int, List<int>>(index, randomList));
                StartCoroutine(Move(index));
            }
        }
    }

    /// <summary>
    /// 随机字典
    /// </summary>
    public static Dictionary<string, ValueTuple<int, List<int>>> RandomDic =
        new Dictionary<string, ValueTuple<int, List<int>>>();

    /// <summary>
    /// 巡逻轨迹基础数据
    /// </summary>
    [Serializable]
    public struct Data
    {
        /// <summary>
        /// 该段轨迹移动增量
        /// </summary>
        [FieldName("移动增量")]
        public Vector3 Target;

        /// <summary>
        /// 该段移动时长
        /// </summary>
        [FieldName("移动用时")]
        public float Duration;

        /// <summary>
        /// 该段轨迹移动完成后停留时间
        /// </summary>
        [FieldName("停留时长")]
        public float StayTime;

        public Ease Ease;
    }

    /// <summary>
    /// 移动
    /// </summary>
    /// <param name="index">本次的巡逻数据的索引</param>
    /// <returns></returns>
    public IEnumerator Move(int index)
    {
        while (GetComponent<StarBase>() != null)
        {
            if (GetComponent<StarBase>().Inited) break;
            yield return new WaitForSeconds(0.1f);
        }

        //初始化起始位置
        yield return new WaitForSeconds(0.1f);
        if (m_StartPos == DefaultDef.Vector3)
        {
            m_StartPos = transform.position;
        }

        //设置开始索引
        m_CurIndex = index;

        //重置物体位置到默认起始位置
        if (!NotResetStartPos)
        {
            transform.position = m_StartPos;
        }

        //避免索引出界
        m_CurIndex %= Datas.Count;

        //确定移动起始位置【重置后要执行】
        if (m_CurIndex != 0)
        {
            // Sums the offsets before the starting segment; with offsets A, B, C and index 2, the
            // object starts at start + A + B.
            for (int i = 0; i < m_CurIndex; i++)
            {
                transform.position += Datas[i].Target;
            }
        }


        while (true)
        {
            var data = Datas[m_CurIndex];
            m_MoveTween = transform.DOMove(transform.position + data.Target, data.Duration).SetEase(data.Ease);

            m_Duration = data.Duration + data.StayTime;
            float oldTime = Time.time;
            // Elapsed Time.time is subtracted each physics step; for Duration 2 and StayTime 1
            // this waits 3 seconds.
            while (m_Duration > 0)
            {
                yield return new WaitForFixedUpdate();
                m_Duration -= Time.time - oldTime;
                oldTime = Time.time;
            }

            //杀死之前的
            m_MoveTween.Kill();

            //自动设置下次开始的索引
            m_CurIndex++;
            // Position is not reset on wrap, so each lap ends back at the start only when all
            // offsets sum to zero.
            m_CurIndex %= Datas.Count;
        }
    }

    private void FixedUpdate()
    {
        if (!Enable)
        {
            if (m_MoveTween != null && m_MoveTween.IsPlaying())
            {
                m_MoveTween.Pause();
            }

            // Adding back each paused step keeps the countdown from running while Enable is false.
            m_Duration += Time.fixedDeltaTime;
        }
        else
        {
            if (m_MoveTween != null && !m_MoveTween.IsPlaying())
            {
                m_MoveTween.Play();
            }
        }
    }

    private void OnDisable()
    {
        //停留时间协程也要销毁
        StopAllCoroutines();
        // The tween exists only once Move has reached its loop, hence the null check.
        m_MoveTween?.Kill();
        m_MoveTween = null;
    }
}
