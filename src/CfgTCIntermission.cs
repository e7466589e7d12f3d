/*
 * Loads the intermission item table from a text file into a dictionary keyed by id and serves
 * lookups by int or enum id. Load reads every row, and ParseRow turns each one into a
 * RowCfgTCIntermission in column order. Only the first row for each id is kept. Lookups throw when
 * the id is absent, so Load must run before any lookup.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// TC对话获得道具表
/// </summary>
public class RowCfgTCIntermission
{
    /// <summary>
    /// 序号
    /// </summary>
    public int id;
    /// <summary>
    /// 备注
    /// </summary>
    public string des;
    /// <summary>
    /// 条件域组
    /// </summary>
    public string condition;
    /// <summary>
    /// 物品组
    /// </summary>
    public List<string> items;
}
public class CfgTCIntermission
{
    private readonly Dictionary<int, RowCfgTCIntermission> _configs = new Dictionary<int, RowCfgTCIntermission>();

    public RowCfgTCIntermission this[System.Enum cid]
    {
        get
        {
            // The enum's hash code is used as the key; for an int-backed enum this is its numeric
            // value.
            if (!_configs.ContainsKey(cid.GetHashCode()))
            {
                throw new Exception($"找不到配置 Cfg:{GetType()} configId:{cid}");
            }
            return _configs[cid.GetHashCode()];
        }
    }

    public RowCfgTCIntermission this[int cid]
    {
        get
        {
            if (!_configs.ContainsKey(cid))
            {
                throw new Exception($"找不到配置 Cfg:{GetType()} configId:{cid}");
            }
            return _configs[cid];
        }
    }

    /// <summary>
    /// Builds a new list on every access.
    /// </summary>
    public List<RowCfgTCIntermission> AllConfigs => _configs.Values.ToList();

    public RowCfgTCIntermission Find(int i) => this[i];

    public void Load()
    {
        var csv = new CsvReader();
        csv.LoadText("Assets/AddressableAssets/Config/CfgTCIntermission.txt",3);
        var rows = csv.GetRowCount();
        for (var row = 0; row < rows; ++row)
        {
            var dataRow = csv.GetColValueArray(row);
            var cfgRow = ParseRow(dataRow);
            if (cfgRow == null)
            {
                continue;
            }

            // A later row with a repeated id is dropped, so the first one wins.
            if (!_configs.ContainsKey(cfgRow.id))
            {
                _configs.Add(cfgRow.id, cfgRow);
            }
        }
    }

    private RowCfgTCIntermission ParseRow(string[] col)
    {
        // Rows with fewer than four columns are logged and skipped, and extra columns are ignored.
        if (col.Length < 4)
        {
            Debug.LogError($"配置表字段行数越界:{GetType()}");
            return null;
        }
        var row = new RowCfgTCIntermission();
        var rowHelper = new RowHelper(col);
        row.id = CsvUtility.ToInt(rowHelper.ReadNextCol());
        row.des = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.condition = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.items = CsvUtility.ToList<string>(rowHelper.ReadNextCol());
        return row;
    }
}
