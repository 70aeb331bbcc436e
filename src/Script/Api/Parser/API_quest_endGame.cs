/*
 * Quest end response with an error code, the quest status, updated currency totals and an opened
 * map code.
 */
using UnityEngine;
using LitJson;

public class API_quest_endGame : ApiParserBase
{
    public API_quest_endGame()
	{
    }
    
    public class result
	{
		public int		errorCd;		//エラーCD

		public int		quest_status;		// [L] クエストステータス区分

		public int		CurrentVm;
		public int		CurrentGem;

		public int		openQuestMapCode;	//クリアしたクエストの次に解放されたマップCode
	}
}
