/*
 * Carries a single int errorCode and no other data.
 */
using LitJson;
using UnityEngine;


public class API_system_endSubResourceDownload : ApiParserBase
{
	public class result
	{
		public int errorCode;
	}
}
