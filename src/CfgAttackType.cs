/*
 * Loads the attack type table into a dictionary keyed by row id. Lookups then read from it by int
 * id, by enum member, through Find, or as a whole list. Load has to run first; until then every
 * lookup throws. Rows shorter than four columns, or repeating an earlier id, are skipped.
 */
using System.Collections.Generic;
using System.Linq;

public class CfgAttackType
{
    // Indexer By cid
    public RowCfgAttackType this[System.Enum cid]
    {
        get
        {
            // The enum's hash code is the key. For an int-backed enum that is its numeric value,
            // which must match a row id.
            if (_configs.ContainsKey(cid.GetHashCode()) == false)
            {
                throw new System.Exception(
                    string.Format("找不到配置 Cfg:{0} configId:{1}", GetType(), cid.ToString()));
            }

            return _configs[cid.GetHashCode()];
        }
    }

    // 用于访问整张表
    public List<RowCfgAttackType> AllConfigs
    {
        get { return _configs.Values.ToList(); }
    }

    public RowCfgAttackType this[int cid]
    {
        get
        {
            if (_configs.ContainsKey(cid) == false)
            {
                throw new System.Exception(
                    string.Format("找不到配置 Cfg:{0} configId:{1}", GetType(), cid.ToString()));
            }

            // int.GetHashCode returns the value itself, so this reads the same key tested above.
            return _configs[cid.GetHashCode()];
        }
    }

    public RowCfgAttackType Find(int i)
    {
        return this[i];
    }

    public void Load()
    {
        CsvReader reader = new CsvReader();

        reader.LoadText("Assets/AddressableAssets/Config/CfgAttackType.txt", 3);
        for (int i = 0, count = reader.GetRowCount(); i < count; ++i)
        {
            string[] vals = reader.GetColValueArray(i);
            // 跳过非法行
            RowCfgAttackType rowData = ParseRow(vals);
            if (rowData == null)
            {
                continue;
            }
            if (_configs.ContainsKey(rowData.id) == false)
            {
                // The first row for each id is kept; a later duplicate is dropped without a log.
                _configs.Add(rowData.id, rowData);
            }
        }
    }

    private RowCfgAttackType ParseRow(string[] col)
    {
        if (col.Length < 4)
        {
            UnityEngine.Debug.LogError(string.Format("配置表字段行数越界:{0}", GetType()));
            return null;
        }

        RowCfgAttackType ret = new RowCfgAttackType();
        RowHelper rowHelper = new RowHelper(col);

        // Columns are consumed in order, so this sequence must follow the file's column layout.
        ret.id = CsvUtility.ToInt(rowHelper.ReadNextCol());
        ret.nickname = CsvUtility.ToString(rowHelper.ReadNextCol());
        ret.enumName = CsvUtility.ToString(rowHelper.ReadNextCol());
        ret.annotate = CsvUtility.ToString(rowHelper.ReadNextCol());

        return ret;
    }

    private readonly Dictionary<int, RowCfgAttackType> _configs = new Dictionary<int, RowCfgAttackType>();
}
