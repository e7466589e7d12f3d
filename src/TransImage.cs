/// <summary>
/// 多语言图片：加载当前语言的图片（路径中的"_cn"换成当前语言），切换语言时重新加载
/// </summary>
public class TransImage : UnityEngine.UI.Image
{
    /// <summary>
    /// Key and load type from the last UpdateTrans call, replayed on a language change. The key is
    /// null until the first call, so nothing reloads before then.
    /// </summary>
    private string m_Key;
    private AssetLoadType m_LoadType;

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

    /// <param name="key">图片名（DataMgr.AssetPathDic的键）</param>
    public void UpdateTrans(string key, AssetLoadType type = AssetLoadType.Temp)
    {
        m_Key = key;
        m_LoadType = type;
        // The key must exist in DataMgr.AssetPathDic, otherwise the dictionary indexer throws. The
        // path then goes through GetCurLanguagePath before loading.
        this.SetSpriteAsync(ToolFun.GetCurLanguagePath(DataMgr.AssetPathDic[key]), true, type);
    }

    private void OnLanguageChanged(object[] args)
    {
        if (m_Key != null) UpdateTrans(m_Key, m_LoadType);
    }
}
