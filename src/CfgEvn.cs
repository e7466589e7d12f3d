/*
 * Loads the event-to-logic table, where each row pairs a listened event name with a list of
 * strings, and serves rows by int or enum id. Load passes every text row to ParseRow, drops the
 * rows it rejects and keeps only the first row seen for an id. Lookups made before Load, or with
 * an unknown id, throw.
 */
using System.Linq;

#region Summary

/*
 * Description:     CfgEvn
 * Creation Time:   2021-07-30 15:17:55
 */

public class RowCfgEvn
{
    public int id; //id
    public string effect; //监听的事件名称
    public System.Collections.Generic.List<string> bGMs; //触发的游戏逻辑
}

#endregion

/// <summary>
/// CfgEvn 
/// </summary>
public class CfgEvn
{
    private readonly System.Collections.Generic.Dictionary<int, RowCfgEvn> _configs =
        new System.Collections.Generic.Dictionary<int, RowCfgEvn>();

    public RowCfgEvn this[System.Enum cid]
    {
        get
        {
            if (!_configs.ContainsKey(cid.GetHashCode()))
                throw new System.Exception($"找不到配置 Cfg:{GetType()} configId:{cid}");
            return _configs[cid.GetHashCode()];
        }
    }

    public RowCfgEvn this[int cid]
    {
        get
        {
            if (!_configs.ContainsKey(cid))
                throw new System.Exception($"找不到配置 Cfg:{GetType()} configId:{cid}");
            return _configs[cid.GetHashCode()];
        }
    }

    public System.Collections.Generic.List<RowCfgEvn> AllConfigs => _configs.Values.ToList();
    /// <summary>
    /// Same as the int indexer, so an unknown id throws rather than returning null.
    /// </summary>
    public RowCfgEvn Find(int i) => this[i];

    public void Load()
    {
        var csv = new CsvReader();
        csv.LoadText("Assets/AddressableAssets/Config/CfgEvn.txt",3);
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

    RowCfgEvn ParseRow(string[] col)
    {
        // Rows shorter than three cells are logged and return null, which Load skips without
        // adding anything.
        var srcColCnt = 3;
        if (col.Length < srcColCnt)
        {
            UnityEngine.Debug.LogError($"配置表字段行数越界:{GetType()}");
            return null;
        }

        var cfg = new RowCfgEvn();
        var roehelp = new RowHelper(col);
        cfg.id = CsvUtility.ToInt(roehelp.ReadNextCol()); //id
        cfg.effect = CsvUtility.ToString(roehelp.ReadNextCol()); //监听的事件名称
        // The third cell becomes a List<string> through CsvUtility.ToList, which decides how the
        // cell is split.
        cfg.bGMs = CsvUtility.ToList<string>(roehelp.ReadNextCol()); //触发的游戏逻辑
        return cfg;
    }
}
