/*
 * Stores objects either in Unity PlayerPrefs as JsonUtility JSON or in LitJson files under the
 * persistent data path; the file helpers swallow exceptions.
 */
using System.IO;
using LitJson;
using UnityEngine;

public static class SaveUtil
{
	public static void SaveByPlayerPrefs(string key, object data)
	{
		string value = JsonUtility.ToJson(data);
		PlayerPrefs.SetString(key, value);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Returns the raw JSON string rather than an object, so the caller must parse it.
	/// </summary>
	public static string LoadByPlayerPrefs(string key)
	{
		return PlayerPrefs.GetString(key, null);
	}

	public static void SaveByJson(string saveFileName, object data)
	{
		string json = JsonMapper.ToJson(data);
		string path = Path.Combine(Application.persistentDataPath, saveFileName);
		try
		{
			File.WriteAllText(path, json);
		}
		catch
		{
		}
	}

	public static T LoadFromJson<T>(string saveFileName) where T : new()
	{
		string path = Path.Combine(Application.persistentDataPath, saveFileName);
		try
		{
			T result = JsonMapper.ToObject<T>(File.ReadAllText(path));
			LogUtil.Log("dsfdsfsdfdsfsdfasdfdsfsdfsd");
			return result;
		}
		catch
		{
			// On any read or parse failure this returns default(T), which is null for a class type
			// rather than a new T.
			return default(T);
		}
	}

	public static void DeleteSaveFile(string saveFileName)
	{
		string path = Path.Combine(Application.persistentDataPath, saveFileName);
		try
		{
			File.Delete(path);
		}
		catch
		{
		}
	}
}
