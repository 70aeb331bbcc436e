/*
 * Result listing emblem parts by PARTS_DIV and FILE_PATH only; this partsInfo is separate from
 * API_emblem_getEmblem.partsInfo.
 */
using System.Collections.Generic;

using UnityEngine;
using LitJson;

//パーツリスト取得API
public class API_emblem_getEmblemParts : ApiParserBase {
	public class result{
		public List<partsInfo> partsList = new List<partsInfo>();
	}
	
	public class partsInfo
	{
		public int PARTS_DIV;
		public string FILE_PATH;
	}
}
