/*
 * Result of a gacha run: totalCount, errorCode, CurrentVm, CurrentGem and a gachaResult list of
 * shared API_common.getUnitResult entries.
 */
using System.Collections.Generic;

using UnityEngine;
using LitJson;

//ガチャ実行
public class API_gacha_execute : ApiParserBase {
	public class result
	{
		public int	totalCount;					// 獲得数
		public int errorCode;
		public int CurrentVm;
		public int CurrentGem;
		public List<API_common.getUnitResult> gachaResult = new List<API_common.getUnitResult>();
	}
}
