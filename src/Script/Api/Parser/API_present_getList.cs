/*
 * Present box response: a total count and a list of presentInfo entries that starts empty.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class API_present_getList : ApiParserBase
{
    public API_present_getList()
	{
    }
    
    public class result
	{
		/// <summary>
		/// Nothing here ties this total to presentInfoList.Count, so the two can differ.
		/// </summary>
		public int				total;
		public List<presentInfo> presentInfoList = new List<presentInfo>();
	}

	public class presentInfo
	{
		public int  REG_ID;  //プレゼントのID
		public string PRESENT_TITLE;  //プレゼントのタイトル
		public int ITEM_CODE ;  //アイテムコード。
		public int ITEM_DIV_CODE;  //アイテムの区分コード
		public string ITEM_NAME ;  //アイテム名。プレゼントアイテムがキャラの場合、キャラの名。
		public int	COUNT;  //プレゼントアイテムが消費アイテムの場合を想定しての個数
		public string UNIT_NAME;  //単位名。(例：匹、個、GEMなど)
		public string FILE_PATH;  //アイコンやキャラの画像のパス。
		/// <summary>
		/// Both dates are strings, so any ordering or expiry check has to parse them first.
		/// </summary>
		public string SEND_DATE;  //プレゼントの送信年月日
		public string DEADLINE_DATE;  //プレゼントの有効期限
	}
}
