/*
 * Bet response: set_success plus status and error codes, all ints.
 */
using UnityEngine;
using LitJson;

public class API_pvp_totoBet : ApiParserBase
{
	 public API_pvp_totoBet()
	{
    }
    
    public class result
	{
		public int		set_success;
		public int		bStatus;
		public int		errorCd;
	}
}
