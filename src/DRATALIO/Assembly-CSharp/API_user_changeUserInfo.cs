/*
 * Carries one string, NewUserName.
 */
using LitJson;
using UnityEngine;


public class API_user_changeUserInfo : ApiParserBase
{
	public class result
	{
		public string NewUserName;
	}
}
