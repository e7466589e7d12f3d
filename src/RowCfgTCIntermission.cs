using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// RowCfgTCIntermission 间章TC行定义
/// </summary>
public class RowCfgTCIntermission
{
    /// <summary>
    /// id
    /// </summary>
    public int id;

    /// <summary>
    /// des
    /// </summary>
    public string des;

    /// <summary>
    /// 条件
    /// </summary>
    public string condition;

    /// <summary>
    /// 道具详情
    /// </summary>
    public List<string> items;
}
