/*
 * Result of the gacha list request, nested three levels deep: pages, each page's gacha entries,
 * and each entry's pickup characters as shared API_common.charaInfo records. A separate
 * ticketItemList sits beside the pages at the top level. Every list starts empty through its field
 * initializer, so a freshly built result always has iterable lists.
 */
using System.Collections.Generic;

using UnityEngine;
using LitJson;

//ガチャリスト取得API
public class API_gacha_getList : ApiParserBase {
	public class result
	{
		public List<gachaPage> gachaPageList = new List<gachaPage>();
		public List<ticketInfo> ticketItemList = new List<ticketInfo>();
	}
	//ガチャページ情報
	public class gachaPage
	{
		public string GACHA_NAME;
		public int PAGE_DIV;
		public string CATCH_COPY;
		public string DETAIL;
		public string FILE_PATH;
		public string OBJECT_FILE_PATH;
		
		/// <summary>
		/// This class keeps the entries in list order; DISP_ORDER is an ordinary field on each
		/// entry.
		/// </summary>
		public List<gachaInfo> gachaList = new List<gachaInfo>();
	}
	
	//API_gacha_getListクラスが持つgachaInfoクラス
	public class gachaInfo
	{
		public int GACHA_CODE;
		public int GACHA_DIV;
		public int DISP_ORDER;
		public string PICKUP_TITLE;
		public string PICKUP_CONTENTS;
		public string ATTENTION;
		public string MANNEQUIN_TEXT;
		public string START_DATE;
		public string END_DATE;
		public int TICKET_ITEM_CODE;
		public int TICKET_NUM;
		public int CONTINUE_COUNT;
		public int BONUS_ITEM_CODE;
		public int FIRST_DISCOUNT_RATE;
		/// <summary>
		/// The limit fields (LIMIT_SALE_CNT, LIMIT_CONTINUE_COUNT_PER_DAY, LIMIT_TOTAL_SALE_CNT)
		/// sit next to the matching current counts, CURRENT_BUY_CNT and CURRENT_COUNT_PER_DAY.
		/// </summary>
		public int LIMIT_SALE_CNT;
		public int REMAINING_DAYS;
		public int LIMIT_CONTINUE_COUNT_PER_DAY;
		public int LIMIT_TOTAL_SALE_CNT;
		public int ENABLE_GACHA_CNT;
		public int CURRENT_BUY_CNT;
		public int CURRENT_COUNT_PER_DAY;
		public string CURRENT_GACHA_EXE_DATE;
		public string GACHA_HASH;
		public string BUTTON_TITLE;
		public int TAB_DIV;
		
		public List<API_common.charaInfo> pickupList = new List<API_common.charaInfo>();
	}
	
	//チケットアイテム情報、API_gacha_getListクラスのticketItemListで使用
	public class ticketInfo
	{
		public int ITEM_CODE;
		public string ITEM_NAME;
		public string FILE_PATH;
		public int AMOUNT;
		public string UNIT_NAME;
	}

}
