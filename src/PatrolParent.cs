/*
 * Holds a reference to a child GameObject; this class has no behaviour of its own.
 */
using DG.Tweening;
using UnityEngine;

public class PatrolParent : MonoBehaviour
{
    /// <summary>
    /// 巡逻物体，重命名为Child，开始生成时，注销巡逻脚本，并将Child设置为UnparentScaleAnim的Child
    /// </summary>
    public GameObject Child;
}
