using LitJson;
using UnityEngine;


public class API_user_getRegisterKey : ApiParserBase
{
	/// <summary>
	/// REGISTER_KEY stays null when the response omits it.
	/// </summary>
	public class result
	{
		public string REGISTER_KEY;
	}
}
