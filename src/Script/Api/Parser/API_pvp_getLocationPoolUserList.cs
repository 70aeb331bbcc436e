/*
 * Pool user list response: success and error codes, a polling value and an API_common user list
 * that starts empty.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class API_pvp_getLocationPoolUserList : ApiParserBase
{
    public API_pvp_getLocationPoolUserList()
	{
    }
    
    public class result
	{
		public int					successFlg;
		public int					errorCode;
		public int					polling;

		public List<API_common.userInfo> user_list = new List<API_common.userInfo>();
	}
}
