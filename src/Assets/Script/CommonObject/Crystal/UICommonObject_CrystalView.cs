/*
 * Fills a fixed set of crystal cells from a list: each non-null list assigned to CrystalInfoList
 * is paired with the serialized cells by WrapedZip, and each pair sets that cell's info, which
 * triggers the cell's own display update.
 */
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using WeldaNex;

public class UICommonObject_CrystalView : AppCustomBehaviour {

	private ReactiveProperty<List<CrystalInfo>> _crystalInfoListProperty = new ReactiveProperty<List<CrystalInfo>>();

	[SerializeField]
	private List<UICommonObject_CrystalCell> _cellList = new List<UICommonObject_CrystalCell>();

	public List<CrystalInfo> CrystalInfoList
	{
		get { return _crystalInfoListProperty.Value; }
		set
		{
			_crystalInfoListProperty.Value = value;
		}
	}

	void Start()
	{
		// A null list is ignored, which leaves the cells as they were.
		_crystalInfoListProperty.WhereNotNull()
			.Subscribe(crystalInfoList => {

				_cellList.WrapedZip(crystalInfoList)
					.ForEach(zipedValue => {
					zipedValue.First.CrystalInfo = zipedValue.Second;
				});

		});
	}
}
