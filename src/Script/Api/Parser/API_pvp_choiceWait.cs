/*
 * Polled state during a PvP choice phase: battle status, turn, remaining time and history lists
 * for both sides. The own-side lists reuse the opponent history types.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class API_pvp_choiceWait : ApiParserBase
{
    public API_pvp_choiceWait()
	{
    }
    
    public class result
	{
		public int					bStatus;
		public int					errorCd;
		public int					choice_d_order;
		public int					polling;
		/// <summary>
		/// The field and the nested type share the name opponentHistory; C# resolves the generic
		/// argument as the type, so both names can coexist.
		/// </summary>
		public List<opponentHistory> opponentHistory = new List<opponentHistory>();
		public List<reserveHistory> reserveHistory = new List<reserveHistory>();
		public int					turn;
		public List<opponentHistory> ownHistory = new List<opponentHistory>();
		public List<reserveHistory> ownReserveHistory = new List<reserveHistory>();
		public int					own_choice_d_order;
		public int					give_up;
		public forecastHistory		forecastHistory = null;
		public int					remainTime;
	}

	public class opponentHistory
	{
		public int	positionCd;
	}

	public class forecastHistory
	{
		public int	turn;
		public int	opponentChoice;
		public int	is_for;
		public int	ownChoice;
		public int	own_is_for;
	}

	public class reserveHistory
	{
		public int	deckCode;
		public int	reserveCode;
	}
}
