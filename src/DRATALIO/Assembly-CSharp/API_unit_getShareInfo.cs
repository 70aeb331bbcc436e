/*
 * Carries one string, secretText.
 */
using LitJson;
using UnityEngine;


public class API_unit_getShareInfo : ApiParserBase
{
	public class result
	{
		public string secretText;
	}
}
