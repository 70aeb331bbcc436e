/*
 * Result holding a single testData string.
 */
using UnityEngine;
using LitJson;
public class API_debug_getTestData : ApiParserBase {
	public class result
	{
		public string testData;
	}
}
