/*
 * Shows one component item of a set product, its name with amount and an icon, in a scrolling
 * list. A setItemInfo arrives through SetValue or SetItemInfo. The subscription made in Start
 * writes the label, then requests the icon sprite and applies it to _itemSprite once the loader
 * reports it loaded.
 */
using WeldaNex;
using UniRx;
using UnityEngine;

public class UIObject_ProductInfoCell : SACustomBehaviour, IScrollableCell<object>
{
	[SerializeField]
	private UISprite _itemSprite;

	[SerializeField]
	private UILabel _itemLabel;

	public SAResourceLoadHelper _loader;

	private ReactiveProperty<API_shop_getList.setItemInfo> _setItemInfoProperty = new ReactiveProperty<API_shop_getList.setItemInfo>();

	void IScrollableCell<object>.SetValue(object value)
	{
		_setItemInfoProperty.Value = (value as API_shop_getList.setItemInfo);
	}

	object IScrollableCell<object>.GetValue()
	{
		return _setItemInfoProperty.Value;
	}

	Transform IScrollableCell<object>.GetTransform()
	{
		return base.CacheTransform;
	}

	public API_shop_getList.setItemInfo SetItemInfo
	{
		get
		{
			return _setItemInfoProperty.Value;
		}
		set
		{
			_setItemInfoProperty.Value = value;
		}
	}

	private void Start()
	{
		// Tracks the pending icon wait for the current item. It is disposed on each new value, so
		// only the latest item's icon gets applied.
		CompositeDisposable disp = null;
		_setItemInfoProperty.WhereNotNull().Subscribe(delegate(API_shop_getList.setItemInfo setItemInfo)
		{
			if (disp != null)
			{
				disp.Dispose();
				disp = null;
			}
			disp = new CompositeDisposable();
			// The amount and unit follow the name, for example name, a space, then 10 and the unit
			// text.
			_itemLabel.text = setItemInfo.ITEM_NAME + " " + setItemInfo.AMOUNT + setItemInfo.UNIT_NAME;
			string iconResID = "RES_ID_I" + setItemInfo.FILE_PATH + "_ICON";
			_loader.Request<SAResourceManager.SpritePair>(iconResID);
			SAUtility.waitConditionsCompleteObservable(() => _loader.IsLoaded(iconResID)).Subscribe(delegate
			{
				_loader.Get<SAResourceManager.SpritePair>(iconResID).SetSprite(_itemSprite);
			})
				.AddTo(disp)
				.AddTo(this);
		});
	}
}
