/*
 * Result of an exchange: a success flag and an error code.
 */
using UnityEngine;
using LitJson;
public class API_exchange_execute : ApiParserBase {
	public class result
	{
		public int successFlg;
		public int errorCode;
	}
}
