namespace WeldaNex
{
	/// <summary>
	/// 共通API 種別
	/// </summary>
	public enum COMMON_API_KIND
	{
		/// <summary>ユーザ登録APIを呼びます。</summary>
		REGIST_USER,
		/// <summary>ゲーム情報取得APIを呼びます。</summary>
		GET_GAME_INFO,
		/// <summary>アプリ登録情報取得APIを呼びます。</summary>
		GET_APP_INFO,
		/// <summary>ユーザデータ保存APIを呼びます。</summary>
		SAVE_USER_DATA,
	}

	/// <summary>
	/// PC用プラットフォーム種別
	/// </summary>
	public enum PC_PLATFORM_KIND
	{
		/// <summary>
		/// STANDARD is 0, so it is the default when no platform is set.
		/// </summary>
		STANDARD,
		DMM,
		STEAM
	}

	/// <summary>
	/// ディレクトリ
	/// </summary>
	public enum DIRECTORY_ENUM
	{
		/// <summary>
		/// Values are implicit and follow declaration order, so insert new members only at the end.
		/// </summary>
		APPLICATION_ROOT,
		WELDANEX_ROOT,
		WELDANEX,
		PLUGINS,
		APP_RESOURCES,
		BUNDLE_RESOURCES,
		PACKAGE,
		WELDANEX_RESOURCES,
		RELEASE,
		BUNDLIZE_TARGET,
		SOURCE,
		TEMP,
		SETTINGS,
	}

	/// <summary>
	/// 環境種別
	/// </summary>
	public enum ENVIRONMENT_KIND
	{
		/// <summary>
		/// PRODUCTION is 0, so an unset ENVIRONMENT_KIND reads as production.
		/// </summary>
		PRODUCTION,	//!< 本番環境
		STAGING,		//!< ステージング
		SANDBOX,		//!< サンドボックス
		LOCAL,
	}
}
