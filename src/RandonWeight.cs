/*
 * Picks one prefab at random, with each entry's chance proportional to its Weight. It rolls
 * between zero and the total weight and returns the first entry whose running sum exceeds the
 * roll.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 带权重随机
/// </summary>
public class RandonWeight
{
    public GameObject Prefab;

    /// <summary>
    /// 权重,数字越高权重越大
    /// </summary>
    public float Weight;
    static public GameObject Get(List<RandonWeight> randonWeights)
    {
        float max = 0;
        foreach (RandonWeight i in randonWeights)
        {
            max += i.Weight;
        }
        float mRan = Random.Range(0, max);
        float weight = 0;
        foreach (RandonWeight i in randonWeights)
        {
            weight += i.Weight;
            if (weight > mRan)
            {
                return i.Prefab;
            }
        }
        // Reached when the roll equals the total, or when all weights are zero.
        return randonWeights[randonWeights.Count - 1].Prefab;
    }
}
