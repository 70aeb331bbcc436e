/*
 * Describes a shop purchase response: result code and message, the bought item in buyItemInfo,
 * payment id, currency counts, a premium date string, and delivery and error details. buyItemInfo,
 * deliveryInfo and ErrorInfo are null on a new instance until assigned, so callers must check them
 * before reading nested fields.
 */
using LitJson;
using UnityEngine;


public class API_shop_execute : ApiParserBase
{
	public class result
	{
		public int resultCode;
		public string resultMessage;
		public buyItemInfo buyItemInfo;
		public int paymentId;
		public int CurrentVm;
		public int CurrentGem;
		public int CompensationGem;
		public string premiumDate;
		public API_common.deliveryInfo deliveryInfo;
		public API_common.errorInfo ErrorInfo;
	}

	public class buyItemInfo
	{
		public int SHOP_ITEM_CODE;
		public int ITEM_CODE;
		public string ITEM_NAME;
		public string FILE_PATH;
		public int AMOUNT;
		public int BEFORE_AMOUNT;
		public int BUY_PRICE;
	}
}
