/*
 * Arena selection response: a list of arenaInfo, each with an optional ticket requirement, an
 * optional bonus and a list of allowed heroes, plus talk lines and an optional deliveryInfo. The
 * nested heroInfo and ticketInfo are separate types from the same-named ones in
 * API_quest_getMapList. Values cannot pass between the two without copying field by field.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class API_pvp_getArenaList : ApiParserBase
{
    public API_pvp_getArenaList()
	{
    }
    
    public class result
	{
		public int						errorCd;
		public API_common.deliveryInfo	deliveryInfo = null;				// ハズレ時のアイテム情報
		public List<arenaInfo>			arenaList = new List<arenaInfo>();
		public List<API_common.talkInfo> talkList = new List<API_common.talkInfo>();		// ゲストナビの会話リスト
	}

	public class arenaInfo
	{
		public int						ARENA_CODE;
		public string					ARENA_NAME;
		public string					MAP_FILE_PATH;
		public string					ARENA_FILE_PATH;
		public int						TYPE_DIV;
		public int						LOCK_FLG;
		public string					LOCK_DIALOG_TEXT;
		public string					INFORMATION_TEXT;
		public string					LIMIT_TEXT;
		public string					SYMBOL_FILE_PATH;
		public int						BATTLE_MAP_CODE;
		public int						REQUIRE_RATE;
		public int						USER_RATE;
		public int						EVENT_CODE;
		/// <summary>
		/// START_DATE and END_DATE are strings, so any date logic has to parse them first.
		/// </summary>
		public string					START_DATE;
		public string					END_DATE;
		/// <summary>
		/// REQUIRE_TICKET_INFO and BONUS_INFO are explicitly null and stay null unless filled, so
		/// check them before use.
		/// </summary>
		public ticketInfo				REQUIRE_TICKET_INFO = null;
		public int						IS_REQUIRE_ITEM_SHOP_ENABLE;
		public int						IS_PARTICIPATION;
		public int						IS_ENABLE_HERO;
		public bonusInfo				BONUS_INFO = null;
		public List<heroInfo>			ENABLE_HERO_LIST = new List<heroInfo>();
	}

	public class heroInfo
	{
		public int						ITEM_CODE;
		public string					ITEM_NAME;
		public string					FILE_PATH;
	}

	public class ticketInfo
	{
		public int						ITEM_CODE;
		public string					ITEM_NAME;
		public string					FILE_PATH;

		public int						REQUIRE_COUNT;
		public int						OWNER_COUNT;
	}

	public class bonusInfo
	{
		public int						getExpFlg;
		public string					FREE_TEXT;
		public int						BASE_EXP;
		public string					MESSAGE;
	}
}
