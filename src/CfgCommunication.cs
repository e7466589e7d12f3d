/*
 * Loads communication entries into a dictionary keyed by id. Each entry carries a next id, a
 * condition string, an animation name, a wait time and three content strings. Load must run before
 * any lookup. Rows that are too short are logged and skipped, and the first row for each id is
 * kept. Unknown ids throw from both indexers and from Find.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Dynamic;
using UnityEngine;

public class RowCfgCommunication
{
    public int id;
    public int nextId;
    public string condition;
    public string spineAnim;
    /// <summary>
    /// The only float column in this table; it is parsed with ToFloat.
    /// </summary>
    public float waitTime;
    public string[] contents;
}

public class CfgCommunication
{
    private readonly Dictionary<int, RowCfgCommunication> _configs = new Dictionary<int, RowCfgCommunication>();

    public RowCfgCommunication this[Enum cid]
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
    /// For an int key the hash code equals the value, so both lines here address the same entry.
    /// </summary>
    public RowCfgCommunication this[int cid]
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
    /// Returns a fresh list on each call; the row objects inside it are shared with the table.
    /// </summary>
    public List<RowCfgCommunication> AllConfigs
    {
        get
        { return _configs.Values.ToList(); }
    }

    public RowCfgCommunication Find(int i)
    {
        return this[i];
    }

    public void Load()
    {
        CsvReader r = new CsvReader();
        r.LoadText("Assets/AddressableAssets/Config/CfgCommunication.txt",3);
        int rowNum = r.GetRowCount();  //获得行数
        for (int i = 0; i < rowNum; i++)
        {
            string[] col = r.GetColValueArray(i);   //获得该行的全部值
            RowCfgCommunication row = ParseRow(col);
            if (row == null)
            {
                continue;
            }
            // Duplicate ids are skipped silently, keeping the earliest row.
            if(!_configs.ContainsKey(row.id))
            {
                _configs.Add(row.id, row);
            }
        }
    }

    private RowCfgCommunication ParseRow(String[] col)
    {
        // Eight columns are needed: five single fields followed by three content columns.
        if (col.Length < 8)
        {
            Debug.LogError($"配置表字段行数越界:{this.GetType()}");
            return null;
        }

        RowCfgCommunication row = new RowCfgCommunication();
        RowHelper rowHelper = new RowHelper(col);

        row.id = CsvUtility.ToInt(rowHelper.ReadNextCol());
        row.nextId = CsvUtility.ToInt(rowHelper.ReadNextCol());
        row.condition = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.spineAnim = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.waitTime = CsvUtility.ToFloat(rowHelper.ReadNextCol());
        // contents always has three entries, filled from columns six, seven and eight in that
        // order.
        row.contents = new string[3];
        row.contents[0] = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.contents[1] = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.contents[2] = CsvUtility.ToString(rowHelper.ReadNextCol());


        return row;
    }

}
