using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// RowCfgShakeData 震动数据行定义
/// </summary>
public class RowCfgShakeData
{
    /// <summary>
    /// id
    /// </summary>
    public int id;

    /// <summary>
    /// 注释
    /// </summary>
    public string annotate;

    /// <summary>
    /// 枚举变量
    /// </summary>
    public string enumName;

    /// <summary>
    /// param
    /// </summary>
    public List<float> param;

    /// <summary>
    /// des
    /// </summary>
    public string des;
}
