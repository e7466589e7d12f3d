/*
 * Plays a staggered fade-out of three sprites each time the object is enabled. Each sprite is
 * given its scale, shown and faded to zero alpha, the second DelayTwo after the first and the
 * third DelayThree after the second. Leftover tweens are killed on re-enable and on destroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class SuikiAnim : MonoBehaviour
{
    public Vector3 ScaleOne;
    public float FadeTimeOne;
    public float DelayTwo;
    public Vector3 ScaleTwo;
    public float FadeTimeTwo;
    public float DelayThree;
    public Vector3 ScaleThree;
    public float FadeTimeThree;
    public SpriteRenderer One;
    public SpriteRenderer Two;
    public SpriteRenderer Three;
    private Tween m_TweenOne;
    private Tween m_TweenTwo;
    private Tween m_TweenThree;


    private void OnEnable()
    {
        StartCoroutine(Anim());
    }
    IEnumerator Anim()
    {
        m_TweenOne.Kill();
        m_TweenTwo.Kill();
        m_TweenThree.Kill();
        One.transform.localScale = ScaleOne;
        One.enabled = true;
        m_TweenOne = One.DOFade(0, FadeTimeOne);
        yield return new WaitForSeconds(DelayTwo);
        Two.transform.localScale = ScaleTwo;
        Two.enabled = true;
        m_TweenTwo = Two.DOFade(0, FadeTimeTwo);
        // The delays add up: DelayTwo 0.2 and DelayThree 0.3 start the third fade 0.5 s after
        // enabling.
        yield return new WaitForSeconds(DelayThree);
        Three.transform.localScale = ScaleThree;
        Three.enabled = true;
        m_TweenThree = Three.DOFade(0, FadeTimeThree);
    }
    private void OnDestroy()
    {
        StopAllCoroutines();
        m_TweenOne.Kill();
        m_TweenTwo.Kill();
        m_TweenThree.Kill();
    }
}
