// The game's own framework (WeldaNex): the settings asset (Resources "WeldaNex/Settings/ResourceBuildSettings") naming the asset bundle projects and their manifests.
using UnityEngine;

namespace WeldaNex
{
	/// <summary>
	/// リソースのビルド設定。メイン/サブのバンドルIDとマニフェスト名を持つ
	/// </summary>
	public class SAResourceBuildSettings : ScriptableObject
	{
		/// <summary>
		/// Combined with the SETTINGS folder into ResourcePath, which gives
		/// WeldaNex/Settings/ResourceBuildSettings for Resources.Load.
		/// </summary>
		public const string FileName = "ResourceBuildSettings";

		static SAResourceBuildSettings instance;

		/// <summary>
		/// 設定（Resourcesから読み込む。なければ既定値）
		/// </summary>
		public static SAResourceBuildSettings Instance
		{
			get
			{
				// Same load-once pattern as SAGameSettings: a missing asset logs one error, and a
				// default instance is cached in its place, so later calls return it without
				// loading again.
				if (instance == null)
				{
					instance = Resources.Load<SAResourceBuildSettings>(ResourcePath);
					if (instance == null)
					{
						SADebug.LogError("SAResourceBuildSettingsがありません path=" + ResourcePath);
						instance = CreateInstance<SAResourceBuildSettings>();
					}
				}
				return instance;
			}
		}

		/// <summary>Resources.Loadに渡すパス</summary>
		public static string ResourcePath
		{
			get { return SAFolderManager.GetResFolderPath(DIRECTORY_ENUM.SETTINGS) + "/" + FileName; }
		}

		/// <summary>
		/// The fields are private and serialized, so they are edited on the asset and can only be
		/// read through the getters below, which have no setters.
		/// </summary>
		[SerializeField]
		int mainBundleID = 1;
		[SerializeField]
		string mainBundleHeaderName = string.Empty;
		[SerializeField]
		string mainBundleSubPathName = string.Empty;

		/// <summary>
		/// The resource project's three fields mirror the main project's, with the ID defaulting to
		/// 2 instead of 1.
		/// </summary>
		[SerializeField]
		int subBundleID = 2;
		[SerializeField]
		string subBundleHeaderName = string.Empty;
		[SerializeField]
		string subBundleSubPathName = string.Empty;

		/// <summary>メインプロジェクトのバンドル（マニフェスト）ID</summary>
		public int MainBundleID { get { return mainBundleID; } }
		/// <summary>メインプロジェクトのマニフェストバンドル名</summary>
		public string MainBundleHeaderName { get { return mainBundleHeaderName; } }
		/// <summary>メインプロジェクトのバンドルの既定シグネチャ（サブパス）</summary>
		public string MainBundleSubPathName { get { return mainBundleSubPathName; } }

		/// <summary>リソースプロジェクトのバンドル（マニフェスト）ID</summary>
		public int SubBundleID { get { return subBundleID; } }
		/// <summary>リソースプロジェクトのマニフェストバンドル名</summary>
		public string SubBundleHeaderName { get { return subBundleHeaderName; } }
		/// <summary>リソースプロジェクトのバンドルの既定シグネチャ（サブパス）</summary>
		public string SubBundleSubPathName { get { return subBundleSubPathName; } }
	}
}
