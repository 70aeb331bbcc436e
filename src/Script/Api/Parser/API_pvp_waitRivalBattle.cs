/*
 * Rival battle poll: hasData and poling ints plus a BattleInfo that stays null unless filled.
 */
using UnityEngine;
using LitJson;

public class API_pvp_waitRivalBattle : ApiParserBase
{
    public API_pvp_waitRivalBattle()
	{
    }
    
    public class result
	{
		public int			hasData;
		public int			poling;
		public BattleInfo	battleInfo = null;
	}

	public class BattleInfo
	{
		public int			BATTLE_ID;
		public string		RIVAL_NAME;
	}
}
