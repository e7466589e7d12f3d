/*
 * Loads the font table from a text file into a dictionary keyed by id and serves rows by int id or
 * by enum. Load reads each row through CsvReader, and ParseRow fills a RowCfgFont from the first
 * four columns in order. Both indexers throw for a missing id, and Find throws as well.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Font rows keyed by id: the description and asset path of each font.
/// </summary>
public class CfgFont
{
    // Indexer By cid
    public RowCfgFont this[System.Enum cid]
    {
        get
        {
            // The enum's hash code is its value for an int-backed enum, so the enum members must
            // carry the same numbers as the font ids.
            if (_configs.ContainsKey(cid.GetHashCode()) == false)
            {
                throw new System.Exception(
                    string.Format("找不到配置 Cfg:{0} configId:{1}", GetType(), cid.ToString()));
            }

            return _configs[cid.GetHashCode()];
        }
    }

    // 用于访问整张表
    public List<RowCfgFont> AllConfigs
    {
        // A new list is built on every call.
        get { return _configs.Values.ToList(); }
    }

    public RowCfgFont this[int cid]
    {
        get
        {
            if (_configs.ContainsKey(cid) == false)
            {
                throw new System.Exception(
                    string.Format("找不到配置 Cfg:{0} configId:{1}", GetType(), cid.ToString()));
            }

            return _configs[cid];
        }
    }

    public RowCfgFont Find(int i)
    {
        return this[i];
    }

    public void Load()
    {
        CsvReader reader = new CsvReader();

        reader.LoadText("Assets/AddressableAssets/Config/CfgFont.txt", 3);
        for (int i = 0, count = reader.GetRowCount(); i < count; ++i)
        {
            string[] vals = reader.GetColValueArray(i);
            // 跳过非法行
            RowCfgFont rowData = ParseRow(vals);
            if (rowData == null)
            {
                continue;
            }
            // With a duplicate id, the first row is kept and later rows with that id are ignored
            // without any log.
            if (_configs.ContainsKey(rowData.id) == false)
            {
                _configs.Add(rowData.id, rowData);
            }
        }
    }

    private RowCfgFont ParseRow(string[] col)
    {
        // A row with fewer than four columns is logged and skipped; columns after the fourth are
        // not read.
        if (col.Length < 4)
        {
            UnityEngine.Debug.LogError(string.Format("配置表字段行数越界:{0}", GetType()));
            return null;
        }

        RowCfgFont ret = new RowCfgFont();
        RowHelper rowHelper = new RowHelper(col);

        ret.id = CsvUtility.ToInt(rowHelper.ReadNextCol());
        ret.annotate = CsvUtility.ToString(rowHelper.ReadNextCol());
        ret.desc = CsvUtility.ToString(rowHelper.ReadNextCol());
        ret.path = CsvUtility.ToString(rowHelper.ReadNextCol());

        return ret;
    }

    private readonly Dictionary<int, RowCfgFont> _configs = new Dictionary<int, RowCfgFont>();
}
