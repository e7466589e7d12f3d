#region Summary

/*
 * Description:     RowCfgFontMap
 * Creation Time:   2021-08-24 17:25:06
 */

public class RowCfgFontMap
{
    public int id; //id
    public string desc; //描述
    /// <summary>
    /// One row groups several font ids under a single id.
    /// </summary>
    public int[] fontIds; //图片id
}

#endregion
