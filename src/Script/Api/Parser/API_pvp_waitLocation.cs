/*
 * Location wait response with success and error codes and an API_common user list that starts
 * empty.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class API_pvp_waitLocation : ApiParserBase
{
    public API_pvp_waitLocation()
	{
    }
    
    public class result
	{
		public int						successFlg;
		public int						errorCode;
		public List<API_common.userInfo>		user_list = new List<API_common.userInfo>();
	}
}
