using UnityEngine;

namespace WeldaNex
{
	/// <summary>
	/// データの読み込み、保存を行うクラス
	/// </summary>
	public static class SAUtil_DataRecorder
	{
		public static bool IsInit { get; private set; }

		static SAUtil_DataRecorder()
		{
			SAUtility.waitConditionsComplete(() => SASystemManager.IsInit, () =>
			{
				// データ移行
				if (PlayerPrefs.GetInt(IS_SWAPED_KEY, 0) == 0)
				{
					SADebug.LogWarning("データ移行開始(DB→PlayerPrefs)");

					foreach (var data in SADataParser_RecordInfo.Instance.ParseList())
					{
						if (!PlayerPrefs.HasKey(data._key))
						{
							SADebug.LogWarning("データ移行(DB→PlayerPrefs) : " + data._key);
							PrefsWrapper.SetString(data._key, data._value);
						}
					}
					PlayerPrefs.SetInt(IS_SWAPED_KEY, 1);
					PrefsWrapper.Save();
				}

				IsInit = true;
			});
		}

		/// <summary>
		/// ストリング値を保存する
		/// </summary>
		/// <param name="key">Key.</param>
		public static void saveStringData(string key, string data)
		{
			PrefsWrapper.SetString(key, SAUtility.EncryptRJ256(data));
			PrefsWrapper.Save();
		}

		/// <summary>
		/// クラス値を保存
		/// </summary>
		/// <returns>The class data.</returns>
		/// <param name="key">Key.</param>
		/// <param name="data">Data.</param>
		/// <typeparam name="T">The 1st type parameter.</typeparam>
		public static T loadClassData<T>(string key) where T : IRecordable<T>, new() { var data = loadStringData(key); return string.IsNullOrEmpty(data) ? new T() : new T().revert(data); }
		public static void saveClassData<T>(string key, T data) where T : IRecordable<T>, new()
		{
			saveStringData(key, data.convert());
		}

		/// <summary>
		/// 真偽値を保存する
		/// </summary>
		/// <param name="key">Key.</param>
		public static void saveBooleanData(string key, bool data)
		{
			var value = data.ToString();
			saveStringData(key, value);
		}

		/// <summary>
		/// 整数データを保存する
		/// </summary>
		/// <returns>The integer data.</returns>
		/// <param name="key">Key.</param>
		/// <param name="data">Data.</param>
		public static void saveIntegerData(string key, int data)
		{
			var value = data.ToString();
			saveStringData(key, value);
		}

		/// <summary>
		/// floatデータの保存
		/// </summary>
		public static void saveFloatData(string key, float data)
		{
			var value = data.ToString();
			saveStringData(key, value);
		}

		/// <summary>
		/// ｄｏｕｂｌｅデータの保存
		/// </summary>
		public static void saveDoubleData(string key, double data)
		{
			var value = data.ToString();
			saveStringData(key, value);
		}

		/// <summary>
		/// バイナリデータの保存
		/// </summary>
		public static void saveByteArrayData(string key, byte[] data)
		{
			var value = System.Convert.ToBase64String(data);
			saveStringData(key, value);
		}


		/// <summary>
		/// ストリング値を読み込む
		/// </summary>
		/// <returns>The string data.</returns>
		/// <param name="key">Key.</param>
		public static string loadStringData(string key)
		{
			try {
				return SAUtility.DecryptRJ256(PrefsWrapper.GetString(key));
			}catch{
				SADebug.Log("複合化に失敗しました : "+ key);
				return null;
			}
		}

		/// <summary>
		/// 真偽値の読み込み
		/// </summary>
		/// <returns><c>true</c>, if boolean data was loaded, <c>false</c> otherwise.</returns>
		/// <param name="key">Key.</param>
		public static bool loadBooleanData(string key)
		{
			try {
				return bool.Parse(loadStringData(key));
			}catch {
				SADebug.Log( "変換失敗 : "+ key );
				return false;
			}
		}

		/// <summary>
		/// 数値の読み込み
		/// </summary>
		/// <returns><c>true</c>, if integer data was loaded, <c>false</c> otherwise.</returns>
		/// <param name="key">Key.</param>
		public static int loadIntegerData(string key)
		{
			try {
				return int.Parse(loadStringData(key));
			}catch{
				SADebug.Log( "変換失敗 : "+ key );
				return 0;
			}
		}

		/// <summary>
		/// floatデータの読み込み
		/// </summary>
		public static float loadFloatData(string key)
		{
			try {
				return float.Parse(loadStringData(key));
			}catch{
				SADebug.Log( "変換失敗 : "+ key );
				return 0.0f;
			}
		}

		/// <summary>
		/// dobuleデータの読み込み
		/// </summary>
		public static double loadDoubleData(string key)
		{
			try {
				return double.Parse(loadStringData(key));
			}catch{
				SADebug.Log( "変換失敗 : "+ key );
				return 0.0d;
			}
		}

		/// <summary>
		/// バイナリデータの読み込み
		/// </summary>
		public static byte[] loadByteArrayData(string key)
		{
			try {
				return System.Convert.FromBase64String(loadStringData(key));
			}catch{
				SADebug.Log("変換失敗 : " + key);
				return new byte[0];
			}
		}

		/// <summary>
		/// 指定したキーがあるかどうか
		/// </summary>
		public static bool containsKey(string key)
		{
			return PrefsWrapper.HasKey(key);
		}

		/// <summary>
		/// 保存したデータを反映させる
		/// </summary>
		/// <remarks>保存先がPlayerPrefsの場合、自動でSaveするので必要ないです</remarks>
		public static void apply()
		{
			PrefsWrapper.Save();
		}

		private const string IS_SWAPED_KEY = "SAUTIL_DATA_RECORDER_IS_SWAPED_DB_TO_PREFS";
	}
}
