/*
 * Result carrying SUM_FRIENDS and an ERR_CODE.
 */
using UnityEngine;
using LitJson;
public class API_friends_request : ApiParserBase {
	//result
	public class result
	{
		public int SUM_FRIENDS;
		public int ERR_CODE;
	}
}
