// The game's own page, missing from the first commit, written from its callers: the dialog that lists what a package in the shop holds before buying it.
using System;
using System.Collections;
using System.Text;
using UnityEngine;
using WeldaNex;

/// <summary>
/// パッケージ商品の内容ダイアログ。購入を押すと閉じてから購入のコールバックを呼ぶ
/// </summary>
public class UIPageGem_PackageDialog : UIAnimatorPageAppBase
{
	/// <summary>
	/// Resource ID that openDialog hands to whichever manager opens this dialog.
	/// </summary>
	private const string RES_ID_DIALOG = "RES_ID_UIPAGEGEM_PACKAGEDIALOG";

	[SerializeField]
	private UILabel _titleLabel;
	[SerializeField]
	private UILabel _itemListLabel;
	[SerializeField]
	private UILabel _priceLabel;
	[SerializeField]
	private UILabel _remainLabel;

	/// <summary>
	/// Filled once in UIInit; UIOnDelete reads _onBuy from it later, so it holds the buy callback
	/// for the life of the page.
	/// </summary>
	private Sender _sender;
	/// <summary>
	/// Set only by the buy buttons, and read in UIOnDelete, so the buy callback runs after the
	/// dialog has gone; any other way of closing never runs it.
	/// </summary>
	private bool _isBuy;

	private class Sender : SAUIContentBase.SenderBase
	{
		public API_shop_getList.shopItemInfo _shopItemInfo { get; set; }
		public Action _onBuy { get; set; }
		/// <summary>商品一覧を取得した時刻（UTC、残り時間の基準）</summary>
		public DateTime _callAPITime { get; set; }
	}

	protected override IEnumerator UIInit()
	{
		_sender = GetSenderObject<Sender>();
		var info = _sender._shopItemInfo;

		if (_titleLabel != null) { _titleLabel.text = info.ITEM_NAME; }
		if (_itemListLabel != null)
		{
			var builder = new StringBuilder();
			// Each set item becomes one line, "name ×amount unit", and the newline goes only
			// between entries: items A (3, 個) and B (1, 個) give "A ×3個\nB ×1個" with no trailing
			// newline.
			foreach (var setItem in info.SET_ITEM_LIST)
			{
				if (builder.Length > 0) { builder.Append("\n"); }
				builder.Append(setItem.ITEM_NAME).Append(" ×").Append(setItem.AMOUNT).Append(setItem.UNIT_NAME);
			}
			_itemListLabel.text = builder.ToString();
		}
		if (_priceLabel != null)
		{
			// Cash items show the price and its unit; every other shop division shows the ticket
			// cost instead, ticket name, " ×", amount and unit.
			_priceLabel.text = info.SHOP_DIV_CODE == (int)AppDefine.SHOP_DIV_CODE.CASH
				? info.PRICE + info.PRICE_UNIT_NAME
				: info.TICKET_ITEM_NAME + " ×" + info.TICKET_AMOUNT + info.TICKET_UNIT_NAME;
		}
		if (_remainLabel != null)
		{
			// REMAIN_SECOND is as of the list fetch, so the UTC seconds since _callAPITime come
			// off it: 3600 fetched 600 seconds ago leaves 3000, shown as "残り0日0時間50分". A zero or
			// negative REMAIN_SECOND leaves the label empty.
			_remainLabel.text = info.REMAIN_SECOND > 0 ? RemainText(info.REMAIN_SECOND - (DateTime.UtcNow - _sender._callAPITime).TotalSeconds) : string.Empty;
		}
		yield return 0;
	}

	static string RemainText(double seconds)
	{
		// Negative time is clamped to zero, and seconds are dropped, so 90061 seconds reads
		// 1日1時間1分.
		var span = TimeSpan.FromSeconds(Math.Max(0, seconds));
		return string.Format("残り{0}日{1}時間{2}分", span.Days, span.Hours, span.Minutes);
	}

	protected override void UIButtonClicked(UIButton btn)
	{
		switch (btn.name)
		{
		// Both buy names mark the purchase and then close; the callback itself waits for
		// UIOnDelete.
		case "btBuy":
		case "btYes":
			_isBuy = true;
			ContentRoot.BackPage();
			break;
		case "btClose":
		case "btNo":
			ContentRoot.BackPage();
			break;
		}
	}

	/// <summary>
	/// パッケージ内容ダイアログを開く
	/// </summary>
	public static bool openDialog(SAUIContentManager mng, API_shop_getList.shopItemInfo shopItemInfo, Action onBuy, DateTime callAPITime)
	{
		var sender = new Sender() { _shopItemInfo = shopItemInfo, _onBuy = onBuy, _callAPITime = callAPITime };
		var overFrameMng = mng as SAUIOverFrameManager;
		// Over-frame managers open the dialog over the current frame, other managers use PageOpen
		// with true; a failure is logged and returned to the caller.
		bool ret = overFrameMng != null ? overFrameMng.PageOpenOverFrame(RES_ID_DIALOG, sender) : mng.PageOpen(RES_ID_DIALOG, sender, true);
		if (!ret) { AppDebug.LogError("UIPageGem_PackageDialog.openDialog: ダイアログのオープンに失敗 item=" + shopItemInfo.ITEM_NAME); }
		return ret;
	}

	protected override void UIOnDelete()
	{
		base.UIOnDelete();
		// Runs after the base teardown, so the caller's purchase flow starts once this dialog is
		// removed.
		if (_isBuy && _sender != null && _sender._onBuy != null)
		{
			_sender._onBuy();
		}
	}

	protected override void GNaviSetting()
	{
	}
}
