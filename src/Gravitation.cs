/*
 * Pulls the player rocket toward this object each frame while it is within MaxRadius, scaling
 * strength linearly from Range.y at the centre to Range.x at the edge, and sizes an optional range
 * visual to match.
 */
using UnityEngine;
using TMPro;
using System;

public class Gravitation : MonoBehaviour
{
    [FieldName("质量，质量越大引力越大")]
    public float Mass;
    [FieldName("最大作用半径，半径外作用力直接归零")]
    public float MaxRadius;
    [FieldName("作用力的最小最大倍率")]
    public Vector2 Range;
    [FieldName("引力范围物体，会根据作用半径动态调整缩放")]
    public GameObject RangeGo;
    private void Start()
    {
        if (RangeGo != null)
        {
            // Scale is MaxRadius / 5, so a radius of 10 gives scale 2.
            RangeGo.transform.localScale = Vector3.one * MaxRadius / 5;
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (PlayerRocket.Instance == null || PlayerRocket.Instance.gameObject == null)
        {
            return;
        }
        float dis = Vector2.Distance(transform.position, PlayerRocket.Instance.transform.position);
        if (dis < MaxRadius)
        {
            // With Range (0.5, 2) and the player at half the radius, rangeRate = 2 − 1.5 × 0.5 =
            // 1.25.
            float rangeRate = Range.y - (Range.y - Range.x) * dis / MaxRadius;
            float force = Mass * rangeRate;
            // Adds to OtherMove along the direction to this object, scaled by Time.deltaTime.
            PlayerRocket.Instance.OtherMove += (transform.position - PlayerRocket.Instance.transform.position).normalized * force * Time.deltaTime;
        }
    }
}
