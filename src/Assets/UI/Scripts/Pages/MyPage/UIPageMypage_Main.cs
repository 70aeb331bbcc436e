/*
 * Runs the my-page screen. UIInit gets the main-page result: outside the tutorial it comes from a
 * preload or cache call, and inside the tutorial from the tutorial manager. It then waits until
 * that result, the mini character and both resource loaders are ready, and fills the labels, menu
 * cells, grade view, recent-activity list and an auto-advancing banner carousel. Later,
 * OnStateIdle_OtherPageOpenCheck works through the stored _mainPageInfo, opening one pending
 * dialog or overlay per call and clearing the flag or list entry it used, so the next call moves
 * on. Two Rx chains run alongside: one polls current rival battles and shows each as a
 * notification, and one pushes a looping scale tween to the info buttons. Present handling keeps
 * presentList, the next-present button and the mini character's present type in step.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using WeldaNex;
using WeldaNex.Serialize;
using LitJson;
using System.Linq;
using UniRx;

/** @class マイページメイン
 */
public class UIPageMypage_Main : UIPageAppBase
{
	/// <summary>
	/// Static, so it can run before a page instance exists; it asks AppWWWManager to call the
	/// preload API for API_user_mainPage.result, the same result type UIInit later requests through
	/// PreloadCacheOrWWWCall.
	/// </summary>
	public static void CallPreAPI( )
	{
		SAManagerBase<AppWWWManager>.Instance.CallPreloadAPI<API_user_mainPage.result>( );
	}

	/// <summary>
	/// Null until UIInit or one of its callbacks assigns the result; updateMiniChar checks for that
	/// null.
	/// </summary>
	public API_user_mainPage.result MainPageInfo{ get{ return _mainPageInfo; } }

	public const int EMPTY_BOTTLE_GAUGE_COUNT = 5;

	// UIオブジェクトリソースID
	private const string RES_ID_CREATE_CELL = "RES_ID_UIOBJECTMYPAGE_CREATECELL";
	private const string RES_ID_BANNER_CELL = "RES_ID_UIOBJECT_MYPAGEBANNERCELL";

	private const int UPDATE_TERM = 10;

	/* ========================================
	 * inspecterからセットするリソース関連
	 * =======================================
	 */
	
	// ユーザーID
	[SerializeField]
	private UILabel _userId;

	// ユーザー名
	[SerializeField]
	private UILabel _userName;

	// 戦略指令書カウントラベイル
	[SerializeField]
	private UILabel _labelMissionClearCnt;

	// 未読お知らせカウントラベル
	[SerializeField]
	private UILabel _labelUnreadInfoCnt;

	// レイティングラベル
	[SerializeField]												
	private UILabel _labelRating;

	// デシちゃん
	[SerializeField]
	private Mypage_MiniChar miniChrMng;

	// ミッションビュー
	[SerializeField]
	private UIObject_MyPageMenuView _menuView;

	/// <summary>
	/// Shown only while _toMeBBSCommentCountProperty is above zero, and its text is that count.
	/// </summary>
	[SerializeField]
	private UILabel _toMeBBSCommentCountLabel;

	/* ========================================
	 * DB等のリソース
	 * =======================================
	 */

	public ReactiveProperty<int> 	_toMeBBSCommentCountProperty	= new ReactiveProperty<int>( );
	/// <summary>
	/// Carries the scale values of the repeating tween started in UIInitEnd to every non-null info
	/// button; it is also handed to the BBS message dialog.
	/// </summary>
	Subject<Vector3> 				_tweenSubejct					= new Subject<Vector3>( );

	/// <summary>
	/// Parent of the banner cells built in UIInit, which sorts and wraps it one late frame after
	/// creation.
	/// </summary>
	[SerializeField]
	UIWrapContent 					_bannerWrapContent;

	/// <summary>
	/// Its onCenter callback schedules a move to the next banner five seconds after each centering.
	/// </summary>
	[SerializeField]
	UICenterOnChild 				_bannerCenterOnChild;

	// mainpageのapiリザルト
	private API_user_mainPage.result _mainPageInfo;

	/// <summary>
	/// Targets of the scale tween; UIInitEnd starts the tween only when this list has at least one
	/// entry.
	/// </summary>
	[SerializeField]
	List<GameObject> _infoButtonTweenTargetList;

	/// <summary>
	/// The start value, end value, ease time and ease type below go unchanged to both chained
	/// tweeners in UIInitEnd.
	/// </summary>
	[SerializeField]
	Vector3 _infoButtonTweenScale_StartValue;

	[SerializeField]
	Vector3 _infoButtonTweenScale_EndValue;

	[SerializeField]
	float _infoButtonTweenScale_EaseTime;

	[SerializeField]
	SATweenCalculator.EaseType _infoButtonTweenScale_EaseType;

	[SerializeField]
	private UIObject_MypageGradeView _gradeView;

	// 最近の状態
	[SerializeField]
	private UIObject_MyPageRecentStateInfo _recentStateInfo;

	[SerializeField]
	UIObject_MypageRivalBattleNotification _notification;

	/// <summary>
	/// Active only while presentList is empty.
	/// </summary>
	[SerializeField]
	private UIButton _btnNextPresent;

	/// <summary>
	/// Turned on when the first present is any type but APOLOGY, and turned off when no presents
	/// remain.
	/// </summary>
	[SerializeField]
	private Transform presentEffect;

	/// <summary>
	/// Filled only in tutorial step S0150; OnShowEnd sets the Show flag on each entry's child
	/// Animator.
	/// </summary>
	List<GameObject> _disableCellObjectList = new List<GameObject>();

