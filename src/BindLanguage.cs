/*
 * Shows or hides its GameObject depending on whether the saved current language is in Languages;
 * nothing changes until CheckLanguage is called.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 控制某个物体需要本地化
/// </summary>
public class BindLanguage : MonoBehaviour
{
    [Header("哪些语言显示这个物体")]
    public List<LanguageId> Languages
    ;
    /// <summary>
    /// 根据用户选择的语言确定是否显示
    /// </summary>
    public void CheckLanguage()
    {
        // An empty Languages list hides the object for every language.
        this.gameObject.SetActive(this.Languages.Contains(BaseSingleTon<SaveManager>.Instance.SettingData.CurrentLanguageId));

    }
}
