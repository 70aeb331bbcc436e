/*
 * Sale-list response: a dustPoint total plus SaleCharaInfo entries. Each entry pairs a character
 * record with a sale flag, price, end date and sale counts.
 */
using UnityEngine;
using System.Collections.Generic;

/** 売却リスト取得API
* @version		12.08.20 初版作成
*/
public class API_chara_getSaleList : ApiParserBase {
	
	public class result {
		public int dustPoint;
		public List<SaleCharaInfo> saleCharaList = new List<SaleCharaInfo>();
	}
	public class SaleCharaInfo {
		public API_common.charaInfo charaInfo;
		public int enableSaleFlg;
		public int sellingPrice;
		public string endDate;
		public int saleLimitCount;
		public int remainSaleCount;
	}
}
