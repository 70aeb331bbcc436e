/*
 * Carries an int errorCode and a url string, with no nested data.
 */
using LitJson;
using UnityEngine;


public class API_questionnaire_execute : ApiParserBase
{
	public class result
	{
		public int errorCode;
		public string url;
	}
}
