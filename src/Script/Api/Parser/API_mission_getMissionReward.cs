/*
 * Mission reward response: success and error codes, the granted itemInfo and updated currency
 * totals.
 */
using UnityEngine;
using LitJson;

public class API_mission_getMissionReward : ApiParserBase
{
    public API_mission_getMissionReward()
	{
    }
    
    public class result
	{
		public int		successFlg;
		public int		errorCode;
		/// <summary>
		/// This reference field has no initializer, so it is null unless the response supplies it.
		/// </summary>
		public itemInfo	itemInfo;
		public int		CurrentVm;
		public int		CurrentGem;
	}

	public class itemInfo
	{
		public int		ITEM_CODE;
		public string	ITEM_NAME;
		public string	FILE_PATH;
		public string	ITEM_DETAIL;
		public int		AMOUNT;
	}
}
