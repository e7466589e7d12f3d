#region Summary

/*
 * Description:     RowCfgFont
 * Creation Time:   2021-08-24 17:25:06
 */

public class RowCfgFont
{
    /// <summary>
    /// Plain row record for the font table, one instance per row.
    /// </summary>
    public int id; //id
    public string annotate; //编辑提示
    public string desc; //描述
    public string path; //图片路径
}

#endregion
