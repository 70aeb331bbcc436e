/*
 * Response listing dragonInfoList entries, each with an ID, name, file path and text.
 */
using UnityEngine;
using System.Collections.Generic;

public class API_chara_getDragonList : ApiParserBase
{
	public class result
	{
		public List<dragonInfoList> dragonInfoListList = new List<dragonInfoList>();
	}
	public class dragonInfoList
	{
		public int ID;
		public string NAME;
		public string FILE_PATH;
		public string TEXT;
	}
}
