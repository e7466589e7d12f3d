using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 辅助物件配置
/// </summary>
[CreateAssetMenu(fileName = "辅助物配置", menuName = "创建辅助物配置表")]
public class AuxItemCfg : ScriptableObject
{
    //配置列
    public List<AuxItemData> Items;
}
