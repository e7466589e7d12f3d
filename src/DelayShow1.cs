/*
 * On every enable, hides the object by scaling it to zero, waits Delay seconds of scaled time,
 * then sets TargetScale.
 */
using System.Collections;
using UnityEngine;

public class DelayShow1 : MonoBehaviour
{
    public float   Delay;
    public Vector3 TargetScale;

    private void OnEnable()
    {
        StartCoroutine(DelayShow());
    }

    private IEnumerator DelayShow()
    {
        transform.localScale = Vector3.zero;
        yield return new WaitForSeconds(Delay);
        transform.localScale = TargetScale;
    }
}
