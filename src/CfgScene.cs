/*
 * Loads scene rows from a config text file into a dictionary keyed by row id, and serves lookups
 * by int or enum id. Load must run before any lookup. It feeds each row's column array through
 * ParseRow, skips rows that come back null, and keeps only the first row for each id. Both
 * indexers and Find throw when the id is absent. AllConfigs copies the stored rows into a new
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// RowCfgScene 场景行定义
/// </summary>
public class RowCfgScene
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
    /// 名字key
    /// </summary>
    public string enumName;

    /// <summary>
    /// 预制体路径
    /// </summary>
    public string path;
}

/// <summary>
/// Cfg 场景配置文件
/// </summary>
public class CfgScene
{
    /// <summary>
    /// Enum lookup keys on cid.GetHashCode(). For an int-backed enum that is its numeric value, so
    /// a member equal to 3 finds row 3.
    /// </summary>
    public RowCfgScene this[Enum cid]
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

    public RowCfgScene this[int cid]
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

    public List<RowCfgScene> AllConfigs => _configs.Values.ToList();

    public RowCfgScene Find(int i)
    {
        return this[i];
    }

    public void Load()
    {
        // 解析行
        var rd = new CsvReader();
        rd.LoadText($"Assets/AddressableAssets/Config/CfgScene.txt", 3); // 3列以后是配置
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

    /// <summary>
    /// Rows with fewer than 4 columns are logged and dropped. Extra columns are ignored because
    /// only four reads are made.
    /// </summary>
    private RowCfgScene ParseRow(string[] col)
    {
        if (col.Length < 4)
        {
            Debug.LogError($"配置表字段行数越界:{this.GetType()}");
            return null;
        }

        var row = new RowCfgScene();
        var rh = new RowHelper(col);
        row.id = CsvUtility.ToInt(rh.ReadNextCol());
        row.annotate = CsvUtility.ToString(rh.ReadNextCol());
        row.enumName = CsvUtility.ToString(rh.ReadNextCol());
        row.path = CsvUtility.ToString(rh.ReadNextCol());
        return row;
    }

    private readonly Dictionary<int, RowCfgScene> _configs = new Dictionary<int, RowCfgScene>();
}