	// 10回に１回API更新をするためのカウンタ
	private int _updateCounter;
	
	private bool _refreshFlg;

	private bool _isApiResulGet;

	protected override IEnumerator UIInit(  )
	{
		// GlobalInfo supplies the mascot file paths loadMiniChara needs, so a missing one is
		// rebuilt and awaited first.
		if( SAManagerBase<AppGNaviStaticParam>.Instance.GlobalInfo == null )
		{
			yield return SAManagerBase<AppGNaviStaticParam>.Instance.ResetGlobalInfo( ).ToAwaitableEnumerator( );
		}

		// The load requests are only issued here; the wait loop below checks IsLoadEnd, so loading
		// overlaps the data fetch.
		ContentRoot.LoadRequest( RES_ID_CREATE_CELL );

		Loader.Request<GameObject>( RES_ID_BANNER_CELL );

		// ディスエーブルセルの取得
		Loader.Request<GameObject>( "RES_ID_UIOBJECTMYPAGE_CELLDISABLEOBJECT" );

		// 未読あり？
		_toMeBBSCommentCountProperty
			.Subscribe( toMeBBSCommentCount => { 
				// The badge hides for zero or negative counts.
				_toMeBBSCommentCountLabel.cachedGameObject.SetActive( toMeBBSCommentCount > 0 );
				_toMeBBSCommentCountLabel.text = toMeBBSCommentCount.ToString( );
			} )
			.AddTo( this );
		
		if( !SAManagerBase<AppTutorialManager>.Instance.IsTutorialMode )
		{
			// 早期アクセス用プリロード
			SAManagerBase<AppWWWManager>.Instance.PreloadCacheOrWWWCall<API_user_mainPage.result>( null, result => {
				// This callback may arrive later than the following lines; the wait loop blocks
				// until _mainPageInfo is no longer null.
				_mainPageInfo = result;
				
				// An empty PREMIUM_DATE leaves the previously stored date in place.
				if( !SAUtility.IsNullOrEmpty( result.PREMIUM_DATE ) )
				{
					SAManagerBase<AppGNaviStaticParam>.Instance.PremiumDate = result.PREMIUM_DATE;
				}
				
				// Setting the property fires the badge subscription made above.
				_toMeBBSCommentCountProperty.Value = _mainPageInfo.toMeBBSCommentCount;
			} );
			
			// ストアのサーバから値段取得
			StoreManager.Instance.getShopItemInfo( );
		}
		else
		{
			// At step S0150 the result is fetched again through the tutorial manager's callback;
			// every other tutorial step reads the stored tutorial result at once.
			if( SAManagerBase<AppTutorialManager>.Instance.IsSameStep( AppTutorialManager.STEP.S0150_STRATEGIST_TRIAL ) )
			{
				SAManagerBase<AppTutorialManager>.Instance.ReCallAPI( ContentRoot, delegate {
					_mainPageInfo = SAManagerBase<AppTutorialManager>.Instance.getAPIMyPageResult;
				} );
			}
			else
			{
				_mainPageInfo = SAManagerBase<AppTutorialManager>.Instance.getAPIMyPageResult;
			}
		}
		
		yield return null;
		
		// ユーザー情報
		_userId.text = "ID:" + AccountManager.UserID;
		_userName.text = "NAME:" + AccountManager.UserName;

		// パートナーのミニキャラの読み込み
		StartCoroutine( loadMiniChara( ) );

		// ローダー準備が出来るまで待つ
		while( miniChrMng.IsLoading || _mainPageInfo == null || !ContentRoot.IsLoadEnd || !Loader.IsLoadEnd )
		{
			// Waits, with no timeout, until the mini character has loaded, _mainPageInfo is set
			// and both loaders are finished.
			yield return null;
		}
		
		// At tutorial step S0150, overlays are placed on five menu cells. All buttons are disabled
		// first and ExpeditionCell is re-enabled afterwards, so the re-enable must come second.
		if( SAManagerBase<AppTutorialManager>.Instance.IsSameStep( AppTutorialManager.STEP.S0150_STRATEGIST_TRIAL ) )
		{
			// 非表示ボタンを作る
			_disableCellObjectList.Add( SACustomBehaviour.CreateWork( Loader.Get<GameObject>( "RES_ID_UIOBJECTMYPAGE_CELLDISABLEOBJECT" ), _menuView.ShopCell.CacheTransform ) );
			_disableCellObjectList.Add( SACustomBehaviour.CreateWork( Loader.Get<GameObject>( "RES_ID_UIOBJECTMYPAGE_CELLDISABLEOBJECT" ), _menuView.PvPMenuCell.CacheTransform ) );
			_disableCellObjectList.Add( SACustomBehaviour.CreateWork( Loader.Get<GameObject>( "RES_ID_UIOBJECTMYPAGE_CELLDISABLEOBJECT" ), _menuView.IntrasquadGameCell.CacheTransform ) );
			_disableCellObjectList.Add( SACustomBehaviour.CreateWork( Loader.Get<GameObject>( "RES_ID_UIOBJECTMYPAGE_CELLDISABLEOBJECT" ), _menuView.HeroesCell.CacheTransform ) );
			_disableCellObjectList.Add( SACustomBehaviour.CreateWork( Loader.Get<GameObject>( "RES_ID_UIOBJECTMYPAGE_CELLDISABLEOBJECT" ), _menuView.StageMakerCell.CacheTransform ) );

			this.setButtonActive( false );
			this.setButtonActive( "ExpeditionCell", true );
		}

		// 最大ロック数更新
		SAManagerBase<AppGNaviStaticParam>.Instance.LockCount = _mainPageInfo.lockCount;
		// Copies the lock counts into the shared GNavi parameters for other screens.
		SAManagerBase<AppGNaviStaticParam>.Instance.LockLimitCount = _mainPageInfo.lockLimitCount;

		// Called here with the data now present, and again by loadMiniChara once the character has
		// loaded.
		updateMiniChar( );

		// SetResult stores the same object again and fills the mission badge, the info badge and
		// the seven menu cells.
		SetResult( _mainPageInfo );
		//カラーレベル
		_gradeView.SetGladeView( _mainPageInfo.deliveryInfo );

		ContentRoot.Stack.set( this );
		
		_recentStateInfo.SetRecentStateInfo( _mainPageInfo.activityList );

		// For example, zero pending presents shows the next-present button, and one or more hides
		// it.
		_btnNextPresent.gameObject.SetActive( MainPageInfo.presentList.Count <= 0 );
		
		// Captured by the completion delegate and by onCenter, so they share the cells built here.
		var bannerCellList = new List<UIObject_BannerCell>( );
		
		// マイルームバナーの作成
		BannerInfo.StackBannerInfoList
			.Where( bannerInfo => bannerInfo.Div == BannerInfo.BannerDiv.MyRoom )
			.OrderBy( bannerInfo => bannerInfo.BannerOrder )
			.ForEach(
				bannerInfo => {
					GameObject resObj = Loader.Get<GameObject>( RES_ID_BANNER_CELL );
					GameObject workObj = SACustomBehaviour.CreateWork( resObj, _bannerWrapContent.transform );
					// Appending BannerOrder to the name lets SortAlphabetically below order the
					// cells by it.
					workObj.name += bannerInfo.BannerOrder;
					
					var bannerCell = workObj.GetComponent<UIObject_BannerCell>( );
					bannerCell.Loader = Loader;
					bannerCell.ContentRoot = ContentRoot;
					bannerCell.BannerInfo = bannerInfo;
					
					bannerCellList.Add( bannerCell );
				},
				( ) => {
					// With at least one banner, this sets up the auto-advance and the first
					// centering; with none, the carousel stays untouched.
					if( bannerCellList.Count > 0 )
					{
						IDisposable swapNextDisposable = null;
						
						// Each centering cancels any pending advance, finds the centered cell's
						// index and schedules a centering on the next index after 5 seconds. For
						// example, with 3 banners and index 2 centered, nextIndex is 3, which
						// equals Count, so it wraps to 0.
						_bannerCenterOnChild.onCenter = ( GameObject centerObj ) => {
							if( swapNextDisposable != null )
							{
								swapNextDisposable.Dispose( );
								swapNextDisposable = null;
							}
							
							// First requires centerObj to be one of the created banner cells.
							var index = bannerCellList.Indexed( ).First( indexedCell => indexedCell.Value.CacheGameObject == centerObj ).Index;
							
							var nextIndex = index + 1;
							
							if( nextIndex == bannerCellList.Count )
							{
								nextIndex = 0;
							}

							swapNextDisposable = Observable.Timer( TimeSpan.FromSeconds( 5 ) )
							                               .Take( 1 )
							                               .Subscribe( _ => _bannerCenterOnChild.CenterOn( bannerCellList[ nextIndex ].CacheTransform ) )
							                               .AddTo( this );
						};
						
						// Deferred to late in the next frame, after the new cells exist; the
						// centering on cell 0 starts the advance cycle.
						SAUtility.callLateNextFlame( ( ) => {
							_bannerWrapContent.SortAlphabetically( );
							_bannerWrapContent.WrapContent( );
							_bannerCenterOnChild.CenterOn( bannerCellList[ 0 ].CacheTransform );
						} );
					}
				}
			);


		// 未読があれば強制通知BOX出す
		_notification._contentRoot = ContentRoot;
		// The notification box starts hidden; the two subscriptions below show it when it starts
		// opening and hide it when it finishes closing.
		SAUtility.callLateNextFlame( ( ) => {
			_notification.CacheGameObject.SetActive( false );
		} );
		
		_notification.OnOpenStartObservable
			.Subscribe( _ => _notification.CacheGameObject.SetActive( true ) );
		_notification.OnCloseEndObservable
			.Subscribe( _ => _notification.CacheGameObject.SetActive( false ) );
		
		// Declared before assignment so that the Do lambda inside the chain can dispose the
		// subscription it belongs to.
		IDisposable getBattleNotificationDisposable = null;
		// Waits until this page is current and idle, then calls getCurrentBattleList.
		// ConditionalRetry is given the non-empty-list test and a delay of result.polling seconds.
		// Each battle becomes a RivalBattleNotificationInfo, the lists are shown in order, Repeat
		// restarts the whole chain, and AddTo ties it to this component.
		getBattleNotificationDisposable = 
			SAUtility.waitConditionsCompleteObservable( ( ) => ContentRoot.IsCurrent( this ) && ContentRoot.IsStateIdle )
				.SelectMany(
					// ポーリング付きでお知らせを体に行く
					SAManagerBase<AppWWWManager>.Instance.callWebAPIAsObservable<API_follow_getCurrentBattleList.result>( new Dictionary<string, string>( ) )
					                            .Do( result => {
					// pollingFlgが0ならお知らせ要求を止める
					if( result.pollingFlg == 0 )
					{
						// A pollingFlg of 0 disposes the whole subscription, which also ends the
						// Repeat.
						getBattleNotificationDisposable.Dispose( );
					}
				} )
				.ConditionalRetry( result => result.userBattleList != null && result.userBattleList.Count > 0,
				                   result => TimeSpan.FromSeconds( result.polling )
				)
				.Select( result => result.userBattleList.Select( info => new RivalBattleNotificationInfo( info.USER_NAME, info.BATTLE_ID, info.dispTitle, info.dispMessage ) ) )
			)
			.SelectMany(
				// お知らせを表示
				infoList => Observable.Concat( infoList.Select( info => SAUtility.waitConditionsCompleteObservable( ( ) => ContentRoot.IsCurrent( this ) && ContentRoot.IsStateIdle ).SelectMany( Observable.Defer( delegate {
					// Defer delays this assignment until the previous notification has closed and
					// the page is idle again; the chain then waits for one close before the next
					// item.
					_notification.RivalBattleNotificationInfo = info;
					return _notification.OnCloseEndObservable.Take( 1 );
				} ) ) ) )
			)
			.Repeat( )
			.Subscribe( )
			.AddTo( this );

		// The null filter skips tween targets that are unassigned or destroyed.
		_tweenSubejct
			.Subscribe( tweenValue => {
				_infoButtonTweenTargetList
					.Where( infoButtonTweenTarget => infoButtonTweenTarget != null )
					.ForEach( infoButtonTweenTarget => infoButtonTweenTarget.transform.localScale = tweenValue );
			} )
			.AddTo( this );
	}

