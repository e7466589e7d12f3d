/*
 * Loads the font preload table and indexes its rows twice: by id and by groupId. Load sends each
 * text row through ParseRow, stores the first row per id, and appends every accepted row to its
 * group's list in file order. GetListByGroupId then hands out that list. Lookups by id or by group
 * throw when the key is missing, so Load must come first.
 */
using System.Linq;

#region Summary

/*
 * Description:     CfgFontPreload
 * Creation Time:   2021-08-25 16:31:51
 */

public class RowCfgFontPreload
{
    public int id; //id
    public string annotate; //编辑提示
    public int groupId; //分组value
}

#endregion

/// <summary>
/// CfgFontPreload 
/// </summary>
public class CfgFontPreload
{
    private readonly System.Collections.Generic.Dictionary<int, RowCfgFontPreload> _configs =
        new System.Collections.Generic.Dictionary<int, RowCfgFontPreload>();

    /// <summary>
    /// Group lists, each created the first time its groupId is met in Load.
    /// </summary>
    private readonly System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<RowCfgFontPreload>>
        _groupIdConfigGroup =
            new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<RowCfgFontPreload>>();

    public RowCfgFontPreload this[System.Enum cid]
    {
        get
        {
            if (!_configs.ContainsKey(cid.GetHashCode()))
                throw new System.Exception($"找不到配置 Cfg:{GetType()} configId:{cid}");
            return _configs[cid.GetHashCode()];
        }
    }

    public RowCfgFontPreload this[int cid]
    {
        get
        {
            if (!_configs.ContainsKey(cid))
                throw new System.Exception($"找不到配置 Cfg:{GetType()} configId:{cid}");
            return _configs[cid.GetHashCode()];
        }
    }

    public System.Collections.Generic.List<RowCfgFontPreload> AllConfigs => _configs.Values.ToList();
    public RowCfgFontPreload Find(int i) => this[i];

    public void Load()
    {
        var csv = new CsvReader();
        csv.LoadText("Assets/AddressableAssets/Config/CfgFontPreload.txt",3);
        var cnt = csv.GetRowCount();
        for (var i = 0; i < cnt; i++)
        {
            var row = csv.GetColValueArray(i);
            var cfg = ParseRow(row);
            // ParseRow returned null for a short row, so the row is left out of both maps.
            if (cfg == null)
                continue;
            if (!_configs.ContainsKey(cfg.id))
                _configs.Add(cfg.id, cfg);
            if (!_groupIdConfigGroup.ContainsKey(cfg.groupId))
                _groupIdConfigGroup.Add(cfg.groupId, new System.Collections.Generic.List<RowCfgFontPreload>());
            _groupIdConfigGroup[cfg.groupId].Add(cfg);
        }
    }

    //通过组取得配置
    public System.Collections.Generic.List<RowCfgFontPreload> GetListByGroupId(int groupValue)
    {
        // A group that no loaded row names throws here instead of yielding an empty list.
        if (!_groupIdConfigGroup.ContainsKey(groupValue))
            throw new System.Exception($"找不到组 Cfg:{GetType()} groupId:{groupValue}");
        // The returned list is the stored one, so a caller's changes to it persist across calls.
        return _groupIdConfigGroup[groupValue];
    }

    RowCfgFontPreload ParseRow(string[] col)
    {
        // Three cells are needed; anything after the third is never read.
        var srcColCnt = 3;
        if (col.Length < srcColCnt)
        {
            UnityEngine.Debug.LogError($"配置表字段行数越界:{GetType()}");
            return null;
        }

        var cfg = new RowCfgFontPreload();
        var roehelp = new RowHelper(col);
        cfg.id = CsvUtility.ToInt(roehelp.ReadNextCol()); //id
        cfg.annotate = CsvUtility.ToString(roehelp.ReadNextCol()); //编辑提示
        cfg.groupId = CsvUtility.ToInt(roehelp.ReadNextCol()); //分组value
        return cfg;
    }
}
