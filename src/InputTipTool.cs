/*
 * Every frame it turns the KeyBoard objects on and the Gamepad objects off while
 * InputMgr.IsKeyboard is true, and the reverse otherwise.
 */
using UnityEngine;

using System.Collections.Generic;

/// <summary>
/// 输入提示工具:根据输入方式在相应提示之间切换
/// </summary>
public class InputTipTool : MonoBehaviour
{
    [HeaderAttribute("键鼠时显示")]
    public List<GameObject> KeyBoard = new List<GameObject>();
    [HeaderAttribute("手柄时显示")]
    public List<GameObject> Gamepad = new List<GameObject>();

    private void Update()
    {
        KeyBoard.ForEach((a) => { a.SetActive(InputMgr.IsKeyboard); });
        Gamepad.ForEach((a) => { a.SetActive(!InputMgr.IsKeyboard); });
    }
    private void OnDisable()
    {
        // On disable both lists are switched off, so no hint stays visible while this tool is not
        // updating them.
        KeyBoard.ForEach((a) => { a.SetActive(false); });
        Gamepad.ForEach((a) => { a.SetActive(false); });
    }
}
