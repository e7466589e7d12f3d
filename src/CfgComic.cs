/*
 * Loads comic entries into a dictionary keyed by id. Each entry points to another entry through
 * nextId and holds three slots of content, duration and page prefab. Load must run before any
 * lookup. Rows that are too short are skipped, and the first row with a given id is kept. Lookups
 * by enum, by int or through Find throw for an unknown id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Dynamic;
using UnityEngine;

public class RowCfgComic
{
    public int id;

    /// <summary> 下个漫画 </summary>
    public int nextId;
    public string[] contents;
    /// <summary>
    /// An array of three lists. Each slot's list is parsed from its own column and may hold any
    /// number of values, including none.
    /// </summary>
    public List<float>[] durations;
    public string[] pagePrefabs;
    /// <summary> 是否进入关卡后跳转 </summary>
    public int enterSkip;
}

public class CfgComic
{
    private readonly Dictionary<int, RowCfgComic> _configs = new Dictionary<int, RowCfgComic>();

    public RowCfgComic this[Enum cid]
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

    public RowCfgComic this[int cid]
    {
        get
        {
            if (!_configs.ContainsKey(cid))
            {
                throw new Exception($"找不到配置 Cfg:{this.GetType()} configId:{cid}");
            }
            // For an int, GetHashCode returns the value itself, so this reads the key checked just
            // above.
            return _configs[cid.GetHashCode()];
        }
    }

    public List<RowCfgComic> AllConfigs
    {
        get
        { return _configs.Values.ToList(); }
    }

    public RowCfgComic Find(int i)
    {
        return this[i];
    }

    public void Load()
    {
        CsvReader r = new CsvReader();
        r.LoadText("Assets/AddressableAssets/Config/CfgComic.txt",3);
        int rowNum = r.GetRowCount();  //获得行数
        for (int i = 0; i < rowNum; i++)
        {
            string[] col = r.GetColValueArray(i);   //获得该行的全部值
            RowCfgComic row = ParseRow(col);
            // A null row from ParseRow and a repeated id are both skipped by this one check. The
            // first row for each id wins.
            if(row != null && !_configs.ContainsKey(row.id))
            {
                _configs.Add(row.id, row);
            }
        }
    }

    private RowCfgComic ParseRow(String[] col)
    {
        // Twelve columns are needed: id, nextId, three contents, three durations, three page
        // prefabs and enterSkip. A shorter row logs an error and yields null.
        if (col.Length < 12)
        {
            Debug.LogError($"配置表字段行数越界:{this.GetType()}");
            return null;
        }

        RowCfgComic row = new RowCfgComic();
        RowHelper rowHelper = new RowHelper(col);

        row.id = CsvUtility.ToInt(rowHelper.ReadNextCol());
        row.nextId = CsvUtility.ToInt(rowHelper.ReadNextCol());
        // Each block of three columns fills slots 0 to 2 in order. Index 0 of contents, durations
        // and pagePrefabs therefore comes from the first column of its own block.
        row.contents = new string[3];
        row.contents[0] = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.contents[1] = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.contents[2] = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.durations = new List<float>[3];
        row.durations[0] = CsvUtility.ToList<float>(rowHelper.ReadNextCol());
        row.durations[1] = CsvUtility.ToList<float>(rowHelper.ReadNextCol());
        row.durations[2] = CsvUtility.ToList<float>(rowHelper.ReadNextCol());
        row.pagePrefabs = new string[3];
        row.pagePrefabs[0] = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.pagePrefabs[1] = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.pagePrefabs[2] = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.enterSkip = CsvUtility.ToInt(rowHelper.ReadNextCol());


        return row;
    }

}
