/*
 * On each enable, activates only the object whose list index equals the current language id.
 */
using System.Collections.Generic;
using UnityEngine;

public class LanguageTool : MonoBehaviour
{
    [Header("根据语言ID显示数组里对应索引的物体")]
    public List<GameObject> Objs;

    private void OnEnable()
    {
        for (int i = 0; i < Objs.Count; i++)
        {
            Objs[i].SetActive(i == (int)GameManager.Instance.LanguageId);
        }
    }
}
