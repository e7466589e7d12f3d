/*
 * Loads bullet preload settings into two views: a dictionary of rows keyed by id for single
 * lookups, and a dictionary of row lists keyed by groupId for GetListByGroupId. Load fills both
 * views in one pass over the parsed rows and must run before any lookup. An unknown id or group
 * throws instead of returning null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Dynamic;
using UnityEngine;

public class RowCfgBulletPreload
{
    public int id;
    public string annotate;
    /// <summary>
    /// Rows that share a groupId are gathered into one list, which GetListByGroupId returns.
    /// </summary>
    public int groupId;
    public int num;
    public int minCacheNum;
    public int expiredTime;
    public int maxReleaseCount;
    public int releaseInterval;
}

public class CfgBulletPreload
{
    private readonly Dictionary<int, RowCfgBulletPreload> _configs = new Dictionary<int, RowCfgBulletPreload>();

    /// <summary>
    /// Each list holds the rows of one groupId in file order. Load creates a list the first time it
    /// meets a groupId.
    /// </summary>
    private readonly Dictionary<int, List<RowCfgBulletPreload>> _groupIdConfigGroup = new Dictionary<int, List<RowCfgBulletPreload>>();

    public RowCfgBulletPreload this[Enum cid]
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

    public RowCfgBulletPreload this[int cid]
    {
        get
        {
            if (!_configs.ContainsKey(cid))
            {
                throw new Exception($"找不到配置 Cfg:{this.GetType()} configId:{cid}");
            }
            // For an int, GetHashCode returns the value itself, so this reads the same key the
            // check above used.
            return _configs[cid.GetHashCode()];
        }
    }

    public List<RowCfgBulletPreload> AllConfigs
    {
        get
        { return _configs.Values.ToList(); }
    }

    public RowCfgBulletPreload Find(int i)
    {
        return this[i];
    }

    public void Load()
    {
        CsvReader r = new CsvReader();
        r.LoadText("Assets/AddressableAssets/Config/CfgBulletPreload.txt",3);
        int rowNum = r.GetRowCount();  //获得行数
        for (int i = 0; i < rowNum; i++)
        {
            string[] col = r.GetColValueArray(i);   //获得该行的全部值
            RowCfgBulletPreload row = ParseRow(col);
            if (row == null)
            {
                continue;
            }
            if(!_configs.ContainsKey(row.id))
            {
                _configs.Add(row.id, row);
            }

            // This step runs even when the id was a duplicate and skipped above. A group list can
            // therefore hold a row that the id lookup never returns. Calling Load a second time
            // appends every row to its group again.
            if (!_groupIdConfigGroup.ContainsKey(row.groupId))
            {
                _groupIdConfigGroup.Add(row.groupId, new List<RowCfgBulletPreload>());
            }
            _groupIdConfigGroup[row.groupId].Add(row);
        }
    }

    /// <summary>
    /// Returns the stored list itself, not a copy, so any change a caller makes to it is seen by
    /// later calls for the same group.
    /// </summary>
    public List<RowCfgBulletPreload> GetListByGroupId(int groupValue)
    {
        if (!_groupIdConfigGroup.ContainsKey(groupValue))
        {
            throw new Exception($"找不到组 Cfg:{this.GetType()} groupId:{groupValue}");
        }
        return _groupIdConfigGroup[groupValue];
    }

    private RowCfgBulletPreload ParseRow(String[] col)
    {
        // Eight columns are needed, one for each field read below. A shorter row logs an error and
        // Load skips it; extra columns are ignored.
        if (col.Length < 8)
        {
            Debug.LogError($"配置表字段行数越界:{this.GetType()}");
            return null;
        }

        RowCfgBulletPreload row = new RowCfgBulletPreload();
        RowHelper rowHelper = new RowHelper(col);

        row.id = CsvUtility.ToInt(rowHelper.ReadNextCol());
        row.annotate = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.groupId = CsvUtility.ToInt(rowHelper.ReadNextCol());
        row.num = CsvUtility.ToInt(rowHelper.ReadNextCol());
        row.minCacheNum = CsvUtility.ToInt(rowHelper.ReadNextCol());
        row.expiredTime = CsvUtility.ToInt(rowHelper.ReadNextCol());
        row.maxReleaseCount = CsvUtility.ToInt(rowHelper.ReadNextCol());
        row.releaseInterval = CsvUtility.ToInt(rowHelper.ReadNextCol());


        return row;
    }

}