	/// <summary>
	/// API結果が戻ってきた
	/// </summary>
	private void apiResult()
	{
		this._isApiResulGet = true;
	}

	protected override void UIInitEnd( )
	{
		// Tutorial step S0070 focuses ExpeditionCell and picks it up, and step S0190 picks up the
		// shop cell.
		if( SAManagerBase<AppTutorialManager>.Instance.IsSameStep( AppTutorialManager.STEP.S0070_QUEST ) )
		{
			SAManagerBase<AppTutorialManager>.Instance.Focus.Set( null, "ExpeditionCell", this.ContentRoot.transform, false, true );
			_menuView.SetPickUpCell( UIObject_MyPageMenuView.MENU_CELL_TYPE.EXPEDITION );
		}
		else if( SAManagerBase<AppTutorialManager>.Instance.IsSameStep( AppTutorialManager.STEP.S0190_MYPAGE ) )
		{
			_menuView.SetPickUpCell( UIObject_MyPageMenuView.MENU_CELL_TYPE.SHOP );
		}
		
		if( _infoButtonTweenTargetList.Count > 0 )
		{
			// Two tweeners that differ only in their last flag are chained and repeated forever.
			// Multicast with Connect runs the tween hot through _tweenSubejct, whether or not
			// anything is subscribed.
			ObservableTweener.Vector3Tweener( _infoButtonTweenScale_StartValue, _infoButtonTweenScale_EndValue, _infoButtonTweenScale_EaseTime, _infoButtonTweenScale_EaseType, false )
			                 .Concat( ObservableTweener.Vector3Tweener( _infoButtonTweenScale_StartValue, _infoButtonTweenScale_EndValue, _infoButtonTweenScale_EaseTime, _infoButtonTweenScale_EaseType, true ) )
			                 .Repeat( )
			                 .Multicast( _tweenSubejct )
			                 .Connect( );
		}

		// The base end step runs only after the tutorial focus and the tween are set up.
		base.UIInitEnd( );
	}

