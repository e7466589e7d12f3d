/*
 * Loads a two-column table that maps an id to a color string, and serves rows by enum or int id.
 * Load must run first. Short rows are logged and skipped, and only the first row for each id is
 * kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Dynamic;
using UnityEngine;

public class RowCfgComicColor
{
    public int id;
    /// <summary>
    /// Stored as the raw column text; nothing here parses it into a color value.
    /// </summary>
    public string color;
}

public class CfgComicColor
{
    private readonly Dictionary<int, RowCfgComicColor> _configs = new Dictionary<int, RowCfgComicColor>();

    public RowCfgComicColor this[Enum cid]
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
    /// Throws for an unknown id instead of returning null, and Find behaves the same because it
    /// calls this indexer.
    /// </summary>
    public RowCfgComicColor this[int cid]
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

    public List<RowCfgComicColor> AllConfigs
    {
        get
        { return _configs.Values.ToList(); }
    }

    public RowCfgComicColor Find(int i)
    {
        return this[i];
    }

    public void Load()
    {
        CsvReader r = new CsvReader();
        r.LoadText("Assets/AddressableAssets/Config/CfgComicColor.txt",3);
        int rowNum = r.GetRowCount();  //获得行数
        for (int i = 0; i < rowNum; i++)
        {
            string[] col = r.GetColValueArray(i);   //获得该行的全部值
            RowCfgComicColor row = ParseRow(col);
            if (row == null)
            {
                continue;
            }
            // Later rows with the same id are dropped without a log.
            if(!_configs.ContainsKey(row.id))
            {
                _configs.Add(row.id, row);
            }
        }
    }

    private RowCfgComicColor ParseRow(String[] col)
    {
        // Both columns are required. A row with a single column logs an error and Load skips it.
        if (col.Length < 2)
        {
            Debug.LogError($"配置表字段行数越界:{this.GetType()}");
            return null;
        }

        RowCfgComicColor row = new RowCfgComicColor();
        RowHelper rowHelper = new RowHelper(col);

        row.id = CsvUtility.ToInt(rowHelper.ReadNextCol());
        row.color = CsvUtility.ToString(rowHelper.ReadNextCol());


        return row;
    }

}
