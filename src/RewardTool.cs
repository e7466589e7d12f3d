/*
 * Rolls once on Start for a reward drop, picks one reward from the pool by weight and spawns its
 * prefab, then destroys itself after 2 s.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

public class RewardTool : MonoBehaviour
{
    [FieldName("创建奖励的概率")]
    public float Probability;
    [FieldName("奖励ID池子")]
    public List<int> RewardCfgIds;

    private void Start()
    {
        CreateReward();
        Destroy(gameObject, 2);
    }
    /// <summary>
    /// 创建奖励
    /// </summary>
    public void CreateReward()
    {
        // The drop chance is Probability scaled by GameManager.Weight: 0.3 with weight 1 gives a
        // 30% chance.
        if (UnityEngine.Random.Range(0, 1f) > Probability * BaseMonoSingleTon<GameManager>.Instance.Weight)
        {
            return;
        }
        List<(float, string)>IdsWithWeights = new List<(float, string)>() ;
        RewardCfgIds.ForEach(a =>
        {
            RowCfgReward rowCfgReward = BaseSingleTon<ConfigManager>.Instance.cfgReward[a];
            // Conditions are split on '。', and weights[i] pairs with conditions[i]. The first
            // condition that passes decides the weight; an id where none passes joins no draw.
            string[] conditions = rowCfgReward.conditions.Split('。');
            for(int i=0;i< conditions.Length; i++)
            {
                if (ToolFun.ExecuteJudgeEvents(conditions[i]))
                {
                    IdsWithWeights.Add((rowCfgReward.weights[i], rowCfgReward.effect + "|" + rowCfgReward.prefab));
                    break;
                }
            }
            
        });
        float totalWeight = 0;
        float curWeight = 0;
        IdsWithWeights.ForEach(a => { totalWeight += a.Item1; });
        // Cumulative pick: with weights 2 and 3, the total is 5. A roll of 3.5 skips the first sum
        // of 2 and matches the second, 5. Setting curWeight far below zero stops later entries
        // from also matching. An empty list gives a total of 0 and spawns nothing.
        var random = UnityEngine.Random.Range(0, totalWeight);
        IdsWithWeights.ForEach(a =>
        {
            curWeight += a.Item1;
            if (random <= curWeight)
            {
                CreateRewardGo(a.Item2);
                curWeight = -999999999;
            }
        })
        ;
    }
    /// <summary>
    /// 创建
    /// </summary>
    /// <param name="str"></param>
    public async void CreateRewardGo(string str)
    {
        // str has the form effect|prefab; the prefab key maps through DataMgr.AssetPathDic to the
        // asset that is loaded.
        var prefab = await BaseSingleTon<AssetManager>.Instance.LoadAssetAsync<GameObject>(DataMgr.AssetPathDic[str.Split('|')[1]], AssetLoadType.Temp);
        GameObject clone = Instantiate(prefab);
        clone.transform.position = transform.position;
        clone.GetComponent<Reward>().Effect = str.Split('|')[0];
    }
}
