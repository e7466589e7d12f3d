/*
 * Reads the music table into rows keyed by id and returns them by id, by enum or as a list; Load
 * fills the dictionary, and lookups made before it throw.
 */
using System.Collections.Generic;
using System.Linq;


/// <summary>
/// One track row; cn, en and jp are separate string columns, read in that order.
/// </summary>
public class RowCfgMusicAppreciate
{
	public int id;
	public string annotate;
	public string bgm;
	public string condition;
	public string cn;
	public string en;
	public string jp;
	public int funIntroduce;

}

public class CfgMusicAppreciate
{
    public RowCfgMusicAppreciate this[System.Enum cid]
    {
        get
        {
            // The enum's hash code is used as the id, which for an int-backed enum is its number.
            if (!_configs.ContainsKey(cid.GetHashCode()))
                throw new System.Exception(string.Format("找不到配置 Cfg:{0} configId:{1}", this.GetType(), cid));
            return _configs[cid.GetHashCode()];
        }
    }
    public RowCfgMusicAppreciate this[int cid]
    {
        get
        {
            if (!_configs.ContainsKey(cid))
                throw new System.Exception(string.Format("找不到配置 Cfg:{0} configId:{1}", this.GetType(), cid));
            return _configs[cid.GetHashCode()];
        }
    }

    /// <summary>
    /// A new list on each call, in dictionary order rather than a promised file order.
    /// </summary>
    public List<RowCfgMusicAppreciate> AllConfigs
    {
        get { return _configs.Values.ToList(); }
    }

    public RowCfgMusicAppreciate Find(int i)
    {
        return this[i];
    }

    public void Load()
    {

        CsvReader reader = new CsvReader();
        reader.LoadText("Assets/AddressableAssets/Config/CfgMusicAppreciate.txt", 3);

        int rowCount = reader.GetRowCount();
        for (int i = 0; i < rowCount; i++)
        {
            string[] col = reader.GetColValueArray(i);
            RowCfgMusicAppreciate data = ParseRow(col);
            if (data == null)
                continue;
            // If two rows share an id, the first one read is kept.
            if (!_configs.ContainsKey(data.id))
            {
                _configs.Add(data.id, data);
            }
        }
    }

    private RowCfgMusicAppreciate ParseRow(string[] col)
    {
        // Eight fields are read one column at a time below; a row with under eight columns logs an
        // error and becomes null.
        if (col.Length < 8)
        {
            UnityEngine.Debug.LogError(string.Format("配置表字段行数越界:{0}", this.GetType()));
            return null;
        }

        RowCfgMusicAppreciate cfg = new RowCfgMusicAppreciate();
        var rowHelper = new RowHelper(col);
        cfg.id = CsvUtility.ToInt(rowHelper.ReadNextCol());
        cfg.annotate = CsvUtility.ToString(rowHelper.ReadNextCol());
        cfg.bgm = CsvUtility.ToString(rowHelper.ReadNextCol());
        cfg.condition = CsvUtility.ToString(rowHelper.ReadNextCol());
        cfg.cn = CsvUtility.ToString(rowHelper.ReadNextCol());
        cfg.en = CsvUtility.ToString(rowHelper.ReadNextCol());
        cfg.jp = CsvUtility.ToString(rowHelper.ReadNextCol());
        // funIntroduce is the last of the eight reads; any columns after it are ignored.
        cfg.funIntroduce = CsvUtility.ToInt(rowHelper.ReadNextCol());
        return cfg;
    }

    //Key 为 序号 Id
    private readonly Dictionary<int, RowCfgMusicAppreciate> _configs = new Dictionary<int, RowCfgMusicAppreciate>();
}
