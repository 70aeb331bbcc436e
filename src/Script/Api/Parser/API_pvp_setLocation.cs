/*
 * Response with an int success flag and error code, both zero by default.
 */
using UnityEngine;
using LitJson;

public class API_pvp_setLocation : ApiParserBase
{
    public API_pvp_setLocation()
	{
    }
    
    public class result
	{
		public int				successFlg;
		public int				errorCode;
	}
}
