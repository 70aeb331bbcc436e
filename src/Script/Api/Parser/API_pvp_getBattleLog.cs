/*
 * Battle log poll: a victory division, a polling value and a separate API_common battleLog list
 * for each side, both starting empty.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class API_pvp_getBattleLog : ApiParserBase
{
    public API_pvp_getBattleLog()
	{
    }
    public class result
	{
		public int					victoryDiv;
		public int					polling;
		public List<API_common.battleLog>	myBattleLog = new List<API_common.battleLog>();
		public List<API_common.battleLog>	enemyBattleLog = new List<API_common.battleLog>();
	}
}
