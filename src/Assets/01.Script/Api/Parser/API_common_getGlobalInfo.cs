/*
 * Describes the global info result: a version string, an error code, the player's global status,
 * the current battle state, and lists of banners and delivered items. globalInfo reuses
 * API_common.charaInfo for mainDeckInfo, and battleInfo nests a stageInfo, which in turn holds a
 * list of achievementInfo entries. The nested objects globalInfo, battleInfo and stageInfo start
 * null, while every list starts empty, so readers must null-check the objects but can iterate the
 * lists directly.
 */
using System.Collections.Generic;

using UnityEngine;
using LitJson;

//サーバキャッシュ情報取得 root.common.getGlobalInfo
public class API_common_getGlobalInfo : ApiParserBase {
	public class result
	{
		public string requireVersion;				//アプリ側に要求するバージョン情報
		public int errorCd;
		public globalInfo	globalInfo;
		public battleInfo battleInfo;
		/// <summary>
		/// Banners and delivered items are independent lists; getDeliveryItemInfo carries only an
		/// item code and an amount.
		/// </summary>
		public List<bannerInfo> bannerList = new List<bannerInfo>();
		public List<getDeliveryItemInfo> getDeliveryItemList = new List<getDeliveryItemInfo>();
	}
	public class globalInfo
	{
		public string USER_NAME;
		public string ICON_FILE_PATH;
		public int VM;
		public int GEM;
		public int PERIOD;
		public int MAX_COST;
		public int TOTAL_COST;
		public string MASCOT_MOTION_FILE_PATH;
		public string MASCOT_FILE_PATH;
		public int MasterryRequireExp;
		public int MasterryCurrentExp;
		/// <summary>
		/// This is the shared character type, so entries here can be copied with
		/// API_common.charaInfo.Clone.
		/// </summary>
		public List<API_common.charaInfo> mainDeckInfo = new List<API_common.charaInfo>();
	}
	
	public class bannerInfo
	{
		public int BANNER_CODE;
		public int BANNER_DIV;
		public int BANNER_ORDER;
		public string CATCH_COPY;
		public string FREE_TEXT;
		public string FILE_PATH;
		public string TRANSITION_URL;
		public string CHANGE_PAGE;
		public string CHANGE_SCREEN;
		public string OPTION;
		public string START_DATE;
		public string END_DATE;
		public int EVENT_CODE;
		public int DAYS;
	}
	
	public class getDeliveryItemInfo
	{
		public int ITEM_CODE;
		public int AMOUNT;
	}
	
	public class battleInfo
	{
		public int BATTLE_STATUS;
		public int BATTLE_DIV;
		public string BATTLE_ID;
		public int STAGE_ID;
		public int VICTORY_DIV;		// 0 → 成功確定 1 → ゲーム進行中
		public int QUEST_VICTORY_DIV;
		public int resign_flg;
		/// <summary>
		/// Starts null, and it is the only route from the result to stage and achievement data.
		/// </summary>
		public stageInfo stageInfo;
	}
	
	// ステージ情報
	public class stageInfo
	{
		public int			QUEST_STAGE_CODE;		// ステージコード
		public string		STAGE_NAME;				// ステージ名
		public int			DIFFICULTY;				// 難易度(1:ノーマル、2:ハード、3:ナイトメア)
		public string		LIMIT_TIME;				// タイムアタックステージ時間
		public int			END_DATE;				// ステージ終了日時
		public string		CAPTURE_NAME;			// キャプチャ商品名
		public string		CAPTURE_DETAIL;			// 装備できるキャラ
		public string		CAPTURE_FILE_PATH;		// 画像のパス
		public int			CAPTURE_FLG;			// 獲得フラグ (0:未獲得, 1:獲得)
		public string		REQUIRE_ITEM_NAME;		// 解放に必要なアイテム名
		public int			REQUIRE_ITEM_COUNT;		// 解放に必要な数
		public int			REQUIRE_FILE_PATH;		// 解放に必要なアイテム画像パス
		public int			REQUIRE_ITEM_OWNER_COUNT;// 解放に必要なアイテムを持っている数
		public int			CLEAR_FLG;				// クリアフラグ (0:表示しない, 1:クリア, 2:未クリア, 3:新ステージ解放, 4:イベントステージ解放)
		public int			BATTLE_COUNT;			// 勝利回数
		public int			BEST_CLEAR_RANK;		// 最高評価
		public int			OPEN_FLG;				// ステージを開放しているか (0:未開放, 1:開放)
		public string		OP_SCENARIO_ID;			// オープニングシナリオID (0:なし)
		
		/// <summary>
		/// Each achievement pairs a goal (ACHIEVEMENT_DIV, ACHIEVEMENT_VALUE) with a reward item
		/// and its IS_CLEAR flag.
		/// </summary>
		public List<achievementInfo> ACHIEVEMENT_INFO = new List<achievementInfo>();
	}
	
	// 実績情報
	public class achievementInfo
	{
		public int				ACHIEVEMENT_ID;			// 実績データID
		public string			TITLE;					// 実績名
		public string			DETAIL;					// 実績詳細
		public int				ACHIEVEMENT_DIV;		// 実績達成タイプ (5:アタック, 6:HP, 7:時間, 8:スピード)
		public int				ACHIEVEMENT_VALUE;		// 実績達成値
		public int				ITEM_CODE;				// アイテムコード
		public string			ITEM_NAME;				// アイテム名
		public int				AMOUNT;					// 数量
		public string			FILE_PATH;				// ファイルパス
		public int				ITEM_DIV_GROUP;			// 表示用アイテムグループ (1:キャラ, 2:キャラ以外)
		public int				IS_CLEAR;				// クリアフラグ (0:未達成, 1:達成)
	}
}
