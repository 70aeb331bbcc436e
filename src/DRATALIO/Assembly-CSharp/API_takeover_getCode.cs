/*
 * Carries one string, takeOverCode.
 */
using LitJson;
using UnityEngine;


public class API_takeover_getCode : ApiParserBase
{
	public class result
	{
		public string takeOverCode;
	}
}
