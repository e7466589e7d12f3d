/*
 * Loads the achievement table from a text file into a dictionary keyed by row id and answers
 * lookups from it. Load must run before any indexer, Find or AllConfigs call, because those only
 * read the dictionary Load fills. For each row, Load calls ParseRow to build a RowCfgAchievement.
 * Rows that are too short or repeat an earlier id are left out.
 */
using System.Collections.Generic;
using System.Linq;

public class CfgAchievement
{
    // Indexer By cid
    public RowCfgAchievement this[System.Enum cid]
    {
        get
        {
            // The key is cid.GetHashCode(). For an int-backed enum this is the member's numeric
            // value, so the member must equal a row id. A missing id throws instead of returning
            // null.
            if (_configs.ContainsKey(cid.GetHashCode()) == false)
            {
                throw new System.Exception(
                    string.Format("找不到配置 Cfg:{0} configId:{1}", GetType(), cid.ToString()));
            }

            return _configs[cid.GetHashCode()];
        }
    }

    // 用于访问整张表
    public List<RowCfgAchievement> AllConfigs
    {
        // ToList copies the values into a new list on every access, so each call allocates. The
        // row objects inside the list are shared, not copied.
        get { return _configs.Values.ToList(); }
    }

    public RowCfgAchievement this[int cid]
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

    public RowCfgAchievement Find(int i)
    {
        return this[i];
    }

    public void Load()
    {
        CsvReader reader = new CsvReader();

        reader.LoadText("Assets/AddressableAssets/Config/CfgAchievement.txt", 3);
        for (int i = 0, count = reader.GetRowCount(); i < count; ++i)
        {
            string[] vals = reader.GetColValueArray(i);
            // 跳过非法行
            RowCfgAchievement rowData = ParseRow(vals);
            if (rowData == null)
            {
                continue;
            }
            // For a duplicate id, the first row read wins and later ones are dropped without a
            // log. _configs is never cleared, so a second Load keeps the existing rows.
            if (_configs.ContainsKey(rowData.id) == false)
            {
                _configs.Add(rowData.id, rowData);
            }
        }
    }

    private RowCfgAchievement ParseRow(string[] col)
    {
        // A row with fewer than 15 columns is logged and returns null, which Load skips. Extra
        // columns are ignored.
        if (col.Length < 15)
        {
            UnityEngine.Debug.LogError(string.Format("配置表字段行数越界:{0}", GetType()));
            return null;
        }

        RowCfgAchievement ret = new RowCfgAchievement();
        RowHelper rowHelper = new RowHelper(col);

        // Each ReadNextCol call takes the next column, so the order of these assignments must
        // match the column order in the file.
        ret.id = CsvUtility.ToInt(rowHelper.ReadNextCol());
        ret.desc = CsvUtility.ToString(rowHelper.ReadNextCol());
        ret.iconUnlocked = CsvUtility.ToString(rowHelper.ReadNextCol());
        ret.iconLocked = CsvUtility.ToString(rowHelper.ReadNextCol());
        ret.nameUnlocked = CsvUtility.ToInt(rowHelper.ReadNextCol());
        ret.nameLocked = CsvUtility.ToInt(rowHelper.ReadNextCol());
        ret.conditionUnlocked = CsvUtility.ToInt(rowHelper.ReadNextCol());
        ret.conditionLocked = CsvUtility.ToInt(rowHelper.ReadNextCol());
        ret.funIntruduceUnlocked = CsvUtility.ToInt(rowHelper.ReadNextCol());
        ret.funIntruduceLocked = CsvUtility.ToInt(rowHelper.ReadNextCol());
        ret.conditionStr = CsvUtility.ToString(rowHelper.ReadNextCol());
        ret.portraitName = CsvUtility.ToString(rowHelper.ReadNextCol());
        ret.groupId = CsvUtility.ToInt(rowHelper.ReadNextCol());
        ret.portraitIntruduceTitle = CsvUtility.ToInt(rowHelper.ReadNextCol());
        ret.portraitIntruduceDetail = CsvUtility.ToInt(rowHelper.ReadNextCol());

        return ret;
    }

    private readonly Dictionary<int, RowCfgAchievement> _configs = new Dictionary<int, RowCfgAchievement>();
}