	protected override void OnShowEnd()
	{
		foreach( GameObject gameObject in _disableCellObjectList )
		{
			var animator = gameObject.GetComponentInChildren<Animator>( );
			// Requires each overlay to have an Animator on itself or a child.
			animator.SetBool( "Show", true );
		}
		
		base.OnShowEnd( );
	}

	/// <summary>
	/// 結果を反映
	/// </summary>
	/// <param name="result">Result.</param>
	private void SetResult( API_user_mainPage.result result )
	{
		// 結果保存
		this._mainPageInfo = result;
		
		// 戦略指令書のタイプ
		SetupMissionButton( result.missionClearCnt );
		
		// 未読あるかどうか
		_labelUnreadInfoCnt.cachedGameObject.SetActive( result.infoCount > 0 );

		// お知らせのカウント
		_labelUnreadInfoCnt.text = result.infoCount.ToString();

		// PvPセル情報
		_menuView.PvPMenuCell.CellInfo = result.MenuInfo.PvPCellInfo;
		// 冒険セル情報
		_menuView.ExpeditionCell.CellInfo = result.MenuInfo.ExpeditionCellInfo;
		// 花の不死鳥セル情報
		_menuView.HeroesCell.CellInfo = result.MenuInfo.HerosCellInfo;
		// ショップセル情報
		_menuView.ShopCell.CellInfo = result.MenuInfo.ShopCellInfo;
		// 内輪遊びセル情報
		_menuView.IntrasquadGameCell.CellInfo = result.MenuInfo.IntrasquadCellInfo;
		// 観戦セル情報
		_menuView.WatchingGameCell.CellInfo = result.MenuInfo.WatchingCellInfo;
		// ステージメーカーセル情報
		_menuView.StageMakerCell.CellInfo = result.MenuInfo.MakerCellInfo;
	}

	/// <summary>
	/// GNavi設定
	/// </summary>
	protected override void GNaviSetting( )
	{
		// Selects the my-page drawing mode and disables the back button while this page is shown.
		SAManagerBase<AppGNaviStaticParam>.Instance.SetDrawMode( AppGNaviStaticParam.DRAW_MODE.MYPAGE );
		SAManagerBase<AppGNaviStaticParam>.Instance.SetBackButton_Disable( );
	}

