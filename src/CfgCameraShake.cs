/*
 * Loads camera shake presets from a text config into a dictionary keyed by id, parsing one column
 * into a list of floats. Presets are served by enum or int id. Load must be called before lookups.
 * Rows that ParseRow rejects are skipped, and the first row read for each id is the one kept.
 */
using System.Collections.Generic;
using System.Dynamic;
using UnityEngine;

public class RowCfgCameraShakeData
{
    public int id;
    public string annotate;
    public string enumName;
    //震动参数
    public List<float> param;
    public string des;
}

/// <summary>
/// Camera shake presets keyed by id; param holds the comma-separated shake values of a preset.
/// </summary>
public class CfgCameraShake
{
    // Indexer By cid
    public RowCfgCameraShakeData this[System.Enum cid]
    {
        // The enum's hash code is the key, which for an int-backed enum is its numeric value. An
        // unknown value throws rather than returning null.
        get
        {
            if (_configs.ContainsKey(cid.GetHashCode()) == false)
            {
                throw new System.Exception(
                    string.Format("找不到配置 Cfg:{0} configId:{1}", GetType(), cid.ToString()));
            }

            return _configs[cid.GetHashCode()];
        }
    }

    // 用于访问整张表
    public List<RowCfgCameraShakeData> AllConfigs
    {
        // Copies the values into a new list on each call, so adding to or removing from the result
        // leaves the table unchanged.
        get { return new List<RowCfgCameraShakeData>(_configs.Values); }
    }

    public RowCfgCameraShakeData this[int cid]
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

    public RowCfgCameraShakeData Find(int i)
    {
        return this[i];
    }

    public void Load()
    {
        CsvReader reader = new CsvReader();

        reader.LoadText("Assets/AddressableAssets/Config/CfgCameraShake.txt", 3);
        for (int i = 0, count = reader.GetRowCount(); i < count; ++i)
        {
            string[] vals = reader.GetColValueArray(i);
            // 跳过非法行
            RowCfgCameraShakeData rowData = ParseRow(vals);
            if (rowData == null)
            {
                continue;
            }
            // A repeated id is ignored silently, so the row read first stays in the table.
            if (_configs.ContainsKey(rowData.id) == false)
            {
                _configs.Add(rowData.id, rowData);
            }
        }
    }

    private RowCfgCameraShakeData ParseRow(string[] col)
    {
        // Five columns are needed for the five fields. A shorter row logs an error and returns
        // null.
        if (col.Length < 5)
        {
            UnityEngine.Debug.LogError(string.Format("配置表字段行数越界:{0}", GetType()));
            return null;
        }

        RowCfgCameraShakeData ret = new RowCfgCameraShakeData();
        RowHelper rowHelper = new RowHelper(col);

        ret.id = CsvUtility.ToInt(rowHelper.ReadNextCol());
        ret.annotate = CsvUtility.ToString(rowHelper.ReadNextCol());
        ret.enumName = CsvUtility.ToString(rowHelper.ReadNextCol());
        // param comes from a single column, so the number of shake values is set by the cell's
        // contents, not by the column count checked above.
        ret.param = CsvUtility.ToList<float>(rowHelper.ReadNextCol());
        ret.des = CsvUtility.ToString(rowHelper.ReadNextCol());

        return ret;
    }

    /// <summary>
    /// This field is declared last but is still initialized at construction, before any indexer or
    /// Load can use it.
    /// </summary>
    private readonly Dictionary<int, RowCfgCameraShakeData> _configs = new Dictionary<int, RowCfgCameraShakeData>();
}
