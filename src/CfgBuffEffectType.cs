/*
 * Loads the buff effect type table into a dictionary keyed by id, then answers reads by int id,
 * enum member, Find or as a whole list. Nothing can be looked up until Load has filled the
 * dictionary. Rows under five columns are logged and dropped. If several rows share an id, only
 * the first is kept.
 */
using System.Collections.Generic;
using System.Linq;

public class CfgBuffEffectType
{
    // Indexer By cid
    public RowCfgBuffEffectType this[System.Enum cid]
    {
        get
        {
            // The key is the enum's hash code, which equals its numeric value for an int-backed
            // enum. A missing key throws.
            if (_configs.ContainsKey(cid.GetHashCode()) == false)
            {
                throw new System.Exception(
                    string.Format("找不到配置 Cfg:{0} configId:{1}", GetType(), cid.ToString()));
            }

            return _configs[cid.GetHashCode()];
        }
    }

    // 用于访问整张表
    public List<RowCfgBuffEffectType> AllConfigs
    {
        // A new list is built on each read, so a caller holding it will not see later Load
        // additions.
        get { return _configs.Values.ToList(); }
    }

    public RowCfgBuffEffectType this[int cid]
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

    public RowCfgBuffEffectType Find(int i)
    {
        return this[i];
    }

    public void Load()
    {
        CsvReader reader = new CsvReader();

        reader.LoadText("Assets/AddressableAssets/Config/CfgBuffEffectType.txt", 3);
        for (int i = 0, count = reader.GetRowCount(); i < count; ++i)
        {
            string[] vals = reader.GetColValueArray(i);
            // 跳过非法行
            RowCfgBuffEffectType rowData = ParseRow(vals);
            if (rowData == null)
            {
                continue;
            }
            if (_configs.ContainsKey(rowData.id) == false)
            {
                // Duplicate ids keep the earlier row; a later row with the same id is discarded
                // silently.
                _configs.Add(rowData.id, rowData);
            }
        }
    }

    private RowCfgBuffEffectType ParseRow(string[] col)
    {
        if (col.Length < 5)
        {
            UnityEngine.Debug.LogError(string.Format("配置表字段行数越界:{0}", GetType()));
            return null;
        }

        RowCfgBuffEffectType ret = new RowCfgBuffEffectType();
        RowHelper rowHelper = new RowHelper(col);

        // ReadNextCol advances one column per call, so this order must match the file's columns.
        ret.id = CsvUtility.ToInt(rowHelper.ReadNextCol());
        ret.nickname = CsvUtility.ToString(rowHelper.ReadNextCol());
        ret.annotate = CsvUtility.ToString(rowHelper.ReadNextCol());
        ret.enumName = CsvUtility.ToString(rowHelper.ReadNextCol());
        ret.param = CsvUtility.ToString(rowHelper.ReadNextCol());

        return ret;
    }

    private readonly Dictionary<int, RowCfgBuffEffectType> _configs = new Dictionary<int, RowCfgBuffEffectType>();
}
