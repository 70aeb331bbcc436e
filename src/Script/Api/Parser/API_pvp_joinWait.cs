/*
 * Join wait poll with the same fields as API_pvp_joinGame, except that it adds uid, uName, uIcon
 * and polling and lacks the arena fields.
 */
using UnityEngine;
using LitJson;

public class API_pvp_joinWait : ApiParserBase
{
    public API_pvp_joinWait()
	{
    }
    
    public class result
	{
		public int						bStatus;
		public int						errorCd;
		public int						rndSeed;
		public int						uid;
		public string					uName;
		public string					uIcon;
		public int						polling;

		/// <summary>
		/// Both user info fields are explicitly null and stay null unless filled.
		/// </summary>
		public API_common.userInfo		userInfo = null;
		public API_common.userInfo		joinUserInfo = null;

		public int						isOnTheCase;
		public int						isRival;
		public int						isSuccession;

		public string					heroFilePath;
		public string					joinHeroFilePath;

		public string					deckName;
		public string					joinDeckName;
	}
}
