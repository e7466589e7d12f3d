/*
 * Switches a list of 2D colliders off on every enable and back on after Delay seconds. The
 * re-enable runs in a coroutine that is stopped on disable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 延时启用碰撞器
/// </summary>
public class DelayEnableCollider2Ds : MonoBehaviour
{
    [HeaderAttribute("要延时启用的碰撞器数组")]
    public List<Collider2D> Collider2Ds = new List<Collider2D>();
    [FieldName("延时")]
    public float Delay;

    private void OnEnable()
    {
        Collider2Ds.ForEach((a) => { a.enabled = false; });
        StartCoroutine(DelayFun());
    }

    IEnumerator DelayFun()
    {
        // WaitForSeconds follows scaled time, so a lower Time.timeScale makes the wait longer in
        // real time.
        yield return new WaitForSeconds(Delay);
        Collider2Ds.ForEach((a) => { a.enabled = true; });
    }

    private void OnDisable()
    {
        // If the object is disabled before the wait ends, the colliders stay off until the next
        // enable starts a new wait.
        StopAllCoroutines();
    }
}
