/*
 * At start, hides this object when no PlayerRocket instance exists; otherwise each set flag rolls
 * a fresh random number against ShowRandom and also requires the matching unlock on the player.
 */
using UnityEngine;

public class RocketCondition : MonoBehaviour
{
    [FieldName("补给星球")]
    public bool FuelOrN20;
    [FieldName("奖励星球")]
    public bool Reward;
    [FieldName("显示的概率")]
    public float ShowRandom;
    void Start()
    {
        if (PlayerRocket.Instance == null)
        {
            gameObject.SetActive(false); //错误情况隐藏
            return;
        }
        if (FuelOrN20)
        {
            gameObject.SetActive(Random.Range(0f, 1f) < ShowRandom && PlayerRocket.Instance.UnloackedSupply);
        }
        if (Reward)
        {
            // When both flags are set, this second roll replaces the first result.
            gameObject.SetActive(Random.Range(0f, 1f) < ShowRandom && PlayerRocket.Instance.UnlockedReward);
        }
    }
}
