/*
 * Describes one tournament: tournamentInfo with status, host and victory user ids and a start
 * date, tournamentResult with item, amount and path, an int error code, and a list of userInfo
 * rows with slot, stage and status per user. The two nested objects start null and userList starts
 * empty.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;


public class API_tournament_getInfo : ApiParserBase
{
	public class result
	{
		public tournamentInfo tournamentInfo;
		public tournamentResult tournamentResult;
		public int errorCode;
		public List<userInfo> userList = new List<userInfo>();
	}

	public class tournamentInfo
	{
		public int STATUS;
		public int HOST_USER_ID;
		public int VICTORY_USER_ID;
		public string START_DATE;
	}

	public class tournamentResult
	{
		public int ITEM_NAME;
		public int AMOUNT;
		public string FILE_PATH;
	}

	public class userInfo
	{
		public int USER_ID;
		public string USER_NAME;
		public int SLOT_ID;
		public int STAGE_ID;
		public int STATUS;
		public string UPD_DATE;
	}
}
