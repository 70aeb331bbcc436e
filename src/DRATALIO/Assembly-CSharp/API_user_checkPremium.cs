/*
 * Carries one int, isPremium, held as an int rather than a bool.
 */
using LitJson;
using UnityEngine;


public class API_user_checkPremium : ApiParserBase
{
	public class result
	{
		public int isPremium;
	}
}
