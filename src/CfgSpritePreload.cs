/*
 * Loads sprite preload rows into an id dictionary and a groupId-to-rows dictionary in a single
 * pass of Load, which must run before any lookup. Rows come from a config text file through
 * ParseRow. Short rows are skipped, the first row wins for a repeated id, and GetListByGroupId
 * hands back every row of one group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// RowCfgSpritePreload 精灵预加载行定义
/// </summary>
public class RowCfgSpritePreload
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
/// Cfg 精灵预加载配置文件
/// </summary>
public class CfgSpritePreload
{
    public RowCfgSpritePreload this[Enum cid]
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

    public RowCfgSpritePreload this[int cid]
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
    /// Copies the id dictionary's values into a new list. The group lists are not consulted, so
    /// rows dropped for a repeated id are left out here.
    /// </summary>
    public List<RowCfgSpritePreload> AllConfigs => _configs.Values.ToList();

    public RowCfgSpritePreload Find(int i)
    {
        return this[i];
    }

    public void Load()
    {
        // 解析行
        var rd = new CsvReader();
        rd.LoadText($"Assets/AddressableAssets/Config/CfgSpritePreload.txt", 3); // 3列以后是配置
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

            // A group's list is created on its first row and reused after that, so rows keep file
            // order. This step sits outside the id check, so a row whose id repeats still joins
            // its group.
            if (!_groupIdConfigGroup.ContainsKey(row.groupId))
            {
                _groupIdConfigGroup.Add(row.groupId, new List<RowCfgSpritePreload>());
            }

            _groupIdConfigGroup[row.groupId].Add(row);
        }
    }

    /// <summary>
    /// Throws for a groupId that no row used. The list returned is the one stored in the
    /// dictionary, so changes to it persist.
    /// </summary>
    public List<RowCfgSpritePreload> GetListByGroupId(int groupValue)
    {
        if (!_groupIdConfigGroup.ContainsKey(groupValue))
        {
            throw new Exception($"找不到组 Cfg:{this.GetType()} groupId:{groupValue}");
        }

        return _groupIdConfigGroup[groupValue];
    }

    private RowCfgSpritePreload ParseRow(string[] col)
    {
        // Three columns suffice; anything beyond the third is ignored.
        if (col.Length < 3)
        {
            Debug.LogError($"配置表字段行数越界:{this.GetType()}");
            return null;
        }

        var row = new RowCfgSpritePreload();
        var rh = new RowHelper(col);
        row.id = CsvUtility.ToInt(rh.ReadNextCol());
        row.annotate = CsvUtility.ToString(rh.ReadNextCol());
        row.groupId = CsvUtility.ToInt(rh.ReadNextCol());
        return row;
    }

    private readonly Dictionary<int, RowCfgSpritePreload> _configs = new Dictionary<int, RowCfgSpritePreload>();
    private readonly Dictionary<int, List<RowCfgSpritePreload>> _groupIdConfigGroup = new Dictionary<int, List<RowCfgSpritePreload>>();
}
