/*
 * Carries an int successFlg and an int errorCd.
 */
using LitJson;
using UnityEngine;


public class API_shop_setAge : ApiParserBase
{
	public class result
	{
		public int successFlg;
		public int errorCd;
	}
}
