/*
 * End-check response: an int error code and a success flag.
 */
using UnityEngine;
using LitJson;

public class API_pvp_checkEndGame : ApiParserBase
{
    public API_pvp_checkEndGame()
	{
    }
    
    public class result
	{
		public int		errorCd;
		public int		successFlg;
	}
}
