/*
 * Loads the bullet table from a text file into a dictionary keyed by id and serves rows by int id
 * or by enum. Load reads each row through CsvReader, and ParseRow fills a RowCfgBullet from the
 * first four columns in order. Both indexers throw for a missing id, and Find throws as well.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Bullet rows keyed by id: the enum name and prefab path of each bullet.
/// </summary>
public class CfgBullet
{
    // Indexer By cid
    public RowCfgBullet this[System.Enum cid]
    {
        get
        {
            // The enum's hash code is its value for an int-backed enum, so the enum members must
            // carry the same numbers as the bullet ids.
            if (_configs.ContainsKey(cid.GetHashCode()) == false)
            {
                throw new System.Exception(
                    string.Format("找不到配置 Cfg:{0} configId:{1}", GetType(), cid.ToString()));
            }

            return _configs[cid.GetHashCode()];
        }
    }

    // 用于访问整张表
    public List<RowCfgBullet> AllConfigs
    {
        // A new list is built on every call.
        get { return _configs.Values.ToList(); }
    }

    public RowCfgBullet this[int cid]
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

    public RowCfgBullet Find(int i)
    {
        return this[i];
    }

    public void Load()
    {
        CsvReader reader = new CsvReader();

        reader.LoadText("Assets/AddressableAssets/Config/CfgBullet.txt", 3);
        for (int i = 0, count = reader.GetRowCount(); i < count; ++i)
        {
            string[] vals = reader.GetColValueArray(i);
            // 跳过非法行
            RowCfgBullet rowData = ParseRow(vals);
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

    private RowCfgBullet ParseRow(string[] col)
    {
        // A row with fewer than four columns is logged and skipped; columns after the fourth are
        // not read.
        if (col.Length < 4)
        {
            UnityEngine.Debug.LogError(string.Format("配置表字段行数越界:{0}", GetType()));
            return null;
        }

        RowCfgBullet ret = new RowCfgBullet();
        RowHelper rowHelper = new RowHelper(col);

        ret.id = CsvUtility.ToInt(rowHelper.ReadNextCol());
        ret.annotate = CsvUtility.ToString(rowHelper.ReadNextCol());
        ret.enumName = CsvUtility.ToString(rowHelper.ReadNextCol());
        ret.path = CsvUtility.ToString(rowHelper.ReadNextCol());

        return ret;
    }

    private readonly Dictionary<int, RowCfgBullet> _configs = new Dictionary<int, RowCfgBullet>();
}
