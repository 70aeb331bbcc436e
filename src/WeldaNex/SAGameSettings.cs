// The game's own framework (WeldaNex): the settings asset (Resources "WeldaNex/Settings/GameSettings") - app version, server addresses, asset bundles, database and encryption.
using UnityEngine;

namespace WeldaNex
{
	/// <summary>
	/// ゲームの設定アセット。サーバーのURL、アセットバンドル、DB、暗号化の設定を持つ
	/// </summary>
	public class SAGameSettings : ScriptableObject
	{
		/// <summary>
		/// Combined with the SETTINGS folder to build ResourcePath, so the asset must be saved
		/// under this name in a Resources folder.
		/// </summary>
		public const string FileName = "GameSettings";

		static SAGameSettings instance;

		/// <summary>
		/// 設定（Resourcesから読み込む。なければ既定値）
		/// </summary>
		public static SAGameSettings Instance
		{
			get
			{
				// Loads once and caches the result. When the asset is missing, an error is logged
				// and a fresh instance holding the field initialisers below is cached instead, so
				// later calls neither load nor log again.
				if (instance == null)
				{
					instance = Resources.Load<SAGameSettings>(ResourcePath);
					if (instance == null)
					{
						SADebug.LogError("SAGameSettingsがありません path=" + ResourcePath);
						instance = CreateInstance<SAGameSettings>();
					}
				}
				return instance;
			}
		}

		/// <summary>Resources.Loadに渡すパス</summary>
		public static string ResourcePath
		{
			// With the SETTINGS folder this gives WeldaNex/Settings/GameSettings, the form
			// Resources.Load expects, with no file extension.
			get { return SAFolderManager.GetResFolderPath(DIRECTORY_ENUM.SETTINGS) + "/" + FileName; }
		}

		/// <summary>アプリのバージョン</summary>
		[SerializeField]
		string bundleVersion = "1.0.0";

		/// <summary>APIサーバーのURL（末尾に/）</summary>
		[SerializeField]
		string apiBaseURL = "http://127.0.0.1:8080/";

		/// <summary>ロングポーリングAPIサーバーのURL（空ならapiBaseURL）</summary>
		[SerializeField]
		string longPollingApiBaseURL = string.Empty;

		/// <summary>マスターDBの取得先（apiBaseURLからの相対、末尾に/）</summary>
		[SerializeField]
		string dbPath = "db/";

		/// <summary>バージョン情報の取得先（apiBaseURLからの相対）</summary>
		[SerializeField]
		string versionInfoPath = "version/versionInfo.json";

		/// <summary>メインプロジェクトのアセットバンドル取得先（apiBaseURLからの相対、末尾に/）</summary>
		[SerializeField]
		string mainProjectAssetBundlePath = "bundle/main/";

		/// <summary>リソースプロジェクトのアセットバンドル取得先（apiBaseURLからの相対、末尾に/）</summary>
		[SerializeField]
		string resourceProjectAssetBundlePath = "bundle/res/";

		/// <summary>アセットバンドルを使うか（falseならResourcesから読む）</summary>
		public bool enableAssetBundle = false;

		/// <summary>DBのパスワード</summary>
		public string dbSecurityPass = string.Empty;

		/// <summary>DBを暗号化するか</summary>
		public bool dbEncrypt = false;

		/// <summary>暗号化の鍵（EncryptRJ256）</summary>
		public string encryptKey = string.Empty;

		/// <summary>暗号化の初期ベクトル（EncryptRJ256）</summary>
		public string encryptIV = string.Empty;

		/// <summary>アプリのバージョン</summary>
		public string BundleVersion
		{
			get { return bundleVersion; }
		}

		public string GetCurrentApiBaseURL()
		{
			return apiBaseURL;
		}

		public string GetCurrentLongPollingApiBaseURL()
		{
			// An empty long-polling URL falls back to the normal API base URL.
			return string.IsNullOrEmpty(longPollingApiBaseURL) ? apiBaseURL : longPollingApiBaseURL;
		}

		public string GetCurrentDBURL()
		{
			// Plain concatenation with no separator added, so apiBaseURL must end with a slash and
			// the relative path must not start with one; a base ending in / followed by db/ gives
			// that base with db/ appended.
			return apiBaseURL + dbPath;
		}

		public string GetCurrentVersionInfoURL()
		{
			// The version info URL follows the same concatenation rule, and SASystemManager reads
			// it on each GetVersionInfoObservable subscription.
			return apiBaseURL + versionInfoPath;
		}

		public string GetCurrentMainProjectAssetBundleURL()
		{
			// The bundle URLs follow the same rule as GetCurrentDBURL, and their relative paths
			// end with a slash so bundle names can be appended.
			return apiBaseURL + mainProjectAssetBundlePath;
		}

		public string GetCurrentResourceProjectAssetBundleURL()
		{
			return apiBaseURL + resourceProjectAssetBundlePath;
		}
	}
}
