/*
 * Turns each row of a text config table into an object held in an id index and a layer index, and
 * serves lookups from both. Load has to run first, because before it every id or layer lookup
 * throws. Load passes each row's columns to ParseRow, which returns a filled object or null, and
 * each non-null result is filed in both dictionaries.
 */
using System.Collections.Generic;
using System.Linq;

public class CfgInteractPatch
{
    /// <summary>
    /// The enum's hash code serves as the id; for an int-backed enum that is its numeric value, so
    /// a member equal to 1001 reads row 1001.
    /// </summary>
    public RowCfgInteractPatch this[System.Enum cid]
    {
        get
        {
            if (!_configs.ContainsKey(cid.GetHashCode()))
                throw new System.Exception(string.Format("找不到配置 Cfg:{0} configId:{1}", this.GetType(), cid));
            return _configs[cid.GetHashCode()];
        }
    }
    public RowCfgInteractPatch this[int cid]
    {
        get
        {
            // An int's hash code is the int itself, so the check and the read use one key.
            if (!_configs.ContainsKey(cid))
                throw new System.Exception(string.Format("找不到配置 Cfg:{0} configId:{1}", this.GetType(), cid));
            return _configs[cid.GetHashCode()];
        }
    }

    /// <summary>
    /// Builds a fresh list on each call; the list belongs to the caller, but the row objects in it
    /// are shared.
    /// </summary>
    public List<RowCfgInteractPatch> AllConfigs
    {
        get { return _configs.Values.ToList(); }
    }

    public RowCfgInteractPatch Find(int i)
    {
        return this[i];
    }

    public void Load()
    {

        CsvReader reader = new CsvReader();
        reader.LoadText("Assets/AddressableAssets/Config/CfgInteractPatch.txt", 3);

        int rowCount = reader.GetRowCount();
        for (int i = 0; i < rowCount; i++)
        {
            string[] col = reader.GetColValueArray(i);
            RowCfgInteractPatch data = ParseRow(col);
            if (data == null)
                continue;
            // The first row with an id keeps that id; a later row with the same id is left out
            // here yet still joins its layer list below.
            if (!_configs.ContainsKey(data.id))
            {
                _configs.Add(data.id, data);
            }
            if (!_layerConfigGroup.ContainsKey(data.layer))
            {
                _layerConfigGroup.Add(data.layer, new List<RowCfgInteractPatch>());
            }
            _layerConfigGroup[data.layer].Add(data);
        }
    }

    /// <summary>
    /// Hands back the stored list, not a copy, so changes to it show up in later calls.
    /// </summary>
    public List<RowCfgInteractPatch> GetListByLayer(int groupValue)
    {
        if (!_layerConfigGroup.ContainsKey(groupValue))
            throw new System.Exception(string.Format("找不到组 Cfg:{0} groupId:{1}", this.GetType(), groupValue));
        return _layerConfigGroup[groupValue];
    }

    private RowCfgInteractPatch ParseRow(string[] col)
    {
        // Sixteen fields are read below, one column each; a shorter row is logged and returned as
        // null, which Load skips. Columns past the sixteenth are ignored.
        if (col.Length < 16)
        {
            UnityEngine.Debug.LogError(string.Format("配置表字段行数越界:{0}", this.GetType()));
            return null;
        }

        RowCfgInteractPatch cfg = new RowCfgInteractPatch();
        var rowHelper = new RowHelper(col);
        cfg.id = CsvUtility.ToInt(rowHelper.ReadNextCol());
        cfg.annotate = CsvUtility.ToString(rowHelper.ReadNextCol());
        cfg.pS = CsvUtility.ToString(rowHelper.ReadNextCol());
        cfg.condition = CsvUtility.ToString(rowHelper.ReadNextCol());
        cfg.patchType = CsvUtility.ToInt(rowHelper.ReadNextCol());
        cfg.icon = CsvUtility.ToString(rowHelper.ReadNextCol());
        cfg.interactTip = CsvUtility.ToInt(rowHelper.ReadNextCol());
        cfg.patchValue = CsvUtility.ToString(rowHelper.ReadNextCol());
        cfg.nPCName = CsvUtility.ToString(rowHelper.ReadNextCol());
        cfg.targetInteractableObjId = CsvUtility.ToInt(rowHelper.ReadNextCol());
        cfg.layer = CsvUtility.ToInt(rowHelper.ReadNextCol());
        cfg.intermissionProgress = CsvUtility.ToInt(rowHelper.ReadNextCol());
        cfg.canRepeat = CsvUtility.ToInt(rowHelper.ReadNextCol());
        cfg.needRemoveWhenObsolete = CsvUtility.ToInt(rowHelper.ReadNextCol());
        cfg.oneTimesPerIntermission = CsvUtility.ToInt(rowHelper.ReadNextCol());
        cfg.enumName = CsvUtility.ToString(rowHelper.ReadNextCol());
        return cfg;
    }

    //Key 为 序号 Id
    private readonly Dictionary<int, RowCfgInteractPatch> _configs = new Dictionary<int, RowCfgInteractPatch>();
    private readonly Dictionary<int, List<RowCfgInteractPatch>> _layerConfigGroup = new Dictionary<int, List<RowCfgInteractPatch>>();

}
