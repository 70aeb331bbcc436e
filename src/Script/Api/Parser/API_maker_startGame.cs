/*
 * Response for starting a maker game: an error code and a battle_id, both ints.
 */
using UnityEngine;
using LitJson;

public class API_maker_startGame : ApiParserBase
{
    public API_maker_startGame()
	{
    }
    
    public class result
	{
		public int		errorCode;
		public int		battle_id;
	}
}
