/*
 * Persists four save groups as XML files under the persistent data path, optionally encrypted in
 * place, and tracks which record of each group is current. Each group holds a list of per-slot
 * records matched by an Index field; the slot chosen through Save2.CurIndex or SetCurSaveData
 * becomes the CurSaveN reference that saving flushes. At runtime, records keep string maps and
 * task states in dictionaries, which SaveDic copies back into serializable lists before each
 * write. Loading reads all four files and falls back to the Copy folder on any exception. After a
 * full read of the main files, it refreshes two backup folders.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

public class SaveManager : BaseSingleTon<SaveManager>
{
	/// <summary>
	/// After a load, this shares the object held by Save2.SettingData, so edits made through either
	/// reference land in the saved Save2 file.
	/// </summary>
	public SettingData SettingData;

	public Save1 Save1;

	/// <summary>
	/// Stays null until a lookup finds a Save1 record with the matching Index; SavePlayerData
	/// flushes only this record's dictionaries.
	/// </summary>
	public Save1Data CurSave1Data;

	public Save2 Save2;

	public Save2Data CurSave2Data;

	public Save3 Save3;

	public Save3Data CurSave3Data;

	public Save4 Save4;

	public Save4Data CurSave4Data;

	public static int Definition;

	/// <summary>
	/// Save3 is written on every call, and the other groups only when their flag is set. While
	/// GameManager.BossMake is set, the method returns before writing anything.
	/// </summary>
	public void SavePlayerData(bool save2 = false, bool save4 = false, bool save1 = false)
	{
		if (BaseMonoSingleTon<GameManager>.Instance.BossMake)
		{
			return;
		}
		// Only the current record is flushed, and this must happen before serializing because the
		// serializer sees only the lists; dictionary edits on other records in the same list are
		// not copied into their lists here.
		CurSave3Data?.SaveDic();
		SerializeTool.Class2Xml(typeof(Save3), Save3, Path.Combine(Application.persistentDataPath, "Save3.xml"));
		if (BaseMonoSingleTon<GameManager>.Instance.Encryption)
		{
			AESTool.FileEncrypt(Path.Combine(Application.persistentDataPath, "Save3.xml"), DefaultDef.Key);
		}
		if (save2)
		{
			CurSave2Data?.SaveDic();
			SerializeTool.Class2Xml(typeof(Save2), Save2, Path.Combine(Application.persistentDataPath, "Save2.xml"));
			if (BaseMonoSingleTon<GameManager>.Instance.Encryption)
			{
				AESTool.FileEncrypt(Path.Combine(Application.persistentDataPath, "Save2.xml"), DefaultDef.Key);
			}
		}
		if (save4)
		{
			CurSave4Data?.SaveDic();
			SerializeTool.Class2Xml(typeof(Save4), Save4, Path.Combine(Application.persistentDataPath, "Save4.xml"));
			if (BaseMonoSingleTon<GameManager>.Instance.Encryption)
			{
				AESTool.FileEncrypt(Path.Combine(Application.persistentDataPath, "Save4.xml"), DefaultDef.Key);
			}
		}
		if (save1)
		{
			CurSave1Data?.SaveDic();
			SerializeTool.Class2Xml(typeof(Save1), Save1, Path.Combine(Application.persistentDataPath, "Save1.xml"));
			if (BaseMonoSingleTon<GameManager>.Instance.Encryption)
			{
				AESTool.FileEncrypt(Path.Combine(Application.persistentDataPath, "Save1.xml"), DefaultDef.Key);
			}
		}
	}

	/// <summary>
	/// When readCopy is set, files are read from the Copy subfolder instead of the main files. The
	/// only4 flag reloads just Save4 and needs Save2 already loaded, since records are matched
	/// against Save2.CurIndex.
	/// </summary>
	public void LoadPlayerData(bool readCopy = false, bool only4 = false)
	{
		string text = (readCopy ? "Copy/" : "");
		try
		{
			// The Save4-only path is taken only for main files; on a copy read, only4 falls
			// through to the full load.
			if (only4 && !readCopy)
			{
				if (!File.Exists(Path.Combine(Application.persistentDataPath, text + "Save4.xml")))
				{
					Save4 = new Save4();
				}
				else
				{
					// FileDecrypt is called whatever the Encryption setting, while the re-encrypt
					// after reading runs only when encryption is on.
					AESTool.FileDecrypt(Path.Combine(Application.persistentDataPath, text + "Save4.xml"), DefaultDef.Key);
					Save4 = (Save4)SerializeTool.Xml2Class(typeof(Save4), Path.Combine(Application.persistentDataPath, text + "Save4.xml"));
					if (BaseMonoSingleTon<GameManager>.Instance.Encryption)
					{
						AESTool.FileEncrypt(Path.Combine(Application.persistentDataPath, text + "Save4.xml"), DefaultDef.Key);
					}
					// The last record whose Index equals Save2.CurIndex wins; if none matches,
					// CurSave4Data keeps whatever it held before this call.
					foreach (Save4Data item in Save4.Save4Datas)
					{
						if (item != null && item.Index == Save2.CurIndex)
						{
							CurSave4Data = item;
						}
					}
				}
			}
			else
			{
				// Files load in the order 1, 2, 3, 4. Save2 must come before the settings step and
				// before Save4, whose current record is chosen by Save2.CurIndex. A missing file
				// yields a fresh default object rather than an error.
				if (!File.Exists(Path.Combine(Application.persistentDataPath, text + "Save1.xml")))
				{
					Save1 = new Save1();
				}
				else
				{
					AESTool.FileDecrypt(Path.Combine(Application.persistentDataPath, text + "Save1.xml"), DefaultDef.Key);
					Save1 = (Save1)SerializeTool.Xml2Class(typeof(Save1), Path.Combine(Application.persistentDataPath, text + "Save1.xml"));
					if (BaseMonoSingleTon<GameManager>.Instance.Encryption)
					{
						AESTool.FileEncrypt(Path.Combine(Application.persistentDataPath, text + "Save1.xml"), DefaultDef.Key);
					}
				}
				if (!File.Exists(Path.Combine(Application.persistentDataPath, text + "Save2.xml")))
				{
					Save2 = new Save2();
				}
				else
				{
					AESTool.FileDecrypt(Path.Combine(Application.persistentDataPath, text + "Save2.xml"), DefaultDef.Key);
					Save2 = (Save2)SerializeTool.Xml2Class(typeof(Save2), Path.Combine(Application.persistentDataPath, text + "Save2.xml"));
					if (BaseMonoSingleTon<GameManager>.Instance.Encryption)
					{
						AESTool.FileEncrypt(Path.Combine(Application.persistentDataPath, text + "Save2.xml"), DefaultDef.Key);
					}
				}
				SettingData = Save2.SettingData;
				if (SettingData.Current == null)
				{
					// Data is a class, so Current now refers to the same object as Default, and
					// later changes through Current also alter Default.
					SettingData.Current = SettingData.Default;
				}
				if (!File.Exists(Path.Combine(Application.persistentDataPath, text + "Save3.xml")))
				{
					Save3 = new Save3();
				}
				else
				{
					AESTool.FileDecrypt(Path.Combine(Application.persistentDataPath, text + "Save3.xml"), DefaultDef.Key);
					Save3 = (Save3)SerializeTool.Xml2Class(typeof(Save3), Path.Combine(Application.persistentDataPath, text + "Save3.xml"));
					if (BaseMonoSingleTon<GameManager>.Instance.Encryption)
					{
						AESTool.FileEncrypt(Path.Combine(Application.persistentDataPath, text + "Save3.xml"), DefaultDef.Key);
					}
				}
				if (!File.Exists(Path.Combine(Application.persistentDataPath, text + "Save4.xml")))
				{
					Save4 = new Save4();
				}
				else
				{
					AESTool.FileDecrypt(Path.Combine(Application.persistentDataPath, text + "Save4.xml"), DefaultDef.Key);
					Save4 = (Save4)SerializeTool.Xml2Class(typeof(Save4), Path.Combine(Application.persistentDataPath, text + "Save4.xml"));
					// A fresh Save2 has CurIndex -1, so a Save4 record still at its default Index
					// of -1 matches and becomes current.
					foreach (Save4Data item2 in Save4.Save4Datas)
					{
						if (item2 != null && item2.Index == Save2.CurIndex)
						{
							CurSave4Data = item2;
						}
					}
					if (BaseMonoSingleTon<GameManager>.Instance.Encryption)
					{
						AESTool.FileEncrypt(Path.Combine(Application.persistentDataPath, text + "Save4.xml"), DefaultDef.Key);
					}
				}
				// After a full read of the main files, the loaded state is written to both Copy
				// and Copy1; the error path in this method reads back only Copy.
				if (!readCopy)
				{
					// Class2Xml is given paths inside these folders, so each folder is created
					// before its first write.
					if (!Directory.Exists(Path.Combine(Application.persistentDataPath, "Copy")))
					{
						Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "Copy"));
					}
					SerializeTool.Class2Xml(typeof(Save1), Save1, Path.Combine(Application.persistentDataPath, "Copy/Save1.xml"));
					if (BaseMonoSingleTon<GameManager>.Instance.Encryption)
					{
						AESTool.FileEncrypt(Path.Combine(Application.persistentDataPath, "Copy/Save1.xml"), DefaultDef.Key);
					}
					SerializeTool.Class2Xml(typeof(Save2), Save2, Path.Combine(Application.persistentDataPath, "Copy/Save2.xml"));
					if (BaseMonoSingleTon<GameManager>.Instance.Encryption)
					{
						AESTool.FileEncrypt(Path.Combine(Application.persistentDataPath, "Copy/Save2.xml"), DefaultDef.Key);
					}
					SerializeTool.Class2Xml(typeof(Save3), Save3, Path.Combine(Application.persistentDataPath, "Copy/Save3.xml"));
					if (BaseMonoSingleTon<GameManager>.Instance.Encryption)
					{
						AESTool.FileEncrypt(Path.Combine(Application.persistentDataPath, "Copy/Save3.xml"), DefaultDef.Key);
					}
					SerializeTool.Class2Xml(typeof(Save4), Save4, Path.Combine(Application.persistentDataPath, "Copy/Save4.xml"));
					if (BaseMonoSingleTon<GameManager>.Instance.Encryption)
					{
						AESTool.FileEncrypt(Path.Combine(Application.persistentDataPath, "Copy/Save4.xml"), DefaultDef.Key);
					}
					if (!Directory.Exists(Path.Combine(Application.persistentDataPath, "Copy1")))
					{
						Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "Copy1"));
					}
					SerializeTool.Class2Xml(typeof(Save1), Save1, Path.Combine(Application.persistentDataPath, "Copy1/Save1.xml"));
					if (BaseMonoSingleTon<GameManager>.Instance.Encryption)
					{
						AESTool.FileEncrypt(Path.Combine(Application.persistentDataPath, "Copy1/Save1.xml"), DefaultDef.Key);
					}
					SerializeTool.Class2Xml(typeof(Save2), Save2, Path.Combine(Application.persistentDataPath, "Copy1/Save2.xml"));
					if (BaseMonoSingleTon<GameManager>.Instance.Encryption)
					{
						AESTool.FileEncrypt(Path.Combine(Application.persistentDataPath, "Copy1/Save2.xml"), DefaultDef.Key);
					}
					SerializeTool.Class2Xml(typeof(Save3), Save3, Path.Combine(Application.persistentDataPath, "Copy1/Save3.xml"));
					if (BaseMonoSingleTon<GameManager>.Instance.Encryption)
					{
						AESTool.FileEncrypt(Path.Combine(Application.persistentDataPath, "Copy1/Save3.xml"), DefaultDef.Key);
					}
					SerializeTool.Class2Xml(typeof(Save4), Save4, Path.Combine(Application.persistentDataPath, "Copy1/Save4.xml"));
					if (BaseMonoSingleTon<GameManager>.Instance.Encryption)
					{
						AESTool.FileEncrypt(Path.Combine(Application.persistentDataPath, "Copy1/Save4.xml"), DefaultDef.Key);
					}
				}
				else
				{
					// A successful copy read writes all four groups back to the main files,
					// restoring them from the backup; nothing is written while BossMake is set,
					// because SavePlayerData returns early.
					Instance.SavePlayerData(save2: true, save4: true, save1: true);
				}
			}
		}
		catch (Exception ex)
		{
			// Any failure while parsing deletes the four files being read and reloads from Copy:
			// the main files first, then, if Copy fails too, its own files, so that read finds
			// none and starts empty. The only4 flag is passed on, but it is ignored on a copy read.
			Debug.LogWarning("解析存档出错:" + ex.ToString());
			Debug.LogWarning("使用备份存档");
			File.Delete(Path.Combine(Application.persistentDataPath, text + "Save1.xml"));
			File.Delete(Path.Combine(Application.persistentDataPath, text + "Save2.xml"));
			File.Delete(Path.Combine(Application.persistentDataPath, text + "Save3.xml"));
			File.Delete(Path.Combine(Application.persistentDataPath, text + "Save4.xml"));
			LoadPlayerData(readCopy: true, only4);
			return;
		}
		// This is reached only after the try succeeds; the error path returns early because the
		// recursive copy read sets this itself.
		Instance.SettingData = Instance.Save2.SettingData;
	}

	/// <summary>
	/// For each of the four loaded lists, picks the record whose Index equals index. With several
	/// matches the last one wins, and a list with no match leaves its current reference unchanged.
	/// LoadPlayerData must have filled all four groups first, since a null group throws here.
	/// </summary>
	public void SetCurSaveData(int index)
	{
		Save1.Save1Datas.ForEach(delegate(Save1Data a)
		{
			if (a != null && a.Index == index)
			{
				CurSave1Data = a;
			}
		});
		Save2.Save2Datas.ForEach(delegate(Save2Data a)
		{
			if (a != null && a.Index == index)
			{
				CurSave2Data = a;
			}
		});
		Save3.Save3Datas.ForEach(delegate(Save3Data a)
		{
			if (a != null && a.Index == index)
			{
				CurSave3Data = a;
			}
		});
		Save4.Save4Datas.ForEach(delegate(Save4Data a)
		{
			if (a != null && a.Index == index)
			{
				CurSave4Data = a;
			}
		});
	}
}
public class Save1
{
	public List<Save1Data> Save1Datas = new List<Save1Data>();
}
/// <summary>
/// One slot's record in Save1; unlike the other record types, its Index defaults to 0 rather than
/// -1.
/// </summary>
public class Save1Data
{
	/// <summary>
	/// TaskStateDic stores this struct by value, so a KV read from the dictionary is a copy and a
	/// changed state must be stored back under its key.
	/// </summary>
	[Serializable]
	public struct KV
	{
		public int TaskId;

		public int State;

		public float MinTime;

		public KV(int taskID, int state, float minTime)
		{
			TaskId = taskID;
			State = state;
			MinTime = minTime;
		}
	}

	[Serializable]
	public struct KV1
	{
		public string Key;

		public string Value;

		public KV1(string key, string value)
		{
			Key = key;
			Value = value;
		}
	}

	public List<int> Crystal = new List<int>();

	public int CurrentIntermission = 1;

	public int NewIntermission = 1;

	public int ChallengingBack;

	public bool CrystalPerformance;

	public string WindowScenery = "冰屋";

	public float WindowSpeedRate;

	public int SaveVision;

	public int Index;

	public bool ZZZP1Finish;

	public PlayerData Data;

	public int Progress;

	public List<int> Evns = new List<int>();

	public List<KV> m_TaskStates;

	/// <summary>
	/// Serialized form of Dic; it starts with one seed pair, and Dic keeps only the first value
	/// when a key repeats.
	/// </summary>
	public List<KV1> m_DicList = new List<KV1> { new KV1("fdfdsfdsf", "dfdfdfds") };

	/// <summary>
	/// Runtime caches built from the lists and ignored by the XML serializer; SaveDic copies them
	/// back into the lists.
	/// </summary>
	[XmlIgnore]
	private Dictionary<int, KV> m_TaskStateDic;

	[XmlIgnore]
	private Dictionary<string, string> m_Dic;

	/// <summary>
	/// Throws KeyNotFoundException if a loaded task list has no entry for id 7; the seeded list
	/// always includes it.
	/// </summary>
	public bool CanOverLoad => TaskStateDic[7].State >= 1;

	/// <summary>
	/// The cache is built once from m_TaskStates. A missing or empty list is first seeded with ids
	/// 0 to 19, 100 to 119, 200 to 219 and 1000, all at state 0, which is 61 entries. A duplicate
	/// TaskId in the list makes Add throw.
	/// </summary>
	[XmlIgnore]
	public Dictionary<int, KV> TaskStateDic
	{
		get
		{
			if (m_TaskStateDic == null)
			{
				m_TaskStateDic = new Dictionary<int, KV>();
				if (m_TaskStates == null || m_TaskStates.Count == 0)
				{
					m_TaskStates = new List<KV>();
					for (int i = 0; i < 20; i++)
					{
						m_TaskStates.Add(new KV
						{
							TaskId = i,
							State = 0
						});
					}
					for (int j = 100; j < 120; j++)
					{
						m_TaskStates.Add(new KV
						{
							TaskId = j,
							State = 0
						});
					}
					for (int k = 200; k < 220; k++)
					{
						m_TaskStates.Add(new KV
						{
							TaskId = k,
							State = 0
						});
					}
					m_TaskStates.Add(new KV
					{
						TaskId = 1000,
						State = 0
					});
				}
				foreach (KV m_TaskState in m_TaskStates)
				{
					m_TaskStateDic.Add(m_TaskState.TaskId, m_TaskState);
				}
			}
			// Each later block is added only when its first id is absent. It goes into both the
			// list and the cache, so the next save keeps it. Starting from the seed, the total
			// becomes 61 + 20 + 20 + 1 = 102 entries.
			if (!m_TaskStateDic.ContainsKey(300))
			{
				for (int l = 300; l < 320; l++)
				{
					KV kV = new KV
					{
						TaskId = l,
						State = 0
					};
					m_TaskStates.Add(kV);
					m_TaskStateDic.Add(l, kV);
				}
			}
			if (!m_TaskStateDic.ContainsKey(320))
			{
				for (int m = 320; m < 340; m++)
				{
					KV kV2 = new KV
					{
						TaskId = m,
						State = 0
					};
					m_TaskStates.Add(kV2);
					m_TaskStateDic.Add(m, kV2);
				}
			}
			if (!m_TaskStateDic.ContainsKey(66))
			{
				KV kV3 = new KV
				{
					TaskId = 66,
					State = 0
				};
				m_TaskStates.Add(kV3);
				m_TaskStateDic.Add(66, kV3);
			}
			return m_TaskStateDic;
		}
		// Setting null makes the next get rebuild the cache from m_TaskStates.
		set
		{
			m_TaskStateDic = value;
		}
	}

	/// <summary>
	/// The getter builds a new id-to-state map on every call, so writes into the returned map are
	/// not kept. The setter replaces the task list with the given pairs, which resets MinTime to 0.
	/// It then clears the cache, so the next TaskStateDic read rebuilds it and re-adds any missing
	/// blocks.
	/// </summary>
	[XmlIgnore]
	public Dictionary<int, int> TaskDic
	{
		get
		{
			Dictionary<int, int> m_TaskDic = new Dictionary<int, int>();
			TaskStateDic.ForEach(delegate(KeyValuePair<int, KV> a)
			{
				m_TaskDic.Add(a.Key, a.Value.State);
			});
			return m_TaskDic;
		}
		set
		{
			m_TaskStates = new List<KV>();
			value.ForEach(delegate(KeyValuePair<int, int> a)
			{
				m_TaskStates.Add(new KV
				{
					TaskId = a.Key,
					State = a.Value
				});
			});
			TaskStateDic = null;
		}
	}

	/// <summary>
	/// Built once on first access; changes made to m_DicList afterwards are not seen through it.
	/// </summary>
	[XmlIgnore]
	public Dictionary<string, string> Dic
	{
		get
		{
			if (m_Dic == null)
			{
				m_Dic = new Dictionary<string, string>();
				foreach (KV1 m_Dic2 in m_DicList)
				{
					if (!m_Dic.ContainsKey(m_Dic2.Key))
					{
						m_Dic.Add(m_Dic2.Key, m_Dic2.Value);
					}
				}
			}
			return m_Dic;
		}
	}

	/// <summary>
	/// Only caches that were built are copied back; an untouched cache leaves its list as loaded.
	/// Each list is rebuilt from its dictionary, so keys removed there also disappear from the
	/// file.
	/// </summary>
	public void SaveDic()
	{
		if (m_Dic != null)
		{
			m_DicList = new List<KV1>();
			foreach (KeyValuePair<string, string> item in m_Dic)
			{
				m_DicList.Add(new KV1(item.Key, item.Value));
			}
			m_DicList.Add(new KV1("fdfs", "45455"));
		}
		if (m_TaskStateDic != null)
		{
			m_TaskStates = new List<KV>();
			foreach (KeyValuePair<int, KV> item2 in m_TaskStateDic)
			{
				m_TaskStates.Add(item2.Value);
			}
		}
	}
}
public class Save2
{
	/// <summary>
	/// Slot number matched against each record's Index; it is -1 on a fresh save.
	/// </summary>
	public int CurIndex = -1;

	/// <summary>
	/// Settings live inside Save2, so they reach disk only when Save2 is written, that is, when
	/// SavePlayerData gets save2 true.
	/// </summary>
	public SettingData SettingData = new SettingData();

	public List<Save2Data> Save2Datas = new List<Save2Data>();
}
public class Save2Data
{
	[Serializable]
	public struct KV1
	{
		public string Key;

		public string Value;

		public KV1(string key, string value)
		{
			Key = key;
			Value = value;
		}
	}

	public List<int> BattleStartLevels = new List<int>();

	public List<int> NewItem = new List<int>();

	public List<int> OldChallengePerformance = new List<int>();

	public bool First = true;

	public bool FirstGameStart = true;

	public bool FirstScience = true;

	public bool FirstWormhole = true;

	public int RocketRank = 8;

	public float RocketTotalCoin = 100f;

	public float RocketBestScore;

	public float RocketBestMileage;

	public List<int> RocketScienceLevel;

	public List<int> RocketScienceOpenState;

	public List<string> RockteTcs = new List<string>();

	public bool Enter7 = true;

	public int Index = -1;

	public List<int> UnlockedAchievementIDs = new List<int>();

	public List<int> HistoryComicScene = new List<int>();

	public List<string> HistoryBossSneerIDs = new List<string>();

	public List<int> HistoryPerformanceIDs = new List<int>();

	public List<int> HistoryBubbleDialogueIDs = new List<int>();

	public List<int> HistoryDialogueIDs = new List<int>();

	public List<int> HistoryMangaIDs = new List<int>();

	public StatisticsMgr StatisticsMgr = new StatisticsMgr();

	public bool FukaJiaoXue;

	public int OldIntermission;

	public float TotalTime;

	public List<KV1> m_DicList = new List<KV1> { new KV1("fdfdsfdsf", "dfdfdfds") };

	[XmlIgnore]
	public Dictionary<string, string> m_Dic;

	[XmlIgnore]
	public Dictionary<string, string> Dic
	{
		get
		{
			if (m_Dic == null)
			{
				m_Dic = new Dictionary<string, string>();
				foreach (KV1 m_Dic2 in m_DicList)
				{
					if (!m_Dic.ContainsKey(m_Dic2.Key))
					{
						m_Dic.Add(m_Dic2.Key, m_Dic2.Value);
					}
				}
			}
			return m_Dic;
		}
	}

	/// <summary>
	/// Clears and refills the same list instance instead of assigning a new list.
	/// </summary>
	public void SaveDic()
	{
		if (m_Dic != null)
		{
			m_DicList.Clear();
			foreach (KeyValuePair<string, string> item in m_Dic)
			{
				m_DicList.Add(new KV1(item.Key, item.Value));
			}
		}
	}
}
public class SettingData : Singleton<SettingData>
{
	[Serializable]
	public class Data
	{
		public float Brightness;

		public float SoundVolume;

		public float BGMVolume;

		public int ResolutionIndex;

		public Vector2Int Resolution = new Vector2Int(1920, 1080);

		public bool Window;

		public int ResolutionId = 2;

		public bool Sync = true;

		public int Definition = 1;

		public bool OpenShake = true;
	}

	public LanguageId CurrentLanguageId;

	public Data Current;

	public bool First = true;

	/// <summary>
	/// Fields not set here keep the Data defaults, such as a 1920x1080 resolution, Sync on and
	/// ResolutionId 2.
	/// </summary>
	public Data Default = new Data
	{
		SoundVolume = 1f,
		BGMVolume = 0.5f,
		Brightness = 1f,
		ResolutionIndex = 6,
		OpenShake = true
	};
}
public class Save3
{
	public List<Save3Data> Save3Datas = new List<Save3Data>();
}
public class Save3Data
{
	[Serializable]
	public struct KV1
	{
		public string Key;

		public string Value;

		public KV1(string key, string value)
		{
			Key = key;
			Value = value;
		}
	}

	public bool HP9;

	public bool Beer;

	public bool Sword;

	public bool GZZY;

	public bool Double;

	public bool IceShield;

	public bool Drum;

	public bool Suck;

	public bool Eat;

	public bool Storm;

	public bool Besom;

	public List<int> UsedCapLevels = new List<int>();

	public List<int> UsedCapLevel1s = new List<int>();

	public List<int> UsedCapLevel2s = new List<int>();

	public List<int> DontUsedCapLevels = new List<int>();

	public List<int> DontUsedCapLevel1s = new List<int>();

	public List<int> DontUsedCapLevel2s = new List<int>();

	public List<string> BattleTcs = new List<string>();

	public List<string> IntermissionTcs = new List<string>();

	public string DefaultBGM;

	public bool FirstOpenChallengeCompass = true;

	public bool HaveCapData;

	public bool FirstTZ = true;

	public bool FirstUnlocked34 = true;

	public bool FirstUnlocked56 = true;

	public int Index = -1;

	public List<int> CurCantRepeatPatchIDs = new List<int>();

	public List<int> OldCGId = new List<int>();

	public List<int> OldPatchIds = new List<int>();

	public List<int> OldTasks = new List<int>();

	public List<int> NewItems = new List<int>();

	public List<int> OldAchievementIDs = new List<int>();

	[HideInInspector]
	public int m_UniqueIDIndex;

	public bool NewCost;

	public bool NewSlot;

	public bool EATipe;

	public bool EATip2;

	public List<int> NoCapTask = new List<int>();

	public List<int> NoCapTask1 = new List<int>();

	public List<int> NoCapTask2 = new List<int>();

	public bool UnlockedCap;

	public bool OpenCap;

	public bool UsedCap;

	public bool CapTip;

	public List<KV1> m_DicList = new List<KV1> { new KV1("fdfdsfdsf", "dfdfdfds") };

	/// <summary>
	/// Each read increments the counter before returning it and writes Save3 to disk, so two reads
	/// yield two different ids; from 4, the first read returns 5 and saves 5. While BossMake is
	/// set, the save is skipped and the increment stays only in memory.
	/// </summary>
	[XmlIgnore]
	public int UniqueIDIndex
	{
		get
		{
			m_UniqueIDIndex++;
			Save();
			return m_UniqueIDIndex;
		}
	}

	[XmlIgnore]
	public Dictionary<string, string> Dic
	{
		get
		{
			if (m_Dic == null)
			{
				m_Dic = new Dictionary<string, string>();
				foreach (KV1 m_Dic2 in m_DicList)
				{
					if (!m_Dic.ContainsKey(m_Dic2.Key))
					{
						m_Dic.Add(m_Dic2.Key, m_Dic2.Value);
					}
				}
			}
			return m_Dic;
		}
	}

	[XmlIgnore]
	private Dictionary<string, string> m_Dic;

	public void SaveDic()
	{
		if (m_Dic != null)
		{
			m_DicList.Clear();
			foreach (KeyValuePair<string, string> item in m_Dic)
			{
				m_DicList.Add(new KV1(item.Key, item.Value));
			}
		}
	}

	/// <summary>
	/// Calls SavePlayerData with every flag false, which writes Save3 only.
	/// </summary>
	public void Save()
	{
		BaseSingleTon<SaveManager>.Instance.SavePlayerData();
	}
}
public class Save4
{
	public List<Save4Data> Save4Datas = new List<Save4Data>();
}
public class Save4Data
{
	[Serializable]
	public struct KV1
	{
		public string Key;

		public string Value;

		public KV1(string key, string value)
		{
			Key = key;
			Value = value;
		}
	}

	public int Index = -1;

	/// <summary>
	/// Unlike the other record types, this list starts with no seed pair.
	/// </summary>
	public List<KV1> m_DicList = new List<KV1>();

	[XmlIgnore]
	private Dictionary<string, string> m_Dic;

	[XmlIgnore]
	public Dictionary<string, string> Dic
	{
		get
		{
			if (m_Dic == null)
			{
				m_Dic = new Dictionary<string, string>();
				foreach (KV1 m_Dic2 in m_DicList)
				{
					if (!m_Dic.ContainsKey(m_Dic2.Key))
					{
						m_Dic.Add(m_Dic2.Key, m_Dic2.Value);
					}
				}
			}
			return m_Dic;
		}
	}

	public void SaveDic()
	{
		if (m_Dic != null)
		{
			m_DicList = new List<KV1>();
			foreach (KeyValuePair<string, string> item in m_Dic)
			{
				m_DicList.Add(new KV1(item.Key, item.Value));
			}
		}
	}
}
