using UnityEngine;
using WeldaNex;

/// <summary>
/// ショップ一覧Cell.
/// </summary>
public class UIObjectShop_ShopCell : WeldaNex.SACustomBehaviour {

	/// <summary>
	/// ジェム数のラベル.
	/// </summary>
	[SerializeField]
	private UILabel _labelJem;
	/// <summary>
	/// 値段のラベル.
	/// </summary>
	[SerializeField]
	private UILabel _labelPrice;


	/// <summary>
	/// _labelJem is given ITEM_NAME as its text, and _labelPrice is given PRICE formatted with
	/// plain ToString.
	/// </summary>
	public void Start(){}

	/// <summary>
	/// セットアップ.
	/// </summary>
	/// <param name="shopInfo">Shop info.</param>
	public void SetUp(API_shop_getList.shopItemInfo shopInfo){
		this._labelJem.text = shopInfo.ITEM_NAME;
		this._labelPrice.text = shopInfo.PRICE.ToString();
	}
}
