/*
 * Loads a set of text config tables from fixed asset paths and caches them in memory, keyed by row
 * id. Each Cfg class has a matching Row class. Load reads the file through CsvReader, passes each
 * row's column array to ParseRow, which converts the columns in a fixed order with CsvUtility, and
 * stores the result in _configs. Lookups go through two indexers and Find, which all throw when
 * the id is absent, so Load must run before any lookup. The two preload tables also build a second
 * index from groupId to the rows in that group.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// One parsed row of the prefab table; ParseRow fills these four fields from the first four
/// columns, in declaration order.
/// </summary>
public class RowCfgPrefab
{
	public int id;
	public string annotate;
	public string enumName;
	public string path;
}

public class CfgPrefab
{
	/// <summary>
	/// Uses the enum value's GetHashCode as the key, which for an int-backed enum is its numeric
	/// value. An enum member whose value is 1002 therefore resolves the row with id 1002, and the
	/// enum's type plays no part in the match.
	/// </summary>
	public RowCfgPrefab this[Enum cid]
	{
		get
		{
			// Checking ContainsKey first makes a missing id raise this Exception, which names the
			// table type and the id, instead of the dictionary's KeyNotFoundException.
			if (!_configs.ContainsKey(cid.GetHashCode()))
			{
				throw new Exception($"找不到配置 Cfg:{GetType()} configId:{cid}");
			}

			return _configs[cid.GetHashCode()];
		}
	}
	/// <summary>
	/// Direct lookup by the integer id read from the first column; it throws the same Exception
	/// when the id was never loaded.
	/// </summary>
	public RowCfgPrefab this[int cid]
	{
		get
		{
			if (!_configs.ContainsKey(cid))
			{
				throw new Exception($"找不到配置 Cfg:{GetType()} configId:{cid}");
			}

			return _configs[cid];
		}
	}
	/// <summary>
	/// Builds a new List from the cached values on every call, so adding to or removing from it
	/// leaves the cache unchanged; the row objects are shared, so editing their fields changes the
	/// cached config.
	/// </summary>
	public List<RowCfgPrefab> AllConfigs => _configs.Values.ToList();

	/// <summary>
	/// Same result as the int indexer, including the throw on an unknown id.
	/// </summary>
	public RowCfgPrefab Find(int i)
	{
		return this[i];
	}

	/// <summary>
	/// 加载配置数据
	/// </summary>
	public void Load()
	{
		CsvReader csvReader = new CsvReader();
		csvReader.LoadText(@"Assets/AddressableAssets/Config/CfgPrefab.txt", 3);
		int rowCount = csvReader.GetRowCount();
		// Visits every row CsvReader reports; a table with no data rows leaves _configs empty, and
		// every later lookup then throws.
		for (var i = 0; i < rowCount; ++i)
		{
			var col = csvReader.GetColValueArray(i);
			var row = ParseRow(col);
			// A null from ParseRow means the row had too few columns; the error is already logged
			// there, so the row is skipped and loading continues.
			if (row == null)
			{
				continue;
			}
			// When two rows share an id, the first one in the file is kept and the later one is
			// dropped without any log.
			if (!_configs.ContainsKey(row.id))
			{
				_configs.Add(row.id, row);
			}
		}
	}

	/// <summary>
	/// 解析一行数据
	/// </summary>
	/// <param name="col">Col.</param>
	private RowCfgPrefab ParseRow(string[] col)
	{
		// The minimum of 4 matches the four ReadNextCol calls below, so adding a field means
		// raising this number as well as adding a read.
		if (col.Length < 4)
		{
			Debug.LogError($"配置表字段行数越界:{GetType()}");
			return null;
		}

		RowCfgPrefab row = new RowCfgPrefab();
		RowHelper rowHelper = new RowHelper(col);
		// The order of these statements decides which column fills which field; ToInt and ToString
		// conversions are left to CsvUtility.
		row.id = CsvUtility.ToInt(rowHelper.ReadNextCol());
		row.annotate = CsvUtility.ToString(rowHelper.ReadNextCol());
		row.enumName = CsvUtility.ToString(rowHelper.ReadNextCol());
		row.path = CsvUtility.ToString(rowHelper.ReadNextCol());
		return row;
	}

	/// <summary>
	/// Stays empty until Load runs; readonly fixes only the reference, so Load fills the same
	/// dictionary in place.
	/// </summary>
	private readonly Dictionary<int, RowCfgPrefab> _configs = new Dictionary<int, RowCfgPrefab>();
}
public class RowCfgPrefabPreload
{
	public int id;
	public string annotate;
	public int groupId;
}

/// <summary>
/// Has the same id cache and lookups as CfgPrefab, plus an index from groupId to the list of rows
/// in that group.
/// </summary>
public class CfgPrefabPreload
{
	public RowCfgPrefabPreload this[Enum cid]
	{
		get
		{
			if (!_configs.ContainsKey(cid.GetHashCode()))
			{
				throw new Exception($"找不到配置 Cfg:{GetType()} configId:{cid}");
			}

			return _configs[cid.GetHashCode()];
		}
	}
	public RowCfgPrefabPreload this[int cid]
	{
		get
		{
			if (!_configs.ContainsKey(cid))
			{
				throw new Exception($"找不到配置 Cfg:{GetType()} configId:{cid}");
			}

			return _configs[cid];
		}
	}
	public List<RowCfgPrefabPreload> AllConfigs => _configs.Values.ToList();

	public RowCfgPrefabPreload Find(int i)
	{
		return this[i];
	}

	/// <summary>
	/// 加载配置数据
	/// </summary>
	public void Load()
	{
		CsvReader csvReader = new CsvReader();
		csvReader.LoadText(@"Assets/AddressableAssets/Config/CfgPrefabPreload.txt", 3);
		int rowCount = csvReader.GetRowCount();
		for (var i = 0; i < rowCount; ++i)
		{
			var col = csvReader.GetColValueArray(i);
			var row = ParseRow(col);
			if (row == null)
			{
				continue;
			}
			// The id check covers only _configs; the group step below still runs for a row whose
			// id is a duplicate.
			if (!_configs.ContainsKey(row.id))
			{
				_configs.Add(row.id, row);
			}

			// Each groupId gets its own list the first time that group appears.
			if (!_groupIdConfigGroup.ContainsKey(row.groupId))
			{
				_groupIdConfigGroup.Add(row.groupId, new List<RowCfgPrefabPreload>());
			}
			// Rows are added in file order. For rows (7, group 1) then (7, group 2), _configs[7]
			// holds the first row, yet each group list gets its own row, so the second one can be
			// reached only through group 2.
			_groupIdConfigGroup[row.groupId].Add(row);
		}
	}

	/// <summary>
	/// 根据条件取值
	/// </summary>
	/// <param name="groupValue">Group.</param>
	public List<RowCfgPrefabPreload> GetListByGroupId(int groupValue)
	{
		// An unknown groupId throws instead of returning an empty list, so callers must use only
		// groups that exist in the table.
		if (!_groupIdConfigGroup.ContainsKey(groupValue))
		{
			throw new Exception($"找不到组 Cfg:{GetType()} groupId:{groupValue}");
		}

		// Returns the cached list itself, not a copy, so adding or removing entries through it
		// changes what every later call sees.
		return _groupIdConfigGroup[groupValue];
	}

	/// <summary>
	/// 解析一行数据
	/// </summary>
	/// <param name="col">Col.</param>
	private RowCfgPrefabPreload ParseRow(string[] col)
	{
		// Three columns are needed for id, annotate and groupId, matching the three reads below.
		if (col.Length < 3)
		{
			Debug.LogError($"配置表字段行数越界:{GetType()}");
			return null;
		}

		RowCfgPrefabPreload row = new RowCfgPrefabPreload();
		RowHelper rowHelper = new RowHelper(col);
		row.id = CsvUtility.ToInt(rowHelper.ReadNextCol());
		row.annotate = CsvUtility.ToString(rowHelper.ReadNextCol());
		row.groupId = CsvUtility.ToInt(rowHelper.ReadNextCol());
		return row;
	}

	private readonly Dictionary<int, RowCfgPrefabPreload> _configs = new Dictionary<int, RowCfgPrefabPreload>();
	/// <summary>
	/// Maps each groupId to its rows in load order; it is filled only by Load.
	/// </summary>
	private readonly Dictionary<int, List<RowCfgPrefabPreload>> _groupIdConfigGroup = new Dictionary<int, List<RowCfgPrefabPreload>>();
}
public class RowCfgProFontPreload
{
	public int id;
	public string annotate;
	public int groupId;
}

/// <summary>
/// Has the same structure as CfgPrefabPreload: an id cache and a groupId index, both filled in one
/// pass over the font preload table.
/// </summary>
public class CfgProFontPreload
{
	public RowCfgProFontPreload this[Enum cid]
	{
		get
		{
			if (!_configs.ContainsKey(cid.GetHashCode()))
			{
				throw new Exception($"找不到配置 Cfg:{GetType()} configId:{cid}");
			}

			return _configs[cid.GetHashCode()];
		}
	}
	public RowCfgProFontPreload this[int cid]
	{
		get
		{
			if (!_configs.ContainsKey(cid))
			{
				throw new Exception($"找不到配置 Cfg:{GetType()} configId:{cid}");
			}

			return _configs[cid];
		}
	}
	public List<RowCfgProFontPreload> AllConfigs => _configs.Values.ToList();

	public RowCfgProFontPreload Find(int i)
	{
		return this[i];
	}

	/// <summary>
	/// 加载配置数据
	/// </summary>
	public void Load()
	{
		CsvReader csvReader = new CsvReader();
		csvReader.LoadText(@"Assets/AddressableAssets/Config/CfgProFontPreload.txt", 3);
		int rowCount = csvReader.GetRowCount();
		for (var i = 0; i < rowCount; ++i)
		{
			var col = csvReader.GetColValueArray(i);
			var row = ParseRow(col);
			if (row == null)
			{
				continue;
			}
			// As in the prefab preload table, a duplicate id keeps its first row here but still
			// joins its group list below.
			if (!_configs.ContainsKey(row.id))
			{
				_configs.Add(row.id, row);
			}

			if (!_groupIdConfigGroup.ContainsKey(row.groupId))
			{
				_groupIdConfigGroup.Add(row.groupId, new List<RowCfgProFontPreload>());
			}
			_groupIdConfigGroup[row.groupId].Add(row);
		}
	}

	/// <summary>
	/// 根据条件取值
	/// </summary>
	/// <param name="groupValue">Group.</param>
	public List<RowCfgProFontPreload> GetListByGroupId(int groupValue)
	{
		// Throws for a groupId that never appeared; the list returned is the live cached instance.
		if (!_groupIdConfigGroup.ContainsKey(groupValue))
		{
			throw new Exception($"找不到组 Cfg:{GetType()} groupId:{groupValue}");
		}

		return _groupIdConfigGroup[groupValue];
	}

	/// <summary>
	/// 解析一行数据
	/// </summary>
	/// <param name="col">Col.</param>
	private RowCfgProFontPreload ParseRow(string[] col)
	{
		// Three reads follow, so rows shorter than three columns are logged and skipped.
		if (col.Length < 3)
		{
			Debug.LogError($"配置表字段行数越界:{GetType()}");
			return null;
		}

		RowCfgProFontPreload row = new RowCfgProFontPreload();
		RowHelper rowHelper = new RowHelper(col);
		row.id = CsvUtility.ToInt(rowHelper.ReadNextCol());
		row.annotate = CsvUtility.ToString(rowHelper.ReadNextCol());
		row.groupId = CsvUtility.ToInt(rowHelper.ReadNextCol());
		return row;
	}

	private readonly Dictionary<int, RowCfgProFontPreload> _configs = new Dictionary<int, RowCfgProFontPreload>();
	private readonly Dictionary<int, List<RowCfgProFontPreload>> _groupIdConfigGroup = new Dictionary<int, List<RowCfgProFontPreload>>();
}
public class RowCfgProperty
{
	public int id;
	public string nickname;
	public string annotate;
	public string enumName;
}
/// <summary>
/// One row of the props table, read in declaration order from sixteen columns; effect is the only
/// list-valued field.
/// </summary>
public class RowCfgProps
{
	public int id;
	public string desc;
	public int order;
	public int type;
	public int strength;
	public string nameIcon;
	public string iconNormal;
	public int name;
	public int effectIntroduce;
	public int funIntroduce;
	public List<int> effect;
	public string nameIconLock;
	public int nameLock;
	public string iconLock;
	public int info1Lock;
	public int info2Lock;
}

/// <summary>
/// Cache for the props table, keyed by id; it has no group index.
/// </summary>
public class CfgProps
{
	public RowCfgProps this[Enum cid]
	{
		get
		{
			if (!_configs.ContainsKey(cid.GetHashCode()))
			{
				throw new Exception($"找不到配置 Cfg:{GetType()} configId:{cid}");
			}

			return _configs[cid.GetHashCode()];
		}
	}
	public RowCfgProps this[int cid]
	{
		get
		{
			if (!_configs.ContainsKey(cid))
			{
				throw new Exception($"找不到配置 Cfg:{GetType()} configId:{cid}");
			}

			return _configs[cid];
		}
	}
	public List<RowCfgProps> AllConfigs => _configs.Values.ToList();

	public RowCfgProps Find(int i)
	{
		return this[i];
	}

	/// <summary>
	/// 加载配置数据
	/// </summary>
	public void Load()
	{
		CsvReader csvReader = new CsvReader();
		csvReader.LoadText(@"Assets/AddressableAssets/Config/CfgProps.txt", 3);
		int rowCount = csvReader.GetRowCount();
		for (var i = 0; i < rowCount; ++i)
		{
			var col = csvReader.GetColValueArray(i);
			var row = ParseRow(col);
			if (row == null)
			{
				continue;
			}
			if (!_configs.ContainsKey(row.id))
			{
				_configs.Add(row.id, row);
			}
		}
	}

	/// <summary>
	/// 解析一行数据
	/// </summary>
	/// <param name="col">Col.</param>
	private RowCfgProps ParseRow(string[] col)
	{
		// Sixteen is the number of ReadNextCol calls below; a shorter row is rejected as a whole
		// rather than filled in part.
		if (col.Length < 16)
		{
			Debug.LogError($"配置表字段行数越界:{GetType()}");
			return null;
		}

		RowCfgProps row = new RowCfgProps();
		RowHelper rowHelper = new RowHelper(col);
		row.id = CsvUtility.ToInt(rowHelper.ReadNextCol());
		row.desc = CsvUtility.ToString(rowHelper.ReadNextCol());
		row.order = CsvUtility.ToInt(rowHelper.ReadNextCol());
		row.type = CsvUtility.ToInt(rowHelper.ReadNextCol());
		row.strength = CsvUtility.ToInt(rowHelper.ReadNextCol());
		row.nameIcon = CsvUtility.ToString(rowHelper.ReadNextCol());
		row.iconNormal = CsvUtility.ToString(rowHelper.ReadNextCol());
		row.name = CsvUtility.ToInt(rowHelper.ReadNextCol());
		row.effectIntroduce = CsvUtility.ToInt(rowHelper.ReadNextCol());
		row.funIntroduce = CsvUtility.ToInt(rowHelper.ReadNextCol());
		// The cell is split and converted into a list of ints by CsvUtility.ToList, so its list
		// format is whatever that helper accepts.
		row.effect = CsvUtility.ToList<int>(rowHelper.ReadNextCol());
		row.nameIconLock = CsvUtility.ToString(rowHelper.ReadNextCol());
		row.nameLock = CsvUtility.ToInt(rowHelper.ReadNextCol());
		row.iconLock = CsvUtility.ToString(rowHelper.ReadNextCol());
		row.info1Lock = CsvUtility.ToInt(rowHelper.ReadNextCol());
		row.info2Lock = CsvUtility.ToInt(rowHelper.ReadNextCol());
		return row;
	}

	private readonly Dictionary<int, RowCfgProps> _configs = new Dictionary<int, RowCfgProps>();
}
public class RowCfgRecall
{
	public int id;
	public string annotate;
	public string unlockedCondition;
	public string icon;
	public int des;
	public int levelID;
	public int performanceID;
}

/// <summary>
/// Cache for the recall table, keyed by id; lookup and duplicate rules match the other tables.
/// </summary>
public class CfgRecall
{
	public RowCfgRecall this[Enum cid]
	{
		get
		{
			if (!_configs.ContainsKey(cid.GetHashCode()))
			{
				throw new Exception($"找不到配置 Cfg:{GetType()} configId:{cid}");
			}

			return _configs[cid.GetHashCode()];
		}
	}
	public RowCfgRecall this[int cid]
	{
		get
		{
			if (!_configs.ContainsKey(cid))
			{
				throw new Exception($"找不到配置 Cfg:{GetType()} configId:{cid}");
			}

			return _configs[cid];
		}
	}
	public List<RowCfgRecall> AllConfigs => _configs.Values.ToList();

	public RowCfgRecall Find(int i)
	{
		return this[i];
	}

	/// <summary>
	/// 加载配置数据
	/// </summary>
	public void Load()
	{
		CsvReader csvReader = new CsvReader();
		csvReader.LoadText(@"Assets/AddressableAssets/Config/CfgRecall.txt", 3);
		int rowCount = csvReader.GetRowCount();
		for (var i = 0; i < rowCount; ++i)
		{
			var col = csvReader.GetColValueArray(i);
			var row = ParseRow(col);
			if (row == null)
			{
				continue;
			}
			if (!_configs.ContainsKey(row.id))
			{
				_configs.Add(row.id, row);
			}
		}
	}

	/// <summary>
	/// 解析一行数据
	/// </summary>
	/// <param name="col">Col.</param>
	private RowCfgRecall ParseRow(string[] col)
	{
		// Seven columns are expected, one for each field of RowCfgRecall in declaration order.
		if (col.Length < 7)
		{
			Debug.LogError($"配置表字段行数越界:{GetType()}");
			return null;
		}

		RowCfgRecall row = new RowCfgRecall();
		RowHelper rowHelper = new RowHelper(col);
		row.id = CsvUtility.ToInt(rowHelper.ReadNextCol());
		row.annotate = CsvUtility.ToString(rowHelper.ReadNextCol());
		row.unlockedCondition = CsvUtility.ToString(rowHelper.ReadNextCol());
		row.icon = CsvUtility.ToString(rowHelper.ReadNextCol());
		row.des = CsvUtility.ToInt(rowHelper.ReadNextCol());
		row.levelID = CsvUtility.ToInt(rowHelper.ReadNextCol());
		row.performanceID = CsvUtility.ToInt(rowHelper.ReadNextCol());
		return row;
	}

	private readonly Dictionary<int, RowCfgRecall> _configs = new Dictionary<int, RowCfgRecall>();
}
public class RowCfgRecallGroup
{
	public int id;
	public string annotate;
	public int type;
	public int title;
	public string thumb;
	public string unlockedCondition;
	public List<int> iDs;
	public int levelID;
	public int performanceID;
}

/// <summary>
/// Cache for the recall group table, keyed by id.
/// </summary>
public class CfgRecallGroup
{
	public RowCfgRecallGroup this[Enum cid]
	{
		get
		{
			if (!_configs.ContainsKey(cid.GetHashCode()))
			{
				throw new Exception($"找不到配置 Cfg:{GetType()} configId:{cid}");
			}

			return _configs[cid.GetHashCode()];
		}
	}
	public RowCfgRecallGroup this[int cid]
	{
		get
		{
			if (!_configs.ContainsKey(cid))
			{
				throw new Exception($"找不到配置 Cfg:{GetType()} configId:{cid}");
			}

			return _configs[cid];
		}
	}
	public List<RowCfgRecallGroup> AllConfigs => _configs.Values.ToList();

	public RowCfgRecallGroup Find(int i)
	{
		return this[i];
	}

	/// <summary>
	/// 加载配置数据
	/// </summary>
	public void Load()
	{
		CsvReader csvReader = new CsvReader();
		csvReader.LoadText(@"Assets/AddressableAssets/Config/CfgRecallGroup.txt", 3);
		int rowCount = csvReader.GetRowCount();
		for (var i = 0; i < rowCount; ++i)
		{
			var col = csvReader.GetColValueArray(i);
			var row = ParseRow(col);
			if (row == null)
			{
				continue;
			}
			if (!_configs.ContainsKey(row.id))
			{
				_configs.Add(row.id, row);
			}
		}
	}

	/// <summary>
	/// 解析一行数据
	/// </summary>
	/// <param name="col">Col.</param>
	private RowCfgRecallGroup ParseRow(string[] col)
	{
		// Nine reads follow, so the check rejects any row with fewer than nine columns.
		if (col.Length < 9)
		{
			Debug.LogError($"配置表字段行数越界:{GetType()}");
			return null;
		}

		RowCfgRecallGroup row = new RowCfgRecallGroup();
		RowHelper rowHelper = new RowHelper(col);
		row.id = CsvUtility.ToInt(rowHelper.ReadNextCol());
		row.annotate = CsvUtility.ToString(rowHelper.ReadNextCol());
		row.type = CsvUtility.ToInt(rowHelper.ReadNextCol());
		row.title = CsvUtility.ToInt(rowHelper.ReadNextCol());
		row.thumb = CsvUtility.ToString(rowHelper.ReadNextCol());
		row.unlockedCondition = CsvUtility.ToString(rowHelper.ReadNextCol());
		// Column seven is turned into a list of ints by CsvUtility.ToList, the only list-valued
		// column in this table.
		row.iDs = CsvUtility.ToList<int>(rowHelper.ReadNextCol());
		row.levelID = CsvUtility.ToInt(rowHelper.ReadNextCol());
		row.performanceID = CsvUtility.ToInt(rowHelper.ReadNextCol());
		return row;
	}

	private readonly Dictionary<int, RowCfgRecallGroup> _configs = new Dictionary<int, RowCfgRecallGroup>();
}
/// <summary>
/// One reward row; weights is parsed as a list of floats, while conditions, prefab and effect stay
/// as raw strings.
/// </summary>
public class RowCfgReward
{
	public int id;
	public string conditions;
	public string prefab;
	public string effect;
	public List<float> weights;
}

/// <summary>
/// Cache for the reward table, keyed by id, with the same throwing lookups.
/// </summary>
public class CfgReward
{
	public RowCfgReward this[Enum cid]
	{
		get
		{
			if (!_configs.ContainsKey(cid.GetHashCode()))
			{
				throw new Exception($"找不到配置 Cfg:{GetType()} configId:{cid}");
			}

			return _configs[cid.GetHashCode()];
		}
	}
	public RowCfgReward this[int cid]
	{
		get
		{
			if (!_configs.ContainsKey(cid))
			{
				throw new Exception($"找不到配置 Cfg:{GetType()} configId:{cid}");
			}

			return _configs[cid];
		}
	}
	public List<RowCfgReward> AllConfigs => _configs.Values.ToList();

	public RowCfgReward Find(int i)
	{
		return this[i];
	}

	/// <summary>
	/// 加载配置数据
	/// </summary>
	public void Load()
	{
		CsvReader csvReader = new CsvReader();
		csvReader.LoadText(@"Assets/AddressableAssets/Config/CfgReward.txt", 3);
		int rowCount = csvReader.GetRowCount();
		for (var i = 0; i < rowCount; ++i)
		{
			var col = csvReader.GetColValueArray(i);
			var row = ParseRow(col);
			if (row == null)
			{
				continue;
			}
			if (!_configs.ContainsKey(row.id))
			{
				_configs.Add(row.id, row);
			}
		}
	}

	/// <summary>
	/// 解析一行数据
	/// </summary>
	/// <param name="col">Col.</param>
	private RowCfgReward ParseRow(string[] col)
	{
		if (col.Length < 5)
		{
			Debug.LogError($"配置表字段行数越界:{GetType()}");
			return null;
		}

		RowCfgReward row = new RowCfgReward();
		RowHelper rowHelper = new RowHelper(col);
		row.id = CsvUtility.ToInt(rowHelper.ReadNextCol());
		row.conditions = CsvUtility.ToString(rowHelper.ReadNextCol());
		row.prefab = CsvUtility.ToString(rowHelper.ReadNextCol());
		row.effect = CsvUtility.ToString(rowHelper.ReadNextCol());
		// The last of the five columns goes through ToList<float>, so its entries are converted as
		// floats, not ints.
		row.weights = CsvUtility.ToList<float>(rowHelper.ReadNextCol());
		return row;
	}

	private readonly Dictionary<int, RowCfgReward> _configs = new Dictionary<int, RowCfgReward>();
}
public class RowCfgRocketComboSetting
{
	public int id;
	public float levelUpNeedHeight;
	public float scoreRate;
	public float cutdownDelay;
	public float cutDownSpeed;
	public string color;
}

/// <summary>
/// Cache for the rocket combo settings, keyed by id; four of its five non-id fields are floats.
/// </summary>
public class CfgRocketComboSetting
{
	public RowCfgRocketComboSetting this[Enum cid]
	{
		get
		{
			if (!_configs.ContainsKey(cid.GetHashCode()))
			{
				throw new Exception($"找不到配置 Cfg:{GetType()} configId:{cid}");
			}

			return _configs[cid.GetHashCode()];
		}
	}
	public RowCfgRocketComboSetting this[int cid]
	{
		get
		{
			if (!_configs.ContainsKey(cid))
			{
				throw new Exception($"找不到配置 Cfg:{GetType()} configId:{cid}");
			}

			return _configs[cid];
		}
	}
	public List<RowCfgRocketComboSetting> AllConfigs => _configs.Values.ToList();

	public RowCfgRocketComboSetting Find(int i)
	{
		return this[i];
	}

	/// <summary>
	/// 加载配置数据
	/// </summary>
	public void Load()
	{
		CsvReader csvReader = new CsvReader();
		csvReader.LoadText(@"Assets/AddressableAssets/Config/CfgRocketComboSetting.txt", 3);
		int rowCount = csvReader.GetRowCount();
		for (var i = 0; i < rowCount; ++i)
		{
			var col = csvReader.GetColValueArray(i);
			var row = ParseRow(col);
			if (row == null)
			{
				continue;
			}
			if (!_configs.ContainsKey(row.id))
			{
				_configs.Add(row.id, row);
			}
		}
	}

	/// <summary>
	/// 解析一行数据
	/// </summary>
	/// <param name="col">Col.</param>
	private RowCfgRocketComboSetting ParseRow(string[] col)
	{
		// Six columns match the six reads below: id, four floats and the color string.
		if (col.Length < 6)
		{
			Debug.LogError($"配置表字段行数越界:{GetType()}");
			return null;
		}

		RowCfgRocketComboSetting row = new RowCfgRocketComboSetting();
		RowHelper rowHelper = new RowHelper(col);
		row.id = CsvUtility.ToInt(rowHelper.ReadNextCol());
		// ToFloat converts these four columns; only id goes through ToInt in this table.
		row.levelUpNeedHeight = CsvUtility.ToFloat(rowHelper.ReadNextCol());
		row.scoreRate = CsvUtility.ToFloat(rowHelper.ReadNextCol());
		row.cutdownDelay = CsvUtility.ToFloat(rowHelper.ReadNextCol());
		row.cutDownSpeed = CsvUtility.ToFloat(rowHelper.ReadNextCol());
		row.color = CsvUtility.ToString(rowHelper.ReadNextCol());
		return row;
	}

	/// <summary>
	/// Holds the rocket combo rows after Load; it is empty before that, so any lookup made earlier
	/// throws.
	/// </summary>
	private readonly Dictionary<int, RowCfgRocketComboSetting> _configs = new Dictionary<int, RowCfgRocketComboSetting>();
}
