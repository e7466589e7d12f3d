/*
 * Hides an object by scaling it to zero while it is enabled, then restores the configured Scale
 * after delay seconds. OnDisable zeroes the scale again, so each later enable starts hidden.
 */
using System;
using System.Threading.Tasks;

using UnityEngine;

/// <summary>
/// 在敌人死亡时挂这个脚本
/// </summary>
public class DefeatAnimMgr : MonoBehaviour
{
    /// <summary>
    /// 多久播放，因为大波次的敌人死亡动画出的很难看
    /// </summary>
    public float delay;
    /// <summary>
    /// 缩放大小
    /// </summary>
    public Vector3 Scale;
    /// <summary>
    /// 缓存大小
    /// </summary>
    private Vector3 OldScale;
    void Start()
    {
        OldScale = Scale;
    }

    /// <summary>
    /// Task.Delay counts real milliseconds and ignores Time.timeScale; delay 0.25 waits 250 ms, and
    /// the cast truncates any fraction of a millisecond.
    /// </summary>
    async void OnEnable()
    {
        OldScale = Scale;
        this.transform.localScale = Vector3.zero;
        await Task.Delay((int)(delay * 1000));
        this.transform.localScale = OldScale;
    }

    void OnDisable()
    {
        //每次隐藏的时候设置缩放大小
        transform.localScale = Vector3.zero;
    }
}
