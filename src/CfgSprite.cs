/*
 * Loads sprite asset rows (id, annotate, enum name, path) from a config text file into a
 * dictionary keyed by id. It serves them by int or enum id, through Find, or as a list. Load must
 * run first; it skips rows ParseRow rejects and keeps the first row for any repeated id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// RowCfgSprite SpriteAsset行定义
/// </summary>
public class RowCfgSprite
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
    /// 精灵资源路径
    /// </summary>
    public string path;
}

/// <summary>
/// Cfg SpriteAsset配置文件
/// </summary>
public class CfgSprite
{
    /// <summary>
    /// An enum member is looked up by its hash code, which for an int-backed enum is its value. A
    /// member not in the table throws.
    /// </summary>
    public RowCfgSprite this[Enum cid]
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

    public RowCfgSprite this[int cid]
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

    public List<RowCfgSprite> AllConfigs => _configs.Values.ToList();

    /// <summary>
    /// Behaves exactly like the int indexer, so a missing id throws rather than returning null.
    /// </summary>
    public RowCfgSprite Find(int i)
    {
        return this[i];
    }

    public void Load()
    {
        // 解析行
        var rd = new CsvReader();
        rd.LoadText($"Assets/AddressableAssets/Config/CfgSprite.txt", 3); // 3列以后是配置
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

    private RowCfgSprite ParseRow(string[] col)
    {
        // Fewer than 4 columns logs an error and returns null, and Load then skips the row.
        if (col.Length < 4)
        {
            Debug.LogError($"配置表字段行数越界:{this.GetType()}");
            return null;
        }

        var row = new RowCfgSprite();
        // Fields are read left to right in file order.
        var rh = new RowHelper(col);
        row.id = CsvUtility.ToInt(rh.ReadNextCol());
        row.annotate = CsvUtility.ToString(rh.ReadNextCol());
        row.enumName = CsvUtility.ToString(rh.ReadNextCol());
        row.path = CsvUtility.ToString(rh.ReadNextCol());
        return row;
    }

    private readonly Dictionary<int, RowCfgSprite> _configs = new Dictionary<int, RowCfgSprite>();
}
