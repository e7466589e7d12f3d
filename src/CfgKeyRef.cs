/*
 * Reads the key reference table into rows keyed by numeric id, with lookups by id or enum that
 * throw when the id is absent.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// One row; it holds both a numeric id and a string key, and only the numeric id indexes it.
/// </summary>
public class RowCfgKeyRef
{
	public int id;
	public string key;
	public string value;
	public string icon;
	public int normalTaskID;
	public int hardTaskID;
	public string des;

}

public class CfgKeyRef
{
    public RowCfgKeyRef this[System.Enum cid]
    {
        get
        {
            if (!_configs.ContainsKey(cid.GetHashCode()))
                throw new System.Exception(string.Format("找不到配置 Cfg:{0} configId:{1}", this.GetType(), cid));
            return _configs[cid.GetHashCode()];
        }
    }
    public RowCfgKeyRef this[int cid]
    {
        get
        {
            // For an int the hash code is the value itself, so the key checked is the key read.
            if (!_configs.ContainsKey(cid))
                throw new System.Exception(string.Format("找不到配置 Cfg:{0} configId:{1}", this.GetType(), cid));
            return _configs[cid.GetHashCode()];
        }
    }

    /// <summary>
    /// Returns a new list of the stored rows on every call.
    /// </summary>
    public List<RowCfgKeyRef> AllConfigs
    {
        get { return _configs.Values.ToList(); }
    }

    public RowCfgKeyRef Find(int i)
    {
        return this[i];
    }

    public void Load()
    {

        CsvReader reader = new CsvReader();
        reader.LoadText("Assets/AddressableAssets/Config/CfgKeyRef.txt", 3);

        int rowCount = reader.GetRowCount();
        for (int i = 0; i < rowCount; i++)
        {
            string[] col = reader.GetColValueArray(i);
            RowCfgKeyRef data = ParseRow(col);
            if (data == null)
                continue;
            // A repeated id leaves the earlier row in place.
            if (!_configs.ContainsKey(data.id))
            {
                _configs.Add(data.id, data);
            }
        }
    }

    private RowCfgKeyRef ParseRow(string[] col)
    {
        // Seven reads, one per field, follow; a row short of seven columns is logged and skipped.
        if (col.Length < 7)
        {
            UnityEngine.Debug.LogError(string.Format("配置表字段行数越界:{0}", this.GetType()));
            return null;
        }

        RowCfgKeyRef cfg = new RowCfgKeyRef();
        var rowHelper = new RowHelper(col);
        cfg.id = CsvUtility.ToInt(rowHelper.ReadNextCol());
        // key and value are kept as raw strings; nothing here looks rows up by key.
        cfg.key = CsvUtility.ToString(rowHelper.ReadNextCol());
        cfg.value = CsvUtility.ToString(rowHelper.ReadNextCol());
        cfg.icon = CsvUtility.ToString(rowHelper.ReadNextCol());
        cfg.normalTaskID = CsvUtility.ToInt(rowHelper.ReadNextCol());
        cfg.hardTaskID = CsvUtility.ToInt(rowHelper.ReadNextCol());
        cfg.des = CsvUtility.ToString(rowHelper.ReadNextCol());
        return cfg;
    }

    //Key 为 序号 Id
    private readonly Dictionary<int, RowCfgKeyRef> _configs = new Dictionary<int, RowCfgKeyRef>();
}