	/// <summary>
	/// 更新処理
	/// </summary>
	private void Update()
	{
		// ミニキャラの再読み込み
		if( !miniChrMng.IsLoading && SAManagerBase<AppGNaviStaticParam>.Instance.ReloadMiniChara )
		{
			// The IsLoading test keeps a running load from being restarted. If GlobalInfo lacks
			// either mascot path, loadMiniChara leaves ReloadMiniChara set, so this check repeats
			// on every frame.
			StartCoroutine( loadMiniChara() );
		}

		_updateCounter++;
	}

	/// <summary>
	/// UI更新が止まった時に他ページをオープンするかのチェック
	/// </summary>
	/// <returns><c>true</c>, if state idle_ other page open check was oned, <c>false</c> otherwise.</returns>
	protected override bool OnStateIdle_OtherPageOpenCheck()
	{
		// チュートリアル中はマイページステップでの強制アニメーション
		if( SAManagerBase<AppTutorialManager>.Instance.isOnStateIdle_PlayTutorial( ContentRoot ) )
		{
			// Each true return means one page was opened, and the remaining checks wait for a
			// later idle call.
			return true;
		}
		
		
		// 初回移行情報があれば表示
		if( AccountManager.IsFirstMigration )
		{
			// The migration flag is cleared in the callback passed to the dialog.
			UIPageMypage_OneTimeMigrationDialog.OpenDialog( 
				ContentRoot,
				( ) =>
				{
					AccountManager.IsFirstMigration = false;
				} );
			
			return true;
		}

		// ログインキャンペーン情報があれば表示
		if( this._mainPageInfo.loginCampList != null &&
		    this._mainPageInfo.loginCampList.Count > 0 )
		{
			// Only the first campaign is shown, and it is removed in the dialog callback; the next
			// idle call then sees the following entry.
			API_user_mainPage.loginCampInfo loginCampInfo = this._mainPageInfo.loginCampList[ 0 ];
				
			UIPageMypage_LoginBonusDialog.OpenDialog( ContentRoot, loginCampInfo, ( ) => {
				this._mainPageInfo.loginCampList.Remove( loginCampInfo );
			} );
			return true;
		}

		// 新規お知らせBOXがあるかどうか
		if( this._mainPageInfo.isNewInformation == 1 )
		{
			// The flag is cleared as soon as the dialog opens, so the information page opens only
			// once per result.
			UIPageCommon_WebViewDialog.openDialog( this.ContentRoot, URL_LIST.GetURL( URL_DEF.INFORMATION ), null );
			this._mainPageInfo.isNewInformation = 0;
			return true;
		}
		
		// シーズン結果表示（他の表示より優先度高く）
		if( this._mainPageInfo.currentSeasonInfo != null )
		{
			// The overlay gets both the last and the current season info; clearing
			// currentSeasonInfo below keeps it from reopening.
			var sender = new UIPageCommon_SeasonResult.Sender( ) {
				lastSeasonInfo = this._mainPageInfo.lastSeasonInfo,
				currentSeasonInfo = this._mainPageInfo.currentSeasonInfo
			};
			( ContentRoot as SAUIOverFrameManager ).PageOpenOverFrame( "RES_ID_UIPAGECOMMON_SEASONRESULT", sender );
			this._mainPageInfo.currentSeasonInfo = null;
			return true;	
		}
		
		// アプリトークがあるようであればオープン
		if( this._mainPageInfo.talkList.Count > 0 )
		{
			// One talk plays per idle call and is then removed; for example, three talks need
			// three idle calls.
			UIPageTalk_AppTalk.PlayAppTalk( this._mainPageInfo.talkList[0], this.ContentRoot );
			this._mainPageInfo.talkList.Remove( this._mainPageInfo.talkList[0] );
			return true;
		}
		
		// PopupCheck uses up one popup entry per successful call.
		if( this.PopupCheck() )
		{
			return true;
		}

		//仮置きストックがプレイヤーのストック数を追い越せる人
		if( _mainPageInfo.tmpStockCharaList != null &&
		    _mainPageInfo.tmpStockCharaList.Count > 0 )
		{
			// The sender keeps the list reference, and the page's own field is then set to null so
			// the overlay opens once.
			var sender = new UIPageMypage_GetCreature.Sender( );
			sender.TmpStockCharaList = _mainPageInfo.tmpStockCharaList;
			( ContentRoot as SAUIOverFrameManager ).PageOpenOverFrame( "RES_ID_UIPAGEMYPAGE_GETCREATURE", sender );
			_mainPageInfo.tmpStockCharaList = null;
			
			return true;
		}

		// Any non-zero flag opens the experience overlay once and resets the flag to 0.
		if( _mainPageInfo.tmpAddUnitExpFlg != 0 )
		{
			var sender = new UIPageCommon_GetExp.Sender( );
			( ContentRoot as SAUIOverFrameManager ).PageOpenOverFrame( "RES_ID_UIPAGECOMMON_GETEXP", sender );
			_mainPageInfo.tmpAddUnitExpFlg = 0;
			return true;
		}

		//戦略指令書がオープンするかどうか
		if( _mainPageInfo.notebookOpenFlg != 0 )
		{
			// SetupMissionButton is passed as UpdateCallback, so the note page can refresh this
			// page's mission badge.
			var sender = new UIPageCommon_StrategistNote.Sender( )
				{
					MissionClearCount = this._mainPageInfo.missionClearCnt,
					UpdateCallback = SetupMissionButton
				};
			( ContentRoot as SAUIOverFrameManager ).PageOpenOverFrame( "RES_ID_UIPAGECOMMON_STRATEGISTNOTE", sender );
			AppSound.PlaySE( AppSound.SEID.BUTTON_OK );
			_mainPageInfo.notebookOpenFlg = 0;
			return true;
		}
		
		// Reached only when no page-specific item is pending.
		return base.OnStateIdle_OtherPageOpenCheck();
	}

