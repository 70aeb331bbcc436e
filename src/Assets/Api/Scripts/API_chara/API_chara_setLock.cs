/*
 * Response with an error code and a lockCount value.
 */
using UnityEngine;

/** ロックキャラクター変更API格納クラス
 *
 * @version 1.00 / 2012.12.27
 */
public class API_chara_setLock : ApiParserBase {
	
	public class result {
		public int errorCode;
		public int lockCount;
	}
}
