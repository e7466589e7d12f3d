/*
 * Every frame, shows the keyboard objects and hides the gamepad objects while InputMgr.IsKeyboard
 * is true, and does the reverse otherwise.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class AdjustInput : MonoBehaviour
{
    [Header("键鼠时要显示的物体")]
    public List<GameObject> KeyBoards = new List<GameObject>();

    [Header("手柄时要显示的物体")]
    public List<GameObject> Gamepads = new List<GameObject>();

    void Update()
    {
        KeyBoards.ForEach((a) =>
        {
            a.SetActive(InputMgr.IsKeyboard);
        });
        Gamepads.ForEach((a) =>
        {
            a.SetActive(!InputMgr.IsKeyboard);
        });
    }
}
