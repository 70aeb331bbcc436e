/*
 * Response holding a list of API_common.userInfo entries, which starts empty.
 */
using UnityEngine;
using System.Collections.Generic;

/** ブラックリスト取得API
* @version		12.08.20 初版作成
*/
public class API_blacklist_getList : ApiParserBase {
	
	public class result {
		public List<API_common.userInfo>	UserList 	= new List<API_common.userInfo>();
	}
}
