// The game's own framework (WeldaNex): where the framework's folders lie, under Assets and under Resources.
namespace WeldaNex
{
	/// <summary>
	/// WeldaNexのフォルダ構成。Assets以下のパスとResources.Loadで使うパスを返す
	/// </summary>
	public static class SAFolderManager
	{
		const string ASSETS_ROOT = "Assets";
		const string RESOURCES = "Resources";

		/// <summary>
		/// Resourcesフォルダ以下の相対パス（Resources.Loadに渡す形）
		/// </summary>
		public static string GetResFolderPath(DIRECTORY_ENUM dir)
		{
			// Returns paths relative to a Resources folder, without a Resources segment; any other
			// directory gives an empty string, which GetAssetsFolderPath checks for.
			switch (dir)
			{
				case DIRECTORY_ENUM.WELDANEX_RESOURCES:
					return "WeldaNex";
				case DIRECTORY_ENUM.SETTINGS:
					return "WeldaNex/Settings";
				case DIRECTORY_ENUM.RELEASE:
					return "Release";
				default:
					return string.Empty;
			}
		}

		/// <summary>
		/// プロジェクトのAssetsからのパス
		/// </summary>
		public static string GetAssetsFolderPath(DIRECTORY_ENUM dir)
		{
			switch (dir)
			{
				case DIRECTORY_ENUM.APPLICATION_ROOT:
					return ASSETS_ROOT;
				case DIRECTORY_ENUM.WELDANEX_ROOT:
				// WELDANEX_ROOT and WELDANEX both map to the same folder.
				case DIRECTORY_ENUM.WELDANEX:
					return ASSETS_ROOT + "/WeldaNex";
				case DIRECTORY_ENUM.PLUGINS:
					return ASSETS_ROOT + "/Plugins";
				case DIRECTORY_ENUM.APP_RESOURCES:
					return ASSETS_ROOT + "/" + RESOURCES;
				case DIRECTORY_ENUM.BUNDLE_RESOURCES:
					return ASSETS_ROOT + "/BundleResources";
				case DIRECTORY_ENUM.TEMP:
					return ASSETS_ROOT + "/Temp";
				default:
					// Any directory not listed above is placed under the framework's own Resources
					// folder, so SETTINGS gives Assets/WeldaNex/Resources/WeldaNex/Settings, and a
					// directory with no Resources path gives Assets/WeldaNex/Resources with no
					// trailing slash.
					var res = GetResFolderPath(dir);
					return ASSETS_ROOT + "/WeldaNex/" + RESOURCES + (string.IsNullOrEmpty(res) ? string.Empty : "/" + res);
			}
		}
	}
}
