/*
 * Response with a lock limit count and a list of lockInfo entries, each wrapping one character
 * record.
 */
using UnityEngine;
using System.Collections.Generic;

/** ロックキャラクター一覧取得API格納クラス
 *
 * @version 1.00 / 2012.12.27
 */
public class API_chara_getLockList : ApiParserBase {
	
	public class result {
		public int lockLimitCount;
		public List<lockInfo> lockList = new List<lockInfo>();
	}

	public class lockInfo {
		public API_common.charaInfo charaInfo;
	}
}
