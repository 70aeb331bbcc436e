/*
 * Builds the quest selection page. UIInit requests the quest cell, lock chain and banner prefabs,
 * gets the map list from the tutorial manager or from a cached or network getMapList call, then
 * polls isInitEnd. InitBehaviour runs once the menu cell animation, the list load and the resource
 * load have all completed. It builds the banner carousel, hands the prefabs and quest infos to the
 * list view, and wires taps to open the stage select page. The list view's open event sets
 * isInitEnd, after which UIInit may scroll to a requested quest and store its cell for
 * OnStateIdle_OtherPageOpenCheck to open. CloseUI slides the bottom panel back down and waits for
 * the list and the menu cell to close.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using WeldaNex;
using UniRx;

public class UIPageQuestSelect : UIPageAppBase 
{
	/// <summary>
	/// Resource IDs requested from Loader in UIInit and read back with Loader.Get in InitBehaviour
	/// and CreateBanner.
	/// </summary>
	private const string RES_ID_UIOBJECT_QUEST_CELL = "RES_ID_UIOBJECT_QUESTCELL";
	private const string RES_ID_UIOBJECT_LOCK_CHAIN = "RES_ID_UIOBJECT_LOCKCHAIN";
	private const string RES_ID_BANNER_CELL         = "RES_ID_UIOBJECT_QUESTBANNERCELL";

	[SerializeField] private UIWrapContent     _bannerWrapContent;
	[SerializeField] private UICenterOnChild   _bannerCenterOnChild;
	[SerializeField] private UIObject_QuestListView  _questListView;
	[SerializeField] private UICommonObject_CrystalView _crystalView;
	[SerializeField] private Transform _bottomViewTransform;
	/// <summary>
	/// Hidden by openQuestList once another page is current, and shown again by OnShowStart and
	/// OnResumeStart; null entries are skipped each time.
	/// </summary>
	[SerializeField] private List<GameObject> _disableObjectList;
	/// <summary>
	/// Filled by one of the two UIInit branches before InitBehaviour copies it into the list view.
	/// </summary>
	private List<SelectQuestInfo> _questInfoList;
	/// <summary>
	/// Cell of the quest named by Sender.ShowTargetQuestID; OnStateIdle_OtherPageOpenCheck opens it
	/// once and clears it.
	/// </summary>
	private UIObject_QuestCell _nextQuestCell = null;
	/// <summary>
	/// Talk entries from the non-tutorial map list result, played one per idle check; in tutorial
	/// mode it stays empty.
	/// </summary>
	private List<API_common.talkInfo> _tipsTalkList = new List<API_common.talkInfo>();
	/// <summary>
	/// Set by the list view's open callback in InitBehaviour; UIInit polls it before scrolling to a
	/// target quest.
	/// </summary>
	private bool isInitEnd = false;

	/// <summary>
	/// Opening parameters; a non-null MenuView means this page drives that menu's cell open and
	/// close animations.
	/// </summary>
	public class Sender : SAUIContentBase.SenderBase 
	{
		public UIObject_MyPageMenuView MenuView            { get; set; }
		public UIObject_MyPageMenuView.MENU_CELL_TYPE Type { get; set; }

		int targetQuestID = 0;
		bool _recallNoviceAPI = false;
		/// <summary>
		/// Quest to scroll to and open automatically; 0 means no target.
		/// </summary>
		public int ShowTargetQuestID 
		{
			get{ return targetQuestID; }
			set{ targetQuestID = value; }
		}
	}

	public enum QUEST_TYPE
	{
		QUEST = 0,
		HERO = 1,
	}

	/// <summary>
	/// Preloads the map list with map_div "1" and map_div_group "1"; UIInit's non-tutorial branch
	/// requests map_div_group 2.
	/// </summary>
	public static void CallPreAPI()
	{
		SAManagerBase<AppWWWManager>.Instance.CallPreloadAPI<API_quest_getMapList.result>(new Dictionary<string, string>(){
			{"map_div","1"},
			{"map_div_group","1"},
		});
	}

	/// <summary>
	/// Static, so every instance shares it, and each UIInit overwrites it.
	/// </summary>
	private static UIPageQuestSelect.Sender _sender = null;
	protected override IEnumerator UIInit()
	{
		//バナー画像のプリロード
		Loader.Request<GameObject>( RES_ID_BANNER_CELL );

		_sender = this.GetSenderObject<UIPageQuestSelect.Sender>();
		// Starts the bottom panel 245 units below its rest position so bottomAnimation can slide
		// it up to zero.
		_bottomViewTransform.localPosition = new Vector3(0f, -245f, 0f);
		Loader.Request( RES_ID_UIOBJECT_QUEST_CELL );
		Loader.Request( RES_ID_UIOBJECT_LOCK_CHAIN );

		// Stays empty in tutorial mode, where the coroutine has already filled the list, so the
		// Merge below does not wait on it.
		IObservable<Unit> loadQuestList = Observable.Empty<Unit>();
		if( SAManagerBase<AppTutorialManager>.Instance.IsTutorialMode )
		{
			setButtonActive( "btItemList", false );
			setButtonActive( "ItemExchangeButton", false );
			while( SAManagerBase<AppTutorialManager>.Instance.getAPIMapListResult == null ) yield return 0;
			// Set by action, which may run later through ReCallAPI, so the coroutine waits on this
			// flag.
			bool isReloadEnd = false;
			Action action = () =>
			{
				_questInfoList = SAManagerBase<AppTutorialManager>.Instance.getAPIMapListResult.mapList
					.Select( mapInfo => SelectQuestInfoMapper.ToSelectQuestInfo(mapInfo, Loader) )
					.ToList();
				isReloadEnd = true;
			};

			// Builds the list at once unless the tutorial is at step S0150 or S0070 and no menu
			// view was given; in that case the tutorial manager re-calls the API and then runs
			// action.
			if(( !SAManagerBase<AppTutorialManager>.Instance.IsSameStep(AppTutorialManager.STEP.S0150_STRATEGIST_TRIAL) &&		// アビリティの手引き取得
			    !SAManagerBase<AppTutorialManager>.Instance.IsSameStep(AppTutorialManager.STEP.S0070_QUEST) ) ||				// 冒険準備
			    (_sender != null && _sender.MenuView != null) ) 
			{
				action();
			}
			else 
			{
				SAManagerBase<AppTutorialManager>.Instance.ReCallAPI( ContentRoot, action);
			}

			while( isReloadEnd == false ) yield return 0;
		}
		else
		{
			int map_div_group = 2;
			// The callback fills both the quest info list and the tips talk queue from the same
			// result.
			loadQuestList = Observable
				.FromCoroutine( () => SAManagerBase<AppWWWManager>.Instance.PreloadCacheOrWWWCallEnumrator<API_quest_getMapList.result>(new Dictionary<string, string>(){
						{"map_div","1"},
						{"map_div_group",map_div_group.ToString()},
					},
					(result) => 
				{
					this._questInfoList = result.mapList
						.Select( mapInfo => SelectQuestInfoMapper.ToSelectQuestInfo(mapInfo, Loader) )
						.ToList();

					this._tipsTalkList = result.talkList;
				}));
		}
		
		// Completes when Loader has finished every resource requested above.
		IObservable<Unit> loadResourceWait = SAUtility.waitConditionsCompleteObservable(() => Loader.IsLoadEnd);
		// Tweens from -245 to zero over 0.5 s; it only starts when Concat subscribes to it after
		// the init work completes.
		IObservable<Unit> bottomAnimation = ObservableTweener.Vector3Tweener(
			_bottomViewTransform.localPosition, 
			Vector3.zero,
			0.5f, 
			SATweenCalculator.EaseType.easeInCirc
			)
			.ForEachAsync( tweenValue =>
			{
				_bottomViewTransform.localPosition = tweenValue;
			});

		IObservable<Unit> openMenuAnimation;
		// DoOnSubscribe opens the menu cell only once Take(1) is listening, so the open event it
		// raises is caught.
		if( _sender != null && _sender.MenuView != null )
		{
			openMenuAnimation = _sender.MenuView.OnOpenCellObservable.Take(1)
				.DoOnSubscribe( () => _sender.MenuView.OpenCell( _sender.Type ) );
		}
		else
		{
			// Without a menu view, a two-frame delay stands in for the cell animation.
			openMenuAnimation = Observable.Return( Unit.Default ).DelayFrame( 2 );
		}

		// タップ時の判定制御
		openMenuAnimation
			.Merge( loadQuestList, loadResourceWait )
			.DoOnCompleted( InitBehaviour )
			.Concat( bottomAnimation )
			.Subscribe();

		// The Merge above completes only after all three sources complete; then InitBehaviour runs
		// and the bottom slide begins.
		while (isInitEnd == false)
		{
			yield return 0;
		}
		// 一回まつ
		yield return null;
		// _sender == null  → タップしてクエスト一覧を開いた
		// _sender.ShowTargetQueID == 0 → ホーム画面からの遷移時に指定が無かった
		SelectQuestInfo startQuestInfo = null;
		// FirstOrDefault yields null when no quest in the list has the target ID.
		if( _sender != null )
		{
			startQuestInfo = _questListView.QuestInfoList.FirstOrDefault( info => info.QuestID == _sender.ShowTargetQuestID );
		}

		if( _sender != null && _sender.ShowTargetQuestID > 0 && startQuestInfo != null )
		{
			Vector2 scale = _questListView.CellScale;
			UIScrollView sv = GetComponentInChildren<UIScrollView>();
			// Moves the scroll view so the target cell sits at x = 0: with CellScale.x 200 and the
			// target at index 3, the view ends at x = -600.
			sv.MoveRelative( new Vector3( scale.x * -_questListView.QuestInfoList.IndexOf(startQuestInfo) - sv.transform.localPosition.x , 0f, 0f));
			// The panel is marked dirty a frame later so it redraws after the move.
			SAUtility.callLateNextFlame(sv.panel.SetDirty );

			// Find leaves _nextQuestCell null when no built cell matches the target ID.
			List<UIObject_QuestCell> _questCellList = GetComponentsInChildren<UIObject_QuestCell>().ToList();
			AppDebug.Log( "_questCellList = " + _questCellList );
			if( _questCellList != null )
			{
				_nextQuestCell = _questCellList.Find( (cell) => cell.QuestInfo.QuestID == _sender.ShowTargetQuestID );
			}
		}
	}

	// 画像、Prefab読み込み開始
	// バナー表示
	private void CreateBanner()
	{
		// バナー作る
		List<UIObject_BannerCell> bannerCellList = new List<UIObject_BannerCell>();
		// Keeps the QuestSelect banners in BannerOrder and builds one cell per banner under the
		// wrap content; the second callback reads the filled bannerCellList to set up the
		// carousel.
		BannerInfo.StackBannerInfoList
			.Where( bannerInfo => bannerInfo.Div == BannerInfo.BannerDiv.QuestSelect )
			.OrderBy( bannerInfo => bannerInfo.BannerOrder )
			.ForEach( (bannerInfo) => 
			{
				// バナーのプレハブ取得
				GameObject prefab = Loader.Get<GameObject>( RES_ID_BANNER_CELL );
				// プレハブからGameObjectを作る＋場所を覚えておく
				GameObject obj = SACustomBehaviour.CreateWork(prefab, _bannerWrapContent.transform );
				// The BannerOrder suffix is what SortAlphabetically orders the cells by.
				obj.name += bannerInfo.BannerOrder;
				// BannerCellに情報セット
				UIObject_BannerCell bc  = obj.GetComponent<UIObject_BannerCell>();
				bc.Loader = Loader;
				bc.ContentRoot = ContentRoot;
				bc.BannerInfo = bannerInfo;
				// リストに登録
				bannerCellList.Add( bc );
			},
			() =>
			{
				// With no banners, no carousel or timer is set up.
				if( bannerCellList.Count > 0 )
				{
					// センタリングされたら5秒後に次のバナーへ
					IDisposable swapNextDisposable = null;
					// Each time a cell is centered, the pending timer is cancelled and a 5-second
					// timer centers the next cell; with 3 cells, centering index 2 schedules index
					// 0. AddTo ties the timer to this component's lifetime.
					_bannerCenterOnChild.onCenter = (centerObj) =>
					{
						if( swapNextDisposable != null )
						{
							swapNextDisposable.Dispose();
							swapNextDisposable = null;
						}
						int centerIndex = bannerCellList.Indexed()
							.First( indexedCell => indexedCell.Value.CacheGameObject == centerObj ).Index;
						int nextIndex = centerIndex + 1;
						if( nextIndex == bannerCellList.Count )
						{
							nextIndex = 0;
						}
						swapNextDisposable = Observable.Timer( TimeSpan.FromSeconds(5) )
							.Take(1)
							.Subscribe( _ => _bannerCenterOnChild.CenterOn( bannerCellList[nextIndex].CacheTransform ) )
							.AddTo( this );
					};

					// 位置決められた後
					SAUtility.callLateNextFlame( () =>
					{
						// Run a frame late, after the cells have been placed: sort, wrap, then
						// center the first banner.
						_bannerWrapContent.SortAlphabetically();
						_bannerWrapContent.WrapContent();
						_bannerCenterOnChild.CenterOn( bannerCellList[0].CacheTransform );
					} );
				}
			});
	}

	/// <summary>
	/// Runs once, when the merged init observable completes.
	/// </summary>
	private void InitBehaviour()
	{
		// バナー作る＋にせWrapContent
		CreateBanner();

		// Prefab設定
		SAUtility.chain<GameObject>( Loader.Get<GameObject>( RES_ID_UIOBJECT_QUEST_CELL ),
			(cellPrefab) => _questListView.CellPrefab = cellPrefab );
		SAUtility.chain<GameObject>( Loader.Get<GameObject>( RES_ID_UIOBJECT_LOCK_CHAIN ),
			(lockPrefab) => _questListView.LockPrefab = lockPrefab );

		//位置がずれないようにリクエスト中は表示をしない
		_questListView.QuestInfoList = _questInfoList.ToList();

		// フォーカスが消えたときと、タップしたとき
		_questListView.OnClickButtonObservable
			.Subscribe( (selectQuestCell) =>
			{
				// A locked quest only plays a warning tip. In tutorial step S0070, unlocked quests
				// other than 9003 play the sounds but do not open.
				if( selectQuestCell.QuestInfo.IsUnlook == false )
				{
					SAManagerBase<AppTipsManager>.Instance.PlayTips( "RES_ID_tips_warning_003_json", ContentRoot );
				}
				else
				{
					SAAudioManager.Play("RES_ID_SE_UI_Button_Main", false, 2.0f);
					SAAudioManager.Play("RES_ID_SE_UI_Transition_Enter", false, 2.0f);
					if( SAManagerBase<AppTutorialManager>.Instance.IsTutorialMode && 
						SAManagerBase<AppTutorialManager>.Instance.NowStep == AppTutorialManager.STEP.S0070_QUEST && 
						selectQuestCell.QuestInfo.QuestID != 9003 )
					{
						return;
					}
					SAManagerBase<AppTutorialManager>.Instance.Focus.Remove( string.Empty );
					openQuestList( selectQuestCell );
				}
			});

		// Button生成後に処理
		_questListView.OnOpenObservable.Subscribe( _ => 
		{
			int targetQuestID = 0;
			if( _sender != null )
			{
				targetQuestID = _sender.ShowTargetQuestID;
			}

			// In tutorial step S0070 with no target quest, the tutorial focus is placed on the
			// cell for quest 9003.
			if( SAManagerBase<AppTutorialManager>.Instance.IsTutorialMode && 
			   SAManagerBase<AppTutorialManager>.Instance.NowStep == AppTutorialManager.STEP.S0070_QUEST &&
			   targetQuestID == 0 )
			{
				List<UIObject_QuestCell> _questCellList = GetComponentsInChildren<UIObject_QuestCell>().ToList();
				foreach( UIObject_QuestCell _questCell in _questCellList )
				{
					if( _questCell.QuestInfo.QuestID == 9003 )
					{
						SAManagerBase<AppTutorialManager>.Instance.Focus.Set( null, _questCell.GetComponent<UIWidget>(), true );
					}

				}
			}
			// イベントタブ処理
			GNaviSetting();
			// Releases the polling loop in UIInit.
			isInitEnd = true;
		});
	}

	/// <summary>
	/// Opens the requested quest cell first, once; after that, each idle check plays and removes
	/// one tips talk. It returns true when it opened something, otherwise it defers to the base
	/// check.
	/// </summary>
	protected override bool OnStateIdle_OtherPageOpenCheck()
	{
		if( _nextQuestCell != null )
		{
			openQuestList( _nextQuestCell );
			_nextQuestCell = null;
			return true;
		}

		if( this._tipsTalkList.Count > 0 )
		{
			UIPageTalk_AppTalk.PlayAppTalk(_tipsTalkList[0], ContentRoot );
			_tipsTalkList.Remove(_tipsTalkList[0]);
			return true;
		}
		return base.OnStateIdle_OtherPageOpenCheck();
	}

	protected override void OnShowStart()
	{
		base.OnShowStart();
		// Shows again the objects that openQuestList hid.
		_disableObjectList.Where( (obj) => obj != null ).ForEach( (obj) => obj.SetActive(true) );
	}

	protected override void OnResumeStart()
	{
		_disableObjectList.Where( (obj) => obj != null ).ForEach( (obj) => obj.SetActive(true) );
		base.OnResumeStart();
	}
	
	/// <summary>
	/// Outside the my-page scene, the back button is disabled at step S0150 and otherwise moves to
	/// the my-page screen. Inside the my-page scene, it goes back one page.
	/// </summary>
	protected override void GNaviSetting()
	{
		SAManagerBase<AppGNaviStaticParam>.Instance.SetDrawMode( AppGNaviStaticParam.DRAW_MODE.HERO );
		if( SAManagerBase<SAUISystemManager>.Instance.CurrentSceneName != "RES_ID_UISCREENMYPAGE" )
		{
			if( SAManagerBase<AppTutorialManager>.Instance.IsSameStep( AppTutorialManager.STEP.S0150_STRATEGIST_TRIAL ) )
			{
				// アビリティの手引きイベント取得時→戻るボタン押下不可
				SAManagerBase<AppGNaviStaticParam>.Instance.SetBackButton_Disable();
			}
			else
			{
				// ゲームホーム経由の場合はゲームホームへの遷移
				SAManagerBase<AppGNaviStaticParam>.Instance.SetBackButton_ScreenMoveTarget("RES_ID_UISCREENMYPAGE");
			}
		}
		else
		{
			SAManagerBase<AppGNaviStaticParam>.Instance.SetBackButton_BackPage();
		}
	}

	protected override void UIButtonClicked( UIButton btn )
	{
		switch( btn.name )
		{
		case "BackButton":
			{
				ContentRoot.BackPage();
				break;
			}
		// 所持アイテム一覧を開く
		case "btItemList":
			{
				// The item list is filtered to expedition items when opened from the HEROES menu
				// cell, and to quest items otherwise.
				UIPageCommon_ItemList.OpenDialog( ContentRoot, UIPageCommon_ItemList.TAB_DIV.TICKET, (_sender != null && _sender.Type == UIObject_MyPageMenuView.MENU_CELL_TYPE.HEROES) ? UIPageCommon_ItemList.FilterDiv.ExpeditionOnly : UIPageCommon_ItemList.FilterDiv.QuestOnly);
				break;
			}
			// アイテムGem交換所へ
		case "ItemExchangeButton":
			{
				// 切り替え
				(ContentRoot as SAUIOverFrameManager).PageOpenOverFrame( "RES_ID_UIPAGEGEM", new UIPageGem.Sender(){ CurrentTabDiv = UIPageGem.TAB_LIST.OTHER_ITEM, LinkFilterDiv = UIPageCommon_ItemList.FilterDiv.ExpeditionOnly } );
				break;
			}
		}
	}

	/// <summary>
	/// Closes the list view and slides the panel down over 0.3 s. ToArray waits until both have
	/// completed, then the menu cell is closed, and the coroutine ends after its close event.
	/// </summary>
	protected override IEnumerator CloseUI()
	{
		var isFinishAnimation = false;

		// リストカテゴリ閉じる
		_questListView.Close();

		IObservable<Unit> bottomAnimation = 
			ObservableTweener.Vector3Tweener(
				_bottomViewTransform.localPosition,
				new Vector3(0f, -245f, 0f),
				0.3f,
				SATweenCalculator.EaseType.easeInCirc
				)
				.ForEachAsync( tweenValue =>
				{
					_bottomViewTransform.localPosition = tweenValue;
				});

		bottomAnimation
			.Merge( _questListView.OnCloseObservable.Take(1) )
			.ToArray()
			.ForEachAsync( _ => 	// 処理全部入ったらメニューセルを閉じる
				{
					if( _sender != null && _sender.MenuView != null )
					{
						_sender.MenuView.CloseOpenningCell();
					}
				})
			.SelectMany( _ =>		// メニューセル戻るまで待つ
				{
					return (_sender!=null && _sender.MenuView!=null) ? _sender.MenuView.OnCloseCellObservable.Take(1) : Observable.Return( Unit.Default );
				})
			.Subscribe( _ => isFinishAnimation = true);		// 完了
			
		yield return new WaitWhile( () => ! isFinishAnimation );
	}

	/// <summary>
	/// Opens stage select, passing the tapped cell and using its QuestID as MapCode.
	/// </summary>
	private void openQuestList( UIObject_QuestCell selectQuestCell )
	{
		ContentRoot.PageOpen( "RES_ID_UIPAGESTAGESELECT", new UIPageStageSelect.Sender()
		                      { SelectQuestCell = selectQuestCell, MapCode = selectQuestCell.QuestInfo.QuestID }, true );

		// 開いて居ない状態になるまで待つ
		SAUtility.waitConditionsCompleteObservable( () => ! ContentRoot.IsCurrent(this) && ContentRoot.IsStateIdle )
			.Subscribe( _ =>
		{
			// OnDisableのときにやると、Open処理が終わってOnDisableが走るので消えてしまう
			_disableObjectList.Where( (obj) => obj != null ).ForEach( (obj) => obj.SetActive(false) );
		});
			
	}
}
