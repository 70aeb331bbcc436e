/*
 * Holds a MANUAL_CODE int and an int IS_SHOWN.
 */
using LitJson;
using UnityEngine;


public class API_user_getManualInfo : ApiParserBase
{
	public class result
	{
		public int MANUAL_CODE;
		public int IS_SHOWN;
	}
}
