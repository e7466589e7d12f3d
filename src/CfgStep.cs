/*
 * Loads step rows (id, annotate, groupId, events) from a config text file and indexes them both by
 * id and by groupId. Load must run before any lookup. Each parsed row goes into the id dictionary
 * only if its id is new, and into its group's list regardless. The indexers and Find throw on an
 * unknown id, and GetListByGroupId throws on an unknown group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// RowCfgStep 步骤行定义
/// </summary>
public class RowCfgStep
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
    /// groupId
    /// </summary>
    public int groupId;

    /// <summary>
    /// 事件列表
    /// </summary>
    public string events;
}

/// <summary>
/// Cfg 步骤配置文件
/// </summary>
public class CfgStep
{
    public RowCfgStep this[Enum cid]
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

    public RowCfgStep this[int cid]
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

    public List<RowCfgStep> AllConfigs => _configs.Values.ToList();

    public RowCfgStep Find(int i)
    {
        return this[i];
    }

    public void Load()
    {
        // 解析行
        var rd = new CsvReader();
        rd.LoadText($"Assets/AddressableAssets/Config/CfgStep.txt", 3); // 3列以后是配置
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

            // For rows (10, g=1), (11, g=1), (12, g=2), the group map ends as 1 → [10, 11] and 2 →
            // [12], each list in file order.
            if (!_groupIdConfigGroup.ContainsKey(row.groupId))
            {
                _groupIdConfigGroup.Add(row.groupId, new List<RowCfgStep>());
            }

            _groupIdConfigGroup[row.groupId].Add(row);
        }
    }

    public List<RowCfgStep> GetListByGroupId(int groupValue)
    {
        // No empty lists are stored, so a group either has at least one row or throws here.
        if (!_groupIdConfigGroup.ContainsKey(groupValue))
        {
            throw new Exception($"找不到组 Cfg:{this.GetType()} groupId:{groupValue}");
        }

        return _groupIdConfigGroup[groupValue];
    }

    private RowCfgStep ParseRow(string[] col)
    {
        // Rows shorter than 4 columns are logged and skipped. The events column is kept as a
        // single string via CsvUtility.ToString and is not split into a list.
        if (col.Length < 4)
        {
            Debug.LogError($"配置表字段行数越界:{this.GetType()}");
            return null;
        }

        var row = new RowCfgStep();
        var rh = new RowHelper(col);
        row.id = CsvUtility.ToInt(rh.ReadNextCol());
        row.annotate = CsvUtility.ToString(rh.ReadNextCol());
        row.groupId = CsvUtility.ToInt(rh.ReadNextCol());
        row.events = CsvUtility.ToString(rh.ReadNextCol());
        return row;
    }

    private readonly Dictionary<int, RowCfgStep> _configs = new Dictionary<int, RowCfgStep>();
    /// <summary>
    /// Shares row instances with _configs, so a row reached by group is the same object as the one
    /// reached by id, unless its id was repeated.
    /// </summary>
    private readonly Dictionary<int, List<RowCfgStep>> _groupIdConfigGroup = new Dictionary<int, List<RowCfgStep>>();
}
