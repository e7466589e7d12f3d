using System.Collections.Generic;
using System.Dynamic;
using UnityEngine;

/// <summary>
/// Row record only; param keeps its floats as one list per row.
/// </summary>
public class RowCfgCameraShakeData
{
    public int id;
    public string annotate;
    public string enumName;
    //震动参数
    public List<float> param;
    public string des;
}
