using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// RowCfgRole 角色行定义
/// </summary>
public class RowCfgRole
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
    /// condition
    /// </summary>
    public string condition;

    /// <summary>
    /// 图片
    /// </summary>
    public string portrait;

    /// <summary>
    /// 名字
    /// </summary>
    public string name;

    /// <summary>
    /// 种族
    /// </summary>
    public string race;

    /// <summary>
    /// 开局条件
    /// </summary>
    public string condition1;

    /// <summary>
    /// 开局条件值
    /// </summary>
    public int info1;

    /// <summary>
    /// 开局条件
    /// </summary>
    public string condition2;

    /// <summary>
    /// 开局条件值
    /// </summary>
    public int info2;

    /// <summary>
    /// 开局条件,情报id
    /// </summary>
    public string condition3;

    /// <summary>
    /// 开局条件装备id
    /// </summary>
    public int info3;

    /// <summary>
    /// 开局条件,tag
    /// </summary>
    public string condition4;

    /// <summary>
    /// 开局条件标签值id
    /// </summary>
    public List<string> taches1;

    /// <summary>
    /// 开局条件,tag
    /// </summary>
    public string condition5;

    /// <summary>
    /// 开局条件标签值id
    /// </summary>
    public List<string> taches2;

    /// <summary>
    /// 开局条件,!tag
    /// </summary>
    public string condition6;

    /// <summary>
    /// 开局条件标签值id!
    /// </summary>
    public List<string> taches3;
}

/// <summary>
/// Cfg 角色配置文件
/// </summary>
public class CfgRole
{
    /// <summary>
    /// Looks up by enum member. For an int-based enum GetHashCode gives the member's numeric value,
    /// so each enum value must equal a row id; a missing one throws rather than returning null.
    /// </summary>
    public RowCfgRole this[Enum cid]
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
    /// Throws when the id is absent; this class has no lookup that returns null instead.
    /// </summary>
    public RowCfgRole this[int cid]
    {
        get
        {
            if (!_configs.ContainsKey(cid))
            {
                throw new Exception($"找不到配置 Cfg:{this.GetType()} configId:{cid}");
            }

            // int.GetHashCode returns the value itself, so this reads the same key checked above.
            return _configs[cid.GetHashCode()];
        }
    }

    /// <summary>
    /// Builds a new list on each call; changing it leaves the table untouched.
    /// </summary>
    public List<RowCfgRole> AllConfigs => _configs.Values.ToList();

    public RowCfgRole Find(int i)
    {
        return this[i];
    }

    /// <summary>
    /// Reads every data row with enough columns into _configs without clearing earlier entries.
    /// When ids repeat, the first row kept wins and later rows with that id are dropped silently.
    /// </summary>
    public void Load()
    {
        // 解析行
        var rd = new CsvReader();
        rd.LoadText($"Assets/AddressableAssets/Config/CfgRole.txt", 3); // 3列以后是配置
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

    private RowCfgRole ParseRow(string[] col)
    {
        // Eighteen fields are read below. A row with fewer columns logs an error and yields null,
        // and extra columns are ignored.
        if (col.Length < 18)
        {
            Debug.LogError($"配置表字段行数越界:{this.GetType()}");
            return null;
        }

        var row = new RowCfgRole();
        var rh = new RowHelper(col);
        // Fields are read in column order, so moving a line here or a column in the table shifts
        // every later field.
        row.id = CsvUtility.ToInt(rh.ReadNextCol());
        row.annotate = CsvUtility.ToString(rh.ReadNextCol());
        row.condition = CsvUtility.ToString(rh.ReadNextCol());
        row.portrait = CsvUtility.ToString(rh.ReadNextCol());
        row.name = CsvUtility.ToString(rh.ReadNextCol());
        row.race = CsvUtility.ToString(rh.ReadNextCol());
        row.condition1 = CsvUtility.ToString(rh.ReadNextCol());
        row.info1 = CsvUtility.ToInt(rh.ReadNextCol());
        row.condition2 = CsvUtility.ToString(rh.ReadNextCol());
        row.info2 = CsvUtility.ToInt(rh.ReadNextCol());
        row.condition3 = CsvUtility.ToString(rh.ReadNextCol());
        row.info3 = CsvUtility.ToInt(rh.ReadNextCol());
        row.condition4 = CsvUtility.ToString(rh.ReadNextCol());
        row.taches1 = CsvUtility.ToList<string>(rh.ReadNextCol());
        row.condition5 = CsvUtility.ToString(rh.ReadNextCol());
        row.taches2 = CsvUtility.ToList<string>(rh.ReadNextCol());
        row.condition6 = CsvUtility.ToString(rh.ReadNextCol());
        row.taches3 = CsvUtility.ToList<string>(rh.ReadNextCol());
        return row;
    }

    private readonly Dictionary<int, RowCfgRole> _configs = new Dictionary<int, RowCfgRole>();
}
