/*
 * Result holding one totalCount value.
 */
using UnityEngine;
using LitJson;

//root.info.setInfo
public class API_info_setInfo : ApiParserBase {
	public class result
	{
		public int totalCount;		// 情報一覧でのプレゼントのアイテム総計
	}
}
