/*
 * Loads event group rows from a config text file into a dictionary keyed by the first column, and
 * answers lookups by int or enum id. Load has to run before any lookup. It parses each row, skips
 * the ones ParseRow rejects, and adds a row only when its id is not stored yet. A repeated id
 * therefore keeps the earlier row, and calling Load again adds nothing already present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// RowCfgSmallGroup 事件行定义
/// </summary>
public class RowCfgSmallGroup
{
    /// <summary>
    /// id
    /// </summary>
    public int id;

    /// <summary>
    /// id1
    /// </summary>
    public int id1;

    /// <summary>
    /// condtion
    /// </summary>
    public string condtion;

    /// <summary>
    /// prefabListList
    /// </summary>
    public List<string> prefabListList;

    /// <summary>
    /// point
    /// </summary>
    public List<string> point;

    /// <summary>
    /// weight
    /// </summary>
    public float weight;

    /// <summary>
    /// cantReuse
    /// </summary>
    public int cantReuse;

    /// <summary>
    /// notNear
    /// </summary>
    public int notNear;

    /// <summary>
    /// des
    /// </summary>
    public string des;
}

/// <summary>
/// Cfg 事件配置文件
/// </summary>
public class CfgSmallGroup
{
    public RowCfgSmallGroup this[Enum cid]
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
    /// Throws instead of returning null when the id is missing, and Find goes through here, so
    /// callers must know the id exists.
    /// </summary>
    public RowCfgSmallGroup this[int cid]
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
    /// Each access builds a new list. Adding or removing items does not touch the table, but the
    /// row objects are the same instances.
    /// </summary>
    public List<RowCfgSmallGroup> AllConfigs => _configs.Values.ToList();

    public RowCfgSmallGroup Find(int i)
    {
        return this[i];
    }

    public void Load()
    {
        // 解析行
        var rd = new CsvReader();
        rd.LoadText($"Assets/AddressableAssets/Config/CfgSmallGroup.txt", 3); // 3列以后是配置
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

    private RowCfgSmallGroup ParseRow(string[] col)
    {
        // Needs at least 9 columns; a shorter row is logged and returns null, which Load skips.
        if (col.Length < 9)
        {
            Debug.LogError($"配置表字段行数越界:{this.GetType()}");
            return null;
        }

        var row = new RowCfgSmallGroup();
        // RowHelper hands out columns in order, so the assignment order below must match the
        // column order of the file. Both id and id1 come from consecutive columns.
        var rh = new RowHelper(col);
        row.id = CsvUtility.ToInt(rh.ReadNextCol());
        row.id1 = CsvUtility.ToInt(rh.ReadNextCol());
        row.condtion = CsvUtility.ToString(rh.ReadNextCol());
        row.prefabListList = CsvUtility.ToList<string>(rh.ReadNextCol());
        row.point = CsvUtility.ToList<string>(rh.ReadNextCol());
        row.weight = CsvUtility.ToFloat(rh.ReadNextCol());
        row.cantReuse = CsvUtility.ToInt(rh.ReadNextCol());
        row.notNear = CsvUtility.ToInt(rh.ReadNextCol());
        row.des = CsvUtility.ToString(rh.ReadNextCol());
        return row;
    }

    private readonly Dictionary<int, RowCfgSmallGroup> _configs = new Dictionary<int, RowCfgSmallGroup>();
}
