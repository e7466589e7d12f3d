#region Summary

/*
 * Description:     RowCfgFontSetting
 * Creation Time:   2021-08-24 17:25:04
 */

public class RowCfgFontSetting
{
    public int id; //id
    public string desc; //描述
    /// <summary>
    /// One row groups several TextSetting entries under a single id.
    /// </summary>
    public TextSetting[] textSettings;
}

#endregion
