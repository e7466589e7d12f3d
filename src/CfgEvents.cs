/*
 * Loads the events table into an id map of RowCfgEvents rows and serves them by int or enum key.
 * Load parses each row with ParseRow, skips rows it rejects and keeps the first row for any
 * repeated id. Every lookup throws if the id is absent, so Load has to run first.
 */
using System.Linq;

#region Summary

/*
 * Description:     CfgEvents
 * Creation Time:   2021-03-31 11:30:58
 */

public class RowCfgEvents
{
    public int id; //id
    public string nickname; //昵称
    public string annotate; //编辑提示
}

#endregion

/// <summary>
/// CfgEvents 
/// </summary>
public class CfgEvents
{
    private readonly System.Collections.Generic.Dictionary<int, RowCfgEvents> _configs =
        new System.Collections.Generic.Dictionary<int, RowCfgEvents>();

    public RowCfgEvents this[System.Enum cid]
    {
        get
        {
            // The enum's hash code is the lookup key; for an int-based enum this is its numeric
            // value.
            if (!_configs.ContainsKey(cid.GetHashCode()))
                throw new System.Exception($"找不到配置 Cfg:{GetType()} configId:{cid}");
            return _configs[cid.GetHashCode()];
        }
    }

    public RowCfgEvents this[int cid]
    {
        get
        {
            if (!_configs.ContainsKey(cid))
                throw new System.Exception($"找不到配置 Cfg:{GetType()} configId:{cid}");
            return _configs[cid.GetHashCode()];
        }
    }

    /// <summary>
    /// A fresh list is built on each read, so repeated reads in a loop copy the map each time.
    /// </summary>
    public System.Collections.Generic.List<RowCfgEvents> AllConfigs => _configs.Values.ToList();
    public RowCfgEvents Find(int i) => this[i];

    public void Load()
    {
        var csv = new CsvReader();
        csv.LoadText("Assets/AddressableAssets/Config/CfgEvents.txt",3);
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
        }
    }

    RowCfgEvents ParseRow(string[] col)
    {
        // A row needs at least three cells, holding id, nickname and annotation; shorter rows are
        // logged and skipped by Load.
        var srcColCnt = 3;
        if (col.Length < srcColCnt)
        {
            UnityEngine.Debug.LogError($"配置表字段行数越界:{GetType()}");
            return null;
        }

        var cfg = new RowCfgEvents();
        var roehelp = new RowHelper(col);
        cfg.id = CsvUtility.ToInt(roehelp.ReadNextCol()); //id
        cfg.nickname = CsvUtility.ToString(roehelp.ReadNextCol()); //昵称
        cfg.annotate = CsvUtility.ToString(roehelp.ReadNextCol()); //编辑提示
        return cfg;
    }
}
