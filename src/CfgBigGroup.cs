/*
 * Reads the big group table into a dictionary keyed by id, and serves rows by int id, enum member,
 * Find or a full list. Load must be called before any lookup. A row with too few columns is logged
 * and skipped, and a repeated id keeps its first row. Each row carries a list of small group ints,
 * a float weight and text fields.
 */
using System.Collections.Generic;
using System.Linq;

public class CfgBigGroup
{
    // Indexer By cid
    public RowCfgBigGroup this[System.Enum cid]
    {
        get
        {
            // The lookup uses the enum's hash code, which for an int-backed enum is its numeric
            // value. An unknown value throws.
            if (_configs.ContainsKey(cid.GetHashCode()) == false)
            {
                throw new System.Exception(
                    string.Format("找不到配置 Cfg:{0} configId:{1}", GetType(), cid.ToString()));
            }

            return _configs[cid.GetHashCode()];
        }
    }

    // 用于访问整张表
    public List<RowCfgBigGroup> AllConfigs
    {
        // Returns a fresh list on each access. Changing the list does not touch the table, but the
        // row objects are shared.
        get { return _configs.Values.ToList(); }
    }

    public RowCfgBigGroup this[int cid]
    {
        get
        {
            if (_configs.ContainsKey(cid) == false)
            {
                throw new System.Exception(
                    string.Format("找不到配置 Cfg:{0} configId:{1}", GetType(), cid.ToString()));
            }

            return _configs[cid.GetHashCode()];
        }
    }

    public RowCfgBigGroup Find(int i)
    {
        return this[i];
    }

    public void Load()
    {
        CsvReader reader = new CsvReader();

        reader.LoadText("Assets/AddressableAssets/Config/CfgBigGroup.txt", 3);
        for (int i = 0, count = reader.GetRowCount(); i < count; ++i)
        {
            string[] vals = reader.GetColValueArray(i);
            // 跳过非法行
            RowCfgBigGroup rowData = ParseRow(vals);
            if (rowData == null)
            {
                continue;
            }
            if (_configs.ContainsKey(rowData.id) == false)
            {
                _configs.Add(rowData.id, rowData);
            }
        }
    }

    private RowCfgBigGroup ParseRow(string[] col)
    {
        // Eight columns are required. A short row is logged and yields null, which Load skips.
        if (col.Length < 8)
        {
            UnityEngine.Debug.LogError(string.Format("配置表字段行数越界:{0}", GetType()));
            return null;
        }

        RowCfgBigGroup ret = new RowCfgBigGroup();
        RowHelper rowHelper = new RowHelper(col);

        ret.id = CsvUtility.ToInt(rowHelper.ReadNextCol());
        ret.id1 = CsvUtility.ToInt(rowHelper.ReadNextCol());
        // The third column is parsed into a list of ints rather than a single value.
        ret.smallGroupsID = CsvUtility.ToList<int>(rowHelper.ReadNextCol());
        ret.condtion = CsvUtility.ToString(rowHelper.ReadNextCol());
        ret.weight = CsvUtility.ToFloat(rowHelper.ReadNextCol());
        ret.des1 = CsvUtility.ToString(rowHelper.ReadNextCol());
        ret.des2 = CsvUtility.ToString(rowHelper.ReadNextCol());
        ret.des3 = CsvUtility.ToString(rowHelper.ReadNextCol());

        return ret;
    }

    private readonly Dictionary<int, RowCfgBigGroup> _configs = new Dictionary<int, RowCfgBigGroup>();
}
