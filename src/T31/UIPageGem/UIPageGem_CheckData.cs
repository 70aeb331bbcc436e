// The game's own helper, missing from the first commit, written from its callers: checks whether a shop item can be bought now.
using System;
using System.Globalization;

/// <summary>
/// ショップ商品のデータチェック
/// </summary>
public static class UIPageGem_CheckData
{
	const string DATE_FORMAT = "yyyy-MM-dd HH:mm:ss";

	/// <summary>
	/// 現時点で購入できない商品ならtrue（販売期間外、購入回数の上限に達している）
	/// </summary>
	public static bool CheckShopItem(API_shop_getList.shopItemInfo shopItemInfo)
	{
		if (shopItemInfo == null) { return true; }

		DateTime now = DateTime.Now;
		DateTime date;
		if (TryParseDate(shopItemInfo.START_DATE, out date) && now < date) { return true; }
		if (TryParseDate(shopItemInfo.END_DATE, out date) && date < now) { return true; }

		return shopItemInfo.MAX_TOTAL_BUY_COUNT > 0 && shopItemInfo.TOTAL_BUY_COUNT >= shopItemInfo.MAX_TOTAL_BUY_COUNT;
	}

	static bool TryParseDate(string text, out DateTime date)
	{
		date = default(DateTime);
		return !string.IsNullOrEmpty(text) && DateTime.TryParseExact(text, DATE_FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
	}
}