	/// <summary>
	/// ミニキャラの絵を変更
	/// </summary>
	private void updateMiniChar( )
	{
		Mypage_MiniChar.PRESENT_TYPE present_type = Mypage_MiniChar.PRESENT_TYPE.NONE;

		if( MainPageInfo != null && MainPageInfo.presentList.Count > 0 )
		{
			// Maps the int PRESENT_TYPE of the first present onto the enum; any value other than
			// the five listed maps to UNIVERSAL.
			switch( MainPageInfo.presentList[0].PRESENT_TYPE )
			{
                case (int)Mypage_MiniChar.PRESENT_TYPE.APOLOGY:
					present_type = Mypage_MiniChar.PRESENT_TYPE.APOLOGY;
					break;
				case (int)Mypage_MiniChar.PRESENT_TYPE.NORMAL:
					present_type = Mypage_MiniChar.PRESENT_TYPE.NORMAL;
					break;
				case (int)Mypage_MiniChar.PRESENT_TYPE.PREMIUM:
					present_type = Mypage_MiniChar.PRESENT_TYPE.PREMIUM;
					break;
				case (int)Mypage_MiniChar.PRESENT_TYPE.REWARD:
					present_type = Mypage_MiniChar.PRESENT_TYPE.REWARD;
					break;
				case (int)Mypage_MiniChar.PRESENT_TYPE.PRIZE:
					present_type = Mypage_MiniChar.PRESENT_TYPE.PRIZE;
					break;
				default:
					present_type = Mypage_MiniChar.PRESENT_TYPE.UNIVERSAL;
					break;
			}

			// For APOLOGY the effect's active state is left as it was.
			if( present_type != Mypage_MiniChar.PRESENT_TYPE.APOLOGY )
			{
				presentEffect.gameObject.SetActive( true );
			}
		}
		else
		{
			presentEffect.gameObject.SetActive( false );
		}

		// NONE is passed when there are no presents or no result yet.
		miniChrMng.setPresentType( present_type );
	}
	
	/// <summary>
	/// ボタンシグナ
	/// </summary>
	/// <param name="btn">button.</param>
	protected override void UIButtonClicked( UIButton btn )
	{
		// During tutorial step S0070 every button except ExpeditionCell is ignored, and the
		// tutorial focus is removed before the expedition page opens.
		if( SAManagerBase<AppTutorialManager>.Instance.IsSameStep( AppTutorialManager.STEP.S0070_QUEST ) ) 
		{
			if( !btn.name.Equals( "ExpeditionCell" ) )
			{ 
				return;
			}
			
			SAManagerBase<AppTutorialManager>.Instance.Focus.Remove( string.Empty );
		}
		
		// Buttons are dispatched by GameObject name, so renaming a button in the scene changes
		// which case it hits.
		switch( btn.name )
		{
			case "ButtonTournamentView":
				SAUISystemManager.setScreenChange( "RES_ID_UISCREENWATCHING" );
				break;
			
			// 冒険ボタン
			case "ExpeditionCell":
				AppSound.Play( "RES_ID_SE_UI_Button_Main", false, 2f );
				AppSound.Play( "RES_ID_SE_UI_Transition_Enter", false, 2f );
				// isForceClose is set on the notification before each of the three sub-pages
				// opens.
				_notification.isForceClose = true;
				ContentRoot.PageOpen( "RES_ID_UIPAGEQUESTSELECT", new UIPageQuestSelect.Sender( ) { MenuView = this._menuView, Type = UIObject_MyPageMenuView.MENU_CELL_TYPE.EXPEDITION }, true);
				break;
			
			// 花の不死鳥ボタン
			case "HeroesCell" :
				AppSound.Play( "RES_ID_SE_UI_Button_Main", false, 2f );
				AppSound.Play( "RES_ID_SE_UI_Transition_Enter", false, 2f );
				_notification.isForceClose = true;
				ContentRoot.PageOpen( "RES_ID_UIPAGEHEROESQUESTSELECT", new UIPageQuestSelect.Sender( ) { MenuView = this._menuView, Type = UIObject_MyPageMenuView.MENU_CELL_TYPE.HEROES }, true );
				break;
			
			// アリーナボタン
			case "PvPCell":
				AppSound.Play( "RES_ID_SE_UI_Button_Main", false, 2f );
				AppSound.Play( "RES_ID_SE_UI_Transition_Enter", false, 2f );
				_notification.isForceClose = true;
				ContentRoot.PageOpen( "RES_ID_UIPAGEARENALIST", new UIPageArenaList.Sender( ) { MenuView = this._menuView }, true );
				break;
			
			// ショップボタン
			case "ShopCell":
				AppSound.Play( "RES_ID_SE_UI_Button_Main", false, 2f );
				SAUISystemManager.setScreenChange( "RES_ID_UISCREENSHOP" );
				break;
			
			// 内輪遊びボタン
			case "IntrasquadGameCell":
				AppSound.Play( "RES_ID_SE_UI_Button_Main", false, 2f );
				SAUISystemManager.setScreenChange( "RES_ID_UISCREENFREEBATTLE" );
				break;

			// 観戦ボタン
			case "WatchingGameCell":
				AppSound.Play( "RES_ID_SE_UI_Button_Main", false, 2f );
				SAUISystemManager.setScreenChange( "RES_ID_UIScreenWatching" );
				break;

			// ステージメーカーボタン
			case "StageMakerCell":
				AppSound.Play( "RES_ID_SE_UI_Button_Main", false, 2f );
				SAUISystemManager.setScreenChange( "RES_ID_UIScreenStageMaker" );
				break;
			
			// お知らせボタン
			case "ButtonInfoView":
				UIPageCommon_WebViewDialog.openDialog( ContentRoot, URL_LIST.GetURL( URL_DEF.INFORMATION ), null );
				AppSound.PlaySE( AppSound.SEID.BUTTON_OK );
				break;

			// 戦略指令書ボタン
			case "ButtonMissionView":
			{
				// This sender includes NewRivalCount, and SetupMissionButton is its update
				// callback.
				var sender = new UIPageCommon_StrategistNote.Sender( )
					{
						MissionClearCount = this._mainPageInfo.missionClearCnt,
						NewRivalCount = this._mainPageInfo.newRivalCount,
						UpdateCallback = SetupMissionButton
					};
				( ContentRoot as SAUIOverFrameManager ).PageOpenOverFrame( "RES_ID_UIPAGECOMMON_STRATEGISTNOTE", sender );
				AppSound.PlaySE( AppSound.SEID.BUTTON_OK );
				break;
			}
			
			// デシちゃん
			case "btDeshi":
				AppSound.Play( "RES_ID_SE_UI_Button_Main", false, 2f );
				minicharaClicked( );
				break;
			
			// 公式コミュニティリンクボタン
			case "ButtonLobi":
				AppSound.Play( "RES_ID_SE_UI_Button_Main", false, 2f );
				CommunityBridge.officialCommunityHandler( );
				break;
					
			// 公式BBSリンクボタン
			case "ButtonBBS":
				AppSound.Play( "RES_ID_SE_UI_Button_Main", false, 2f );
				
				// The dialog receives the count property and the tween subject, which lets it
				// update the BBS badge on this page.
				UIPageMessageDialog_MessageView_MyPage.OpenDialog( ContentRoot, _toMeBBSCommentCountProperty, _tweenSubejct );
				break;

			// Both button names open the same supplied-product overlay.
			case "btn_gradeInfo":
			case "btGradeView" :
			{
				AppSound.Play( "RES_ID_SE_UI_Button_Main", false, 2f );

				var sender = new UIPageMypageDialog_SuppliedProductInfo.Sender( ) {
					DeliveryInfo = _mainPageInfo.deliveryInfo
				};
				( ContentRoot as SAUIOverFrameManager ).PageOpenOverFrame( "RES_ID_UIPAGEMYPAGEDIALOG_SUPPLIEDPRODUCTINFO", sender );
				AppSound.PlaySE( AppSound.SEID.BUTTON_OK );
				break;
			}
			
			case "btNextPresent":
				AppSound.Play( "RES_ID_SE_UI_Button_Main", false, 2f );
				( ContentRoot as SAUIOverFrameManager ).PageOpenOverFrame( "RES_ID_UIPAGEMYPAGE_TOMORROWPRESENT", new UIPageMyPage_TomorrowPresent.Sender() { presentList = _mainPageInfo.nextPresentList, presentText = _mainPageInfo.nextPresentText, deliveryInfo = _mainPageInfo.deliveryInfo } );
				break;
		}
	}

