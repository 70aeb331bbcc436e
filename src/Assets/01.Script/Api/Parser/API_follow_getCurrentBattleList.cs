/*
 * Result listing current battles, with pollingFlg and polling values. BATTLE_ID here is an int,
 * unlike the string BATTLE_ID in API_common_getGlobalInfo.battleInfo.
 */
using System.Collections.Generic;

using UnityEngine;
using LitJson;
public class API_follow_getCurrentBattleList : ApiParserBase {
	public class result
	{
		public int pollingFlg;
		public int polling;
		public List<currentBattleInfo> userBattleList = new List<currentBattleInfo>();
	}
	
	public class currentBattleInfo
	{
		public int BATTLE_ID;
		public string USER_NAME;
		public string dispTitle;
		public string dispMessage;
	}
}
