/*
 * Loads spell card rows from a config text file into a dictionary keyed by id; each row has 26
 * columns mixing ints, strings and int or float lists. Load must run before the indexers, Find or
 * AllConfigs. It parses every row through ParseRow, drops rows that are too short, and keeps the
 * first row seen for each id. A lookup by a missing int or enum id throws an exception carrying
 * the class type and the id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// RowCfgSpellCard 符卡行定义
/// </summary>
public class RowCfgSpellCard
{
    /// <summary>
    /// id
    /// </summary>
    public int id;

    /// <summary>
    /// id re
    /// </summary>
    public string desc;

    /// <summary>
    /// 1-主动  2-发现
    /// </summary>
    public int type;

    /// <summary>
    /// 排序权重
    /// </summary>
    public int order;

    /// <summary>
    /// 强度标签  1-优秀  2-备用
    /// </summary>
    public int strength;

    /// <summary>
    /// 名字图标
    /// </summary>
    public string nameIcon;

    /// <summary>
    /// icon
    /// </summary>
    public string iconNormal;

    /// <summary>
    /// name
    /// </summary>
    public int name;

    /// <summary>
    /// times次数
    /// </summary>
    public int times;

    /// <summary>
    /// 消耗描述
    /// </summary>
    public int costText;

    /// <summary>
    /// 效果介绍
    /// </summary>
    public int effectIntroduce;

    /// <summary>
    /// 功能介绍
    /// </summary>
    public int funIntroduce;

    /// <summary>
    /// 消耗
    /// </summary>
    public List<int> cost;

    /// <summary>
    /// cD
    /// </summary>
    public List<float> cD;

    /// <summary>
    /// 效果持续时间
    /// </summary>
    public List<float> durations;

    /// <summary>
    /// I级buff
    /// </summary>
    public List<int> lv1Buff;

    /// <summary>
    /// Ievent
    /// </summary>
    public string lv1Event;

    /// <summary>
    /// II级buff
    /// </summary>
    public List<int> lv2Buff;

    /// <summary>
    /// IIevent
    /// </summary>
    public string lv2Event;

    /// <summary>
    /// III级buff
    /// </summary>
    public List<int> lv3Buff;

    /// <summary>
    /// IIIevnet
    /// </summary>
    public string lv3Event;

    /// <summary>
    /// name iconLock
    /// </summary>
    public string nameIconLock;

    /// <summary>
    /// nameLock
    /// </summary>
    public int nameLock;

    /// <summary>
    /// iconLock
    /// </summary>
    public string iconLock;

    /// <summary>
    /// info1Lock
    /// </summary>
    public int info1Lock;

    /// <summary>
    /// info2Lock
    /// </summary>
    public int info2Lock;
}

/// <summary>
/// Cfg 符卡配置文件
/// </summary>
public class CfgSpellCard
{
    /// <summary>
    /// Uses the enum's GetHashCode as the key. For an int-backed enum this is its numeric value, so
    /// no cast to int is needed at the call site.
    /// </summary>
    public RowCfgSpellCard this[Enum cid]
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

    public RowCfgSpellCard this[int cid]
    {
        get
        {
            if (!_configs.ContainsKey(cid))
            {
                throw new Exception($"找不到配置 Cfg:{this.GetType()} configId:{cid}");
            }

            // cid.GetHashCode() on an int is the int itself, so this reads the same key that was
            // just checked.
            return _configs[cid.GetHashCode()];
        }
    }

    /// <summary>
    /// Returns a new list on every access, in the dictionary's enumeration order. The order field
    /// is not applied here, so callers that need that ordering must sort the list themselves.
    /// </summary>
    public List<RowCfgSpellCard> AllConfigs => _configs.Values.ToList();

    public RowCfgSpellCard Find(int i)
    {
        return this[i];
    }

    /// <summary>
    /// Does not clear the dictionary first, so a second call leaves existing rows in place and only
    /// adds ids not yet seen.
    /// </summary>
    public void Load()
    {
        // 解析行
        var rd = new CsvReader();
        rd.LoadText($"Assets/AddressableAssets/Config/CfgSpellCard.txt", 3); // 3列以后是配置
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

    private RowCfgSpellCard ParseRow(string[] col)
    {
        // A row needs all 26 columns. Anything shorter is logged and yields null, so Load moves on
        // to the next row.
        if (col.Length < 26)
        {
            Debug.LogError($"配置表字段行数越界:{this.GetType()}");
            return null;
        }

        var row = new RowCfgSpellCard();
        // Each ReadNextCol call advances one column, so inserting, removing or reordering a line
        // below shifts every later field. A new column in the file needs a matching line at the
        // same position and a higher length check.
        var rh = new RowHelper(col);
        row.id = CsvUtility.ToInt(rh.ReadNextCol());
        row.desc = CsvUtility.ToString(rh.ReadNextCol());
        row.type = CsvUtility.ToInt(rh.ReadNextCol());
        row.order = CsvUtility.ToInt(rh.ReadNextCol());
        row.strength = CsvUtility.ToInt(rh.ReadNextCol());
        row.nameIcon = CsvUtility.ToString(rh.ReadNextCol());
        row.iconNormal = CsvUtility.ToString(rh.ReadNextCol());
        row.name = CsvUtility.ToInt(rh.ReadNextCol());
        row.times = CsvUtility.ToInt(rh.ReadNextCol());
        row.costText = CsvUtility.ToInt(rh.ReadNextCol());
        row.effectIntroduce = CsvUtility.ToInt(rh.ReadNextCol());
        row.funIntroduce = CsvUtility.ToInt(rh.ReadNextCol());
        // List columns are converted by CsvUtility.ToList with the element type given here: cost
        // and the level buff lists as int, cD and durations as float.
        row.cost = CsvUtility.ToList<int>(rh.ReadNextCol());
        row.cD = CsvUtility.ToList<float>(rh.ReadNextCol());
        row.durations = CsvUtility.ToList<float>(rh.ReadNextCol());
        row.lv1Buff = CsvUtility.ToList<int>(rh.ReadNextCol());
        row.lv1Event = CsvUtility.ToString(rh.ReadNextCol());
        row.lv2Buff = CsvUtility.ToList<int>(rh.ReadNextCol());
        row.lv2Event = CsvUtility.ToString(rh.ReadNextCol());
        row.lv3Buff = CsvUtility.ToList<int>(rh.ReadNextCol());
        row.lv3Event = CsvUtility.ToString(rh.ReadNextCol());
        row.nameIconLock = CsvUtility.ToString(rh.ReadNextCol());
        row.nameLock = CsvUtility.ToInt(rh.ReadNextCol());
        row.iconLock = CsvUtility.ToString(rh.ReadNextCol());
        row.info1Lock = CsvUtility.ToInt(rh.ReadNextCol());
        row.info2Lock = CsvUtility.ToInt(rh.ReadNextCol());
        return row;
    }

    private readonly Dictionary<int, RowCfgSpellCard> _configs = new Dictionary<int, RowCfgSpellCard>();
}
