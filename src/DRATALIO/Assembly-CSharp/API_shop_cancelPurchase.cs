/*
 * Carries a single int errorCode; API_shop_checkPurchase has the same shape but is a separate
 * type.
 */
using LitJson;
using UnityEngine;


public class API_shop_cancelPurchase : ApiParserBase
{
	public class result
	{
		public int errorCode;
	}
}
