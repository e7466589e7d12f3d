/*
 * Loads the AI target id table into a dictionary keyed by id and answers lookups by int or enum
 * id, throwing when an id is missing. Load walks every row from the reader, and ParseRow maps the
 * columns in a fixed order. Rows that are too short or that repeat an earlier id are left out.
 * Load must run before lookups.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// AI 目标 ID
/// </summary>
public class RowCfgTargetId
{
    /// <summary>
    /// 枚举值
    /// </summary>
    public int id;
    /// <summary>
    /// 备注
    /// </summary>
    public string annotate;
    /// <summary>
    /// 目标
    /// </summary>
    public string desc;
    /// <summary>
    /// 名称
    /// </summary>
    public string enumName;
    /// <summary>
    /// 引导线颜色
    /// </summary>
    public string color;
    /// <summary>
    /// 子弹群 nameList
    /// </summary>
    public string[] names;
}


public class CfgTargetId
{
    private readonly Dictionary<int, RowCfgTargetId> _configs = new Dictionary<int, RowCfgTargetId>();

    public RowCfgTargetId this[System.Enum cid]
    {
        get
        {
            // Keyed by the enum's hash code, which for an int-backed enum equals its value; for
            // example, an enum member equal to 5 finds row 5.
            if (!_configs.ContainsKey(cid.GetHashCode()))
            {
                throw new Exception($"找不到配置 Cfg:{GetType()} configId:{cid}");
            }
            return _configs[cid.GetHashCode()];
        }
    }

    public RowCfgTargetId this[int cid]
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
    /// Returns a fresh list each call, so changing the list leaves the table untouched, though the
    /// rows themselves are shared.
    /// </summary>
    public List<RowCfgTargetId> AllConfigs => _configs.Values.ToList();

    public RowCfgTargetId Find(int i) => this[i];

    public void Load()
    {
        var csv = new CsvReader();
        csv.LoadText("Assets/AddressableAssets/Config/CfgTargetId.txt", 3);
        var rows = csv.GetRowCount();
        for (var row = 0; row < rows; ++row)
        {
            var dataRow = csv.GetColValueArray(row);
            var cfgRow = ParseRow(dataRow);
            if (cfgRow == null)
            {
                continue;
            }

            if (!_configs.ContainsKey(cfgRow.id))
            {
                _configs.Add(cfgRow.id, cfgRow);
            }
        }
    }

    private RowCfgTargetId ParseRow(string[] col)
    {
        // Eight columns are read, five scalar fields plus three names, so shorter rows are logged
        // and skipped.
        if (col.Length < 8)
        {
            Debug.LogError($"配置表字段行数越界:{GetType()}");
            return null;
        }

        var row = new RowCfgTargetId();
        var rowHelper = new RowHelper(col);
        row.id = CsvUtility.ToInt(rowHelper.ReadNextCol());
        row.annotate = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.desc = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.enumName = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.color = CsvUtility.ToString(rowHelper.ReadNextCol());
        // Always three slots, filled from the last three of the eight columns read.
        row.names = new string[3];
        row.names[0] = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.names[1] = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.names[2] = CsvUtility.ToString(rowHelper.ReadNextCol());
        return row;
    }
}
