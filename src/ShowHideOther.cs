/*
 * Mirrors this object's active state onto every object in Others: enabling it activates them, and
 * disabling it deactivates them.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class ShowHideOther : MonoBehaviour
{
    [Header("要跟着一起显示隐藏的物体")]
    public List<GameObject> Others=new List<GameObject>();

    private void OnEnable()
    {
        Others.ForEach((a) =>
        {
            a.SetActive(true);
        });
    }

    private void OnDisable()
    {
        Others.ForEach((a) =>
        {
            a.SetActive(false);
        });
    }
}