	/// <summary>
	/// ミッションボタン設定
	/// </summary>
	/// <param name="count">Count.</param>
	public void SetupMissionButton( int count )
	{
		// The badge shows newRivalCount plus missionClearCnt; for example, 2 rivals and 3 cleared
		// missions show "5", and 0 plus 0 hides the badge.
		this._mainPageInfo.missionClearCnt = count;
		var newStrategistNoteCount = this._mainPageInfo.newRivalCount + this._mainPageInfo.missionClearCnt;
		
		// データをラベルにセット
		_labelMissionClearCnt.cachedGameObject.SetActive( newStrategistNoteCount > 0 );
		_labelMissionClearCnt.text = newStrategistNoteCount.ToString();
	}

	/// <summary>
	/// プレゼントを受け取った時
	/// </summary>
	public void ReceivePresent( )
	{
		// Removes the first present if there is one, then refreshes the next-present button and
		// the mini character's present type. The present overlay receives this page as main.
		if( MainPageInfo.presentList.Count > 0)
		{
			MainPageInfo.presentList.RemoveAt(0);
		}

		_btnNextPresent.gameObject.SetActive( MainPageInfo.presentList.Count <= 0  );

		updateMiniChar( );
	}

	/// <summary>
	/// ミニキャラがタップされた時
	/// </summary>
	private void minicharaClicked()
	{
		// With presents pending, the present overlay opens and gets the first non-empty grade
		// text, or null if there is none; with no presents, the mini-character list opens.
		if( MainPageInfo.presentList.Count > 0 )
		{
			( ContentRoot as SAUIOverFrameManager ).PageOpenOverFrame( "RES_ID_UIPAGEMYPAGE_PRESENT", new UIPageMypage_Present.Sender( ) {
				main = this,
				GradeLabelText = this._mainPageInfo.presentList
				                                   .Where( info => !string.IsNullOrEmpty( info.PRESENT_GRADE_TEXT ) )
				                                   .Select( info => info.PRESENT_GRADE_TEXT ).FirstOrDefault( )
			} );
		}
		else 
		{
			( ContentRoot as SAUIOverFrameManager ).PageOpenOverFrame( "RES_ID_UIPAGEMYPAGE_MINICHARACTER", new UIPageMypage_MiniCharacter.Sender( ) { miniCharaList = MainPageInfo.miniCharaInfoList } );
		}

	}

