/*
 * Watch poll: battle status, bID, seed, turn, bet and hit counts, and a history list that starts
 * empty. Each history entry records a user's turn, deck order, position and forecast values.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class API_pvp_watchWait : ApiParserBase
{
    public API_pvp_watchWait()
	{
    }
    
    public class result
	{
		public int					bStatus;
		public int					bID;
		public int					rndSeed;
		public int					turn;
		public List<history>		history = new List<history>();
		public int					errorCd;
		public int					BET_COUNT;
		public int					HIT_COUNT;
	}

	public class history
	{
		public int						USER_ID;
		public int						TURN;
		public int						DECK_ORDER;
		public int						POSITION_CODE;
		public int						FORECAST_FLG;
		public int						F_DECK_ORDER;
		public int						F_POSITION_CODE;
	}
}
