/*
 * Response whose only member is a SuccessFlg integer.
 */
using UnityEngine;

/** ブラックリスト更新情報API
* @version		12.08.20 初版作成
*/
public class API_blacklist_setList : ApiParserBase {
	
	public class result {
		public int SuccessFlg;
	}
}
