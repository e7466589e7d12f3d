/*
 * Loads bubble dialogue rows into a dictionary keyed by id. Besides the line's own text, frame,
 * target and frame direction, each row holds four parallel blocks named a, b, c and d. Each block
 * has three content strings, a next id and an event string. Load must run before lookups. Rows
 * with fewer than 35 columns are logged and skipped, the first row per id is kept, and unknown ids
 * throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Dynamic;
using UnityEngine;

public class RowCfgDialogueBubble
{
    public int id;
    public int nextID;
    public int z;
    public int d;
    public int j;
    public string startEvnets;
    public string endEvents;
    public string speakerName;
    public string[] contents;
    public string frameName;
    /// <summary>
    /// Read as text, unlike the int id fields elsewhere in the row.
    /// </summary>
    public string targetId;
    public int frameDir;
    public string[] aContents;
    public int aNext;
    public string aEvent;
    public string[] bContents;
    public int bNext;
    public string bEvent;
    public string[] cContents;
    public int cNext;
    public string cEvent;
    public string[] dContents;
    public int dNext;
    public string dEvent;
    public float speakSpeed;
}

public class CfgDialogueBubble
{
    private readonly Dictionary<int, RowCfgDialogueBubble> _configs = new Dictionary<int, RowCfgDialogueBubble>();

    public RowCfgDialogueBubble this[Enum cid]
    {
        get
        {
            if (!_configs.ContainsKey(cid.GetHashCode()))
            {
                throw new Exception($"找不到配置 Cfg:{this.GetType()} configId:{cid}");
            }
            return _configs[cid.GetHashCode()];
        }
    }

    /// <summary>
    /// For an int key the hash code equals the value, so the check and the read use the same key.
    /// </summary>
    public RowCfgDialogueBubble this[int cid]
    {
        get
        {
            if (!_configs.ContainsKey(cid))
            {
                throw new Exception($"找不到配置 Cfg:{this.GetType()} configId:{cid}");
            }
            return _configs[cid.GetHashCode()];
        }
    }

    /// <summary>
    /// Each call returns a new list, but the rows in it are the objects stored in the table.
    /// </summary>
    public List<RowCfgDialogueBubble> AllConfigs
    {
        get
        { return _configs.Values.ToList(); }
    }

    public RowCfgDialogueBubble Find(int i)
    {
        return this[i];
    }

    public void Load()
    {
        CsvReader r = new CsvReader();
        r.LoadText("Assets/AddressableAssets/Config/CfgDialogueBubble.txt",3);
        int rowNum = r.GetRowCount();  //获得行数
        for (int i = 0; i < rowNum; i++)
        {
            string[] col = r.GetColValueArray(i);   //获得该行的全部值
            RowCfgDialogueBubble row = ParseRow(col);
            // One check skips both a row that failed to parse and a repeated id, so the first row
            // per id wins.
            if(row != null && !_configs.ContainsKey(row.id))
            {
                _configs.Add(row.id, row);
            }
        }
    }

    private RowCfgDialogueBubble ParseRow(String[] col)
    {
        // 35 columns are needed: 8 leading fields, 3 contents, then frameName, targetId and
        // frameDir (14 so far), then 4 blocks of 5 columns (20 more), then speakSpeed.
        if (col.Length < 35)
        {
            Debug.LogError($"配置表字段行数越界:{this.GetType()}");
            return null;
        }

        RowCfgDialogueBubble row = new RowCfgDialogueBubble();
        RowHelper rowHelper = new RowHelper(col);

        row.id = CsvUtility.ToInt(rowHelper.ReadNextCol());
        row.nextID = CsvUtility.ToInt(rowHelper.ReadNextCol());
        row.z = CsvUtility.ToInt(rowHelper.ReadNextCol());
        row.d = CsvUtility.ToInt(rowHelper.ReadNextCol());
        row.j = CsvUtility.ToInt(rowHelper.ReadNextCol());
        row.startEvnets = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.endEvents = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.speakerName = CsvUtility.ToString(rowHelper.ReadNextCol());
        // Columns 9 to 11 fill contents slots 0 to 2 in order.
        row.contents = new string[3];
        row.contents[0] = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.contents[1] = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.contents[2] = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.frameName = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.targetId = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.frameDir = CsvUtility.ToInt(rowHelper.ReadNextCol());
        // Block a spans columns 15 to 19: three contents, then aNext, then aEvent. Blocks b, c and
        // d repeat this layout starting at columns 20, 25 and 30.
        row.aContents = new string[3];
        row.aContents[0] = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.aContents[1] = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.aContents[2] = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.aNext = CsvUtility.ToInt(rowHelper.ReadNextCol());
        row.aEvent = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.bContents = new string[3];
        row.bContents[0] = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.bContents[1] = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.bContents[2] = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.bNext = CsvUtility.ToInt(rowHelper.ReadNextCol());
        row.bEvent = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.cContents = new string[3];
        row.cContents[0] = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.cContents[1] = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.cContents[2] = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.cNext = CsvUtility.ToInt(rowHelper.ReadNextCol());
        row.cEvent = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.dContents = new string[3];
        row.dContents[0] = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.dContents[1] = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.dContents[2] = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.dNext = CsvUtility.ToInt(rowHelper.ReadNextCol());
        row.dEvent = CsvUtility.ToString(rowHelper.ReadNextCol());
        // speakSpeed sits in column 35, the last column required by the length check.
        row.speakSpeed = CsvUtility.ToFloat(rowHelper.ReadNextCol());


        return row;
    }

}
