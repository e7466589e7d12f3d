/*
 * Loads the game event table into a dictionary keyed by id, pairing each id with a condition
 * string and an event string. Load passes each row through ParseRow and drops short rows and
 * repeated ids. Lookups by int or enum throw for unknown ids, so Load must be called before
 * lookups.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 游戏事件表
/// </summary>
public class RowCfgZZZEvents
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
    /// 触发条件
    /// </summary>
    public string condition;
    /// <summary>
    /// 触发事件
    /// </summary>
    public string events;
}

public class CfgZZZEvents
{
    private readonly Dictionary<int, RowCfgZZZEvents> _configs = new Dictionary<int, RowCfgZZZEvents>();

    public RowCfgZZZEvents this[System.Enum cid]
    {
        get
        {
            // Looks up by the enum's hash code; for an int-backed enum member with value 7, that
            // is key 7.
            if (!_configs.ContainsKey(cid.GetHashCode()))
            {
                throw new Exception($"找不到配置 Cfg:{GetType()} configId:{cid}");
            }
            return _configs[cid.GetHashCode()];
        }
    }

    public RowCfgZZZEvents this[int cid]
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
    /// Returns a new list on each access, in dictionary enumeration order.
    /// </summary>
    public List<RowCfgZZZEvents> AllConfigs => _configs.Values.ToList();

    /// <summary>
    /// Throws just as the int indexer does.
    /// </summary>
    public RowCfgZZZEvents Find(int i) => this[i];
    
    public void Load()
    {
        var csv = new CsvReader();
        csv.LoadText("Assets/AddressableAssets/Config/CfgZZZEvents.txt", 3);
        var rows = csv.GetRowCount();
        for (var row = 0; row < rows; ++row)
        {
            var dataRow = csv.GetColValueArray(row);
            var cfgRow = ParseRow(dataRow);
            if (cfgRow == null)
            {
                continue;
            }

            // Repeated ids keep the earliest row.
            if (!_configs.ContainsKey(cfgRow.id))
            {
                _configs.Add(cfgRow.id, cfgRow);
            }
        }
    }

    private RowCfgZZZEvents ParseRow(string[] col)
    {
        // Four columns are needed for the four reads below; a shorter row is logged and skipped.
        if (col.Length < 4)
        {
            Debug.LogError($"配置表字段行数越界:{GetType()}");
            return null;
        }

        var row = new RowCfgZZZEvents();
        var rowHelper = new RowHelper(col);
        row.id = CsvUtility.ToInt(rowHelper.ReadNextCol());
        row.des = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.condition = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.events = CsvUtility.ToString(rowHelper.ReadNextCol());
        return row;
    }
}
