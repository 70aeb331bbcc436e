/*
 * Quest area screen data: result holds one stageInfo, turn and capture counters, and lists of
 * areaInfo, deckInfo, captured characters, capture items and capturedInfo. deckInfo and
 * capturedInfo both wrap an API_common.charaInfo with a deck order; deckInfo adds current HP and
 * capturedInfo adds a quest id. stageInfo has no initializer, so it is null unless filled, while
 * every list starts empty.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class API_quest_getAreaList : ApiParserBase
{
    public API_quest_getAreaList()
	{
    }

    public class result
	{
		public stageInfo					stageInfo;							//!< ステージ情報
		public int							nowTurn;							//!< 現在のターン
		/// <summary>
		/// The three capture counters are independent ints, and nothing here keeps them consistent
		/// with capturedCharaList or capturedList.
		/// </summary>
		public int							unusedCaptureCount;					// まだ捕獲に挑戦できるゲストキャラ一覧を表示して捕獲に挑戦した際に使えるゲストキャラ数
		public int							failedCaptureCount;					// まだ捕獲に挑戦できるゲストキャラ一覧を表示して捕獲に挑戦した際に失敗したゲストキャラ数
		public int							successCaptureCount;				// まだ捕獲に挑戦できるゲストキャラ一覧を表示して捕獲に挑戦した際に捕獲に成功したゲストキャラ数

		public List<areaInfo>				areaList = new List<areaInfo>();
		public List<deckInfo>				deckInfo = new List<deckInfo>();
		public List<API_common.charaInfo>			capturedCharaList = new List<API_common.charaInfo>();
		public List<API_common.captureItemInfo>		captureItemList = new List<API_common.captureItemInfo>();
		public List<capturedInfo>			capturedList = new List<capturedInfo>();
	}

	public class areaInfo
	{
		public int			QUEST_AREA_CODE;		//クエストエリア 区分
		public string		QUEST_AREA_NAME;		//クエストエリア名
		public string		QUEST_AREA_FILE_PATH;	//画像ファイルパス
		public int			DIFFICULTY;
		/// <summary>
		/// END_DATE is a string here but an int in stageInfo below, so the two need different
		/// handling.
		/// </summary>
		public string		END_DATE;				//更新日
		public int			WIN_DIV;
		public int			LIMIT_TIME;
		public string		ENEMY_NAME;				//ボス名
		public string		MESSAGE1;				//マスタのMESSAGE4につめる
		public string		MESSAGE2;				//マスタのMESSAGE4につめる
		public string		MESSAGE3;				//マスタのMESSAGE4につめる
		public string		MESSAGE4;				//マスタのMESSAGE4につめる
		public int			NOW_STEP;				//場面
		public string		BOSS_CHARA_FILE_PATH;	//ボスキャラクター画像のファイルパス
	}

	public class deckInfo
	{
		/// <summary>
		/// This has no initializer, so it is null unless the response supplies it.
		/// </summary>
		public API_common.charaInfo		charaInfo;
		public int				DECK_ORDER;
		public int				NOW_HP;
	}

	public class stageInfo
	{
		public int			QUEST_STAGE_CODE;
		public string		STAGE_NAME;				// ステージ名
		/// <summary>
		/// LIMIT_TIME is a string here, while areaInfo.LIMIT_TIME is an int.
		/// </summary>
		public string		LIMIT_TIME;				//討伐制限時間
		public int			END_DATE;				//年月日置き換え日
		public string		CAPTURE_NAME;			// 捕獲対象キャラ名
		public string		CAPTURE_DETAIL;			// 捕獲対象キャラ説明
		public string		CAPTURE_FILE_PATH;		// 捕獲対象キャラ画像
		public int			CAPTURE_FLG;			// 捕獲フラグ
		public string		REQUIRE_ITEM_NAME;		//捕獲に必要なアイテム名
		public int			REQUIRE_ITEM_COUNT;		//捕獲に必要なアイテムの数
		public int			CLEAR_FLG;				//キャプチャー完了フラグ(このフラグによってキャプチャー完了を表示したりする)
		public int			LIMIT_TURN;				// 制限ターン数
		public int			BEST_CLEAR_RANK;		// 過去にクリアした中で最も良いクリアランク(例: 25 === 2ターン5HP残し)
		public string		BACKGROUND_FILE_PATH;	// キャラクター一覧の背景画像ファイルパス
	}

	public class capturedInfo
	{
		public API_common.charaInfo		charaInfo;
		public int				DECK_ORDER;
		public int				QUEST_ID;
	}
}
