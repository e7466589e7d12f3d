/*
 * Sets this dialog's size from V2s by language, both on enable and whenever the language-changed
 * event fires.
 */
using System.Collections.Generic;
using UnityEngine;

public class AdjustWedith : MonoBehaviour
{
    [Header("各语言对话框宽高")]
    public List<Vector2> V2s;

    void Start()
    {
        BaseSingleTon<EventManager>.Instance.RegisterEvent(EventId.OnLanguageChanged, ChangeLanguage);
    }

    void OnEnable()
    {
        // The language id's hash code is the list index, so V2s needs an entry for every index it
        // can produce.
        GetComponent<RectTransform>().sizeDelta = V2s[BaseMonoSingleTon<GameManager>.Instance.LanguageId.GetHashCode()];
    }

    private void ChangeLanguage(object[] arg = null)
    {
        GetComponent<RectTransform>().sizeDelta = V2s[BaseMonoSingleTon<GameManager>.Instance.LanguageId.GetHashCode()];
    }
}
