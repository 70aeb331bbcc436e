/*
 * Holds one list of API_common.charaInfo, which is empty on a new instance.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;


public class API_user_getUnitInfo : ApiParserBase
{
	public class result
	{
		public List<API_common.charaInfo> unitInfo = new List<API_common.charaInfo>();
	}
}
