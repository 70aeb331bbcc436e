/*
 * Holds an int total and a list of API_common.charaInfo, which starts empty.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;


public class API_unit_getList : ApiParserBase
{
	public class result
	{
		public int total;
		public List<API_common.charaInfo> aryCharaInfo = new List<API_common.charaInfo>();
	}
}
