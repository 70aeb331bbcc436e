/*
 * Response for the mission screen: an empty-initialized mission_list, one optional secret mission
 * and two date strings. Every entry, including the secret mission, shares the mission_info shape.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class API_mission_getMissionList : ApiParserBase
{
    public API_mission_getMissionList()
	{
    }
    
    public class result
	{
		public List<mission_info>		mission_list = new List<mission_info>();
		/// <summary>
		/// It stays null unless filled, so callers must check it before reading its fields.
		/// </summary>
		public mission_info				secret_mission_info = null;
		public string					border_date;
		public string					current_date;
	}
	public class mission_info
	{
		public int		MISSION_CODE;
		public int		MISSION_DIV;
		public string	TITLE;
		public string	DETAIL;
		public int		COUNT;
		public int		USER_COUNT;
		public int		CLEAR_FLG;
		public string	CLEAR_DATE;
		public int		RANDOM_FLG;
		public int		REWARD_ITEM_CODE;
		public string	REWARD_ITEM_NAME;
		public string	REWARD_FILE_PATH;
		public int		REWARD_ITEM_AMOUNT;
		public int		MISSION_PAGE_DIV;
		public string	START_DATE;
		public string	END_DATE;
		public string	LIMIT_DATE;
	}
}
