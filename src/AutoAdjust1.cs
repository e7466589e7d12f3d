/*
 * Adjust moves groups apart in world y. For each group after the first, it measures the gap to the
 * group before and shifts the group by the running total of gap × (Rate - 1). Every group needs at
 * least one member.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


/// <summary>
/// AutoAdjust1
/// </summary>
/// 描述:根据层级自动调整层级物体的间隔
public class AutoAdjust1 : MonoBehaviour
{
    [Serializable]
    public struct Data
    {
        [Header("组内元素")]
        public List<Transform> Trans;
        [FieldName("间隔倍率")]
        public float Rate;
    }
    [Header("分组数据")]
    public List<Data> Datas;

    public void Adjust()
    {
        Dictionary<Data, float> distances = new Dictionary<Data, float>();
        for (int i = 1; i < Datas.Count; i++)
        {
            // All gaps are measured in this first loop, before anything moves.
            float minCur = Datas[i].Trans.OrderBy(a => a.transform.position.y).ToList()[0].position.y;

            float maxPre = Datas[i - 1].Trans.OrderByDescending(a => a.transform.position.y).ToList()[0].position.y;
            float distance = minCur - maxPre;
            distances[Datas[i]] = distance;
        }

        float offset = 0;
        for (int i = 1; i < Datas.Count; i++)
        {
            // For example, gaps 1 and 2 with rates 2 and 1.5 shift the second group by 1 and the
            // third by 2.
            offset += distances[Datas[i]] * (Datas[i].Rate - 1);
            Datas[i].Trans.ForEach(a =>
            {
                a.transform.position += new Vector3(0, offset, 0);
            });
        }

    }

}
