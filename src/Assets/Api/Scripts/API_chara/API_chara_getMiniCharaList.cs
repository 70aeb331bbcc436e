/*
 * Response listing minicharaInfoList entries, each with an ID, name, file path and text. The list
 * starts empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class API_chara_getMiniCharaList : ApiParserBase
{
	public class result
	{
		public List<minicharaInfoList> minicharaInfoList = new List<minicharaInfoList>();
	}
	public class minicharaInfoList
	{
		public int ID;
		public string NAME;
		public string FILE_PATH;
		public string TEXT;
	}
}
