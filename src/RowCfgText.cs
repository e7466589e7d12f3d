using UnityEngine;
/// <summary>
/// IDE表
/// </summary>
public class RowCfgText
{
    /// <summary>
    /// ID
    /// </summary>
    public int id;
    /// <summary>
    /// 简体
    /// </summary>
    public string[] contents;

}
