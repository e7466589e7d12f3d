#region Summary

/*
 * Description:     RowCfgFontSettingPro
 * Creation Time:   2021-09-16 19:19:47
 */

public class RowCfgFontSettingPro
{
    public int id; //id
    public string desc; //描述
    /// <summary>
    /// One row groups several MeshProSetting entries under a single id.
    /// </summary>
    public MeshProSetting[] meshProSettings; //字体配置
}

#endregion
