/*
 * Loads the buff table from a text file into a dictionary keyed by id and serves rows by int id or
 * by enum. Load reads each row through CsvReader, and ParseRow fills a RowCfgBuff from the first
 * twelve columns in a fixed order, so the column order in the file must match that sequence. Both
 * indexers throw for a missing id, and Find throws as well because it uses the int indexer.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Buff rows keyed by id; conflictBuffList is a comma-separated list of buff ids.
/// </summary>
public class CfgBuff
{
    // Indexer By cid
    public RowCfgBuff this[System.Enum cid]
    {
        get
        {
            // The enum's hash code is its value for an int-backed enum, so the enum members must
            // carry the same numbers as the buff ids.
            if (_configs.ContainsKey(cid.GetHashCode()) == false)
            {
                throw new System.Exception(
                    string.Format("找不到配置 Cfg:{0} configId:{1}", GetType(), cid.ToString()));
            }

            return _configs[cid.GetHashCode()];
        }
    }

    // 用于访问整张表
    public List<RowCfgBuff> AllConfigs
    {
        // A new list is built on every call.
        get { return _configs.Values.ToList(); }
    }

    public RowCfgBuff this[int cid]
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

    public RowCfgBuff Find(int i)
    {
        return this[i];
    }

    public void Load()
    {
        CsvReader reader = new CsvReader();

        reader.LoadText("Assets/AddressableAssets/Config/CfgBuff.txt", 3);
        for (int i = 0, count = reader.GetRowCount(); i < count; ++i)
        {
            string[] vals = reader.GetColValueArray(i);
            // 跳过非法行
            RowCfgBuff rowData = ParseRow(vals);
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

    private RowCfgBuff ParseRow(string[] col)
    {
        // A row with fewer than twelve columns is logged and skipped; any columns after the
        // twelfth are not read.
        if (col.Length < 12)
        {
            UnityEngine.Debug.LogError(string.Format("配置表字段行数越界:{0}", GetType()));
            return null;
        }

        RowCfgBuff ret = new RowCfgBuff();
        RowHelper rowHelper = new RowHelper(col);

        ret.id = CsvUtility.ToInt(rowHelper.ReadNextCol());
        ret.annotate = CsvUtility.ToString(rowHelper.ReadNextCol());
        ret.otherAnnotate = CsvUtility.ToString(rowHelper.ReadNextCol());
        ret.removeEvent = CsvUtility.ToString(rowHelper.ReadNextCol());
        ret.buffEffect = CsvUtility.ToString(rowHelper.ReadNextCol());
        ret.coolDown = CsvUtility.ToFloat(rowHelper.ReadNextCol());
        ret.triggerEffect = CsvUtility.ToString(rowHelper.ReadNextCol());
        // The conflicting buff ids come from a single column, which CsvUtility.ToList<int> splits
        // into a list.
        ret.conflictBuffList = CsvUtility.ToList<int>(rowHelper.ReadNextCol());
        ret.conditions = CsvUtility.ToString(rowHelper.ReadNextCol());
        ret.priority = CsvUtility.ToInt(rowHelper.ReadNextCol());
        ret.duration = CsvUtility.ToFloat(rowHelper.ReadNextCol());
        ret.enumName = CsvUtility.ToString(rowHelper.ReadNextCol());

        return ret;
    }

    private readonly Dictionary<int, RowCfgBuff> _configs = new Dictionary<int, RowCfgBuff>();
}
