/*
 * Loads the intermission table into an id-keyed dictionary and serves rows by id or enum, throwing
 * for any id that Load never stored.
 */
using System.Collections.Generic;
using System.Linq;


/// <summary>
/// A row of six fields, filled by ParseRow in declared order; each of the two list fields comes
/// from a single column.
/// </summary>
public class RowCfgIntermission
{
	public int id;
	public string annotate;
	public string enumName;
	public List<int> defaultInteractableObjectIdList;
	public List<int> awardList;
	public int stepID;

}

public class CfgIntermission
{
    public RowCfgIntermission this[System.Enum cid]
    {
        get
        {
            // Works when the enum's hash code equals the row id, as it does for an int-backed enum
            // whose members use the id values.
            if (!_configs.ContainsKey(cid.GetHashCode()))
                throw new System.Exception(string.Format("找不到配置 Cfg:{0} configId:{1}", this.GetType(), cid));
            return _configs[cid.GetHashCode()];
        }
    }
    public RowCfgIntermission this[int cid]
    {
        get
        {
            if (!_configs.ContainsKey(cid))
                throw new System.Exception(string.Format("找不到配置 Cfg:{0} configId:{1}", this.GetType(), cid));
            return _configs[cid.GetHashCode()];
        }
    }

    /// <summary>
    /// Each call copies the values into a new list.
    /// </summary>
    public List<RowCfgIntermission> AllConfigs
    {
        get { return _configs.Values.ToList(); }
    }

    public RowCfgIntermission Find(int i)
    {
        return this[i];
    }

    /// <summary>
    /// Each row goes through ParseRow; the dictionary is never cleared, so a second call keeps the
    /// first-loaded rows for ids already present.
    /// </summary>
    public void Load()
    {

        CsvReader reader = new CsvReader();
        reader.LoadText("Assets/AddressableAssets/Config/CfgIntermission.txt", 3);

        int rowCount = reader.GetRowCount();
        for (int i = 0; i < rowCount; i++)
        {
            string[] col = reader.GetColValueArray(i);
            RowCfgIntermission data = ParseRow(col);
            if (data == null)
                continue;
            // Duplicate ids keep the first row read.
            if (!_configs.ContainsKey(data.id))
            {
                _configs.Add(data.id, data);
            }
        }
    }

    private RowCfgIntermission ParseRow(string[] col)
    {
        // Six columns are needed for the six reads below; fewer gives a logged error and a null
        // that Load skips.
        if (col.Length < 6)
        {
            UnityEngine.Debug.LogError(string.Format("配置表字段行数越界:{0}", this.GetType()));
            return null;
        }

        RowCfgIntermission cfg = new RowCfgIntermission();
        var rowHelper = new RowHelper(col);
        cfg.id = CsvUtility.ToInt(rowHelper.ReadNextCol());
        cfg.annotate = CsvUtility.ToString(rowHelper.ReadNextCol());
        cfg.enumName = CsvUtility.ToString(rowHelper.ReadNextCol());
        cfg.defaultInteractableObjectIdList = CsvUtility.ToList<int>(rowHelper.ReadNextCol());
        cfg.awardList = CsvUtility.ToList<int>(rowHelper.ReadNextCol());
        cfg.stepID = CsvUtility.ToInt(rowHelper.ReadNextCol());
        return cfg;
    }

    //Key 为 序号 Id
    private readonly Dictionary<int, RowCfgIntermission> _configs = new Dictionary<int, RowCfgIntermission>();
}
