/*
 * Response whose only member is an errorCode integer.
 */
using UnityEngine;

/** スキン入れ替え情報を更新するAPI
*/
public class API_chara_setSkin : ApiParserBase {
	
	public class result {
		public int errorCode;
	}
}
