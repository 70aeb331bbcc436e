/*
 * Result of the library setting request: totals plus an ownerInfo that starts null, shaped like
 * API_library_getList.OwnerInfo but a separate type.
 */
using UnityEngine;
using LitJson;

//図鑑設定API root.library.getListSetting
public class API_library_getListSetting : ApiParserBase {
	public class result
	{
		public int total;
		public int getNum;
		public ownerInfo ownerInfo;
	}
	
	public class ownerInfo
	{
		public int owner;
		public int discover;
		public int total;
	}
}
