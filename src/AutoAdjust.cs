/*
 * Adjust re-spaces the direct children listed in any group. It sorts them by local y, gives each
 * one above the lowest a base gap, multiplies that gap by the Rate of every group containing it,
 * and restacks them upward from the lowest child's y.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


/// <summary>
/// AutoAdjust
/// </summary>
/// 描述:根据层级自动调整层级物体的间隔
public class AutoAdjust : MonoBehaviour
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
        Dictionary<Transform, float> dic = new Dictionary<Transform, float>();
        List<Transform> transTemp = new List<Transform>();
        Datas.ForEach(a =>
        {
            a.Trans.ForEach(b =>
            {
                if (!transTemp.Contains(b))
                    transTemp.Add(b);
            });
        });

        List<Transform> trans = new List<Transform>();
        // Only direct children count; listed transforms under other parents are ignored.
        foreach (Transform item in transform)
        {
            if (item != transform && transTemp.Contains(item))
                trans.Add(item);
        }

        trans = trans.OrderBy(a => a.transform.localPosition.y).ToList();


        for (int i = 1; i < trans.Count; i++)
        {
            // Every gap equals the distance between the two lowest children. For example, y 0 and
            // 1.5 give 1.5 for all of them.
            dic[trans[i]] = trans[1].localPosition.y - trans[0].localPosition.y;
        }

        Datas.ForEach(a =>
        {
            a.Trans.ForEach(b =>
            {
                // A child in two groups gets both rates: Rate 2 and 1.5 make three times the base
                // gap.
                if (dic.ContainsKey(b))
                    dic[b] *= a.Rate;
            });
        });

        float offset = trans.Count > 0 ? trans[0].localPosition.y : 0;
        for (int i = 1; i < trans.Count; i++)
        {
            if (trans[i] != transform && transTemp.Contains(trans[i]))
            {
                offset += dic[trans[i]];
                // Positions are cumulative from the lowest child's y, and z is kept.
                trans[i].localPosition = new Vector3(trans[i].localPosition.x, offset, trans[i].localPosition.z);
            }

        }

    }
}
