/*
 * Carries a single int errorCode.
 */
using LitJson;
using UnityEngine;


public class API_unit_heroLevelUp : ApiParserBase
{
	public class result
	{
		public int errorCode;
	}
}
