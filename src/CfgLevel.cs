/*
 * Parses the level table into rows indexed two ways: by id, and in lists by groupId. Load must run
 * before any lookup; afterwards the id indexers and GetListByGroupId throw for values never
 * loaded. Load sends each row through ParseRow and adds each non-null row to both indexes in file
 * order, so a group list keeps its rows in table order.
 */
using System.Collections.Generic;
using System.Linq;


/// <summary>
/// One level row; its fields are read in the declared order, which must match the table's 23
/// columns.
/// </summary>
public class RowCfgLevel
{
	public int id;
	/// <summary>
	/// The value Load groups rows by; several levels may share it.
	/// </summary>
	public int groupId;
	public string annotate;
	public int unlockedCapTimes1;
	public int unlockedCapTimes2;
	public int battleType;
	public int sceneType;
	public string playerId;
	public string playerInitPos;
	public string playerRestartPos;
	public string bossId;
	public string bossInitPos;
	public string bossRestartPos;
	public string sceneId;
	public string airWall;
	public string bgm;
	public List<string> bgmIdList;
	public List<int> comicIdList;
	public List<int> preloadGroupId;
	public int performanceId;
	public int performanceId1;
	public List<int> performanceId2;
	public int stepID;

}

public class CfgLevel
{
    /// <summary>
    /// Finds the row whose id equals the enum's hash code, which is the numeric value for an
    /// int-backed enum.
    /// </summary>
    public RowCfgLevel this[System.Enum cid]
    {
        get
        {
            if (!_configs.ContainsKey(cid.GetHashCode()))
                throw new System.Exception(string.Format("找不到配置 Cfg:{0} configId:{1}", this.GetType(), cid));
            return _configs[cid.GetHashCode()];
        }
    }
    public RowCfgLevel this[int cid]
    {
        get
        {
            if (!_configs.ContainsKey(cid))
                throw new System.Exception(string.Format("找不到配置 Cfg:{0} configId:{1}", this.GetType(), cid));
            return _configs[cid.GetHashCode()];
        }
    }

    /// <summary>
    /// A new list per call; the rows in it are the stored objects.
    /// </summary>
    public List<RowCfgLevel> AllConfigs
    {
        get { return _configs.Values.ToList(); }
    }

    public RowCfgLevel Find(int i)
    {
        return this[i];
    }

    public void Load()
    {

        CsvReader reader = new CsvReader();
        reader.LoadText("Assets/AddressableAssets/Config/CfgLevel.txt", 3);

        int rowCount = reader.GetRowCount();
        for (int i = 0; i < rowCount; i++)
        {
            string[] col = reader.GetColValueArray(i);
            RowCfgLevel data = ParseRow(col);
            if (data == null)
                continue;
            // On a duplicate id only the first row is indexed by id, but every copy still lands in
            // its group list.
            if (!_configs.ContainsKey(data.id))
            {
                _configs.Add(data.id, data);
            }
            // A group's list is created when its first row appears, so a groupId without rows has
            // no entry.
            if (!_groupIdConfigGroup.ContainsKey(data.groupId))
            {
                _groupIdConfigGroup.Add(data.groupId, new List<RowCfgLevel>());
            }
            _groupIdConfigGroup[data.groupId].Add(data);
        }
    }

    /// <summary>
    /// Throws for an unknown group rather than giving an empty list; the list returned is the
    /// stored one, so changing it changes the index.
    /// </summary>
    public List<RowCfgLevel> GetListByGroupId(int groupValue)
    {
        if (!_groupIdConfigGroup.ContainsKey(groupValue))
            throw new System.Exception(string.Format("找不到组 Cfg:{0} groupId:{1}", this.GetType(), groupValue));
        return _groupIdConfigGroup[groupValue];
    }

    private RowCfgLevel ParseRow(string[] col)
    {
        // There are 23 reads below, one per field; a row with fewer columns is logged and turned
        // into null.
        if (col.Length < 23)
        {
            UnityEngine.Debug.LogError(string.Format("配置表字段行数越界:{0}", this.GetType()));
            return null;
        }

        RowCfgLevel cfg = new RowCfgLevel();
        var rowHelper = new RowHelper(col);
        cfg.id = CsvUtility.ToInt(rowHelper.ReadNextCol());
        cfg.groupId = CsvUtility.ToInt(rowHelper.ReadNextCol());
        cfg.annotate = CsvUtility.ToString(rowHelper.ReadNextCol());
        cfg.unlockedCapTimes1 = CsvUtility.ToInt(rowHelper.ReadNextCol());
        cfg.unlockedCapTimes2 = CsvUtility.ToInt(rowHelper.ReadNextCol());
        cfg.battleType = CsvUtility.ToInt(rowHelper.ReadNextCol());
        cfg.sceneType = CsvUtility.ToInt(rowHelper.ReadNextCol());
        cfg.playerId = CsvUtility.ToString(rowHelper.ReadNextCol());
        cfg.playerInitPos = CsvUtility.ToString(rowHelper.ReadNextCol());
        cfg.playerRestartPos = CsvUtility.ToString(rowHelper.ReadNextCol());
        cfg.bossId = CsvUtility.ToString(rowHelper.ReadNextCol());
        cfg.bossInitPos = CsvUtility.ToString(rowHelper.ReadNextCol());
        cfg.bossRestartPos = CsvUtility.ToString(rowHelper.ReadNextCol());
        cfg.sceneId = CsvUtility.ToString(rowHelper.ReadNextCol());
        cfg.airWall = CsvUtility.ToString(rowHelper.ReadNextCol());
        cfg.bgm = CsvUtility.ToString(rowHelper.ReadNextCol());
        // Three list columns follow here, with a fourth at performanceId2, each read with its
        // element type of string or int.
        cfg.bgmIdList = CsvUtility.ToList<string>(rowHelper.ReadNextCol());
        cfg.comicIdList = CsvUtility.ToList<int>(rowHelper.ReadNextCol());
        cfg.preloadGroupId = CsvUtility.ToList<int>(rowHelper.ReadNextCol());
        cfg.performanceId = CsvUtility.ToInt(rowHelper.ReadNextCol());
        cfg.performanceId1 = CsvUtility.ToInt(rowHelper.ReadNextCol());
        cfg.performanceId2 = CsvUtility.ToList<int>(rowHelper.ReadNextCol());
        cfg.stepID = CsvUtility.ToInt(rowHelper.ReadNextCol());
        return cfg;
    }

    //Key 为 序号 Id
    private readonly Dictionary<int, RowCfgLevel> _configs = new Dictionary<int, RowCfgLevel>();
    private readonly Dictionary<int, List<RowCfgLevel>> _groupIdConfigGroup = new Dictionary<int, List<RowCfgLevel>>();

}
