/*
 * Loads the bullet condition table from a text config into a dictionary keyed by id, and serves
 * rows by int id or by enum value. Load must run before any lookup. It passes every row through
 * ParseRow, drops rows that fail to parse and keeps the first row for each id. Both indexers and
 * Find throw when the id is absent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Dynamic;
using UnityEngine;

public class CfgBulletCondition
{
    private readonly Dictionary<int, RowCfgBulletCondition> _configs = new Dictionary<int, RowCfgBulletCondition>();

    /// <summary>
    /// The enum's hash code is the key. For an int-backed enum that is its numeric value, so each
    /// member maps straight to the row id it equals.
    /// </summary>
    public RowCfgBulletCondition this[Enum cid]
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

    public RowCfgBulletCondition this[int cid]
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
    /// Builds a new list on each call, so callers may reorder or trim it without touching the
    /// table. The row objects are still the ones held in the dictionary.
    /// </summary>
    public List<RowCfgBulletCondition> AllConfigs
    {
        get
        { return _configs.Values.ToList(); }
    }

    public RowCfgBulletCondition Find(int i)
    {
        return this[i];
    }

    public void Load()
    {
        CsvReader r = new CsvReader();
        r.LoadText("Assets/AddressableAssets/Config/CfgBulletCondition.txt",3);
        int rowNum = r.GetRowCount();  //获得行数
        for (int i = 0; i < rowNum; i++)
        {
            string[] col = r.GetColValueArray(i);   //获得该行的全部值
            RowCfgBulletCondition row = ParseRow(col);
            if (row == null)
            {
                continue;
            }
            // A later row that repeats an id is dropped without any log, so the first occurrence
            // in the file wins.
            if(!_configs.ContainsKey(row.id))
            {
                _configs.Add(row.id, row);
            }
        }
    }

    private RowCfgBulletCondition ParseRow(String[] col)
    {
        // A row with fewer than four columns logs an error and returns null, which Load skips.
        // Extra columns are ignored because only four are read.
        if (col.Length < 4)
        {
            Debug.LogError($"配置表字段行数越界:{this.GetType()}");
            return null;
        }

        RowCfgBulletCondition row = new RowCfgBulletCondition();
        RowHelper rowHelper = new RowHelper(col);

        // Each ReadNextCol call takes the next column, so the order of these reads defines the
        // column layout the file must have.
        row.id = CsvUtility.ToInt(rowHelper.ReadNextCol());
        row.annotate = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.enumName = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.para = CsvUtility.ToString(rowHelper.ReadNextCol());

        return row;
    }

}
