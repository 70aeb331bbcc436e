/*
 * Describes the my-page response: present, creation, map, arena, mini-character, talk, activity,
 * pop-up and login campaign lists, plus menu cell data, two season records and assorted counters.
 * Nested classes hold the element shapes, some of which reuse types from API_common. The only
 * nesting chains are presentInfo to presentItemInfo, stageInfo to achievementInfo, seasonInfo to
 * rewardInfo, and loginCampInfo to loginCampItemInfo.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// [マイページ情報取得]定義
/// </summary>
public class API_user_mainPage : ApiParserBase
{
	public class result
	{
		public string nextPresentText;
		public int maxExtensionCreateCnt;
		public int missionClearCnt;
		/// <summary>
		/// Every list field below starts empty, so a newly built result has no null lists.
		/// </summary>
		public List<createInfo> createList = new List<createInfo>();
		public List<presentInfo> presentList = new List<presentInfo>();
		public List<presentInfo> nextPresentList = new List<presentInfo>();
		public List<mapInfo> questMapList = new List<mapInfo>();
		public List<arenaInfo> arenaList = new List<arenaInfo>();
		public List<miniCharaInfo> miniCharaInfoList = new List<miniCharaInfo>();
		/// <summary>
		/// These three lists and deliveryInfo use element types shared from API_common, not classes
		/// from this file.
		/// </summary>
		public List<API_common.talkInfo> talkList = new List<API_common.talkInfo>();
		public List<activityInfo> activityList = new List<activityInfo>();
		public List<API_common.getUnitResult> tmpStockCharaList = new List<API_common.getUnitResult>();
		public List<API_common.popUpInfo> popUpInfoList = new List<API_common.popUpInfo>();
		public List<loginCampInfo> loginCampList = new List<loginCampInfo>();
		
		public int isNewInformation;
		public int infoCount;
		public string PREMIUM_DATE;
		/// <summary>
		/// The object fields MenuInfo, deliveryInfo, currentSeasonInfo and lastSeasonInfo have no
		/// initializer, so each is null until assigned.
		/// </summary>
		public menuInfo MenuInfo;
		public int InstantCreateCostTime;
		public API_common.deliveryInfo deliveryInfo;	// 到着物の情報
		public int tmpAddUnitExpFlg;
		/// <summary>
		/// Current and last season share the seasonInfo shape, and each has its own reward list.
		/// </summary>
		public seasonInfo currentSeasonInfo;
		public seasonInfo lastSeasonInfo;
		/// <summary>
		/// lockCount and lockLimitCount are plain ints here, with no link between them in this
		/// class.
		/// </summary>
		public int lockCount;
		public int lockLimitCount;
		public int notebookOpenFlg;
		public int toMeBBSCommentCount;	// 自分の作成したクエストにあたるクエストの作成者からのクエストの口コミ
		public int newRivalCount;		// 新しく追加されたライバル数
	}
	
	public class menuInfo
	{
		/// <summary>
		/// All seven cells carry BACKGROUND_FILE_PATH, SUB_TEXT (except PvP), CELL_EFFECT_FILE_PATH
		/// and DISABLED_FLG. They differ in the extras: PvP has rating values, Shop has a pickup
		/// character, and Intrasquad and Watching have no center image.
		/// </summary>
		public cellInfo_PvP PvPCellInfo;
		public cellInfo_Expedition ExpeditionCellInfo;
		public cellInfo_Intrasquad IntrasquadCellInfo;
		public cellInfo_Shop ShopCellInfo;
		public cellInfo_Watching WatchingCellInfo;
		public cellInfo_Heros HerosCellInfo;
		public cellInfo_Maker MakerCellInfo;
	}
	
	/// <summary>
	/// PvPのセル情報
	/// </summary>
	public class cellInfo_PvP
	{
		public string BACKGROUND_FILE_PATH;
		public string CENTER_FILE_PATH;
		/// <summary>
		/// USER_RATING is numeric, while RATING_RANK is a string.
		/// </summary>
		public int USER_RATING;
		public string RATING_RANK;
		public string CELL_EFFECT_FILE_PATH;
		public int DISABLED_FLG;
	}

	/// <summary>
	/// 遠征のセル情報
	/// </summary>
	public class cellInfo_Expedition
	{
		public string BACKGROUND_FILE_PATH;
		public string CENTER_FILE_PATH;
		public int IS_LIMITED;
		public string SUB_TEXT;
		public string CELL_EFFECT_FILE_PATH;
		public int DISABLED_FLG;
	}
	
	/// <summary>
	/// 屯所のセル情報
	/// </summary>
	public class cellInfo_Intrasquad
	{
		public string BACKGROUND_FILE_PATH;
		public string SUB_TEXT;
		public string CELL_EFFECT_FILE_PATH;
		public int DISABLED_FLG;
	}

	/// <summary>
	/// 物見のセル情報
	/// </summary>
	public class cellInfo_Watching
	{
		public string BACKGROUND_FILE_PATH;
		public string SUB_TEXT;
		public string CELL_EFFECT_FILE_PATH;
		public int DISABLED_FLG;
	}

	/// <summary>
	/// 商店のセル情報
	/// </summary>
	public class cellInfo_Shop
	{
		public string BACKGROUND_FILE_PATH;
		/// <summary>
		/// The only cell that embeds a shared API_common type. It is null until assigned.
		/// </summary>
		public API_common.charaInfo PICKUP_CHARACTER_INFO;
		public string OTHER_INFO_FILE_PATH;
		public string SUB_TEXT;
		public string CELL_EFFECT_FILE_PATH;
		public int DISABLED_FLG;
	}

	/// <summary>
	/// 憧憬の間のセル情報
	/// </summary>
	public class cellInfo_Heros
	{
		public string BACKGROUND_FILE_PATH;
		public string CENTER_FILE_PATH;
		public int IS_LIMITED;
		public string SUB_TEXT;
		public string CELL_EFFECT_FILE_PATH;
		public int DISABLED_FLG;
	}

	/// <summary>
	/// 工房のセル情報
	/// </summary>
	public class cellInfo_Maker
	{
		public string BACKGROUND_FILE_PATH;
		public string CENTER_FILE_PATH;
		public int IS_LIMITED;
		public string SUB_TEXT;
		public string CELL_EFFECT_FILE_PATH;
		public int DISABLED_FLG;
	}

	// アイテム作成情報
	public class createInfo
	{
		/// <summary>
		/// maxExtensionCreateCnt in result is kept apart from the slot list.
		/// </summary>
		public int SLOT_ID;				// 枠番号
		public int ITEM_CODE;
		public int STATUS;				// 怜庽曄侊・	1：着手中  2：完成
		/// <summary>
		/// Held as a string, so any countdown needs it parsed first.
		/// </summary>
		public string END_DATE;			// 作成終了日時
		public string ITEM_NAME;
		public string FILE_PATH;
		/// <summary>
		/// Gem cost for finishing this slot at once, alongside InstantCreateCostTime in result.
		/// </summary>
		public int INSTANT_GEM_COST;
	}

	// プレゼント情報
	public class presentInfo
	{
		public string PRESENT_TITLE;
		public string PRESENT_DETAIL;
		/// <summary>
		/// presentList and nextPresentList both use this shape.
		/// </summary>
		public int PRESENT_DIV_CODE;
		public int PRESENT_TYPE;
		public int PRESENT_GROUP_CODE;
		public string PRESENT_GRADE_TEXT;
		public int PRESENT_REMAIN_COUNT;	// 仮へ取得までの残り回数
		/// <summary>
		/// Starts empty, so an entry built here never has a null item list.
		/// </summary>
		public List<presentItemInfo> PRESENT_ITEM_LIST = new List<presentItemInfo>();
	}
	public class presentItemInfo
	{
		public int REG_ID;
		public int ITEM_CODE;
		public int ITEM_DIV_CODE;
		public string ITEM_NAME;
		public string FILE_PATH;
		public int RARE_RANK;
		public int COUNT;
		public string SEND_DATE;
		public string DEADLINE_DATE;
		/// <summary>
		/// The display type is kept per item, not on the present group.
		/// </summary>
		public int PRESENT_DISP_TYPE;
	}
	
	// マップ情報
	public class mapInfo
	{
		public int QUEST_MAP_CODE;
		public string QUEST_MAP_NAME;
		public string QUEST_MAP_FILE_PATH;
	}
	
	// アリーナ情報
	public class arenaInfo
	{
		public int ARENA_CODE;
		public string ARENA_NAME;
		public string ARENA_FILE_PATH;
	}

	// ミニキャラ情報
	public class miniCharaInfo
	{
		public int CHARA_ID;
		public int ITEM_CODE;
		/// <summary>
		/// MASCOT_MOTION_FILE_PATH and MASCOT_FILE_PATH carry the same names as the mascot paths in
		/// the global info used by AppGNaviStaticParam.
		/// </summary>
		public string MASCOT_MOTION_FILE_PATH;
		public string MASCOT_FILE_PATH;
		public string CHARA_NAME;
		public int USE_FLG;
		/// <summary>
		/// Win, lose and draw counts, current and total VM, and current and best rating are kept
		/// per mini character.
		/// </summary>
		public int WIN_COUNT;
		public int LOSE_COUNT;
		public int DRAW_COUNT;
		public int CURRENT_VM;
		public int TOTAL_VM;
		public int RATING_VALUE;
		public int BEST_RATING_VALUE;
	}

	/// <summary>
	/// ステージ情報定義
	/// </summary>
	public class stageInfo
	{
		/// <summary>
		/// Each stage nests its own list of achievementInfo entries.
		/// </summary>
		public int QUEST_STAGE_CODE;
		public string STAGE_NAME;
		public int DIFFICULTY;
		public string LIMIT_TIME;								// 惉壓婜尷(UTC)
		/// <summary>
		/// Unlike the string END_DATE in createInfo and seasonInfo, this one is an int, so it
		/// cannot go through the same string handling.
		/// </summary>
		public int END_DATE;									// 出撃中婜尷(サーバ時刻を初期表示の時刻として利用する想定)
		public string CAPTURE_NAME;
		public string CAPTURE_DETAIL;
		public string CAPTURE_FILE_PATH;
		public int CAPTURE_FLG;
		public string REQUIRE_ITEM_NAME;
		public int REQUIRE_ITEM_COUNT;
		/// <summary>
		/// Held as an int, while the other FILE_PATH fields in this file are strings.
		/// </summary>
		public int REQUIRE_FILE_PATH;
		public int REQUIRE_ITEM_OWNER_COUNT;
		public int CLEAR_FLG;
		public List<achievementInfo> ACHIEVEMENT_INFO = new List<achievementInfo>();
		public int BATTLE_COUNT;
		public int BEST_CLEAR_RANK;
		/// <summary>
		/// The meaning depends on CLEAR_FLG together with this flag.
		/// </summary>
		public int OPEN_FLG;									// オープンフラグ(オープンフラグが0の場合、クリアフラグが0の場合はそのステージの情報を出さないようにする。さらにオープンフラグが1でクリアフラグが0の場合は、ステージ名だけ伏字で表示するとかでダイアログにだして「クリアすると出現」する旨とBGMを拒める？)
		public string OP_SCENARIO_ID;
	}

	/// <summary>
	/// 実績情報定義
	/// </summary>
	public class achievementInfo
	{
		public int ACHIEVEMENT_ID;
		public string TITLE;					// タイトル--API追加対応--
		public string DETAIL;					// 徢柧暥--API追加対応--
		public int ACHIEVEMENT_DIV;
		public int ACHIEVEMENT_VALUE;
		public int ITEM_CODE;
		public string ITEM_NAME;
		public int AMOUNT;
		public string FILE_PATH;
		/// <summary>
		/// Per-achievement clear state, separate from the stage's CLEAR_FLG.
		/// </summary>
		public int IS_CLEAR;
	}

	/// <summary>
	/// テキスト情報定義
	/// </summary>
	public class activityInfo
	{
		public string ACTIVITY_TEXT;			// アクティビティ内容
	}

	/// <summary>
	/// シーズン情報定義
	/// </summary>
	public class seasonInfo
	{
		public int SEASON_YEAR;									// シーズンID
		public string END_DATE;									// 終了日時
		public string RANK_NAME;								// 階級名
		public string RANK_FILE_PATH;							// 階級アイコン
		public string REWARD_URL;								// 詳細URLオーブ交換所のページが表示される
		public string REWARD_END_DATE;							// オーブ交換期限日時
		/// <summary>
		/// Starts empty, so a season with no rewards gives an empty list, not null.
		/// </summary>
		public List<rewardInfo> seasonRewardInfo = new List<rewardInfo>();						// 報酬情報
		/// <summary>
		/// Contrast with cellInfo_PvP.USER_RATING, which sits in the menu data.
		/// </summary>
		public int USER_RATING;									// PVPレーティングポイント※ユーザーの今のポイントではない
		public string SEASON_MESSAGE;							// シーズン情報がないときはヌル	PHPからは文字列[NONE]が来る
		public string CHARA_FILE_PATH;
	}

	public class rewardInfo
	{
		public int ITEM_CODE;								// アイテムコード
		public string ITEM_NAME;							// アイテム名
		public int AMOUNT;									// 数量
		public string FILE_PATH;							// FilpathOrID
	}

	/// <summary>
	/// ログインキャンペーン情報定義
	/// </summary>
	public class loginCampInfo
	{
		public string CAMP_NAME;					// キャンペーン名称
		public string CHARA_IMG;					// キャラクタ画像パス
		public string TEXT_MESSAGE_1;				// テキストメッセージ
		public string START_DATE;					// 開始日
		public string END_DATE;						// 終了日
		/// <summary>
		/// Each entry pairs a login day count with its reward and the flags that mark whether that
		/// day is collected and whether it is today.
		/// </summary>
		public List<loginCampItemInfo> itemList  = new List<loginCampItemInfo>();
	}
	
	public class loginCampItemInfo
	{
		public int LOGIN_CNT;						// ログイン日数
		public int GET_FLG;							// アイテム取得フラグ0:未取得、1:取得済み
		public int CURRENT_FLG;						// 現在ログイン日数フラグ0:以外、 1:現在日付
		/// <summary>
		/// Has no initializer, so it stays null until assigned.
		/// </summary>
		public API_common.itemInfo itemInfo;
	}
}
