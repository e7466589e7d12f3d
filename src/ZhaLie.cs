/*
 * Raises the object by a random height, holds it there, lowers it below its start, then destroys
 * it.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZhaLie : MonoBehaviour
{
    public bool StartInit;
    private Tween m_Tween;

    public IEnumerator Init(float upTime, Vector2 distanceRange, float stayTime, float downTime)
    {
        StartInit = true;
        var y = ToolFun.GetRandomFormV2(distanceRange);
        m_Tween = transform.DOMoveY(transform.position.y + y, upTime);
        yield return new WaitForSeconds(upTime + stayTime);
        m_Tween.Kill();
        // Example: from a start of 0, a rise of 3 ends at 3, and this tween then heads to -2, two
        // units under the start.
        m_Tween = transform.DOMoveY(transform.position.y - y - 2f, downTime);
        yield return new WaitForSeconds(downTime);
        Destroy(gameObject);
    }

    private void OnDestroy()
    {
        m_Tween.Kill();
        StopAllCoroutines();
    }
}
