/*
 * Result holding one integer isSuccess value.
 */
using UnityEngine;
using LitJson;
public class API_debug_setTestData : ApiParserBase {
	public class result
	{
		public int isSuccess;
	}
}
