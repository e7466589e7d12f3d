/*
 * Loads the patch type table into an id-keyed dictionary, giving rows by id or enum and throwing
 * for ids it lacks.
 */
using System.Collections.Generic;
using System.Linq;


/// <summary>
/// One row; the table's id and its patchType column are kept as separate ints, and only id is
/// indexed.
/// </summary>
public class RowCfgPatchType
{
	public int id;
	public string annotate;
	public string enumName;
	public int patchType;
	public string example;

}

public class CfgPatchType
{
    public RowCfgPatchType this[System.Enum cid]
    {
        get
        {
            // Uses the enum's hash code, which is its numeric value when int-backed, as the id.
            if (!_configs.ContainsKey(cid.GetHashCode()))
                throw new System.Exception(string.Format("找不到配置 Cfg:{0} configId:{1}", this.GetType(), cid));
            return _configs[cid.GetHashCode()];
        }
    }
    public RowCfgPatchType this[int cid]
    {
        get
        {
            if (!_configs.ContainsKey(cid))
                throw new System.Exception(string.Format("找不到配置 Cfg:{0} configId:{1}", this.GetType(), cid));
            return _configs[cid.GetHashCode()];
        }
    }

    /// <summary>
    /// Returns a fresh list on each call.
    /// </summary>
    public List<RowCfgPatchType> AllConfigs
    {
        get { return _configs.Values.ToList(); }
    }

    /// <summary>
    /// Throws on a missing id instead of returning null.
    /// </summary>
    public RowCfgPatchType Find(int i)
    {
        return this[i];
    }

    public void Load()
    {

        // A new reader is made on each call, and the dictionary is not cleared first.
        CsvReader reader = new CsvReader();
        reader.LoadText("Assets/AddressableAssets/Config/CfgPatchType.txt", 3);

        int rowCount = reader.GetRowCount();
        for (int i = 0; i < rowCount; i++)
        {
            string[] col = reader.GetColValueArray(i);
            RowCfgPatchType data = ParseRow(col);
            if (data == null)
                continue;
            // A second row with the same id is dropped.
            if (!_configs.ContainsKey(data.id))
            {
                _configs.Add(data.id, data);
            }
        }
    }

    private RowCfgPatchType ParseRow(string[] col)
    {
        // Five columns are needed for the five reads; a shorter row is logged and skipped by Load.
        if (col.Length < 5)
        {
            UnityEngine.Debug.LogError(string.Format("配置表字段行数越界:{0}", this.GetType()));
            return null;
        }

        RowCfgPatchType cfg = new RowCfgPatchType();
        var rowHelper = new RowHelper(col);
        cfg.id = CsvUtility.ToInt(rowHelper.ReadNextCol());
        cfg.annotate = CsvUtility.ToString(rowHelper.ReadNextCol());
        cfg.enumName = CsvUtility.ToString(rowHelper.ReadNextCol());
        cfg.patchType = CsvUtility.ToInt(rowHelper.ReadNextCol());
        cfg.example = CsvUtility.ToString(rowHelper.ReadNextCol());
        return cfg;
    }

    //Key 为 序号 Id
    private readonly Dictionary<int, RowCfgPatchType> _configs = new Dictionary<int, RowCfgPatchType>();
}
