/*
 * Declares the user info response shape: a result holding one userInfo, four charaInfo formation
 * lists, a guildInfo, and counters such as unread messages and the AP recovery cost and time.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// [ユーザ情報取得]定義
/// </summary>
public class API_user_getUserInfo : ApiParserBase
{
	public class result
	{
		/// <summary>
		/// Has no initializer, so it stays null until something assigns it, unlike the four
		/// formation lists below.
		/// </summary>
		public userInfo userInfo;
		/// <summary>
		/// The four formations are four separate fields rather than one list of lists. Each starts
		/// as an empty list, so a newly built result never holds a null formation.
		/// </summary>
		public List<charaInfo> formation01 = new List<charaInfo>();
		public List<charaInfo> formation02 = new List<charaInfo>();
		public List<charaInfo> formation03 = new List<charaInfo>();
		public List<charaInfo> formation04 = new List<charaInfo>();
		public guildInfo guildInfo;
		public int newMessageCount;
		public int REWARD_GET_BORDER_RANK;
    	public int AP_RECOVER_GEM_COUNT;
    	public int apRecoveryTime;
	}
	
	public class userInfo
	{
		/// <summary>
		/// Account fields on the user; the guild link is kept separately in guildInfo.
		/// </summary>
		public int USER_ID;
		public string USER_NAME;
		public string ICON_FILE_PATH;
		public int VM;
		public int GEM;
		public int HELP_POINT;
		public int LEVEL;
		public int EXP;
		public int INTERVAL_GET_EXP;
		public int NEXT_LEVEL_EXP;
		public int TOTAL_BATTLE_PARAM;
		public int AP;
		public int MAX_AP;
		public int AP_MAX_RECOVERY_TIME;
		public int MY_QUEST_ID;
		public int MY_QUEST_STATUS;
		public int TARGET_USER_QUEST_ID;
		public int TARGET_USER_QUEST_STATUS;
		public string COMMENT_MESSAGE;
		public int FRIEND_REQ_CNT;
		public int PRESENT_CNT;
		public int MISSION_ENABLE_GET_REWARD_CNT;
		public int WEEKLY_RANK;
		public int IS_FRIEND;
	}
	
	public class guildInfo
	{
		public int IS_JOIN_GUILD;
		public int GUILD_ID;
		public string GUILD_NAME;
		public int GUILD_REQUEST_CNT;
		public int IS_GUILD_MASTER;
		public int IS_SUB_GUILD_MASTER;
	}
	
	public class charaInfo
	{
		public int CHARA_ID;
		public int ITEM_GROUP_CODE;
		public int ITEM_CODE;
		public int IS_AROUSAL;
		public string FILE_PATH;
	}
}
