/*
 * Hosts the tab view and several per-type parts lists, handing each one the same parts list, cell
 * prefab and loader. It merges their click and color events into two observables of its own. The
 * tabs are set up once from a loaded sprite pair before any parts list is passed on.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using WeldaNex;
using System;

public class UIObject_PartsSettingView : SACustomBehaviour
{
	[SerializeField]
	UICommonObject_TabView _tabView;

    [SerializeField]
    List<UIObject_PartsListView> _partsListViewList;
    public List<UIObject_PartsListView> PartsListViewList { get { return _partsListViewList; } }

	public SAResourceLoadHelper _loader;
	bool _isForwardingSubscribed;

    Subject<EmblemParts_Editor> _onClickPartsCellSubject = new Subject<EmblemParts_Editor>();
    public IObservable<EmblemParts_Editor> OnClickPartsCellButton { get { return _onClickPartsCellSubject; } }
	
	Subject<EmblemParts_Editor> _onChangeColorSelector = new Subject<EmblemParts_Editor>();
    public IObservable<EmblemParts_Editor> OnChangeColorSelector { get { return _onChangeColorSelector; } }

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

    protected void Start ()
    {
		// Take(1) limits the tab setup to the first loaded pair. SelectMany then switches to the
		// parts list, so no list reaches the views before the tabs are started.
		Observable.CombineLatest(Observable.Take(Observable.CombineLatest(SAResourceManager.LoadSpritePairAsObservable("RES_ID_COMMONUI_TAB_BG_02_02", false), SAResourceManager.LoadSpritePairAsObservable("RES_ID_COMMONUI_TAB_BG_02_02", false), (x, y) => new { enableTabSprite = x, disableTabSprite = y }), 1).Do(zipedSpritePair =>
		{
			_tabView.StartTabManagement(zipedSpritePair.enableTabSprite, zipedSpritePair.disableTabSprite, 1, 1);
		}).SelectMany(_partsListProperty.WhereNotNull()), _cellPrefab.WhereNotNull(), (x, y) => new { partsList = x, cellPrefab = y })
			.Subscribe(zipedValue =>
        {
            _partsListViewList.ForEach(partsListView =>
            {
                partsListView._loader = _loader;
                partsListView.PartsList = zipedValue.partsList;
                partsListView.CellPrefab = zipedValue.cellPrefab;
                // The early return skips only the forwarding subscriptions for this view; data is
                // still pushed to every view on each update.
                if (_isForwardingSubscribed) return;
                partsListView.OnClickPartsCellButton.Subscribe(parts =>
                {
                    _onClickPartsCellSubject.OnNext(parts);
                });
				partsListView.OnChangeColorSelector.Subscribe(parts =>
				{
                    _onChangeColorSelector.OnNext(parts);
				});
            });
            // The flag is set after the first pass, so later list or prefab changes do not
            // subscribe again and each event is forwarded once.
            _isForwardingSubscribed = true;
        })
        .AddTo(this);
    }
}
