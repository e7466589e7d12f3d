/*
 * Parses a text config table into rows keyed by id and answers lookups by id or enum. Load fills
 * the single dictionary and must come before any lookup, since a lookup otherwise throws.
 */
using System.Collections.Generic;
using System.Linq;


/// <summary>
/// One table row; ParseRow sets its fields in this declared order, which is also the column order
/// of the table.
/// </summary>
public class RowCfgInteractableObject
{
	public int id;
	public string annotate;
	public string enumName;
	public List<int> patrolGroupIds;
	public List<string> idleAnimNames;
	public List<string> moveAnimNames;
	public List<string> prepareInteractionAnimNames;
	public List<string> interactionAnimNames;
	public string logicParams;
	public string effectName;
	public int needTurnBack;
	public int needHideInBigPerformance;
	public string interactToken;
	public int interactTip;
	public string assetPath;

}

public class CfgInteractableObject
{
    /// <summary>
    /// Reads by the enum's hash code, which for an int-backed enum is its number, so enum members
    /// must share values with the id column.
    /// </summary>
    public RowCfgInteractableObject this[System.Enum cid]
    {
        get
        {
            if (!_configs.ContainsKey(cid.GetHashCode()))
                throw new System.Exception(string.Format("找不到配置 Cfg:{0} configId:{1}", this.GetType(), cid));
            return _configs[cid.GetHashCode()];
        }
    }
    public RowCfgInteractableObject this[int cid]
    {
        get
        {
            if (!_configs.ContainsKey(cid))
                throw new System.Exception(string.Format("找不到配置 Cfg:{0} configId:{1}", this.GetType(), cid));
            return _configs[cid.GetHashCode()];
        }
    }

    /// <summary>
    /// A new list per call, in dictionary enumeration order, which is not guaranteed to follow file
    /// order.
    /// </summary>
    public List<RowCfgInteractableObject> AllConfigs
    {
        get { return _configs.Values.ToList(); }
    }

    /// <summary>
    /// Throws like the int indexer rather than returning null for an unknown id.
    /// </summary>
    public RowCfgInteractableObject Find(int i)
    {
        return this[i];
    }

    public void Load()
    {

        CsvReader reader = new CsvReader();
        reader.LoadText("Assets/AddressableAssets/Config/CfgInteractableObject.txt", 3);

        int rowCount = reader.GetRowCount();
        for (int i = 0; i < rowCount; i++)
        {
            string[] col = reader.GetColValueArray(i);
            RowCfgInteractableObject data = ParseRow(col);
            if (data == null)
                continue;
            // On a repeated id the earlier row stays and the later one is dropped without a
            // message.
            if (!_configs.ContainsKey(data.id))
            {
                _configs.Add(data.id, data);
            }
        }
    }

    private RowCfgInteractableObject ParseRow(string[] col)
    {
        // Fifteen reads follow, one per field, so a row with fewer than 15 columns is logged and
        // yields null instead of running out of columns.
        if (col.Length < 15)
        {
            UnityEngine.Debug.LogError(string.Format("配置表字段行数越界:{0}", this.GetType()));
            return null;
        }

        RowCfgInteractableObject cfg = new RowCfgInteractableObject();
        var rowHelper = new RowHelper(col);
        cfg.id = CsvUtility.ToInt(rowHelper.ReadNextCol());
        cfg.annotate = CsvUtility.ToString(rowHelper.ReadNextCol());
        cfg.enumName = CsvUtility.ToString(rowHelper.ReadNextCol());
        // From here five columns hold lists: patrol group ids as ints, then four animation name
        // lists as strings.
        cfg.patrolGroupIds = CsvUtility.ToList<int>(rowHelper.ReadNextCol());
        cfg.idleAnimNames = CsvUtility.ToList<string>(rowHelper.ReadNextCol());
        cfg.moveAnimNames = CsvUtility.ToList<string>(rowHelper.ReadNextCol());
        cfg.prepareInteractionAnimNames = CsvUtility.ToList<string>(rowHelper.ReadNextCol());
        cfg.interactionAnimNames = CsvUtility.ToList<string>(rowHelper.ReadNextCol());
        cfg.logicParams = CsvUtility.ToString(rowHelper.ReadNextCol());
        cfg.effectName = CsvUtility.ToString(rowHelper.ReadNextCol());
        cfg.needTurnBack = CsvUtility.ToInt(rowHelper.ReadNextCol());
        cfg.needHideInBigPerformance = CsvUtility.ToInt(rowHelper.ReadNextCol());
        cfg.interactToken = CsvUtility.ToString(rowHelper.ReadNextCol());
        cfg.interactTip = CsvUtility.ToInt(rowHelper.ReadNextCol());
        cfg.assetPath = CsvUtility.ToString(rowHelper.ReadNextCol());
        return cfg;
    }

    //Key 为 序号 Id
    private readonly Dictionary<int, RowCfgInteractableObject> _configs = new Dictionary<int, RowCfgInteractableObject>();
}
