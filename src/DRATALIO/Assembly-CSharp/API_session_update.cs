/*
 * Holds a session string plus error details typed as API_common.errorInfo.
 */
using LitJson;
using UnityEngine;


public class API_session_update : ApiParserBase
{
	public class result
	{
		public string SASession;
		public API_common.errorInfo ErrorInfo;
	}
}
