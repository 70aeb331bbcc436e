/*
 * Response holding a list of missionInfo records, which starts empty rather than null.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class API_mission_getList : ApiParserBase
{
    public API_mission_getList()
	{
    }
    
    public class result
	{
		public List<missionInfo>		missionInfoList = new List<missionInfo>();
	}

	public class missionInfo
	{
		public int		MISSION_CODE;
		public string	TITLE;
		public string	DESCRIPTION;
		/// <summary>
		/// This is a string here, whereas mission_info in API_mission_getMissionList declares
		/// MISSION_DIV as an int.
		/// </summary>
		public string	MISSION_DIV;
		public int		CLEAR_FLG;
		public int		REWARD_ITEM_CODE;
		public string	REWARD_ITEM_NAME;
		public string	REWARD_ITEM_FILE_PATH;
		public int		REWARD_ITEM_AMOUNT;
		public int		USER_CLEAR_COUNT;
		public int		TOTAL_COUNT;
	}
}
