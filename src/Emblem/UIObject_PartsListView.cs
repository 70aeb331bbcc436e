/*
 * Fills one scroll list with the parts of a single PartsType and shows how many color variants of
 * those parts are owned. It waits for both a parts list and a cell prefab and rebuilds the list
 * each time either one changes. Cell clicks and color selector clicks are forwarded out through
 * its own observables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using WeldaNex;
using SpritePair = WeldaNex.SAResourceManager.SpritePair;

public class UIObject_PartsListView : SACustomBehaviour
{
	[SerializeField]
	UIPageEmblemEditor _parentPage;

    [SerializeField]
	EmblemParts.PARTS_TYPE _listType;
	public EmblemParts.PARTS_TYPE ListType { get { return _listType; } }
	[SerializeField]
	UILabel _numLabel;
	[SerializeField]
	UITemplate_ScrollViewGenerator _scrollViewGenerator;
	UIObject_ColorSelector _colorSelector;
	public UIObject_ColorSelector ColorSelector
	{
		get{ return _colorSelector; }
		set{ _colorSelector = value; }
	}

	public SAResourceLoadHelper _loader;

	Subject<EmblemParts_Editor> _onClickPartsCellSubject = new Subject<EmblemParts_Editor>();
	public IObservable<EmblemParts_Editor> OnClickPartsCellButton { get { return _onClickPartsCellSubject; } }

	Subject<EmblemParts_Editor> _onChangeColorSelectorSubject = new Subject<EmblemParts_Editor>();
	public IObservable<EmblemParts_Editor> OnChangeColorSelector { get { return _onChangeColorSelectorSubject; } }

	ReactiveProperty<List<EmblemParts_Editor>> _partsListProperty = new ReactiveProperty<List<EmblemParts_Editor>>();
    public List<EmblemParts_Editor> PartsList
    {
        get { return _partsListProperty.Value; }
        set { _partsListProperty.Value = value; }
    }
    ReactiveProperty<GameObject> _cellPrefab = new ReactiveProperty<GameObject>();
    public GameObject CellPrefab
    {
        get { return _cellPrefab.Value; }
        set { _cellPrefab.Value = value; }
    }

    protected void Start()
    {
		// Start overwrites any ColorSelector set earlier with the first one found among the
		// children, so such a child must exist.
		_colorSelector = GetComponentInChildren<UIObject_ColorSelector>();
		_colorSelector.OnClickColorButton.Subscribe(parts =>
		{
			_onChangeColorSelectorSubject.OnNext(parts);
		});

        CompositeDisposable disposable = null;
        // CombineLatest emits again whenever either the list or the prefab changes, once both are
        // non-null. Only parts whose PartsType equals _listType are kept.
        Observable.CombineLatest(_partsListProperty.WhereNotNull(), _cellPrefab.WhereNotNull(), (x, y) => new { partsList = x.Where(xv => xv.PartsType == this._listType).ToList(), cellPrefab = y })
        .Subscribe(zipedValue =>
        {
            // Disposing the previous round cancels a setup that is still waiting below, so only
            // the latest list and prefab are applied.
            if (disposable != null)
            {
                disposable.Dispose();
            }
            disposable = new CompositeDisposable();

			// Setup waits until the generator is active in the hierarchy. The condition also ends
			// the wait if the generator is destroyed, and the Where then skips setup.
			SAUtility.waitConditionsCompleteObservable(() => _scrollViewGenerator == null || _scrollViewGenerator.CacheGameObject.activeInHierarchy)
				.Where(a => _scrollViewGenerator != null)
				.Subscribe(a =>
			{
					_scrollViewGenerator.SetUp(zipedValue.cellPrefab, zipedValue.partsList.Cast<object>().ToList(), _loader.Get<SpritePair>("RES_ID_COMMONUI_DECO_SCROLL_01"), null);

                _scrollViewGenerator.ScrollCellGenerator.CellList.Select(cell => cell as UIObject_PartsCell).ForEach(cell =>
                {
                    // Only cells that are not selected at setup time get a click handler.
                    if (!cell.IsSelected)
                    {
                        cell.OnClickButton
                            .Subscribe(parts =>
                        {
                            cell.PartInfoProperty = parts;
                            _onClickPartsCellSubject.OnNext(parts);
                        });
                    }
                });

                // Counts owned color entries, not parts: two parts with three and one owned colors
                // give 4.
                var numHaving = 0;
                foreach (var p in zipedValue.partsList)
                {
                    foreach (var pCol in p.PartsColorList)
                    {
                        if (pCol.OWNER_FLG != 0)
                        {
                            numHaving += 1;
                        }
                    }
                }
                _numLabel.text = numHaving.ToString();
			})
            .AddTo(disposable)
            .AddTo(_scrollViewGenerator);

        });
    }
}
