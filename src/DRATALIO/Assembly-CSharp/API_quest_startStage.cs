/*
 * Holds the result of starting a stage: a quest status, a stage id and an int error code.
 */
using LitJson;
using UnityEngine;


public class API_quest_startStage : ApiParserBase
{
	public class result
	{
		public int quest_status;
		public int stage_id;
		public int errorCd;
	}
}
