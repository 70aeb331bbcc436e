/*
 * Continue response: success and error codes plus updated currency totals.
 */
using UnityEngine;
using LitJson;

public class API_quest_continue : ApiParserBase
{
    public API_quest_continue()
	{
    }
    
    public class result
	{
		public int		successFlg;
		public int		errorCode;
		public int		CurrentVm;
		public int		CurrentGem;
	}
}
