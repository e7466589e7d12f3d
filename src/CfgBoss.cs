/*
 * Loads the boss table into an id-keyed dictionary and serves rows from it by int id, enum member,
 * Find or as a full list. Load must run before any lookup, since every read goes through the
 * dictionary it fills. Each row holds text fields and three task ints. Short rows and repeated ids
 * are skipped.
 */
using System.Collections.Generic;
using System.Linq;

public class CfgBoss
{
    // Indexer By cid
    public RowCfgBoss this[System.Enum cid]
    {
        get
        {
            // An enum member is matched through its hash code, which is its numeric value when the
            // enum is int-backed. No match throws.
            if (_configs.ContainsKey(cid.GetHashCode()) == false)
            {
                throw new System.Exception(
                    string.Format("找不到配置 Cfg:{0} configId:{1}", GetType(), cid.ToString()));
            }

            return _configs[cid.GetHashCode()];
        }
    }

    // 用于访问整张表
    public List<RowCfgBoss> AllConfigs
    {
        get { return _configs.Values.ToList(); }
    }

    public RowCfgBoss this[int cid]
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

    public RowCfgBoss Find(int i)
    {
        // This is the same lookup as the int indexer, so a missing id throws rather than returning
        // null.
        return this[i];
    }

    public void Load()
    {
        CsvReader reader = new CsvReader();

        reader.LoadText("Assets/AddressableAssets/Config/CfgBoss.txt", 3);
        for (int i = 0, count = reader.GetRowCount(); i < count; ++i)
        {
            string[] vals = reader.GetColValueArray(i);
            // 跳过非法行
            RowCfgBoss rowData = ParseRow(vals);
            if (rowData == null)
            {
                continue;
            }
            // Load never clears _configs, so calling it again only adds ids not yet present.
            if (_configs.ContainsKey(rowData.id) == false)
            {
                _configs.Add(rowData.id, rowData);
            }
        }
    }

    private RowCfgBoss ParseRow(string[] col)
    {
        // Seven columns are needed. With fewer, the error is logged and null tells Load to skip
        // the row.
        if (col.Length < 7)
        {
            UnityEngine.Debug.LogError(string.Format("配置表字段行数越界:{0}", GetType()));
            return null;
        }

        RowCfgBoss ret = new RowCfgBoss();
        RowHelper rowHelper = new RowHelper(col);

        ret.id = CsvUtility.ToInt(rowHelper.ReadNextCol());
        ret.annotate = CsvUtility.ToString(rowHelper.ReadNextCol());
        ret.condition = CsvUtility.ToString(rowHelper.ReadNextCol());
        ret.icon = CsvUtility.ToString(rowHelper.ReadNextCol());
        ret.normalTaskID = CsvUtility.ToInt(rowHelper.ReadNextCol());
        ret.reviewTaskId = CsvUtility.ToInt(rowHelper.ReadNextCol());
        ret.hardTaskID = CsvUtility.ToInt(rowHelper.ReadNextCol());

        return ret;
    }

    private readonly Dictionary<int, RowCfgBoss> _configs = new Dictionary<int, RowCfgBoss>();
}
