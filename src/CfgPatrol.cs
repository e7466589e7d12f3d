/*
 * Reads the patrol table into rows indexed by id and grouped by groupId, and serves them by id, by
 * enum or by group. Load fills both dictionaries and must come first, since unknown ids or groups
 * throw. Each row that ParseRow accepts is filed under its id and appended to its group's list in
 * file order.
 */
using System.Collections.Generic;
using System.Linq;


/// <summary>
/// One patrol row; five columns hold float lists and one holds a string list, all read in declared
/// order.
/// </summary>
public class RowCfgPatrol
{
	public int id;
	public string annotate;
	public string logicType;
	public List<float> dialoguePosOffset;
	public int defaultDir;
	public List<float> c_L;
	public List<float> c_L_B;
	public List<float> c_R;
	public List<float> c_R_B;
	public List<string> customParams;
	public string paramsAnnotate;
	/// <summary>
	/// groupId is the last column read and the key that Load groups rows under.
	/// </summary>
	public int groupId;

}

public class CfgPatrol
{
    public RowCfgPatrol this[System.Enum cid]
    {
        get
        {
            // Looks up by the enum's hash code, which for an int-backed enum is its number.
            if (!_configs.ContainsKey(cid.GetHashCode()))
                throw new System.Exception(string.Format("找不到配置 Cfg:{0} configId:{1}", this.GetType(), cid));
            return _configs[cid.GetHashCode()];
        }
    }
    public RowCfgPatrol this[int cid]
    {
        get
        {
            if (!_configs.ContainsKey(cid))
                throw new System.Exception(string.Format("找不到配置 Cfg:{0} configId:{1}", this.GetType(), cid));
            return _configs[cid.GetHashCode()];
        }
    }

    public List<RowCfgPatrol> AllConfigs
    {
        get { return _configs.Values.ToList(); }
    }

    public RowCfgPatrol Find(int i)
    {
        return this[i];
    }

    public void Load()
    {

        CsvReader reader = new CsvReader();
        reader.LoadText("Assets/AddressableAssets/Config/CfgPatrol.txt", 3);

        int rowCount = reader.GetRowCount();
        for (int i = 0; i < rowCount; i++)
        {
            string[] col = reader.GetColValueArray(i);
            RowCfgPatrol data = ParseRow(col);
            if (data == null)
                continue;
            // The id index keeps the first row for an id, while the group lists keep every row,
            // duplicates included.
            if (!_configs.ContainsKey(data.id))
            {
                _configs.Add(data.id, data);
            }
            if (!_groupIdConfigGroup.ContainsKey(data.groupId))
            {
                _groupIdConfigGroup.Add(data.groupId, new List<RowCfgPatrol>());
            }
            _groupIdConfigGroup[data.groupId].Add(data);
        }
    }

    /// <summary>
    /// The returned list is the stored one, so edits to it persist; a groupId with no rows throws.
    /// </summary>
    public List<RowCfgPatrol> GetListByGroupId(int groupValue)
    {
        if (!_groupIdConfigGroup.ContainsKey(groupValue))
            throw new System.Exception(string.Format("找不到组 Cfg:{0} groupId:{1}", this.GetType(), groupValue));
        return _groupIdConfigGroup[groupValue];
    }

    private RowCfgPatrol ParseRow(string[] col)
    {
        // Twelve reads follow, one per field; a row under twelve columns is logged and becomes
        // null.
        if (col.Length < 12)
        {
            UnityEngine.Debug.LogError(string.Format("配置表字段行数越界:{0}", this.GetType()));
            return null;
        }

        RowCfgPatrol cfg = new RowCfgPatrol();
        var rowHelper = new RowHelper(col);
        cfg.id = CsvUtility.ToInt(rowHelper.ReadNextCol());
        cfg.annotate = CsvUtility.ToString(rowHelper.ReadNextCol());
        cfg.logicType = CsvUtility.ToString(rowHelper.ReadNextCol());
        cfg.dialoguePosOffset = CsvUtility.ToList<float>(rowHelper.ReadNextCol());
        cfg.defaultDir = CsvUtility.ToInt(rowHelper.ReadNextCol());
        // c_L through c_R_B are four float-list columns read back to back.
        cfg.c_L = CsvUtility.ToList<float>(rowHelper.ReadNextCol());
        cfg.c_L_B = CsvUtility.ToList<float>(rowHelper.ReadNextCol());
        cfg.c_R = CsvUtility.ToList<float>(rowHelper.ReadNextCol());
        cfg.c_R_B = CsvUtility.ToList<float>(rowHelper.ReadNextCol());
        cfg.customParams = CsvUtility.ToList<string>(rowHelper.ReadNextCol());
        cfg.paramsAnnotate = CsvUtility.ToString(rowHelper.ReadNextCol());
        cfg.groupId = CsvUtility.ToInt(rowHelper.ReadNextCol());
        return cfg;
    }

    //Key 为 序号 Id
    private readonly Dictionary<int, RowCfgPatrol> _configs = new Dictionary<int, RowCfgPatrol>();
    private readonly Dictionary<int, List<RowCfgPatrol>> _groupIdConfigGroup = new Dictionary<int, List<RowCfgPatrol>>();

}
