/*
 * After waiting Delay seconds in the coroutine Start, requests the camera shake chosen by Pos and
 * keeps the returned task, which OnEnable and OnDestroy pass to CameraShakeMgr.DelTask.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraShakeTool : MonoBehaviour
{
    [EnumName("震动索引")]
    //震动索引
    public EnumCameraShakeData Pos;

    [Tooltip("抖动延时")]
    //抖动延时
    public float Delay;

    CameraShakeMgr.ShakeTask m_Task;

    IEnumerator Start()
    {
        yield return new WaitForSeconds(Delay);
        m_Task = CameraShakeMgr.SetVibration(Pos);
    }

    private void OnEnable()
    {
        CameraShakeMgr.DelTask(m_Task);
    }

    private void OnDestroy()
    {
        CameraShakeMgr.DelTask(m_Task);
    }
}
