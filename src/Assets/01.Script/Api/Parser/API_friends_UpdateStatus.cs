/*
 * Result carrying a STATUS value and an ERR_CODE.
 */
using UnityEngine;
using LitJson;
public class API_friends_UpdateStatus : ApiParserBase {
	//result
	public class result
	{
		public int STATUS;
		public int ERR_CODE;
	}
}
