/*
 * Response with a ResultDiv number and an API_common.getUnitResult level-up record.
 */
using UnityEngine;

/** 重複キャラクターを選択したキャラに合成するAPI
* @version		12.09.14 初版作成
*/
public class API_chara_selectOverlapProcessing : ApiParserBase {
	
	public class result {
		public int ResultDiv;
		public API_common.getUnitResult LevelUpInfo;
	}
}
