// The game's own class, missing from the first commit, written from its callers: the save data of a battle in
// progress (MGSaveManager), kept as JSON texts by key and written to PlayerPrefs on Save.
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public static class AppSaveData
{
	private const string PREFS_KEY = "APP_SAVE_DATA";

	private static Dictionary<string, string> _data = new Dictionary<string, string>();

	public static void Load()
	{
		string json = PlayerPrefs.GetString(PREFS_KEY, string.Empty);
		_data = string.IsNullOrEmpty(json) ? new Dictionary<string, string>() : JsonMapper.ToObject<Dictionary<string, string>>(json);
	}

	public static void Save()
	{
		PlayerPrefs.SetString(PREFS_KEY, JsonMapper.ToJson(_data));
		PlayerPrefs.Save();
	}

	public static void Clear()
	{
		_data.Clear();
	}

	public static int GetInt(string key)
	{
		string value;
		int result;
		return _data.TryGetValue(key, out value) && int.TryParse(value, out result) ? result : 0;
	}

	public static void SetInt(string key, int value)
	{
		_data[key] = value.ToString();
	}

	public static T GetData<T>(string key)
	{
		string value;
		return _data.TryGetValue(key, out value) ? JsonMapper.ToObject<T>(value) : default(T);
	}

	public static void SetData<T>(string key, T value)
	{
		_data[key] = JsonMapper.ToJson(value);
	}
}
