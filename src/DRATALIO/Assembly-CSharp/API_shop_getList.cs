/*
 * Describes the shop list response: result carries top-level values such as the premium date,
 * currency counts and purchase limits, plus a list of shopItemInfo and a list of AgeInfo. Each
 * shopItemInfo nests its own SET_ITEM_LIST of setItemInfo entries. Every list field starts empty,
 * so a new instance can be iterated without null checks.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;


public class API_shop_getList : ApiParserBase
{
	public class result
	{
		public string PREMIUM_DATE;
		public string PREMIUM_CATCH_COPY;
		public int CheckAgeFlg;
		public int GEM;
		public int VM;
		public int CompensationGem;
		public int PurchaseLimit;
		/// <summary>
		/// PurchaseMaxAmount also appears on each AgeInfo; these are separate fields and nothing in
		/// these types keeps them in step.
		/// </summary>
		public int PurchaseMaxAmount;
		public List<shopItemInfo> shopItem = new List<shopItemInfo>();
		public List<AgeInfo> CheckAgeList = new List<AgeInfo>();
	}

	public class shopItemInfo
	{
		public int SHOP_ITEM_CODE;
		public int SHOP_DIV_CODE;
		public string PLATFORM_ITEM_CODE;
		public int ITEM_CODE;
		public int ITEM_DIV_CODE;
		public string ITEM_NAME;
		public string FILE_PATH;
		public string ITEM_DETAIL;
		public int RARE_RANK;
		public int AMOUNT;
		public string UNIT_NAME;
		public int BONUS_AMOUNT;
		public string CATCH_COPY;
		public int PRICE;
		public string PRICE_UNIT_NAME;
		public int TICKET_ITEM_CODE;
		public string TICKET_ITEM_NAME;
		public int TICKET_AMOUNT;
		public int OWNER_TICKET_AMOUNT;
		public string TICKET_UNIT_NAME;
		public string TICKET_FILE_PATH;
		/// <summary>
		/// Sale window dates are strings rather than DateTime values, so any comparison has to
		/// parse them first.
		/// </summary>
		public string START_DATE;
		public string END_DATE;
		public int LIMIT_SALE_DIV;
		public int LIMIT_SALE_COUNT;
		public int LIMIT_SALE_PRICE;
		public int RECOMMEND_FLG;
		public int MAX_TOTAL_BUY_COUNT;
		public int TOTAL_BUY_COUNT;
		public int HAS_AMOUNT;
		public int IS_ENABLE;
		public string PREMIUM_ADD_ENABLE_DATE;
		public int IS_PREMIUM_CONTRACT;
		public int REMAIN_SECOND;
		public int DISPLAY_UNIT_NAME_FLG;
		/// <summary>
		/// Each shop item owns its own set-item list, so two items never share one list instance.
		/// </summary>
		public List<setItemInfo> SET_ITEM_LIST = new List<setItemInfo>();
	}

	public class AgeInfo
	{
		public int AGE_DIV;
		public string LimitText;
		public string ButtonTitle;
		public int PurchaseMaxAmount;
	}

	public class setItemInfo
	{
		public int ITEM_CODE;
		public string ITEM_NAME;
		public string FILE_PATH;
		public int AMOUNT;
		public string UNIT_NAME;
	}
}
