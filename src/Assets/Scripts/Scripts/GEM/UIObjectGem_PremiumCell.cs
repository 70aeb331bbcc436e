using WeldaNex;
using UniRx;
using UnityEngine;

/// <summary>
/// An immutable pair of before and after texts that one premium cell displays.
/// </summary>
public class PremiumCellInfo
{
	public string BeforeItemText
	{
		get;
		private set;
	}

	public string AfterItemText
	{
		get;
		private set;
	}

	public PremiumCellInfo(string beforeItem, string afterItem)
	{
		BeforeItemText = beforeItem;
		AfterItemText = afterItem;
	}
}

/// <summary>
/// Shows one before/after text pair in a scrolling list. The scroll view passes a PremiumCellInfo
/// in through SetValue or CellInfo, and the subscription made in Start copies both texts into the
/// labels whenever a non-null value is set.
/// </summary>
public class UIObjectGem_PremiumCell : SACustomBehaviour, IScrollableCell<object>
{
	[SerializeField]
	private UILabel _labelItemBefore;

	[SerializeField]
	private UILabel _labelItemAfter;

	private UniRx.ReactiveProperty<PremiumCellInfo> _cellInfo = new UniRx.ReactiveProperty<PremiumCellInfo>();

	void IScrollableCell<object>.SetValue(object value)
	{
		// Any value that is not a PremiumCellInfo becomes null here, and the WhereNotNull filter
		// in Start then ignores it, so the labels keep their old text.
		_cellInfo.Value = (value as PremiumCellInfo);
	}

	object IScrollableCell<object>.GetValue()
	{
		return _cellInfo.Value;
	}

	Transform IScrollableCell<object>.GetTransform()
	{
		return base.CacheTransform;
	}

	public PremiumCellInfo CellInfo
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
		_cellInfo.WhereNotNull().Subscribe(delegate(PremiumCellInfo cellInfo)
		{
			_labelItemBefore.text = cellInfo.BeforeItemText;
			_labelItemAfter.text = cellInfo.AfterItemText;
		});
	}
}
