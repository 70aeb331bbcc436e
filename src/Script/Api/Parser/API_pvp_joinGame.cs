/*
 * Join result for a PvP match: status codes, a random seed, both players' API_common user info,
 * arena data, three int values, and each side's hero path and deck name.
 */
using UnityEngine;
using LitJson;

public class API_pvp_joinGame : ApiParserBase
{
    public API_pvp_joinGame()
	{
    }
    
    public class result
	{
		public int			bStatus;
		public int			errorCd;
		public int			rndSeed;

		public API_common.userInfo	userInfo;
		public API_common.userInfo	joinUserInfo;

		public int			aCd;							//アリーナCode
		public string		aName;							//アリーナ名
		public string		aPath;							//背景ファイルパス

		public int			isOnTheCase;
		public int			isRival;
		public int			isSuccession;

		public string		heroFilePath;
		public string		joinHeroFilePath;

		public string		deckName;
		public string		joinDeckName;
	}
}
