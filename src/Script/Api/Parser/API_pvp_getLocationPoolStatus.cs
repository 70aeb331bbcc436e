/*
 * Location pool status response with the challenger's API_common user info, a battle_id, and
 * success and error codes.
 */
using UnityEngine;
using LitJson;

public class API_pvp_getLocationPoolStatus : ApiParserBase
{
    public API_pvp_getLocationPoolStatus()
	{
    }
    
    public class result
	{
		public int					status;
		public API_common.userInfo			challengerInfo;
		public int					battle_id;
		public int					successFlg;
		public int					errorCode;
	}
}
