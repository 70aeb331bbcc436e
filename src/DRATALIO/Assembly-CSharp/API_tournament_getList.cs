/*
 * Holds an int error code and a list of tournamentInfo entries, each with a tournament id and a
 * user's id and name.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;


public class API_tournament_getList : ApiParserBase
{
	public class result
	{
		public int errorCode;
		public List<tournamentInfo> tournamentList = new List<tournamentInfo>();
	}

	public class tournamentInfo
	{
		public int TOURNAMENT_ID;
		public int USER_ID;
		public string USER_NAME;
	}
}
