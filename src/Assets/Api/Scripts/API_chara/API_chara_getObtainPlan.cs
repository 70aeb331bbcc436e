/*
 * Response with a date string and a list of API_common.obtainMeansUnitInfo records.
 */
using UnityEngine;
using System.Collections.Generic;

/** キャラ入手予定取得
* @version 12.12.28 初版
*/
public class API_chara_getObtainPlan : ApiParserBase {
	public class result {
		public string current_date;		// 現在時刻
		public List<API_common.obtainMeansUnitInfo> obtainMeansList = new List<API_common.obtainMeansUnitInfo>();
	}
}
