/*
 * Result of the emblem request: an emblemData string plus a parts list, in which each part holds a
 * list of color variants with an OWNER_FLG. These nested types are distinct from the like-named
 * ones in other parsers.
 */
using System.Collections.Generic;

using UnityEngine;
using LitJson;

//エンブレム情報取得API
public class API_emblem_getEmblem : ApiParserBase {
	public class result{
		public string emblemData;
		public List<partsInfo> partsList = new List<partsInfo>();
	}
	
	public class partsInfo
	{
		public int ITEM_CODE;
		public int PARTS_DIV;
		public string FILE_PATH;
		public string ITEM_NAME;
		public List<colorInfo> COLOR_LIST = new List<colorInfo>();
	}
	
	public class colorInfo
	{
		public int ITEM_CODE;
		public int COLOR;
		public string FILE_PATH;
		public int OWNER_FLG;
	}
}
