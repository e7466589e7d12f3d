/*
 * Loads the task table into two indexes filled in the same pass of Load: a dictionary by id and a
 * dictionary of lists by group id. ParseRow maps 21 columns in a fixed order, logging and skipping
 * short rows. The id and enum lookups and GetListByGroupId throw when the key is absent, so Load
 * must run first.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 任务组
/// </summary>
public class RowCfgTask
{
    /// <summary>
    /// 流程序号	
    /// </summary>
    public int id;
    /// <summary>
    /// 组id	
    /// </summary>
    public int groupId;
    /// <summary>
    /// 条件域组	
    /// </summary>
    public string condition;
    /// <summary>
    /// 备注	
    /// </summary>
    public string annotate;
    /// <summary>
    /// 任务配图	
    /// </summary>
    public string bigPicture;
    /// <summary>
    /// 计算绩点	
    /// </summary>
    public int taskPerformance;
    /// <summary>
    /// 战斗内容	
    /// </summary>
    public string taskName;
    /// <summary>
    /// 战斗弟弟	
    /// </summary>
    public string taskName1;
    /// <summary>
    /// 会谈	
    /// </summary>
    public int taskSite;
    /// <summary>
    /// 敌方	
    /// </summary>
    public int taskInfo;
    /// <summary>
    /// 图标	
    /// </summary>
    public string portrait;
    /// <summary>
    /// 背景板列表	
    /// </summary>
    public List<int> levels;
    /// <summary>
    /// 途中加载类型	
    /// </summary>
    public List<int> loadingTypes;
    /// <summary>
    /// 战斗界面背景	
    /// </summary>
    public string windowscenery;
    /// <summary>
    /// TC环境	
    /// </summary>
    public List<int> evn;
    /// <summary>
    /// These six fields are read from the sixteenth to the twenty-first columns, in declaration
    /// order.
    /// </summary>
    public int intermissionId;
    public int power;
    public int propSlotCount;
    public List<int> unlockPropList1;
    public List<int> unlockPropList2;
    public List<int> unlockPropList3;
}

public class CfgTask
{
    private readonly Dictionary<int, RowCfgTask> _configs = new Dictionary<int, RowCfgTask>();

    /// <summary>
    /// Each list keeps its rows in the order Load meets them, so group members come back in text
    /// order.
    /// </summary>
    private readonly Dictionary<int, List<RowCfgTask>> _groupIdConfigGroup = new Dictionary<int, List<RowCfgTask>>();

    public RowCfgTask this[System.Enum cid]
    {
        get
        {
            // The enum key is its hash code, which for an int-backed enum is its numeric value.
            if (!_configs.ContainsKey(cid.GetHashCode()))
            {
                throw new Exception($"找不到配置 Cfg:{GetType()} configId:{cid}");
            }
            return _configs[cid.GetHashCode()];
        }
    }

    public RowCfgTask this[int cid]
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
    /// Copies the values into a new list on each call.
    /// </summary>
    public List<RowCfgTask> AllConfigs => _configs.Values.ToList();

    public RowCfgTask Find(int i) => this[i];
    
    public void Load()
    {
        var csv = new CsvReader();
        csv.LoadText("Assets/AddressableAssets/Config/CfgTask.txt", 3);
        var rows = csv.GetRowCount();
        for (var row = 0; row < rows; ++row)
        {
            var dataRow = csv.GetColValueArray(row);
            var cfgRow = ParseRow(dataRow);
            if (cfgRow == null)
            {
                continue;
            }

            // For a repeated id, the first row wins in the id index.
            if (!_configs.ContainsKey(cfgRow.id))
            {
                _configs.Add(cfgRow.id, cfgRow);
            }

            // Grouping runs even when the id was a repeat, so a group list can hold rows that the
            // id index dropped.
            if (!_groupIdConfigGroup.ContainsKey(cfgRow.groupId))
            {
                _groupIdConfigGroup.Add(cfgRow.groupId, new List<RowCfgTask>());
            }
            _groupIdConfigGroup[cfgRow.groupId].Add(cfgRow);
        }
    }

    public List<RowCfgTask> GetListByGroupId(int groupValue)
    {
        // An unknown group throws rather than returning an empty list.
        if (!_groupIdConfigGroup.ContainsKey(groupValue))
        {
            throw new Exception($"找不到组 Cfg:{GetType()} groupId:{groupValue}");
        }

        // Returns the stored list itself, so adding to it or removing from it changes later
        // results for that group.
        return _groupIdConfigGroup[groupValue];
    }
    
    private RowCfgTask ParseRow(string[] col)
    {
        // The count of 21 matches the number of reads below; for example, a 20-column row is
        // logged and skipped, while a 25-column row parses with its last four columns ignored.
        if (col.Length < 21)
        {
            Debug.LogError($"配置表字段行数越界:{GetType()}");
            return null;
        }

        var row = new RowCfgTask();
        var rowHelper = new RowHelper(col);
        row.id = CsvUtility.ToInt(rowHelper.ReadNextCol());
        row.groupId = CsvUtility.ToInt(rowHelper.ReadNextCol());
        row.condition = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.annotate = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.bigPicture = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.taskPerformance = CsvUtility.ToInt(rowHelper.ReadNextCol());
        row.taskName = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.taskName1 = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.taskSite = CsvUtility.ToInt(rowHelper.ReadNextCol());
        row.taskInfo = CsvUtility.ToInt(rowHelper.ReadNextCol());
        row.portrait = CsvUtility.ToString(rowHelper.ReadNextCol());
        // List columns go through CsvUtility.ToList, which produces one List per cell.
        row.levels = CsvUtility.ToList<int>(rowHelper.ReadNextCol());
        row.loadingTypes = CsvUtility.ToList<int>(rowHelper.ReadNextCol());
        row.windowscenery = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.evn = CsvUtility.ToList<int>(rowHelper.ReadNextCol());
        row.intermissionId = CsvUtility.ToInt(rowHelper.ReadNextCol());
        row.power = CsvUtility.ToInt(rowHelper.ReadNextCol());
        row.propSlotCount = CsvUtility.ToInt(rowHelper.ReadNextCol());
        row.unlockPropList1 = CsvUtility.ToList<int>(rowHelper.ReadNextCol());
        row.unlockPropList2 = CsvUtility.ToList<int>(rowHelper.ReadNextCol());
        row.unlockPropList3 = CsvUtility.ToList<int>(rowHelper.ReadNextCol());
        return row;
    }
}
