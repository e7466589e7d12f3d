/*
 * Loads the performance table from a text file into a dictionary keyed by id and serves rows by
 * int id or by enum. Load reads each row through CsvReader, and ParseRow fills a
 * RowCfgPerformances from the first twelve columns in a fixed order. Both indexers throw for a
 * missing id, and Find throws as well because it uses the int indexer.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Performance steps keyed by id; nextID chains the steps of one performance.
/// </summary>
public class CfgPerformances
{
    // Indexer By cid
    public RowCfgPerformances this[System.Enum cid]
    {
        get
        {
            // The enum's hash code is its value for an int-backed enum, so the enum members must
            // carry the same numbers as the performance ids.
            if (_configs.ContainsKey(cid.GetHashCode()) == false)
            {
                throw new System.Exception(
                    string.Format("找不到配置 Cfg:{0} configId:{1}", GetType(), cid.ToString()));
            }

            return _configs[cid.GetHashCode()];
        }
    }

    // 用于访问整张表
    public List<RowCfgPerformances> AllConfigs
    {
        // A new list is built on every call, so callers that search it pay for a copy of the whole
        // table each time.
        get { return _configs.Values.ToList(); }
    }

    public RowCfgPerformances this[int cid]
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

    public RowCfgPerformances Find(int i)
    {
        return this[i];
    }

    public void Load()
    {
        CsvReader reader = new CsvReader();

        reader.LoadText("Assets/AddressableAssets/Config/CfgPerformances.txt", 3);
        for (int i = 0, count = reader.GetRowCount(); i < count; ++i)
        {
            string[] vals = reader.GetColValueArray(i);
            // 跳过非法行
            RowCfgPerformances rowData = ParseRow(vals);
            if (rowData == null)
            {
                continue;
            }
            // With a duplicate id, the first row is kept and later rows with that id are dropped
            // without any log.
            if (_configs.ContainsKey(rowData.id) == false)
            {
                _configs.Add(rowData.id, rowData);
            }
        }
    }

    private RowCfgPerformances ParseRow(string[] col)
    {
        // A row with fewer than twelve columns is logged and skipped; columns after the twelfth
        // are not read.
        if (col.Length < 12)
        {
            UnityEngine.Debug.LogError(string.Format("配置表字段行数越界:{0}", GetType()));
            return null;
        }

        RowCfgPerformances ret = new RowCfgPerformances();
        RowHelper rowHelper = new RowHelper(col);

        ret.id = CsvUtility.ToInt(rowHelper.ReadNextCol());
        // nextID is read from the second column, right after id, so the file's columns must follow
        // exactly this order.
        ret.nextID = CsvUtility.ToInt(rowHelper.ReadNextCol());
        ret.关卡 = CsvUtility.ToInt(rowHelper.ReadNextCol());
        ret.段落 = CsvUtility.ToInt(rowHelper.ReadNextCol());
        ret.演出 = CsvUtility.ToInt(rowHelper.ReadNextCol());
        ret.level = CsvUtility.ToString(rowHelper.ReadNextCol());
        ret.annotate = CsvUtility.ToString(rowHelper.ReadNextCol());
        ret.conditionList = CsvUtility.ToString(rowHelper.ReadNextCol());
        ret.delay = CsvUtility.ToFloat(rowHelper.ReadNextCol());
        ret.actionType = CsvUtility.ToString(rowHelper.ReadNextCol());
        // The event parameters come from a single column, which CsvUtility.ToList<string> splits
        // into a list of strings.
        ret.customParams = CsvUtility.ToList<string>(rowHelper.ReadNextCol());
        ret.duration = CsvUtility.ToFloat(rowHelper.ReadNextCol());

        return ret;
    }

    private readonly Dictionary<int, RowCfgPerformances> _configs = new Dictionary<int, RowCfgPerformances>();
}
