/*
 * Carries an int successFlg and an int errorCode.
 */
using LitJson;
using UnityEngine;


public class API_unit_levelUp : ApiParserBase
{
	public class result
	{
		public int successFlg;
		public int errorCode;
	}
}
