/*
 * Carries a single int errorCode, like API_shop_cancelPurchase, though the two types are distinct.
 */
using LitJson;
using UnityEngine;


public class API_shop_checkPurchase : ApiParserBase
{
	public class result
	{
		public int errorCode;
	}
}
