/*
 * Builds a library page with two lists, fetched from the web API for lib_div 1 and 2 and shown in
 * separate scroll views under two tabs, plus a third scroll view for sorted or
 * acquisition-filtered results. UIInit loads the prefabs and then runs one sequential stream: unit
 * settings, then the lib_div 1 list, then the lib_div 2 list. When it completes, it builds both
 * scroll views, selects tab 0 through changeTabDiv and attaches thumbnail click handlers.
 * changeTabDiv points _showLibDataDefaultList at the active tab's data and clears isSorted. The
 * sort dialog, the acquisition toggle and thumbnail lookup all read that shared state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using WeldaNex;
using UniRx;

public class UIPageOther_Library : UIPageAppBase
{
	/// <summary>
	/// Navigation parameters for this page; GNaviSetting uses a non-empty BackPageResId in place of
	/// the default back target.
	/// </summary>
	public class Sender : SAUIContentBase.SenderBase
	{
		public string BackPageResId
		{
			get;
			set;
		}
	}

	/// <summary>
	/// Only ACQUISITION is tested in this page, by the acquisition filter.
	/// </summary>
	public enum GET_DIV
	{
		DISCOVERY = 0,
		ACQUISITION,
		UNDISCOVERD,
	}

	/// <summary>
	/// Values are cast to int to serve as tab index and tab number; changeTabDiv treats 1 (LIMITED)
	/// as the limited list and any other number as the normal list.
	/// </summary>
	public enum TAB_LIST
	{
		NORMAL = 0,
		LIMITED,
	}

	private const string RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL = "RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL";
	private const string RES_ID_UIOBJECT_LIBRARYCELL = "RES_ID_UIOBJECT_LIBRARYCELL";
	private const string RES_ID_UIPAGEOTHER_LIBRARYDETAIL = "RES_ID_UIPAGEOTHER_LIBRARYDETAIL";
	[SerializeField]
	private UICommonObject_TabList4		_tabListObject;
	[SerializeField]
	private UITemplate_ScrollViewGenerator _scrollRoot;
	[SerializeField]
	private UITemplate_ScrollViewGenerator _limitedScrollRoot;
	[SerializeField]
	private UITemplate_ScrollViewGenerator _sortedScrollRoot;

	[SerializeField]
	private UILabel		_acquisitionLabel;
	[SerializeField]
	private UISprite	_noticeSprite;
	[SerializeField]
	private UILabel		_noticeLabel;
	[SerializeField]
	private UILabel		_drowModeLabel;


	[SerializeField]
	private UIObjectFormation_ButtonOnOff _btFilterAcquistionToggle;

	/// <summary>
	/// Set in UIInit and may be null, so GNaviSetting checks it before use.
	/// </summary>
	Sender _sender;

	API_library_getListSetting.ownerInfo _normalOwnerInfo;
	API_library_getListSetting.ownerInfo _limitedOwnerInfo;

	List<LibraryInfo> _normalLibInfoList;
	List<LibraryInfo> _limitedLibInfoList;
	List<LibraryInfo> _sortedLibInfoList;
	/// <summary>
	/// True once the sort dialog returns a list, and cleared by every tab change; it picks which
	/// list the acquisition filter narrows.
	/// </summary>
	bool isSorted = false;

	int	_currentTabDiv;
	List<LoadSequenceHandler>		_loadSequenceHandlerList = new List<LoadSequenceHandler>();
	List<API_library_getList.LibInfo>				_normalLibList = new List<API_library_getList.LibInfo>();
	List<API_library_getList.LibInfo>				_limitedLibList = new List<API_library_getList.LibInfo>();
	List<UIObjectLibraryCell>						_scrollCellList = new List<UIObjectLibraryCell>();
	List<UIObjectLibraryCell>						_limitedScrollCellList = new List<UIObjectLibraryCell>();
	List<UIObjectLibraryCell>						_sortedScrollCellList = new List<UIObjectLibraryCell>();
	/// <summary>
	/// Holds the same list instance as the active tab's info list, not a copy; it is the input to
	/// the sort dialog and the lookup table for thumbnail clicks.
	/// </summary>
	List<LibraryInfo> _showLibDataDefaultList = new List<LibraryInfo>();
	List<UIObjectLibraryCell>						_cellList = new List<UIObjectLibraryCell>();

	List<UICommonObject_TabList4.TabObject>			_tabList = new List<UICommonObject_TabList4.TabObject>();
	Dictionary<TAB_LIST, string>					_tabLabelList = new Dictionary<TAB_LIST, string>()
	{
		{TAB_LIST.NORMAL, "通常"},
		{TAB_LIST.LIMITED, "期間限定"},
	};

	private static readonly Dictionary<UIObjectLibraryCell.DrowMode, string> DispDrowModeText = new Dictionary<UIObjectLibraryCell.DrowMode, string>
	{
		{ UIObjectLibraryCell.DrowMode.Number, "No" },
		{ UIObjectLibraryCell.DrowMode.Cost, "コスト" },
		{ UIObjectLibraryCell.DrowMode.Spd, "SPD" },
	};
	/// <summary>
	/// Starts at Number; every change is pushed by the UIInit subscription to the label and to all
	/// three cell lists.
	/// </summary>
	private UniRx.ReactiveProperty<UIObjectLibraryCell.DrowMode> _drawModeProperty = new UniRx.ReactiveProperty<UIObjectLibraryCell.DrowMode>(UIObjectLibraryCell.DrowMode.Number);

	protected override System.Collections.IEnumerator UIInit ()
	{
		_sender = GetSenderObject<Sender>();

		_btFilterAcquistionToggle.SetOff();
		_noticeSprite.gameObject.SetActive(false);

		ContentRoot.LoadRequest (RES_ID_UIOBJECT_LIBRARYCELL);
		ContentRoot.LoadRequest (RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL);
		ContentRoot.LoadRequest<SAResourceManager.SpritePair>("RES_ID_COMMONUI_DECO_SCROLL_01");
		// Resources must finish loading before GetResource is called in the completion handler
		// below.
		while (ContentRoot.IsLoadEnd == false)
		{
			yield return 0;
		}

		// Drowモード切り替えプロパティ
		_drawModeProperty.Subscribe(drowMode =>
		{
			// A ReactiveProperty sends its current value on subscription, so the label shows the
			// Number text before any cell exists; at that point the cell lists are still empty.
			_drowModeLabel.text = DispDrowModeText[drowMode];
			_scrollCellList.ForEach(cell => cell.DrawMode = drowMode);
			_limitedScrollCellList.ForEach(cell => cell.DrawMode = drowMode );
			_sortedScrollCellList.ForEach(cell => cell.DrawMode = drowMode );
		});

		var settingStream = Observable.Concat(Observable.Concat(AppWWWManager.Instance.callWebAPIAsObservable<API_unit_getListSetting.result>(new Dictionary<string, string>()
		{
			{"PostTime", DateTime.UtcNow.ToString() },
		}).OnErrorRetry().ForEachAsync(result =>
		{
			ContentRoot.Stack.set(result);
		}), CreateGetUnitListObservable(1, setting =>
		{
			_normalOwnerInfo = setting.ownerInfo;
		}).ForEachAsync(result =>
		{
			_normalLibList = result.LibList;
			_normalLibInfoList = _normalLibList.Select(info => LibraryInfoMapper.ToLibraryInfo(info, Loader)).ToList();

		})), CreateGetUnitListObservable(2, setting =>
		{
			_limitedOwnerInfo = setting.ownerInfo;
		}).ForEachAsync(result =>
		{
			_limitedLibList = result.LibList;
			_limitedLibInfoList = _limitedLibList.Select(info => LibraryInfoMapper.ToLibraryInfo(info, Loader)).ToList();
		})).DoOnCompleted(() =>
		{
			// 通常リストのセットアップ
			if (_normalLibList.Count > 0)
			{
				// Each view is built only when its list has entries; otherwise its cells are never
				// generated, and onCompleted checks the same condition.
				_scrollRoot.gameObject.SetActive(true);
				_scrollRoot.SetUp(ContentRoot.GetResource<GameObject>(RES_ID_UIOBJECT_LIBRARYCELL),
					_normalLibInfoList.Cast<object>().ToList(),
					ContentRoot.GetResource<SAResourceManager.SpritePair>("RES_ID_COMMONUI_DECO_SCROLL_01"));

				_scrollCellList = _scrollRoot.ScrollCellGenerator.CellList.Select(cell => cell as UIObjectLibraryCell).ToList();
				_scrollCellList.ForEach(cell => cell.DrawMode = _drawModeProperty.Value);
				_scrollCellList.ForEach(cell => cell.ThumbnailPrefab = ContentRoot.GetResource<GameObject>(RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL));

			}

			// 期間限定リストのセットアップ
			if (_limitedLibList.Count > 0)
			{
				_limitedScrollRoot.gameObject.SetActive(true);
				_limitedScrollRoot.SetUp(ContentRoot.GetResource<GameObject>(RES_ID_UIOBJECT_LIBRARYCELL),
					_limitedLibInfoList.Cast<object>().ToList(),
					ContentRoot.GetResource<SAResourceManager.SpritePair>("RES_ID_COMMONUI_DECO_SCROLL_01"));

				_limitedScrollCellList = _limitedScrollRoot.ScrollCellGenerator.CellList.Select(cell => cell as UIObjectLibraryCell).ToList();
				_limitedScrollCellList.ForEach(cell => cell.DrawMode = _drawModeProperty.Value);
				_limitedScrollCellList.ForEach(cell => cell.ThumbnailPrefab = ContentRoot.GetResource<GameObject>(RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL));

				// The limited view is activated for setup and hidden again, so that
				// changeTabDiv(0) can choose which view is visible.
				_limitedScrollRoot.gameObject.SetActive(false);
			}

			// タブリスト初期化
			changeTabDiv(0);

			// Must run after SetUp, because it attaches click handlers to the generated cells.
			onCompleted();
		});

		// タブデータの作成
		foreach (var tab in _tabLabelList)
		{
			// A tab with IsEnable false is the selected one, so NORMAL starts selected, matching
			// changeTabDiv(0).
			var isEnable = true;
			if (tab.Key == TAB_LIST.NORMAL)
			{
				isEnable = false;
			}
			_tabList.Add(new UICommonObject_TabList4.TabObject(_tabListObject.GetTab((int)tab.Key), tab.Value, (int)tab.Key, isEnable));
		}
		_tabList.ForEach(tab => tab.Tab4._dsableTextColor = new Color(1.0f, 0.70588236f, 0.0f, 1f));
		_tabListObject.InitTabList(_tabList);

		// Tabs are already in _tabList here, which changeTabDiv needs when the stream completes;
		// the page init waits for the whole stream.
		yield return settingStream.ToAwaitableEnumerator();
	}

	/// <summary>
	/// Fetches the list setting, passes it to callback, then loads the entries in pages of
	/// setting.getNum. Numbers counted from 1 are grouped by getNum, and the first of each group
	/// becomes the offset; with getNum 10 the offsets are 1, 11, 21 and so on. The pages are
	/// requested in parallel and joined into one result. If total is 0, no page is requested and an
	/// empty list is returned.
	/// </summary>
	private static IObservable<API_library_getList.result> CreateGetUnitListObservable(int lib_div, Action<API_library_getListSetting.result> callback)
	{
		return AppWWWManager.Instance.callWebAPIAsObservable<API_library_getListSetting.result>(new Dictionary<string, string>()
		{
			{"PostTime", DateTime.UtcNow.ToString()},
			{"lib_div", lib_div.ToString()},
		}).OnErrorRetry().Do(callback).SelectMany(setting =>
		{
			if(setting.total > 0)
				return EnumerableGenerator.Range(1, setting.total).Buffer(setting.getNum)
					.Select(bufferedNum => bufferedNum.First()) // offset
					.Select(bufferOffset =>
					{
						return AppWWWManager.Instance.callWebAPIAsObservable<API_library_getList.result>(new Dictionary<string, string>()
						{
							{"lib_div", lib_div.ToString()},
							{"offset", bufferOffset.ToString()},
							{"limit", setting.getNum.ToString()},
						}).OnErrorRetry().Select(result => new { result, startNum = bufferOffset });
					}).Merge().ToArray().Select(array =>
					{
						// Merge yields pages in arrival order; sorting by the start number
						// restores page order before the lists are joined.
						return array.OrderBy(info => info.startNum).Select(info => info.result);
					}).Select(resultList =>
					{
						return new API_library_getList.result()
						{
							LibList = resultList.Select(result => result.LibList).Aggregate((l1, l2) =>
							{
								// Aggregate has at least one page here because total > 0 gives at
								// least one group.
								return l1.Concat(l2).ToList();
							})
						};
					});
			else
				return Observable.Return(new API_library_getList.result()
				{ LibList = new List<API_library_getList.LibInfo>() });
		});
	}

	protected override void GNaviSetting()
	{
		AppGNaviStaticParam.Instance.SetDrawMode(AppGNaviStaticParam.DRAW_MODE.GENERAL);

		// 戻るボタン設定.
		string naviBackPageResID = "RES_ID_UISCREENMYPAGE";
		// Falls back to my page when the sender is absent or gives an empty id.
		if (_sender != null && string.IsNullOrEmpty(_sender.BackPageResId) == false)
		{
			naviBackPageResID = _sender.BackPageResId;
		}
		AppGNaviStaticParam.Instance.SetBackButton_ScreenMoveTarget (naviBackPageResID);
	}

	/// <summary>
	/// Buttons are identified by name. The tab loop after the switch also compares names, so a tab
	/// button runs changeTabDiv, plays its own sound and is not handled by the switch.
	/// </summary>
	protected override void UIButtonClicked(UIButton btn)
	{
		//	ボタンでの分岐
		switch (btn.name)
		{
			// ソートボタン
			case "btSort":
				// The dialog sorts the active tab's data. The callback applies the acquisition
				// filter again if it is on, then replaces the view with the sorted one.
				UIPageOther_LibrarySort.OpenDialog(ContentRoot, _showLibDataDefaultList, sortedList => 
				{
					isSorted = true;
					_sortedLibInfoList = sortedList.ToList();
					var showList = _sortedLibInfoList;
					if (_btFilterAcquistionToggle.isOn == true)
					{
						showList = showList.Where(libInfo => libInfo.GetDiv == GET_DIV.ACQUISITION).ToList();
					}
					ShowSorted(showList);
				});
				break;
			// Drow切替ボタン
			case "btDrowModeSwitch":
				// Cycles Number, Cost, Spd, then back to Number; setting Value triggers the
				// subscription that redraws every cell.
				switch (_drawModeProperty.Value)
				{
					case UIObjectLibraryCell.DrowMode.Number:
						_drawModeProperty.Value = UIObjectLibraryCell.DrowMode.Cost;
						break;
					case UIObjectLibraryCell.DrowMode.Cost:
						_drawModeProperty.Value = UIObjectLibraryCell.DrowMode.Spd;
						break;
					case UIObjectLibraryCell.DrowMode.Spd:
						_drawModeProperty.Value = UIObjectLibraryCell.DrowMode.Number;
						break;
				}
				break;
			// 獲得絞り込みボタン
			case "btFilterAcquistion":
				// Press flips the toggle first, so isOn below holds the new state. When it turns
				// off, the unfiltered list is still shown in the sorted view.
				_btFilterAcquistionToggle.Press();

				var showDatalist = (isSorted) ? _sortedLibInfoList : _showLibDataDefaultList;

				if (_btFilterAcquistionToggle.isOn == true)
				{
					showDatalist = showDatalist.Where(libInfo => libInfo.GetDiv == GET_DIV.ACQUISITION).ToList();
				}

				ShowSorted(showDatalist);
				break;
		}

		foreach (var tabObject in _tabList)
		{
			if (tabObject.TabObjectName == btn.name)
			{
				SAAudioManager.Play("RES_ID_SE_UI_Button_Selecting");
				changeTabDiv(tabObject.TabNumber);
			}
		}
	}

	/// <summary>
	/// Only these two buttons play a sound here; the tab sound is played in UIButtonClicked.
	/// </summary>
	protected override void PlaySE_ButtonPressed(UIButton btn)
	{
		switch (btn.name)
		{
			case "btDrowModeSwitch":
				SAAudioManager.Play("RES_ID_SE_UI_Button_Selecting");
				break;
			case "btSort":
				SAAudioManager.Play("RES_ID_SE_UI_Button_Main");
				break;
		}
	}

	/// <summary>
	/// Hides both per-tab views and rebuilds the sorted view from the given list on every call,
	/// applying the current draw mode, the thumbnail prefab and the click handler.
	/// </summary>
	private void ShowSorted(List<LibraryInfo> sortedLibInfoList)
	{
		_scrollRoot.gameObject.SetActive(false);
		_limitedScrollRoot.gameObject.SetActive(false);
		_sortedScrollRoot.gameObject.SetActive(true);

		_sortedScrollRoot.SetUp(ContentRoot.GetResource<GameObject>(RES_ID_UIOBJECT_LIBRARYCELL),
			sortedLibInfoList.Cast<object>().ToList(),
			ContentRoot.GetResource<SAResourceManager.SpritePair>("RES_ID_COMMONUI_DECO_SCROLL_01"));

		_sortedScrollCellList = _sortedScrollRoot.ScrollCellGenerator.CellList.Select(cell => cell as UIObjectLibraryCell).ToList();
		_sortedScrollCellList.ForEach(cell => cell.DrawMode = _drawModeProperty.Value);
		_sortedScrollCellList.ForEach(cell => cell.ThumbnailPrefab = ContentRoot.GetResource<GameObject>(RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL));
		_sortedScrollCellList.ForEach(cell => cell.SetButtonAction(OnClickThumbnail));
	}

	/// <summary>
	/// サムネイルクリックしたときに呼ばれます。
	/// </summary>
	/// <param name="thumbnailInfo">Thumbnail info.</param>
	public void OnClickThumbnail(CharacterThumbnailInfo thumbnailInfo)
	{
		// SE
		SAAudioManager.Play ("RES_ID_SE_UI_Button_Main");
		SAAudioManager.Play ("RES_ID_SE_UI_Transition");

		// Looks up the clicked servant in the active tab's data by ItemCode, skipping entries
		// without ServantData; First throws if nothing matches.
		var info = _showLibDataDefaultList.Where(i => i.ServantData != null).First(i => i.ServantData.ThumbnailInfo.ItemCode == thumbnailInfo.ItemCode);

		// Handed to the detail dialog; it loads this servant's unit icon and, once it is loaded,
		// overrides the thumbnail's sprite.
		var labelChangeAction = new Action(() =>
		{
				// 立ち絵変更（ライブラリのシステム用）
				string thumbID = AppManager.GetFilePathToResourceID(AppDefine.RESOURCE_TYPE.UNIT_ICON, info.ServantData.ChrInfo.FILE_PATH, 0);

				Loader.Request<SAResourceManager.SpritePair>(thumbID);

				SAUtility.waitConditionsComplete(() =>
				{
					return Loader.IsLoaded(thumbID);
				}, () =>
				{
					thumbnailInfo.OverrideThumbnailSpritePair = Loader.Get<SAResourceManager.SpritePair>(thumbID);
				});
		});

		UIPageCommon_ServantDetail.openServantDetail (ContentRoot, info.ServantData, string.Empty, null, labelChangeAction, null, false, true, true);
	}

	/// <summary>
	/// データの読み込み後
	/// </summary>
	void onCompleted()
	{
		// 通常リストのセットアップ
		if (_normalLibList.Count > 0)
		{
			// Only runs when the list had entries, since otherwise this scroll view was never set
			// up.
			_scrollRoot.ScrollCellGenerator.CellList.Select(cell => cell as UIObjectLibraryCell).ForEach(cell => cell.SetButtonAction(OnClickThumbnail));
		}
		// 期間限定リストのセットアップ
		if (_limitedLibList.Count > 0)
		{

			_limitedScrollRoot.ScrollCellGenerator.CellList.Select(cell => cell as UIObjectLibraryCell).ForEach(cell => cell.SetButtonAction(OnClickThumbnail));
		}
	}
	
	/// <summary>
	/// タブを切り替えた際に呼ばれる
	/// </summary>
	/// <param name="tabDiv">Tab div.</param>
	void changeTabDiv(int tabDiv)
	{
		// Any tab change drops the sorted view, so the acquisition filter below always starts from
		// the tab's default list.
		isSorted = false;
		// ソートリストを非表示に
		_sortedScrollRoot.gameObject.SetActive(false);
		// 選択中のタブのみIsEnableをfalseにする
		foreach (var v in _tabList)
		{
			if (v.TabNumber == tabDiv)
			{
				v.IsEnable = false;
			}
			else
			{
				v.IsEnable = true;
			}
		}
		// ボタンを戻すをためにコールしてます
		_tabListObject.InitTabList (_tabList);
		// Depends on the stream having completed, because both ownerInfo fields are set by the
		// setting callbacks.
		_currentTabDiv = tabDiv;
		// それぞれのリストを参照
		API_library_getListSetting.ownerInfo ownerInfo = null;
		List<API_library_getList.LibInfo> libList = new List<API_library_getList.LibInfo>();
		bool showLimitedUnit = false;

		// 有効な方のリストのみ表示
		if (tabDiv == 1)
		{
			ownerInfo = _limitedOwnerInfo;
			libList = _limitedLibList;
			showLimitedUnit = true;

			_showLibDataDefaultList = _limitedLibInfoList;
		}
		else
		{
			ownerInfo = _normalOwnerInfo;
			libList = _normalLibList;

			_showLibDataDefaultList = _normalLibInfoList;

		}
		// 発見人数取ってきてラベルにSetする
		_acquisitionLabel.text = ownerInfo.owner.ToString();

		// An empty tab shows the notice instead of either list.
		if (libList.Cast<object>().ToList().Count > 0)
		{
			// 通常と期間限定どちらを表示するか
			_limitedScrollRoot.gameObject.SetActive(showLimitedUnit);
			_scrollRoot.gameObject.SetActive(!showLimitedUnit);
			_noticeSprite.gameObject.SetActive(false);
		}
		else
		{
			// 表示させるリストがないので、お知らせを表示
			_limitedScrollRoot.gameObject.SetActive(false);
			_scrollRoot.gameObject.SetActive(false);
			_noticeSprite.gameObject.SetActive(true);
			_noticeLabel.text = "該当するデータありません。";
		}

		// 獲得絞り込みが有効な場合絞り込んで表示
		if (_btFilterAcquistionToggle.isOn == true)
		{
			var filterDatalist = (isSorted) ? _sortedLibInfoList : _showLibDataDefaultList;
			if (_btFilterAcquistionToggle.isOn == true)
			{
				filterDatalist = filterDatalist.Where(libInfo => libInfo.GetDiv == GET_DIV.ACQUISITION).ToList();
			}
			ShowSorted(filterDatalist);
		}
	}

}
