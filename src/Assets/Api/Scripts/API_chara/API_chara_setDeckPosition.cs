/*
 * Response whose only member is an isSuccess integer.
 */
using UnityEngine;


public class API_chara_setDeckPosition : ApiParserBase
{
	public class result
	{
		public int isSuccess;
	}
}
