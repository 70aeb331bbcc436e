// The game's own framework (WeldaNex): the one door to the saved preferences, handed on to PlayerPrefs.
using UnityEngine;

namespace WeldaNex
{
	/// <summary>
	/// 保存データ（PlayerPrefs）へのアクセスをまとめる
	/// </summary>
	public static class PrefsWrapper
	{
		public static bool HasKey(string key)
		{
			return PlayerPrefs.HasKey(key);
		}

		public static string GetString(string key)
		{
			return PlayerPrefs.GetString(key);
		}

		public static void SetString(string key, string value)
		{
			PlayerPrefs.SetString(key, value);
		}

		public static void Save()
		{
			PlayerPrefs.Save();
		}
	}
}
