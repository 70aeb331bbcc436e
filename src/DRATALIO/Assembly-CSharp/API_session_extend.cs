/*
 * Carries only error details, typed as API_common.errorInfo.
 */
using LitJson;
using UnityEngine;


public class API_session_extend : ApiParserBase
{
	public class result
	{
		public API_common.errorInfo ErrorInfo;
	}
}
