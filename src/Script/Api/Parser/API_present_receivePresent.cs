/*
 * Response after receiving presents: updated currency totals, an optional deliveryInfo and a list
 * of granted units, both typed in API_common.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class API_present_receivePresent : ApiParserBase
{
    public API_present_receivePresent()
	{
    }
    
    public class result
	{
		public int							CurrentVm;
		public int							CurrentGem;

		public API_common.deliveryInfo		deliveryInfo = null;				//ハズレ時のアイテム情報
		public List<API_common.getUnitResult>		presentCharaList = new List<API_common.getUnitResult>();	//プレゼントクリア時に獲得できるキャラ情報
	}
}
