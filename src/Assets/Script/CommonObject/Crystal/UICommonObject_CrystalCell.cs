/*
 * Shows one crystal: when non-null info is set, Start's subscription loads the item sprite and
 * writes the count with a unit suffix. The previous info's sprite subscription is disposed first,
 * so a late load for older info cannot overwrite the new one.
 */
using System;
using UnityEngine;
using UniRx;
using WeldaNex;

public class UICommonObject_CrystalCell : AppCustomBehaviour
{
	private ReactiveProperty<CrystalInfo> _crystalInfoProperty = new ReactiveProperty<CrystalInfo>();

	[SerializeField]
	private UISprite _crystalSprite;
	[SerializeField]
	private UILabel _countLabel;

	public CrystalInfo CrystalInfo
	{
		get { return _crystalInfoProperty.Value; }
		set
		{
			_crystalInfoProperty.Value = value;
		}
	}

	private void Start()
	{
		CompositeDisposable disposable = null;

		_crystalInfoProperty.WhereNotNull()
			.Subscribe(crystalInfo => {

				if (disposable != null)
				{
					disposable.Dispose();
					disposable = null;
				}
				disposable = new CompositeDisposable();

				crystalInfo.GetCacheItemSpritePairObservable()
					.Subscribe(spritePair => {
						spritePair.SetSprite(_crystalSprite);
					})
					.AddTo(_crystalSprite)
					.AddTo(disposable);

				_countLabel.text = crystalInfo.Count + "個";

		});
	}
}
