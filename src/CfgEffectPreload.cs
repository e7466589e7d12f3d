/*
 * Loads the effect preload table into memory and serves its rows by id and by group. Load reads
 * each text row through CsvReader, turns it into a RowCfgEffectPreload with ParseRow, and files it
 * both in an id map and in a per-group list. Lookups through the indexers, Find and
 * GetListByGroupId throw when the key is absent, so Load must run before any of them.
 */
using System.Linq;

#region Summary

/*
 * Description:     CfgEffectPreload
 * Creation Time:   2021-06-02 9:43:49
 */

public class RowCfgEffectPreload
{
    public int id; //id
    public string annotate; //编辑提示
    public int groupId; //分组value
    public int num; //创建数量
    public int minCacheNum; //缓存池的最小数量
    public int expiredTime; //对象缓存时间
    public int maxReleaseCount;
    public int releaseInterval;
}

#endregion

/// <summary>
/// CfgEffectPreload 
/// </summary>
public class CfgEffectPreload
{
    /// <summary>
    /// Keyed by row id; when two rows share an id, only the first one read is kept here.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<int, RowCfgEffectPreload> _configs =
        new System.Collections.Generic.Dictionary<int, RowCfgEffectPreload>();

    /// <summary>
    /// Rows bucketed by groupId in the order they appear in the file; each list is created the
    /// first time Load meets its groupId.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<RowCfgEffectPreload>>
        _groupIdConfigGroup =
            new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<RowCfgEffectPreload>>();

    public RowCfgEffectPreload this[System.Enum cid]
    {
        get
        {
            // The enum's hash code serves as the key, which for an int-based enum equals its
            // numeric value, so enum members must carry the row ids.
            if (!_configs.ContainsKey(cid.GetHashCode()))
                throw new System.Exception($"找不到配置 Cfg:{GetType()} configId:{cid}");
            return _configs[cid.GetHashCode()];
        }
    }

    public RowCfgEffectPreload this[int cid]
    {
        get
        {
            if (!_configs.ContainsKey(cid))
                throw new System.Exception($"找不到配置 Cfg:{GetType()} configId:{cid}");
            return _configs[cid.GetHashCode()];
        }
    }

    /// <summary>
    /// Builds a new list on every access, so callers may reorder or trim it without touching the
    /// map, though the row objects inside are shared.
    /// </summary>
    public System.Collections.Generic.List<RowCfgEffectPreload> AllConfigs => _configs.Values.ToList();
    public RowCfgEffectPreload Find(int i) => this[i];

    public void Load()
    {
        var csv = new CsvReader();
        csv.LoadText("Assets/AddressableAssets/Config/CfgEffectPreload.txt",3);
        var cnt = csv.GetRowCount();
        for (var i = 0; i < cnt; i++)
        {
            var row = csv.GetColValueArray(i);
            var cfg = ParseRow(row);
            if (cfg == null)
            {
                continue;
            }
            if (!_configs.ContainsKey(cfg.id))
                _configs.Add(cfg.id, cfg);
            if (!_groupIdConfigGroup.ContainsKey(cfg.groupId))
                _groupIdConfigGroup.Add(cfg.groupId, new System.Collections.Generic.List<RowCfgEffectPreload>());
            _groupIdConfigGroup[cfg.groupId].Add(cfg);
        }
    }

    //通过组取得配置
    public System.Collections.Generic.List<RowCfgEffectPreload> GetListByGroupId(int groupValue)
    {
        // Returns the stored list itself, so any change a caller makes to it is seen by later
        // calls.
        if (!_groupIdConfigGroup.ContainsKey(groupValue))
            throw new System.Exception($"找不到组 Cfg:{GetType()} groupId:{groupValue}");
        return _groupIdConfigGroup[groupValue];
    }

    RowCfgEffectPreload ParseRow(string[] col)
    {
        var srcColCnt = 8;
        // Rows with fewer than eight cells are logged and return null, which Load skips; cells
        // past the eighth are never read.
        if (col.Length < srcColCnt)
        {
            UnityEngine.Debug.LogError($"配置表字段行数越界:{GetType()}");
            return null;
        }

        var cfg = new RowCfgEffectPreload();
        // The assignments below read the cells in sequence, so their order must follow the table's
        // column order.
        var roehelp = new RowHelper(col);
        cfg.id = CsvUtility.ToInt(roehelp.ReadNextCol()); //id
        cfg.annotate = CsvUtility.ToString(roehelp.ReadNextCol()); //编辑提示
        cfg.groupId = CsvUtility.ToInt(roehelp.ReadNextCol()); //分组value
        cfg.num = CsvUtility.ToInt(roehelp.ReadNextCol()); //创建数量
        cfg.minCacheNum = CsvUtility.ToInt(roehelp.ReadNextCol()); //缓存池的最小数量
        cfg.expiredTime = CsvUtility.ToInt(roehelp.ReadNextCol()); //对象缓存时间
        cfg.maxReleaseCount = CsvUtility.ToInt(roehelp.ReadNextCol());
        cfg.releaseInterval = CsvUtility.ToInt(roehelp.ReadNextCol());
        return cfg;
    }
}
