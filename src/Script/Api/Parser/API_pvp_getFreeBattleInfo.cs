/*
 * Free battle setup data: map and arena codes, a wait time, the own mascot area info, a password
 * pattern and its text, an error code and an invite message.
 */
using UnityEngine;
using LitJson;

public class API_pvp_getFreeBattleInfo : ApiParserBase
{
    public API_pvp_getFreeBattleInfo()
	{
    }
    
    public class result
	{
		public int				map_code;
		public int				arena_code;
		public string			ARENA_FILE_PATH;
		public int				WAIT_TIME;
		public areaInfo			myMascotBattleAreaInfo;

		/// <summary>
		/// PASSWORD_REGEX is only a string; nothing here compiles or applies it.
		/// </summary>
		public string			PASSWORD_REGEX;
		public string			PASSWORD_REGEX_TEXT;
		
		public int				errorCd;
		public string			inviteMessage;
	}

	public class areaInfo
	{
		public int				BATTLE_MAP_CODE;
		public int				BATTLE_AREA_CODE;
		public string			BATTLE_AREA_FILE_PATH;
	}
}
