/*
 * Loads battle TC rows (id, des, condition, item list) from a config text file into a dictionary
 * keyed by id, and serves them by int or enum id. Load must run first. It skips rows ParseRow
 * rejects and keeps the first row for a repeated id, without clearing anything loaded earlier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// RowCfgTCBattle 战斗TC行定义
/// </summary>
public class RowCfgTCBattle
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

/// <summary>
/// Cfg 战斗TC配置文件
/// </summary>
public class CfgTCBattle
{
    public RowCfgTCBattle this[Enum cid]
    {
        get
        {
            if (!_configs.ContainsKey(cid.GetHashCode()))
            {
                throw new Exception($"找不到配置 Cfg:{this.GetType()} configId:{cid}");
            }

            return _configs[cid.GetHashCode()];
        }
    }

    /// <summary>
    /// Throws an Exception whose message carries the class type and the requested id when the id is
    /// missing.
    /// </summary>
    public RowCfgTCBattle this[int cid]
    {
        get
        {
            if (!_configs.ContainsKey(cid))
            {
                throw new Exception($"找不到配置 Cfg:{this.GetType()} configId:{cid}");
            }

            return _configs[cid.GetHashCode()];
        }
    }

    /// <summary>
    /// Builds a fresh list from the stored rows on each access.
    /// </summary>
    public List<RowCfgTCBattle> AllConfigs => _configs.Values.ToList();

    public RowCfgTCBattle Find(int i)
    {
        return this[i];
    }

    public void Load()
    {
        // 解析行
        var rd = new CsvReader();
        rd.LoadText($"Assets/AddressableAssets/Config/CfgTCBattle.txt", 3); // 3列以后是配置
        var maxRow = rd.GetRowCount();
        for (var i = 0; i < maxRow; i++)
        {
            var col = rd.GetColValueArray(i);
            var row = ParseRow(col);
            if (row == null)
            {
                continue;
            }
            // 存储配置
            if (!_configs.ContainsKey(row.id))
            {
                _configs.Add(row.id, row);
            }
        }
    }

    private RowCfgTCBattle ParseRow(string[] col)
    {
        // At least 4 columns are needed; a shorter row is logged and returned as null.
        if (col.Length < 4)
        {
            Debug.LogError($"配置表字段行数越界:{this.GetType()}");
            return null;
        }

        var row = new RowCfgTCBattle();
        var rh = new RowHelper(col);
        row.id = CsvUtility.ToInt(rh.ReadNextCol());
        row.des = CsvUtility.ToString(rh.ReadNextCol());
        row.condition = CsvUtility.ToString(rh.ReadNextCol());
        // The items column is converted with CsvUtility.ToList<string>, while condition stays a
        // single string.
        row.items = CsvUtility.ToList<string>(rh.ReadNextCol());
        return row;
    }

    private readonly Dictionary<int, RowCfgTCBattle> _configs = new Dictionary<int, RowCfgTCBattle>();
}
