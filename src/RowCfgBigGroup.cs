/*
 * Plain record for one big group row, with an int list field.
 */
using System.Collections.Generic;

public class RowCfgBigGroup
{
    public int id;
    public int id1;
    public List<int> smallGroupsID;
    public string condtion;
    public float weight;
    public string des1;
    public string des2;
    public string des3;
}
