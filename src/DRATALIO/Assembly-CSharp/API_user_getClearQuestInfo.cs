/*
 * Holds a TAB_DIV int, a quest area code and the area name.
 */
using LitJson;
using UnityEngine;


public class API_user_getClearQuestInfo : ApiParserBase
{
	public class result
	{
		public int TAB_DIV;
		public int QUEST_AREA_CODE;
		public string QUEST_AREA_NAME;
	}
}
