/*
 * Response with status codes, mCd and mName, and one opponentUserInfo of the local userInfo type,
 * which is not API_common.userInfo.
 */
using UnityEngine;
using LitJson;

public class API_pvp_getMascotOpponentList : ApiParserBase
{
    public API_pvp_getMascotOpponentList()
	{
    }
    
    public class result
	{
		public int				bStatus;
		public int				errorCd;
		public int				mCd;
		public string			mName;
		public userInfo			opponentUserInfo;
	}
	
	public class userInfo
	{
		public int				bID;
		public int				uid;
		public string			uName;
		public string			uIcon;
	}
}
