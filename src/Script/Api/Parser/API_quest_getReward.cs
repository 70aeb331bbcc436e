/*
 * Quest reward response: result carries the quest status and currency, an optional releaseInfo,
 * and a captureList typed as API_common.getUnitResult. It also holds achievementInfo entries, a
 * scenario id string and map-opening values. captureInfo describes a captured character with stat
 * totals and a LEVEL_UP_INFO list of per-level gains. Every list starts empty.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class API_quest_getReward : ApiParserBase
{
    public API_quest_getReward()
	{
    }
    public class result
	{
		public int					errorCd;		//エラーCD

		public int					quest_status;	// [L] クエストステータス区分

		/// <summary>
		/// This stays null unless filled, so check it before reading its fields.
		/// </summary>
		public releaseInfo			releaseInfo = null;			//解放報酬一覧

		public List<API_common.getUnitResult>		captureList = new List<API_common.getUnitResult>();		//捕獲報酬一覧

		public int					CurrentVm;
		public int					CurrentGem;

		/// <summary>
		/// The field achievementInfo and its nested type share a name; C# resolves the generic
		/// argument as the type.
		/// </summary>
		public List<achievementInfo>	achievementInfo = new List<achievementInfo>();		//達成報酬一覧

		public string				ED_SCENARIO_ID;

		public int					openQuestMapCode;	//クリアしたクエストの次に解放されたマップCode

		public int					openQuestMapDivGroup;	// 「新規エリア開拓！」カウント用の区分グループ

		public int					enableCaptureFlg;		//連続捕獲可能フラグ
	}

	public class captureInfo
	{
		public int					ITEM_CODE;
		public string				ITEM_NAME;
		public int					RARE_RANK;
		public int					UNIT_POINT;
		public int					FIRST_FLG;
		public int					LEVEL_UP_COUNT;
		public int					POINT_COUNT;
		public string				FILE_PATH;					// 捕獲画像ファイルパス
		public string				ITEM_DETAIL;
		/// <summary>
		/// Nothing here checks LEVEL against MAX_LEVEL.
		/// </summary>
		public int					MAX_LEVEL;					// <! キャラクターの最大レベル
		public int					LEVEL;						// <! 何レベルか

		public int					TOTAL_ATTACK;				// <! 攻撃力
		public int					TOTAL_DEFENSE;				// <! 防御力
		public int					TOTAL_SPEED;				// <! 素早さ
		public int					TOTAL_HP;					// <! HP
		public int					HIT_RANK;					// <! 命中率(READMEのRANKの説明を参照してください)
		public int					AVOID_RANK;					// <! 回避率(READMEのRANKの説明を参照してください)
		public int					ATTRIBUTE_CODE;				// <! 属性CODECODE

		/// <summary>
		/// The field has the same name as its element type, which C# allows, and the list starts
		/// empty.
		/// </summary>
		public List<LEVEL_UP_INFO>	LEVEL_UP_INFO = new List<LEVEL_UP_INFO>();
	}

	public class LEVEL_UP_INFO
	{
		public int					ATTACK_PLUS;				//<! 攻撃力
		public int					DEFENSE_PLUS;				//<! 防御力
		public int					SPEED_PLUS;					//<! 素早さ
		public int					HP_PLUS;					//<! HP
		public string				ABILITY_NAME; 				//<! 獲得スキル名
		public int					ABILITY_DIV; 				//<! 獲得スキル名区分
		/// <summary>
		/// ABILITY_DETAIL is an int, while ABILITY_NAME is a string.
		/// </summary>
		public int					ABILITY_DETAIL;				//<! 獲得スキル詳細
	}

	public class achievementInfo
	{
		public int					ACHIEVEMENT_ID;				// 達成 区分
		public string				TITLE;						// 内容
		public string				DETAIL;						// 内容詳細
		public int					ACHIEVEMENT_DIV;			// ミッションカウント区分
		public int					ACHIEVEMENT_VALUE;			// ミッション カウント値
		public int					ITEM_CODE;					// アイテムCODE
		public string				ITEM_NAME;					// アイテム名
		public int					AMOUNT;						// 達成報酬の個数
		public string				FILE_PATH;					// アイテム画像ファイルパス
		public int					ITEM_DIV_GROUP;				// アイテム区分
		/// <summary>
		/// IS_CLEAR is an int, so callers compare it numerically rather than as a bool.
		/// </summary>
		public int					IS_CLEAR;					// クリア済み
	}

	public class releaseInfo
	{
		public int					ITEM_DIV_CODE;			// (未確認)解放報酬がアイテムの場合の区分
		public string				FILE_PATH;				// 解放報酬の画像ファイルパス
		public string				ITEM_NAME;				// 解放報酬の名前
	}
}
