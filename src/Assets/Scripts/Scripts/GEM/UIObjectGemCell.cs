/*
 * Shows one shop entry in a scrolling list. The scroll view passes a shopItemInfo in through
 * SetValue or CellInfo, which stores it in a reactive property. The subscription made in Start
 * then redraws the price, name, end date, purchase limit, marks, frame and icon each time a
 * non-null value arrives. A value stored before Start is still drawn, because the property replays
 * its current value to the new subscriber.
 */
using WeldaNex;
using System;
using UniRx;
using UnityEngine;

public class UIObjectGemCell : SACustomBehaviour, IScrollableCell<object>
{
	[SerializeField]
	private UILabel _labelLimit;

	[SerializeField]
	private UILabel _salesPeriodLabel;

	[SerializeField]
	private UILabel _labelItem;

	[SerializeField]
	private UILabel _labelPrice;

	[SerializeField]
	private UISprite _thumbnail;

	[SerializeField]
	private UIButton _btnPurchase;

	[SerializeField]
	private GameObject _soldOutMark;

	[SerializeField]
	private GameObject _notEnoughMark;

	[SerializeField]
	private UISprite _spriteFrame;

	[SerializeField]
	private UISprite _sprBG;

	public SAResourceLoadHelper _loader;

	private UniRx.ReactiveProperty<API_shop_getList.shopItemInfo> _cellInfo = new UniRx.ReactiveProperty<API_shop_getList.shopItemInfo>();

	void IScrollableCell<object>.SetValue(object value)
	{
		_cellInfo.Value = (value as API_shop_getList.shopItemInfo);
	}

	object IScrollableCell<object>.GetValue()
	{
		return _cellInfo.Value;
	}

	Transform IScrollableCell<object>.GetTransform()
	{
		return base.CacheTransform;
	}

	/// <summary>
	/// The setter replaces any earlier purchase handlers with a single one. The handler reads
	/// _cellInfo when the button is clicked, not when it is assigned, so it always reports whatever
	/// entry the cell shows at that moment.
	/// </summary>
	public Action<API_shop_getList.shopItemInfo> OnClick
	{
		set
		{
			_btnPurchase.onClick.Clear();
			_btnPurchase.onClick.Add(new EventDelegate(delegate
			{
				value(_cellInfo.Value);
			}));
		}
	}

	public API_shop_getList.shopItemInfo CellInfo
	{
		get
		{
			return _cellInfo.Value;
		}
		set
		{
			_cellInfo.Value = value;
		}
	}

	private void Start()
	{
		// Holds the icon-wait subscription for the current entry. It is disposed when new info
		// arrives, so a slow load for the previous item cannot overwrite the thumbnail of a reused
		// cell.
		UniRx.CompositeDisposable disp = null;
		_cellInfo.WhereNotNull().Subscribe(delegate(API_shop_getList.shopItemInfo cellInfo)
		{
			if (disp != null)
			{
				disp.Dispose();
				disp = null;
			}
			disp = new UniRx.CompositeDisposable();
			// A money price takes precedence over a ticket price. When both PRICE and
			// TICKET_AMOUNT are zero, the label keeps its previous text.
			if (cellInfo.PRICE > 0)
			{
				_labelPrice.text = cellInfo.PRICE + cellInfo.PRICE_UNIT_NAME;
			}
			else if (cellInfo.TICKET_AMOUNT > 0)
			{
				_labelPrice.text = cellInfo.TICKET_ITEM_NAME + cellInfo.TICKET_AMOUNT + cellInfo.TICKET_UNIT_NAME;
			}
			_labelItem.text = ((cellInfo.DISPLAY_UNIT_NAME_FLG != 1) ? cellInfo.ITEM_NAME : (cellInfo.ITEM_NAME + " " + cellInfo.AMOUNT + cellInfo.UNIT_NAME));
			DateTime dateTime = DateTime.Parse(cellInfo.END_DATE);
			// If END_DATE parses to year 9999, the label shows "-" instead of a date.
			_salesPeriodLabel.text = ((dateTime.Year != 9999) ? dateTime.ToString("yyyy/MM/dd HH:mmまで") : "-");
			CheckEnable(cellInfo);
			string iconResID = "RES_ID_I" + cellInfo.FILE_PATH + "_ICON";
			_loader.Request<SAResourceManager.SpritePair>(iconResID);
			SAUtility.waitConditionsCompleteObservable(() => _loader.IsLoaded(iconResID)).Subscribe(delegate
			{
				_loader.Get<SAResourceManager.SpritePair>(iconResID).SetSprite(_thumbnail);
			})
				.AddTo(disp)
				.AddTo(this);
			// A MAX_TOTAL_BUY_COUNT of zero hides the limit label. Otherwise it shows the
			// remaining count, for example MAX 5 and TOTAL 2 give "3/5".
			_labelLimit.cachedGameObject.SetActive(cellInfo.MAX_TOTAL_BUY_COUNT != 0);
			_labelLimit.text = $"[ffb400]購入可能回数[-] {cellInfo.MAX_TOTAL_BUY_COUNT - cellInfo.TOTAL_BUY_COUNT}/{cellInfo.MAX_TOTAL_BUY_COUNT}";
			// The item is sold out only when a limit exists and TOTAL_BUY_COUNT has reached it.
			// The not-enough mark is suppressed while sold out, so at most one of the two marks is
			// visible.
			bool isSoldOut = cellInfo.MAX_TOTAL_BUY_COUNT != 0 && cellInfo.MAX_TOTAL_BUY_COUNT <= cellInfo.TOTAL_BUY_COUNT;
			_soldOutMark.SetActive(isSoldOut);
			_notEnoughMark.SetActive(!isSoldOut && cellInfo.TICKET_AMOUNT > cellInfo.OWNER_TICKET_AMOUNT);
			string unitFrameResName = UIPageGem_PurchaseYesNoDialog.getUnitFrameResName(cellInfo.ITEM_DIV_CODE, cellInfo.RARE_RANK);
			_spriteFrame.gameObject.SetActive(!string.IsNullOrEmpty(unitFrameResName));
			_spriteFrame.spriteName = unitFrameResName;
		});
	}

	public void ClearCellInfo()
	{
		_labelPrice.text = string.Empty;
		_labelItem.text = string.Empty;
		_thumbnail.gameObject.SetActive(false);
	}

	/// <summary>
	/// The button is always left clickable. Only the background tint reflects IS_ENABLE: the
	/// default colour for 1, the disabled colour otherwise.
	/// </summary>
	public void CheckEnable(API_shop_getList.shopItemInfo cellInfo)
	{
		_btnPurchase.isEnabled = true;
		_sprBG.color = ((cellInfo.IS_ENABLE == 1) ? _btnPurchase.defaultColor : _btnPurchase.disabledColor);
	}
}
