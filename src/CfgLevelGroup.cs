/*
 * Loads the level group table into an id-keyed dictionary and answers lookups by id or enum, each
 * throwing for an id that was not loaded.
 */
using System.Collections.Generic;
using System.Linq;


/// <summary>
/// Five fields; unlockLevelIdList is read as a single int, while subLevelIdList is read as a list
/// of ints.
/// </summary>
public class RowCfgLevelGroup
{
	public int id;
	public string annotate;
	public int unlockLevelIdList;
	public int intermissionId;
	public List<int> subLevelIdList;

}

public class CfgLevelGroup
{
    public RowCfgLevelGroup this[System.Enum cid]
    {
        get
        {
            if (!_configs.ContainsKey(cid.GetHashCode()))
                throw new System.Exception(string.Format("找不到配置 Cfg:{0} configId:{1}", this.GetType(), cid));
            return _configs[cid.GetHashCode()];
        }
    }
    public RowCfgLevelGroup this[int cid]
    {
        get
        {
            // Int hash codes equal the value, so this check and the read agree.
            if (!_configs.ContainsKey(cid))
                throw new System.Exception(string.Format("找不到配置 Cfg:{0} configId:{1}", this.GetType(), cid));
            return _configs[cid.GetHashCode()];
        }
    }

    /// <summary>
    /// Copies the stored rows into a new list each time.
    /// </summary>
    public List<RowCfgLevelGroup> AllConfigs
    {
        get { return _configs.Values.ToList(); }
    }

    /// <summary>
    /// Throws for a missing id, like the indexer it calls.
    /// </summary>
    public RowCfgLevelGroup Find(int i)
    {
        return this[i];
    }

    public void Load()
    {

        CsvReader reader = new CsvReader();
        reader.LoadText("Assets/AddressableAssets/Config/CfgLevelGroup.txt", 3);

        int rowCount = reader.GetRowCount();
        for (int i = 0; i < rowCount; i++)
        {
            string[] col = reader.GetColValueArray(i);
            RowCfgLevelGroup data = ParseRow(col);
            if (data == null)
                continue;
            // Only the first row with a given id is kept.
            if (!_configs.ContainsKey(data.id))
            {
                _configs.Add(data.id, data);
            }
        }
    }

    private RowCfgLevelGroup ParseRow(string[] col)
    {
        // The five reads below need five columns; a shorter row is logged and yields null.
        if (col.Length < 5)
        {
            UnityEngine.Debug.LogError(string.Format("配置表字段行数越界:{0}", this.GetType()));
            return null;
        }

        RowCfgLevelGroup cfg = new RowCfgLevelGroup();
        var rowHelper = new RowHelper(col);
        cfg.id = CsvUtility.ToInt(rowHelper.ReadNextCol());
        cfg.annotate = CsvUtility.ToString(rowHelper.ReadNextCol());
        cfg.unlockLevelIdList = CsvUtility.ToInt(rowHelper.ReadNextCol());
        cfg.intermissionId = CsvUtility.ToInt(rowHelper.ReadNextCol());
        cfg.subLevelIdList = CsvUtility.ToList<int>(rowHelper.ReadNextCol());
        return cfg;
    }

    //Key 为 序号 Id
    private readonly Dictionary<int, RowCfgLevelGroup> _configs = new Dictionary<int, RowCfgLevelGroup>();
}