	/// <summary>
	/// ミニキャラを読み込む
	/// </summary>
	/// <returns>The mini chara.</returns>
	IEnumerator loadMiniChara()
	{
		// The Unity bool test on miniChrMng fails when it is unassigned or destroyed. Both mascot
		// paths must differ from string.Empty for a load to start.
		if (miniChrMng && SAManagerBase<AppGNaviStaticParam>.Instance.GlobalInfo != null
		    && SAManagerBase<AppGNaviStaticParam>.Instance.GlobalInfo.MASCOT_MOTION_FILE_PATH != string.Empty
		    && SAManagerBase<AppGNaviStaticParam>.Instance.GlobalInfo.MASCOT_FILE_PATH != string.Empty )
		{
			miniChrMng.loadMiniChara(SAManagerBase<AppGNaviStaticParam>.Instance.GlobalInfo.MASCOT_MOTION_FILE_PATH, SAManagerBase<AppGNaviStaticParam>.Instance.GlobalInfo.MASCOT_FILE_PATH );
			while (miniChrMng.IsLoading)
			{
				yield return null;
			}
			updateMiniChar();		//キャラクターにマテリアルセットするタイミングでやらないと読み込み前に以前のマテリアル情報参照してエラー出る

            //フラグ
            SAManagerBase<AppGNaviStaticParam>.Instance.ReloadMiniChara = false;

        }
    }

    // ビンチャレ ビン情報更新
    public void updateGladeView( API_common.deliveryInfo info )
    {
        // Forwards new delivery info to the grade view without touching _mainPageInfo.
        _gradeView.SetGladeView( info );
    }

	/// <summary>
	/// ポップアップチェック処理
	/// </summary>
	private bool PopupCheck()
	{
		// Takes the first popup and removes it before branching. Types 1, 2 and 3 open a page; any
		// other type is dropped, and the next entry is checked. For example, types [5, 2] drop 5
		// and then open the web view for 2. Returns false once the list is empty.
		if( this._mainPageInfo.popUpInfoList.Count > 0 )
		{
			API_common.popUpInfo popUpInfo = this._mainPageInfo.popUpInfoList[ 0 ];
			this._mainPageInfo.popUpInfoList.Remove( popUpInfo );
			if( popUpInfo.type == 1 )
			{
				( ContentRoot as SAUIOverFrameManager ).PageOpenOverFrame( "RES_ID_UIPAGECOMMON_REVIEWPOPUP" );
				return true;
			}
			else if( popUpInfo.type == 2 )
			{
				// The URL is the current API base URL with webViewPath appended as it stands.
				string url = SAGameSettings.Instance.GetCurrentApiBaseURL() + popUpInfo.webViewPath;
				UIPageCommon_WebViewDialog.openDialog( ContentRoot, url, null );
				return true;
			}
			else if( popUpInfo.type == 3 )
			{
				( ContentRoot as SAUIOverFrameManager ).PageOpenOverFrame( "RES_ID_UIPAGECOMMON_QUESTIONNAIREPOPUP", new UIPageCommon_QuestionnairePopUp.Sender() { imageFilePath = popUpInfo.filePath, code = popUpInfo.code } );
				return true;
			}
			else
			{
				return PopupCheck();
			}
		}
		return false;
	}

	/// <summary>
	/// Pairs a capture item's info with a list of sprite pairs.
	/// </summary>
	public class CaptureBottle
	{
		public API_common.captureItemInfo ItemInfo;
		public List<SAResourceManager.SpritePair> SpritePairList = new List<SAResourceManager.SpritePair>( );
	}

	/// <summary>
	/// Values 0 to 12 are PvP states and 20 to 25 are quest states; 13 to 19 are not defined.
	/// </summary>
	public enum BATTLE_STATUS
	{
        // 対人戦
		STATUS_NOT_JOIN_BATTLE          = 0,//参戦していない 
		STATUS_PVP_WAIT_MATCHING        = 1,//マッチング中
		STATUS_PVP_SELECT_PARTY         = 2,//編成中
		STATUS_PVP_SELECT_FORMATION     = 3,//陣形形成中
		STATUS_PVP_WAIT_SELECT_FORMATION = 4,//陣形待ち中
		STATUS_PVP_MOVE_CHARACTER       = 5,//キャラ移動中
		STATUS_PVP_WAIT_MOVE_CHARACTER  = 6,//戦闘待ち中
		STATUS_PVP_GIVE_UP              = 7,//降参中
		STATUS_PVP_END                  = 8,//戦闘終了
		STATUS_PVP_TIME_OVER            = 9,//制限時間オーバーによる敗北
		STATUS_PVP_ALREADY_RESIGN       = 10,//既に辞退した（マッチングタイムオーバー）
        STATUS_PVP_TIME_OVER_MATCHING   = 11,//制限時間オーバーによるマッチング敗北
		STATUS_PVP_VIEWING              = 12,//観戦中

        // 冒険
		STATUS_QUEST_IN_COMBAT          = 20,//探索中
		STATUS_QUEST_WAIT_NEXT          = 21,//次の戦闘待ち中
		STATUS_QUEST_PLACEMENT          = 22,//陣形選択中
		STATUS_QUEST_END                = 23,//クエスト終了
		STATUS_QUEST_ALREADY_RESIGN     = 24,//既に辞退が決まっている（制限時間オーバー）
        STATUS_QUEST_REWARD             = 25,//報酬受け取り中
	};
	
	/// <summary>
	/// Three actions, with explicit values 0, 1 and 2.
	/// </summary>
	public enum CRYSTAL_CREATE_ACTION
	{
		GENERATE_START = 0,
		GET = 1,
		GENERATE_INSTANT = 2,
	}
}
