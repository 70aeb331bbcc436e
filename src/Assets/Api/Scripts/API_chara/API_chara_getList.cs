/*
 * Response with a total count and a list of character records.
 */
using System.Collections.Generic;

/** 所持キャラ取得API
 * @version		12.09.03 初版作成
 */
public class API_chara_getList : ApiParserBase
{	
	public class result {
		public int total;
		public List<API_common.charaInfo> aryCharaInfo = new List<API_common.charaInfo>();
	}
}
