// The game's own page, missing from the first commit, written from its callers: the premium membership dialog, which shows the premium item and leads to buying it in the shop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UniRx;
using WeldaNex;

/// <summary>
/// プレミアム加入ダイアログ。ショップからプレミアム商品を探して表示し、購入はショップ（UIPageGem）で行う
/// </summary>
public class UIPageGem_Premium : UIAnimatorPageAppBase
{
	private const string RES_ID_DIALOG = AppManager.RESOURCE_ID_UIPAGEGEM_PREMIUM;

	[SerializeField]
	private UILabel _catchCopyLabel;
	[SerializeField]
	private UILabel _detailLabel;
	[SerializeField]
	private UILabel _priceLabel;
	[SerializeField]
	private UILabel _dateLabel;

	/// <summary>
	/// Falls back to a new Sender, so a page opened without one has _shopItemCode 0 and _isFromShop
	/// false.
	/// </summary>
	private Sender _sender;
	/// <summary>
	/// Stays null until the list arrives, and when no item matches; the buy button is then left
	/// disabled.
	/// </summary>
	private API_shop_getList.shopItemInfo _premiumItem;

	private class Sender : SAUIContentBase.SenderBase
	{
		/// <summary>表示するプレミアム商品（0ならショップのプレミアム商品）</summary>
		public int _shopItemCode { get; set; }
		/// <summary>ショップ（UIPageGem）から開いた時true</summary>
		public bool _isFromShop { get; set; }
	}

	protected override IEnumerator UIInit()
	{
		// Senderなしでも開かれる（その時はショップのプレミアム商品）
		_sender = GetSenderObject<Sender>() ?? new Sender();

		// Both the success and the error handler set this flag, so the wait loop below ends even
		// when the request fails.
		bool isLoaded = false;
		SAManagerBase<AppWWWManager>.Instance.callWebAPIAsObservable<API_shop_getList.result>(new Dictionary<string, string> { { "platform_div", "2" } })
			.Subscribe(result =>
			{
				// A nonzero code picks the item with that SHOP_ITEM_CODE; zero picks the first
				// item whose IS_PREMIUM_CONTRACT is 1, so with code 0 and a list [normal item,
				// premium item] the premium item is chosen.
				_premiumItem = result.shopItem.FirstOrDefault(item => _sender._shopItemCode != 0 ? item.SHOP_ITEM_CODE == _sender._shopItemCode : item.IS_PREMIUM_CONTRACT == 1);
				SetText(_catchCopyLabel, result.PREMIUM_CATCH_COPY);
				// A null or empty PREMIUM_DATE clears the label instead of showing "期間：まで".
				SetText(_dateLabel, string.IsNullOrEmpty(result.PREMIUM_DATE) ? string.Empty : "期間：" + result.PREMIUM_DATE + "まで");
				if (_premiumItem != null)
				{
					SetText(_detailLabel, _premiumItem.ITEM_DETAIL);
					SetText(_priceLabel, _premiumItem.PRICE + _premiumItem.PRICE_UNIT_NAME);
				}
				isLoaded = true;
			}, _ => isLoaded = true).AddTo(this);

		// UIInit does not end until the list request has answered, so the page's init waits on the
		// network.
		while (!isLoaded) { yield return 0; }
		// Buy is enabled only when an item was found and its IS_ENABLE is 1; after a failed
		// request it stays disabled.
		setButtonActive("btBuy", _premiumItem != null && _premiumItem.IS_ENABLE == 1);
	}

	static void SetText(UILabel label, string text)
	{
		if (label != null) { label.text = text ?? string.Empty; }
	}

	protected override void UIButtonClicked(UIButton btn)
	{
		switch (btn.name)
		{
		case "btBuy":
			Buy();
			break;
		case "btClose":
		case "btnClose":
			ContentRoot.BackPage();
			break;
		}
	}

	/// <summary>
	/// 購入：ショップから開いた時はショップで購入し、そうでなければショップを開く
	/// </summary>
	void Buy()
	{
		// The item and shop are taken before BackPage, because the action below runs only after
		// this page has closed.
		var item = _premiumItem;
		// The existing shop under ContentRoot is looked up only when the dialog was opened from
		// the shop; in any other case a new shop page is opened instead.
		var shop = _sender._isFromShop ? ContentRoot.GetComponentInChildren<UIPageGem>() : null;
		ContentRoot.BackPage();
		// Waits for the content root to go idle, so the purchase or the shop starts after the
		// close transition.
		SAUtility.waitConditionsComplete(() => ContentRoot.IsStateIdle, () =>
		{
			if (shop != null)
			{
				shop.ItemPurchase(item);
			}
			else
			{
				// Opens the shop on the cash item tab; the item is not passed on, so the player
				// picks it there.
				ContentRoot.PageOpen(AppManager.RESOURCE_ID_UIPAGEGEM, new UIPageGem.Sender() { CurrentTabDiv = UIPageGem.TAB_LIST.CASH_ITEM }, true);
			}
		});
	}

	/// <summary>
	/// プレミアム加入ダイアログを開く
	/// </summary>
	public static bool OpenDialog(SAUIContentManager mng, int shopItemCode, bool isFromShop = false)
	{
		var sender = new Sender() { _shopItemCode = shopItemCode, _isFromShop = isFromShop };
		var overFrameMng = mng as SAUIOverFrameManager;
		// Over-frame managers open the dialog over the current frame, others use PageOpen with
		// true; a failure is logged and returned.
		bool ret = overFrameMng != null ? overFrameMng.PageOpenOverFrame(RES_ID_DIALOG, sender) : mng.PageOpen(RES_ID_DIALOG, sender, true);
		if (!ret) { AppDebug.LogError("UIPageGem_Premium.OpenDialog: ダイアログのオープンに失敗 shopItemCode=" + shopItemCode); }
		return ret;
	}

	protected override void GNaviSetting()
	{
	}
}
