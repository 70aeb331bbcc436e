/*
 * Carries an int successFlg, a tournamentId and an int errorCode.
 */
using LitJson;
using UnityEngine;


public class API_tournament_makeTournament : ApiParserBase
{
	public class result
	{
		public int successFlg;
		public int tournamentId;
		public int errorCode;
	}
}
