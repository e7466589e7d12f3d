/*
 * At Start, picks each Spine arm attachment on the first child from Boss.Instance.Hand. Arm 2
 * stays intact when Hand is 3 or 1, and arm 1 when Hand is 3 or 2; other values use the damaged
 * attachments. E.g. Hand 1 keeps arm 2 intact and shows arm 1 damaged.
 */
using UnityEngine;
using Spine.Unity;
using System.Collections.Generic;

public class SmallRobot : MonoBehaviour
{
    [Header("需要显示隐藏的物体")]
    public List<GameObject> ShowHideGoes;
    [Header("需要创建的物体")]
    public List<GameObject> Prefabs;
    [Header("发射器")]
    public List<Emitter> Emitters;
    private void Start()
    {
        transform.GetChild(0).GetComponent<SkeletonAnimation>().Skeleton.SetAttachment("手臂2",
            Boss.Instance.Hand == 3 || Boss.Instance.Hand == 1 ? "手臂2" : "替换装/手臂破损2");
        transform.GetChild(0).GetComponent<SkeletonAnimation>().Skeleton.SetAttachment("手臂1",
            Boss.Instance.Hand == 3 || Boss.Instance.Hand == 2 ? "手臂1" : "替换装/手臂破损1");
    }
}
