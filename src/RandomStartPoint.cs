/*
 * Each time the object is enabled, it waits Delay seconds, moves to a random entry of Points and
 * tweens its scale to one over ShowTime.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RandomStartPoint : MonoBehaviour
{
    [UnityEngine.Header("可随机点位")]
    public List<Vector3> Points;
    [FieldName("延时多久切换位置")]
    public float Delay;
    [FieldName("显示缩放动画用时")]
    public float ShowTime;
    public  void OnEnable()
    {
        StartCoroutine(DelayFun());
    }
    public IEnumerator DelayFun()
    {
        yield return new WaitForSeconds(Delay);
        // The int overload of Random.Range excludes its upper bound, so every index is valid;
        // Points must hold at least one entry.
        transform.position = Points[Random.Range(0, Points.Count)];
        transform.DOScale(Vector3.one, ShowTime);
    }
}
