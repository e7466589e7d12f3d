/*
 * Loads dialogue lines into a dictionary keyed by id. Each row holds a link to the next line,
 * start and end event strings, a speaker index, three content strings, a frame name, three
 * numbered groups of character strings and a speaking speed. Load must run before lookups. Rows
 * with fewer than 25 columns are logged and skipped, and the first row for each id wins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Dynamic;
using UnityEngine;

public class RowCfgDialogue
{
    public int id;
    public int nextID;
    public int z;
    public int d;
    public int j;
    public string startEvnets;
    public string endEvents;
    public int speakerIndex;
    public string[] contents;
    public string frameName;
    public string name1;
    public string face1;
    public string pos1;
    public string att1;
    public string name2;
    public string face2;
    public string pos2;
    public string att2;
    public string name3;
    public string face3;
    public string pos3;
    public string att3;
    public float speakSpeed;
}

public class CfgDialogue
{
    private readonly Dictionary<int, RowCfgDialogue> _configs = new Dictionary<int, RowCfgDialogue>();

    /// <summary>
    /// The enum's hash code is the key, which for an int-backed enum equals its numeric value. A
    /// missing key throws.
    /// </summary>
    public RowCfgDialogue this[Enum cid]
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

    public RowCfgDialogue this[int cid]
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
    /// A new list is built on each call, so changing it does not change the table.
    /// </summary>
    public List<RowCfgDialogue> AllConfigs
    {
        get
        { return _configs.Values.ToList(); }
    }

    public RowCfgDialogue Find(int i)
    {
        return this[i];
    }

    public void Load()
    {
        CsvReader r = new CsvReader();
        r.LoadText("Assets/AddressableAssets/Config/CfgDialogue.txt",3);
        int rowNum = r.GetRowCount();  //获得行数
        for (int i = 0; i < rowNum; i++)
        {
            string[] col = r.GetColValueArray(i);   //获得该行的全部值
            RowCfgDialogue row = ParseRow(col);
            if (row == null)
            {
                continue;
            }
            // A row repeating an id is dropped silently, so the earliest one in the file is kept.
            if(!_configs.ContainsKey(row.id))
            {
                _configs.Add(row.id, row);
            }
        }
    }

    private RowCfgDialogue ParseRow(String[] col)
    {
        // 25 columns are needed: 8 leading fields, 3 contents, frameName, 3 groups of 4 strings
        // and speakSpeed (8+3+1+12+1 = 25).
        if (col.Length < 25)
        {
            Debug.LogError($"配置表字段行数越界:{this.GetType()}");
            return null;
        }

        RowCfgDialogue row = new RowCfgDialogue();
        RowHelper rowHelper = new RowHelper(col);

        row.id = CsvUtility.ToInt(rowHelper.ReadNextCol());
        row.nextID = CsvUtility.ToInt(rowHelper.ReadNextCol());
        row.z = CsvUtility.ToInt(rowHelper.ReadNextCol());
        row.d = CsvUtility.ToInt(rowHelper.ReadNextCol());
        row.j = CsvUtility.ToInt(rowHelper.ReadNextCol());
        row.startEvnets = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.endEvents = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.speakerIndex = CsvUtility.ToInt(rowHelper.ReadNextCol());
        // Columns 9 to 11 fill contents slots 0 to 2.
        row.contents = new string[3];
        row.contents[0] = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.contents[1] = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.contents[2] = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.frameName = CsvUtility.ToString(rowHelper.ReadNextCol());
        // Each numbered group reads name, face, pos and att in that order. Group 1 takes columns
        // 13 to 16, group 2 takes 17 to 20 and group 3 takes 21 to 24.
        row.name1 = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.face1 = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.pos1 = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.att1 = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.name2 = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.face2 = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.pos2 = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.att2 = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.name3 = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.face3 = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.pos3 = CsvUtility.ToString(rowHelper.ReadNextCol());
        row.att3 = CsvUtility.ToString(rowHelper.ReadNextCol());
        // speakSpeed is column 25, the last one read; any further columns are ignored.
        row.speakSpeed = CsvUtility.ToFloat(rowHelper.ReadNextCol());


        return row;
    }

}
