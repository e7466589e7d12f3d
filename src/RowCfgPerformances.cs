/*
 * Holds one performance row's fields: ints, strings, two floats and a string list.
 */
using System.Collections.Generic;


public class RowCfgPerformances
{
	public int id;
	public int nextID;
	public int 关卡;
	public int 段落;
	public int 演出;
	public string level;
	public string annotate;
	public string conditionList;
	public float delay;
	public string actionType;
	public List<string> customParams;
	public float duration;

}
