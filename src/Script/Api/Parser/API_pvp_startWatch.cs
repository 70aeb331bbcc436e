/*
 * Watch start response holding status and error codes as ints.
 */
using UnityEngine;
using LitJson;

public class API_pvp_startWatch : ApiParserBase
{
    public API_pvp_startWatch()
	{
    }
    
    public class result
	{
		public int		bStatus;
		public int		errorCd;
	}
}
