/*
 * Loads sound effect preload rows into two indexes: a dictionary by row id, and a dictionary from
 * groupId to the list of rows in that group. Load fills both in one pass and has to run before the
 * lookups or GetListByGroupId. A missing id and a missing group both raise an exception rather
 * than returning null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// RowCfgSoundEffectPreload 音效预加载行定义
/// </summary>
public class RowCfgSoundEffectPreload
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
    /// 组
    /// </summary>
    public int groupId;
}

/// <summary>
/// Cfg 音效预加载配置文件
/// </summary>
public class CfgSoundEffectPreload
{
    public RowCfgSoundEffectPreload this[Enum cid]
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

    public RowCfgSoundEffectPreload this[int cid]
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

    public List<RowCfgSoundEffectPreload> AllConfigs => _configs.Values.ToList();

    public RowCfgSoundEffectPreload Find(int i)
    {
        return this[i];
    }

    public void Load()
    {
        // 解析行
        var rd = new CsvReader();
        rd.LoadText($"Assets/AddressableAssets/Config/CfgSoundEffectPreload.txt", 3); // 3列以后是配置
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

            // Grouping runs even when the id was already stored. A row with a repeated id is left
            // out of the id table but still appears in its group list, and a second Load appends
            // every row to its group again.
            if (!_groupIdConfigGroup.ContainsKey(row.groupId))
            {
                _groupIdConfigGroup.Add(row.groupId, new List<RowCfgSoundEffectPreload>());
            }

            _groupIdConfigGroup[row.groupId].Add(row);
        }
    }

    /// <summary>
    /// Returns the stored list itself, not a copy, so a caller that adds or removes entries changes
    /// what later calls see. With rows (1, g=5), (2, g=5), (3, g=7), asking for 5 gives rows 1 and
    /// 2 in file order.
    /// </summary>
    public List<RowCfgSoundEffectPreload> GetListByGroupId(int groupValue)
    {
        if (!_groupIdConfigGroup.ContainsKey(groupValue))
        {
            throw new Exception($"找不到组 Cfg:{this.GetType()} groupId:{groupValue}");
        }

        return _groupIdConfigGroup[groupValue];
    }

    private RowCfgSoundEffectPreload ParseRow(string[] col)
    {
        // Only 3 columns are required: id, annotate and groupId. A shorter row is logged, and Load
        // skips it.
        if (col.Length < 3)
        {
            Debug.LogError($"配置表字段行数越界:{this.GetType()}");
            return null;
        }

        var row = new RowCfgSoundEffectPreload();
        var rh = new RowHelper(col);
        row.id = CsvUtility.ToInt(rh.ReadNextCol());
        row.annotate = CsvUtility.ToString(rh.ReadNextCol());
        row.groupId = CsvUtility.ToInt(rh.ReadNextCol());
        return row;
    }

    private readonly Dictionary<int, RowCfgSoundEffectPreload> _configs = new Dictionary<int, RowCfgSoundEffectPreload>();
    private readonly Dictionary<int, List<RowCfgSoundEffectPreload>> _groupIdConfigGroup = new Dictionary<int, List<RowCfgSoundEffectPreload>>();
}
