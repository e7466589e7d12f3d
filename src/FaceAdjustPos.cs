/*
 * In each LateUpdate, copies the anchored position stored under Name in DialogueMgr's TachieCfgDic
 * onto this RectTransform, when that entry exists.
 */
using UnityEngine;

public class FaceAdjustPos : MonoBehaviour
{
    public string Name;
    RectTransform m_Rect;
    private void Start()
    {
        m_Rect = GetComponent<RectTransform>();
    }

    private void LateUpdate()
    {
        if (!string.IsNullOrEmpty(Name) && m_Rect != null && DialogueMgr.Instance.TachieCfgDic.ContainsKey(Name))
        {
            m_Rect.anchoredPosition = DialogueMgr.Instance.TachieCfgDic[Name];
        }



    }
}
