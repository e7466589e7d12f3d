/*
 * Loads dialogue configuration rows into a dictionary keyed by id. Each row has a name, an end
 * icon, and two fixed arrays of four frame strings, one marked single and one marked double. Load
 * must run before any lookup. Rows with fewer than 11 columns are logged and skipped, and the
 * first row for each id is kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Dynamic;
using UnityEngine;

public class RowCfgDialogueConfig
{
    public int id;
    public string name;
    public string endIcon;
    /// <summary>
    /// ParseRow sizes this array to four entries, the same as frameDoubles.
    /// </summary>
    public string[] frameSingles;
    public string[] frameDoubles;
}

public class CfgDialogueConfig
{
    private readonly Dictionary<int, RowCfgDialogueConfig> _configs = new Dictionary<int, RowCfgDialogueConfig>();

    /// <summary>
    /// The enum's hash code is the key; for an int-backed enum that equals its numeric value.
    /// </summary>
    public RowCfgDialogueConfig this[Enum cid]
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

    public RowCfgDialogueConfig this[int cid]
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

    public List<RowCfgDialogueConfig> AllConfigs
    {
        get
        { return _configs.Values.ToList(); }
    }

    public RowCfgDialogueConfig Find(int i)
    {
        return this[i];
    }

    public void Load()
    {
        CsvReader r = new CsvReader();
        r.LoadText("Assets/AddressableAssets/Config/CfgDialogueConfig.txt",3);
        int rowNum = r.GetRowCount();  //获得行数
        for (int i = 0; i < rowNum; i++)
        {
            string[] col = r.GetColValueArray(i);   //获得该行的全部值
            RowCfgDialogueConfig row = ParseRow(col);
            // A null row or a repeated id is skipped here, so the earliest row for each id stays.
            if(row != null && !_configs.ContainsKey(row.id))
            {
                _configs.Add(row.id, row);
            }
        }
    }

    private RowCfgDialogueConfig ParseRow(String[] col)
    {
        // 11 columns: id, name and endIcon, then four single frame columns and four double frame
        // columns.
        if (col.Length < 11)
        {
            Debug.LogError($"配置表字段行数越界:{this.GetType()}");
            return null;
        }

        RowCfgDialogueConfig row = new RowCfgDialogueConfig();
        RowHelper rowHelper = new RowHelper(col);

        row.id = CsvUtility.ToInt(rowHelper.ReadNextCol());
        row.name = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.endIcon = CsvUtility.ToString(rowHelper.ReadNextCol());
        // frameSingles comes from columns 4 to 7 and frameDoubles from columns 8 to 11. Adding a
        // slot means changing the array size, the reads and the length check together.
        row.frameSingles = new string[4];
        row.frameSingles[0] = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.frameSingles[1] = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.frameSingles[2] = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.frameSingles[3] = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.frameDoubles = new string[4];
        row.frameDoubles[0] = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.frameDoubles[1] = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.frameDoubles[2] = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.frameDoubles[3] = CsvUtility.ToString(rowHelper.ReadNextCol());


        return row;
    }

}
