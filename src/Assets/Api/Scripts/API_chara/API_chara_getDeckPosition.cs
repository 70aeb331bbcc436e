/*
 * Deck layout response: deck code, main flag, dragon and minichara ids, and per-character position
 * and leader entries.
 */
using UnityEngine;
using System.Collections.Generic;


public class API_chara_getDeckPosition : ApiParserBase
{
	public class result
	{
		public int DECK_CODE;
		public int MAIN_FLG;
		public int DRAGON_ID;
		public int MINICHARA_ID;
		public List<CHARA_INFO_LIST> CHARA_INFO_LIST = new List<CHARA_INFO_LIST>();
	}

	public class CHARA_INFO_LIST
	{
		public int CHARA_ID;
		public int POSITION_CODE;
		public int LEADER_FLG;
	}
}
