/*
 * Loads the text table into a dictionary keyed by id and serves lookups by int or enum id. Load
 * reads the data rows after three header lines and passes each to ParseRow, which keeps the id and
 * three content strings. The indexers, Find and AllConfigs read only what Load put in the
 * dictionary.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Localised texts keyed by id; contents holds one string per LanguageId (Chinese, English,
/// Japanese), read from three consecutive columns.
/// </summary>
public class CfgText
{
    // Indexer By cid
    public RowCfgText this[System.Enum cid]
    {
        get
        {
            // For an int-backed enum, GetHashCode is its numeric value. An unknown id throws with
            // the table type and id in the message.
            if (_configs.ContainsKey(cid.GetHashCode()) == false)
            {
                throw new System.Exception(
                    string.Format("找不到配置 Cfg:{0} configId:{1}", GetType(), cid.ToString()));
            }

            return _configs[cid.GetHashCode()];
        }
    }

    // 用于访问整张表
    public List<RowCfgText> AllConfigs
    {
        // A fresh list on every call. Its order follows the dictionary, not the file.
        get { return _configs.Values.ToList(); }
    }

    public RowCfgText this[int cid]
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

    public RowCfgText Find(int i)
    {
        return this[i];
    }

    public void Load()
    {
        CsvReader reader = new CsvReader();

        // Three header lines are skipped, so the loop starts at the first text row.
        reader.LoadText("Assets/AddressableAssets/Config/CfgText.txt", 3);
        for (int i = 0, count = reader.GetRowCount(); i < count; ++i)
        {
            string[] vals = reader.GetColValueArray(i);
            // 跳过非法行
            RowCfgText rowData = ParseRow(vals);
            if (rowData == null)
            {
                continue;
            }
            // A repeated id keeps the row that came first in the file.
            if (_configs.ContainsKey(rowData.id) == false)
            {
                _configs.Add(rowData.id, rowData);
            }
        }
    }

    private RowCfgText ParseRow(string[] col)
    {
        // Four cells are needed: the id plus one per language. Shorter rows are logged and
        // skipped. Any fifth or later cell is ignored.
        if (col.Length < 4)
        {
            UnityEngine.Debug.LogError(string.Format("配置表字段行数越界:{0}", GetType()));
            return null;
        }

        RowCfgText ret = new RowCfgText();
        RowHelper rowHelper = new RowHelper(col);

        ret.id = CsvUtility.ToInt(rowHelper.ReadNextCol());
        // The index into contents is the language slot, 0 to 2, in column order. An empty cell
        // becomes "" rather than null.
        ret.contents = new string[3];
        ret.contents[0] = CsvUtility.ToString(rowHelper.ReadNextCol());
        ret.contents[1] = CsvUtility.ToString(rowHelper.ReadNextCol());
        ret.contents[2] = CsvUtility.ToString(rowHelper.ReadNextCol());

        return ret;
    }

    private readonly Dictionary<int, RowCfgText> _configs = new Dictionary<int, RowCfgText>();
}
