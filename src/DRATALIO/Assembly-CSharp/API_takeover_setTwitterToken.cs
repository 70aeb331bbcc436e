/*
 * Holds an int is_twitter_auth, an error string and an int errorCode.
 */
using LitJson;
using UnityEngine;


public class API_takeover_setTwitterToken : ApiParserBase
{
	public class result
	{
		public int is_twitter_auth;
		public string error;
		public int errorCode;
	}
}
