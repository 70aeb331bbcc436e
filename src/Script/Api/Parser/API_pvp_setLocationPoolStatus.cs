/*
 * Pool status update response: an int success flag and error code.
 */
using UnityEngine;
using LitJson;

public class API_pvp_setLocationPoolStatus : ApiParserBase
{
    public API_pvp_setLocationPoolStatus()
	{
    }
    
    public class result
	{
		public int				successFlg;
		public int				errorCode;
	}
}
