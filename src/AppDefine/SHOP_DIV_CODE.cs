// The game's own definition, missing from the first commit, written from its callers: the shop division codes of API_shop_getList.shopItemInfo.SHOP_DIV_CODE (numbers from UIPageGem's comments).
namespace AppDefine
{
	/// <summary>
	/// The explicit numbers must equal SHOP_DIV_CODE in shop list entries. No member has the value
	/// 2.
	/// </summary>
	public enum SHOP_DIV_CODE
	{
		CASH = 1,
		ITEM = 3,
		MEDAL = 4,
	}
}
