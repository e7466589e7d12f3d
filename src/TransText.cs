/*
 * Text that shows the cfgText entry for the current GameManager language and refreshes itself when
 * the language-changed event fires.
 */
using UnityEngine.UI;

/// <summary>
/// 多语言文本：按文本表id显示当前语言的内容，切换语言时刷新
/// </summary>
public class TransText : Text
{
    /// <summary>
    /// 当前显示的文本id，0为没有设置
    /// </summary>
    public int transId { get; private set; }

    protected override void Awake()
    {
        base.Awake();
        BaseSingleTon<EventManager>.Instance.RegisterEvent(EventId.OnLanguageChanged, OnLanguageChanged);
    }

    protected override void OnDestroy()
    {
        BaseSingleTon<EventManager>.Instance.UnRegisterEvent(EventId.OnLanguageChanged, OnLanguageChanged);
        base.OnDestroy();
    }

    public void UpdateTrans(int id)
    {
        //9999表示界面选择这个值不做刷新
        if (id == 9999) return;
        transId = id;
        // LanguageId, cast to int, indexes the entry's contents. Passing 9999 leaves both the text
        // and transId unchanged.
        text = BaseSingleTon<ConfigManager>.Instance.cfgText[id].contents[(int)BaseMonoSingleTon<GameManager>.Instance.LanguageId];
    }

    private void OnLanguageChanged(object[] args)
    {
        // An id of 0 means no id was ever set, so such texts are not refreshed.
        if (transId != 0) UpdateTrans(transId);
    }
}
