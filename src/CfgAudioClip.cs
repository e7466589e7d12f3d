/*
 * Loads the audio clip table from a text file into a dictionary keyed by id and serves rows by int
 * id or by enum. Load reads each row through CsvReader, and ParseRow turns its first six columns
 * into a RowCfgAudioClip in a fixed order. Both indexers throw for a missing id, and Find goes
 * through the int indexer, so Find throws as well instead of returning null.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Audio clip rows keyed by id: the enum name, volume, cooldown and asset path of each clip.
/// </summary>
public class CfgAudioClip
{
    // Indexer By cid
    public RowCfgAudioClip this[System.Enum cid]
    {
        get
        {
            // The lookup uses the enum's hash code, which for an int-backed enum is its value, so
            // the enum members must carry the same numbers as the table ids.
            if (_configs.ContainsKey(cid.GetHashCode()) == false)
            {
                throw new System.Exception(
                    string.Format("找不到配置 Cfg:{0} configId:{1}", GetType(), cid.ToString()));
            }

            return _configs[cid.GetHashCode()];
        }
    }

    // 用于访问整张表
    public List<RowCfgAudioClip> AllConfigs
    {
        // A new list is built on every call.
        get { return _configs.Values.ToList(); }
    }

    public RowCfgAudioClip this[int cid]
    {
        get
        {
            if (_configs.ContainsKey(cid) == false)
            {
                throw new System.Exception(
                    string.Format("找不到配置 Cfg:{0} configId:{1}", GetType(), cid.ToString()));
            }

            return _configs[cid];
        }
    }

    public RowCfgAudioClip Find(int i)
    {
        return this[i];
    }

    public void Load()
    {
        CsvReader reader = new CsvReader();

        reader.LoadText("Assets/AddressableAssets/Config/CfgAudioClip.txt", 3);
        for (int i = 0, count = reader.GetRowCount(); i < count; ++i)
        {
            string[] vals = reader.GetColValueArray(i);
            // 跳过非法行
            RowCfgAudioClip rowData = ParseRow(vals);
            if (rowData == null)
            {
                continue;
            }
            // With a duplicate id, the first row is kept and later rows with that id are ignored
            // without any log.
            if (_configs.ContainsKey(rowData.id) == false)
            {
                _configs.Add(rowData.id, rowData);
            }
        }
    }

    private RowCfgAudioClip ParseRow(string[] col)
    {
        // A row with fewer than six columns is logged and skipped; columns after the sixth are not
        // read.
        if (col.Length < 6)
        {
            UnityEngine.Debug.LogError(string.Format("配置表字段行数越界:{0}", GetType()));
            return null;
        }

        RowCfgAudioClip ret = new RowCfgAudioClip();
        RowHelper rowHelper = new RowHelper(col);

        ret.id = CsvUtility.ToInt(rowHelper.ReadNextCol());
        ret.annotate = CsvUtility.ToString(rowHelper.ReadNextCol());
        ret.enumName = CsvUtility.ToString(rowHelper.ReadNextCol());
        ret.volume = CsvUtility.ToFloat(rowHelper.ReadNextCol());
        ret.cD = CsvUtility.ToFloat(rowHelper.ReadNextCol());
        ret.path = CsvUtility.ToString(rowHelper.ReadNextCol());

        return ret;
    }

    private readonly Dictionary<int, RowCfgAudioClip> _configs = new Dictionary<int, RowCfgAudioClip>();
}
