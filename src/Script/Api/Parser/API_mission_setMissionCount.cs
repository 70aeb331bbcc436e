/*
 * Response holding one int, success_flg, written in snake_case unlike its sibling responses.
 */
using UnityEngine;
using LitJson;

public class API_mission_setMissionCount : ApiParserBase
{
    public API_mission_setMissionCount()
	{
    }
    
    public class result
	{
		public int success_flg;
	}
}
