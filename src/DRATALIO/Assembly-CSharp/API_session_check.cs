/*
 * Holds a session check result: session string, int status, session details, an NGWORD_VERSION int
 * and error details.
 */
using LitJson;
using UnityEngine;


public class API_session_check : ApiParserBase
{
	public class result
	{
		public string SASession;
		public int SessionStatus;
		public API_common.sessionInfo SessionInfo;
		public int NGWORD_VERSION;
		public API_common.errorInfo ErrorInfo;
	}
}
