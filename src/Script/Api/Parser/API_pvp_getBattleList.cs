/*
 * Battle list response: each battleInfo holds counts and status plus owner and challenger
 * battleUserInfo. Each battleUserInfo wraps an API_common user and deck.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class API_pvp_getBattleList : ApiParserBase
{
    public API_pvp_getBattleList()
	{
    }
    
    public class result
	{
		public List<battleInfo>		battleList = new List<battleInfo>();
	}

	public class battleInfo
	{
		public int					BATTLE_ID;
		public int					BATTLE_STATUS;
		public int					VIEW_COUNT;
		public int					HANDCLAP_COUNT;
		public int					ENABLE_VIEW;
		public int					VICTORY_DIV;
		/// <summary>
		/// START_DATE is an int here, unlike the string dates in other responses.
		/// </summary>
		public int					START_DATE;
		/// <summary>
		/// Both user slots are explicitly null and stay that way unless filled.
		/// </summary>
		public battleUserInfo		ownerInfo = null;
		public battleUserInfo		challengerInfo = null;
		public string				BattleArenaName;
	}

	public class battleUserInfo
	{
		public API_common.userInfo				userInfo;
		public string					userRank;
		public string					deckName;
		public List<API_common.charaInfo>		deckInfo = new List<API_common.charaInfo>();
	}
}
