/*
 * Response holding only an int error code, zero until assigned.
 */
using UnityEngine;
using LitJson;

public class API_pvp_endWatch : ApiParserBase
{
    public API_pvp_endWatch()
	{
    }
    
    public class result
	{
		public int		errorCode;
	}
}
