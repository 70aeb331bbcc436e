/*
 * Response holding a list of character records, which starts empty.
 */
using System.Collections.Generic;

/** 所持スキン取得API
 */
public class API_chara_getSkinList : ApiParserBase
{	
	public class result {
		public List<API_common.charaInfo> aryCharaInfo = new List<API_common.charaInfo>();
	}
}
