/*
 * Deactivates the GameObject it is attached to whenever Hide is called.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static PoolMgr;

public class AnimToolFun : MonoBehaviour
{
    public void Hide()
    {
        this.gameObject.SetActive(false);
    }
}
