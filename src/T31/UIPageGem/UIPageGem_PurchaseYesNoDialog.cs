// The game's own page, missing from the first commit, written from its callers: the yes/no dialog that confirms buying a shop item.
using System;
using System.Collections;
using UnityEngine;
using WeldaNex;

/// <summary>
/// 商品の購入確認ダイアログ。購入できない時は「はい」を押せない
/// </summary>
public class UIPageGem_PurchaseYesNoDialog : UIPageCommon_YesNoDialog
{
	private const string RES_ID_DIALOG = "RES_ID_UIPAGEGEM_PURCHASEYESNODIALOG";

	// ユニットの枠（レアリティ別）
	private const string UNIT_FRAME_SPRITE = "CommonUI_thumb_frame_0";

	[SerializeField]
	private UISprite _spriteFrame;

	/// <summary>
	/// Adds the item and whether it can be bought to the base dialog's Sender; UIInit casts the
	/// base _sender back to this type.
	/// </summary>
	protected class PurchaseSender : Sender
	{
		public API_shop_getList.shopItemInfo _shopItemInfo { get; set; }
		public bool _isEnable { get; set; }
	}

	protected override IEnumerator UIInit()
	{
		// The base dialog's init runs to its end first, and the frame and button below are applied
		// on top of it.
		yield return StartCoroutine(base.UIInit());

		var sender = _sender as PurchaseSender;
		// When opened with a plain Sender rather than through openDialog, the page behaves as the
		// base dialog.
		if (sender == null) { yield break; }

		if (_spriteFrame != null && sender._shopItemInfo != null)
		{
			// An empty frame name, returned for anything but heroes and creatures, hides the frame
			// sprite.
			string frameName = getUnitFrameResName(sender._shopItemInfo.ITEM_DIV_CODE, sender._shopItemInfo.RARE_RANK);
			_spriteFrame.gameObject.SetActive(!string.IsNullOrEmpty(frameName));
			_spriteFrame.spriteName = frameName;
		}

		// Inactive buttons are included, so btYes is disabled even if it is hidden at this moment.
		foreach (var button in GetComponentsInChildren<UIButton>(true))
		{
			if (button.name == "btYes") { button.isEnabled = sender._isEnable; }
		}
	}

	/// <summary>
	/// 購入確認ダイアログを開く
	/// </summary>
	public static bool openDialog(SAUIContentManager mng, API_shop_getList.shopItemInfo shopItemInfo, Action<bool> callback, bool isEnable)
	{
		var sender = new PurchaseSender()
		{
			_title = "購入確認",
			_message = CreateMessage(shopItemInfo, isEnable),
			_processingID = string.Empty,
			_callback = callback,
			_yesText = string.Empty,
			_noText = string.Empty,
			_shopItemInfo = shopItemInfo,
			_isEnable = isEnable
		};
		return OpenPage(mng, RES_ID_DIALOG, sender, sender._title, sender._message);
	}

	static string CreateMessage(API_shop_getList.shopItemInfo info, bool isEnable)
	{
		// The amount shown is AMOUNT plus BONUS_AMOUNT: 100 with a bonus of 20 reads "name ×120"
		// followed by the unit.
		string itemText = info.ITEM_NAME + " ×" + (info.AMOUNT + info.BONUS_AMOUNT) + (info.UNIT_NAME ?? string.Empty);
		string priceText = info.SHOP_DIV_CODE == (int)AppDefine.SHOP_DIV_CODE.CASH
			? info.PRICE + (info.PRICE_UNIT_NAME ?? string.Empty)
			: info.TICKET_ITEM_NAME + " ×" + info.TICKET_AMOUNT + (info.TICKET_UNIT_NAME ?? string.Empty);
		string message = itemText + "\nを" + priceText + "で購入しますか？";
		// The notice goes in a red color tag, closed by [-], after a blank line.
		if (!isEnable) { message += "\n\n[FF0000]現在は購入できません[-]"; }
		return message;
	}

	/// <summary>
	/// ユニットの枠のスプライト名（ユニットでなければ空）
	/// </summary>
	public static string getUnitFrameResName(int itemDivCode, int rareRank)
	{
		// Heroes always get frame suffix 0; creatures use integer division of the rank by 10, so
		// rank 35 gives "CommonUI_thumb_frame_03".
		if (itemDivCode == (int)API_item_div.HERO) { return UNIT_FRAME_SPRITE + "0"; }
		if (itemDivCode == (int)API_item_div.CREATURE) { return UNIT_FRAME_SPRITE + (rareRank / 10); }
		return string.Empty;
	}
}
