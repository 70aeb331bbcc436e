/*
 * Holds premium offer data: catch copy, banner path, period, required gem count, item name, shop
 * item code and an int isEnable.
 */
using LitJson;
using UnityEngine;


public class API_shop_getPremiumInfo : ApiParserBase
{
	public class result
	{
		public string CatchCopy;
		public string BannerFilePath;
		public string premiumPeriod;
		public int requireGemCount;
		public string itemName;
		public int shopItemCode;
		public int isEnable;
	}
}
