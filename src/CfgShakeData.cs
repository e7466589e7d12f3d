/*
 * Loads the shake table from its text asset into a dictionary keyed by row id, then serves lookups
 * by int or enum id. Load reads the rows that CsvReader leaves after three header lines and hands
 * each one to ParseRow, which builds a RowCfgShakeData from the first five cells. The indexers,
 * Find and AllConfigs all read the dictionary that Load fills, so every lookup before Load throws.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Gamepad vibration presets keyed by id; param holds the comma-separated values of a preset.
/// </summary>
public class CfgShakeData
{
    // Indexer By cid
    public RowCfgShakeData this[System.Enum cid]
    {
        get
        {
            // For an enum backed by int, GetHashCode gives its numeric value, so a member equal to
            // 3 finds row 3. A missing id throws here; it never returns null.
            if (_configs.ContainsKey(cid.GetHashCode()) == false)
            {
                throw new System.Exception(
                    string.Format("找不到配置 Cfg:{0} configId:{1}", GetType(), cid.ToString()));
            }

            return _configs[cid.GetHashCode()];
        }
    }

    // 用于访问整张表
    public List<RowCfgShakeData> AllConfigs
    {
        // Builds a new list on each read, so adding or removing entries in it leaves the table
        // unchanged, but the rows are the same objects.
        get { return _configs.Values.ToList(); }
    }

    public RowCfgShakeData this[int cid]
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

    /// <summary>
    /// Goes through the int indexer, so a missing id throws rather than returning null.
    /// </summary>
    public RowCfgShakeData Find(int i)
    {
        return this[i];
    }

    public void Load()
    {
        CsvReader reader = new CsvReader();

        // The reader drops the three header lines, so row 0 in this loop is the first data row.
        reader.LoadText("Assets/AddressableAssets/Config/CfgShakeData.txt", 3);
        for (int i = 0, count = reader.GetRowCount(); i < count; ++i)
        {
            string[] vals = reader.GetColValueArray(i);
            // 跳过非法行
            RowCfgShakeData rowData = ParseRow(vals);
            if (rowData == null)
            {
                continue;
            }
            // When an id repeats, the first row in the file is kept and later rows are dropped
            // without a log.
            if (_configs.ContainsKey(rowData.id) == false)
            {
                _configs.Add(rowData.id, rowData);
            }
        }
    }

    private RowCfgShakeData ParseRow(string[] col)
    {
        // Rows with fewer than five cells are logged and skipped by Load. Cells beyond the fifth
        // are ignored.
        if (col.Length < 5)
        {
            UnityEngine.Debug.LogError(string.Format("配置表字段行数越界:{0}", GetType()));
            return null;
        }

        RowCfgShakeData ret = new RowCfgShakeData();
        RowHelper rowHelper = new RowHelper(col);

        ret.id = CsvUtility.ToInt(rowHelper.ReadNextCol());
        ret.annotate = CsvUtility.ToString(rowHelper.ReadNextCol());
        ret.enumName = CsvUtility.ToString(rowHelper.ReadNextCol());
        // A cell "0.5,1,0.2" gives [0.5, 1, 0.2]. Empty items are dropped, and an empty cell gives
        // an empty list.
        ret.param = CsvUtility.ToList<float>(rowHelper.ReadNextCol());
        ret.des = CsvUtility.ToString(rowHelper.ReadNextCol());

        return ret;
    }

    private readonly Dictionary<int, RowCfgShakeData> _configs = new Dictionary<int, RowCfgShakeData>();
}
