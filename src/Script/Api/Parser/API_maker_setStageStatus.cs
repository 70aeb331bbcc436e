/*
 * Response holding a single int error code and no other data.
 */
using UnityEngine;
using LitJson;

public class API_maker_setStageStatus : ApiParserBase
{
    public API_maker_setStageStatus()
	{
    }
    
    public class result
	{
		public int		errorCode;
	}
}
