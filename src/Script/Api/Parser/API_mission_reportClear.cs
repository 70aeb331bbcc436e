/*
 * Response holding one int, clearResult, which is zero until assigned.
 */
using UnityEngine;
using LitJson;

public class API_mission_reportClear : ApiParserBase
{
    public API_mission_reportClear()
	{
    }
    
    public class result
	{
		public int		clearResult;
	}
}
