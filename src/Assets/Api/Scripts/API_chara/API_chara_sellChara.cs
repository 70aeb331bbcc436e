/*
 * Response with an error code, a character record, and dust point values before and after.
 */
using UnityEngine;

public class API_chara_sellChara : ApiParserBase {
	
	public class result {
		public int errorCd;
		public API_common.charaInfo charaInfo;
		public int beforeDustPoint;
		public int afterDustPoint;
	}
}
