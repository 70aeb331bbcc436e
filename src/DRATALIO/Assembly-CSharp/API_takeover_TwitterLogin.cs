/*
 * Holds user id, name, password, a CTX string and an int errorCode.
 */
using LitJson;
using UnityEngine;


public class API_takeover_TwitterLogin : ApiParserBase
{
	public class result
	{
		public int USER_ID;
		public string USER_NAME;
		public string PASSWORD;
		public string CTX;
		public int errorCode;
	}
}
