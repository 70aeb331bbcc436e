/*
 * Response wrapping a single API_common.obtainMeansUnitInfo record.
 */
using UnityEngine;

/** キャラ入手情報取得
* @version 12.12.28 初版
*/
public class API_chara_getObtainMeans : ApiParserBase {
	public class result {
		public API_common.obtainMeansUnitInfo obtainMeansInfo;
	}
}
