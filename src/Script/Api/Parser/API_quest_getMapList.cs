/*
 * Quest map list response: mapInfo entries, each with an optional ticket requirement and an
 * allowed hero list, plus capture items and talk lines from API_common. heroInfo and ticketInfo
 * here are distinct from the same-named types in API_pvp_getArenaList, even though their fields
 * match.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class API_quest_getMapList : ApiParserBase
{
    public API_quest_getMapList()
	{
    }
    
    public class result
	{
		public List<mapInfo>			mapList = new List<mapInfo>();
		public List<API_common.captureItemInfo>	captureItemList = new List<API_common.captureItemInfo>();
		public List<API_common.talkInfo>		talkList = new List<API_common.talkInfo>();	//!< ともだちのトークリスト
	}

	public class mapInfo
	{

		public int					QUEST_MAP_CODE;
		public string				QUEST_MAP_NAME;
		public string				CHARACTER_FILE_PATH;
		public string				BACKGROUND_FILE_PATH;
		public int					REMAIN_SECOND;
		public int					QUEST_DIV;
		public int					CLEAR_DIV;
		public int					LOCK_DIV;
		public int					REQUIRE_RATE;
		public int					USER_RATE;
		public string				START_DATE;
		public string				END_DATE;
		/// <summary>
		/// This is explicitly null, so check it before reading REQUIRE_COUNT or OWNER_COUNT.
		/// </summary>
		public ticketInfo			REQUIRE_TICKET_INFO = null;
		public int					ICON_DIV;
		public int					COLOR_DIV;
		public List<heroInfo>		ENABLE_HERO_LIST = new List<heroInfo>();
		/// <summary>
		/// WEBVIEW_URL is a plain string, and nothing here validates it.
		/// </summary>
		public string				WEBVIEW_URL;
	}

	public class heroInfo
	{
		public int					ITEM_CODE;
		public string				ITEM_NAME;
		public string				FILE_PATH;
	}

	public class ticketInfo
	{
		public int					ITEM_CODE;
		public string				ITEM_NAME;
		public string				FILE_PATH;
		public int					REQUIRE_COUNT;
		public int					OWNER_COUNT;
	}
}
