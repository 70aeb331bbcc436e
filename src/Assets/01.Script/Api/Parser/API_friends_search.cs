/*
 * Result of the friend search: FRIEND_COUNT, LIMIT_COUNT and a friendList that starts empty. Each
 * entry is a user with a login date, a status, a total parameter and a level.
 */
using System.Collections.Generic;

using UnityEngine;
using LitJson;
public class API_friends_search : ApiParserBase {
	//result
	public class result
	{
		public int FRIEND_COUNT;
		public int LIMIT_COUNT;
		public List<friendInfo> friendList = new List<friendInfo>();
	}

	//friends_info
	public class friendInfo
	{
		public int USER_ID;
		public string USER_NAME;
		public string ICON_FILE_PATH;
		public string LOGIN_DATE;
		public int STATUS;
		public int TOTAL_PARAM;
		public int LEVEL;
	}
}
