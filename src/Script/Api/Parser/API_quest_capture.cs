/*
 * Capture response with an int error code, a success flag and chanceFlg.
 */
using UnityEngine;
using LitJson;

public class API_quest_capture : ApiParserBase
{
    public API_quest_capture()
	{
    }
    
    public class result
	{
		public int		errorCd;
		public int		successFlg;
		public int		chanceFlg;
	}
}
