/*
 * Game start response: status and error codes, aCd, aName and bID.
 */
using UnityEngine;
using LitJson;

public class API_pvp_startGame : ApiParserBase
{
    public API_pvp_startGame()
	{
    }
    
    public class result
	{
		public int		bStatus;
		public int		errorCd;
		public int		aCd;
		public string	aName;
		public int		bID;
	}
}
