/*
 * Builds the hero formation page: three web API results are loaded into static fields, and then
 * one hero set cell plus one small thumbnail is laid out for each party. CallPreAPI or UIInit
 * starts CreateLoadSequence, guarded by the shared disposable so that only one load runs at a
 * time. The hero list and list-setting requests run together, and then the unit list is fetched as
 * parallel pages and merged. UIInit polls until all three results exist, hands them to
 * InitBehaviour and then clears them. After that, idle checks drive the tutorial and any requested
 * level-up, and button clicks switch screens or change the main deck.
 */
using System;
using UnityEngine;
using System.Collections;
using WeldaNex;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using UniRx;

/// <summary>
/// ヒーロー編成の本体
/// </summary>
public class UIPageFormation_Main : UIPageAppBase
{
	/// <summary>
	/// Resource keys used both when requesting prefabs in UIInit and when fetching them again in
	/// InitBehaviour, so each request and its later lookup must use the same constant.
	/// </summary>
	public const string RES_ID_UIOBJECTFORMATION_HEROSETCELL				= "RES_ID_UIOBJECTFORMATION_HEROSETCELL";
	public const string RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL            = "RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL";
	public const string RES_ID_UIOBJECTFORMATION_HEROMASTERYREWARDITEM      = "RES_ID_UIOBJECTFORMATION_HEROMASTERYREWARDITEM";
	public const string RES_ID_UIOBJECTFORMATION_HEROMASTERYCOSTITEM        = "RES_ID_UIOBJECTFORMATION_HEROMASTERYCOSTITEM";

    /// <summary>
    /// Filled by CreateLoadSequence and polled by UIInit; all three must be non-null before the
    /// page builds, and they are reset to null once consumed so the next open reloads.
    /// </summary>
    private static API_unit_getHeroList.result  getHeroList_result  = null;
    private static API_unit_getListSetting.result getListSetting_result = null;
    private static API_unit_getList.result getList_result = null;

    /// <summary>
    /// Non-null while a load sequence is running, which stops CallPreAPI and UIInit from starting a
    /// second one; it returns to null when the sequence emits its single Unit.
    /// </summary>
    static System.IDisposable disposable = null;
    /// <summary>
    /// Lets loading start before the page opens, so that UIInit finds the results either ready or
    /// still in progress instead of starting a new request.
    /// </summary>
    public static void CallPreAPI () {
        if (disposable == null) {
            disposable = CreateLoadSequence ().Subscribe (_ => {
                disposable = null;
            });
        }
    }

    private static IObservable<Unit> CreateLoadSequence () {
        // Defer moves the clearing and the request creation to subscribe time, so each
        // subscription begins with empty results.
        return Observable.Defer (() => {
            // Clean Old Result cache.
            getList_result = null;
            getHeroList_result = null;
            getListSetting_result = null;

            // OnErrorRetry resubscribes after an error, so a failing request keeps retrying and
            // the sequence only moves on once it succeeds.
            var launchHeroListRequest = SAManagerBase<AppWWWManager>.Instance.callWebAPIAsObservable <API_unit_getHeroList.result> (
                new Dictionary <string, string> () {
                    { "item_gp", "5"}, { "limit", "0"},
                }
            ).OnErrorRetry ();
            // ForEachAsync stores each result and emits a single Unit when the request completes,
            // which Zip uses as its completion signal.
            var heroListLaunchSequence = launchHeroListRequest.ForEachAsync (result => {
                getHeroList_result = result;
            });

            var launchListSettingRequest = SAManagerBase<AppWWWManager>.Instance.callWebAPIAsObservable<API_unit_getListSetting.result> (
                new Dictionary<string, string> () {
                    { "PostTime", System.DateTime.UtcNow.ToString() },
                }
            ).OnErrorRetry ();
            var listSettingLaunchSequence = launchListSettingRequest.ForEachAsync (result => {
                getListSetting_result = result;
            });

            // Zip waits for both the hero list and the list settings, because the unit list needs
            // getListSetting_result.total and getNum; getList_result is therefore always the last
            // value set.
            return Observable.Zip (heroListLaunchSequence, listSettingLaunchSequence).SelectMany (_ => CreateGetUnitListObservable (getListSetting_result.total, getListSetting_result.getNum).ForEachAsync (result => {
                    getList_result = result;
                })
            ).AsUnitObservable ();
        });
    }

    /// <summary>
    /// バッファ呼び出しによって複数回に分けて一つの全ユニット一覧を作成するObservable
    /// に同期して必要な値を取得する場合は
    /// """ var pages = CreateGetUnitListObservable(total, getNum).ToArray().ToEnumerable(); """
    /// として取得できる
    /// </summary>
    /// <param name="total"> 取得する全ユニット数 </param>
    /// <param name="getNum"> バッファ呼び出しの1回あたりの個数上限 </param>
    /// <returns></returns>
    private static IObservable<API_unit_getList.result> CreateGetUnitListObservable (int total, int getNum) {
        // バッファ番目のAPI通信を並列でおこなう
        var request = Observable.Merge (
            EnumerableGenerator.Range (1, total).Buffer (getNum).Select (bufferedNum => bufferedNum.First ()).Select (bufferOffset =>
                SAManagerBase<AppWWWManager>.Instance.callWebAPIAsObservable <API_unit_getList.result> (
                    new Dictionary <string, string> () {
                        { "item_gp",    "5" },
                        { "offset",     bufferOffset.ToString () },
                        { "limit",      getNum.ToString () },
                    }
                ).OnErrorRetry ().Select (result => new { result, startNum = bufferOffset })
            )
        );
        // Merge emits pages in completion order, so ToArray collects them all and they are sorted
        // by startNum before the lists are concatenated; the merged total is the sum of each
        // page's total field. For example, if Range yields 1 through 250 and getNum is 100, the
        // offsets are 1, 101 and 201, and all three requests run in parallel with limit 100.
        return request.ToArray ().Select (array => array.OrderBy (info => info.startNum).Select (info => info.result)).Select (resultList => new API_unit_getList.result () {
            total = resultList.Sum(result => result.total),
            aryCharaInfo = resultList.SelectMany(result => result.aryCharaInfo).ToList()
        });
    }

	#region UI UPDATE

	//個人が所有するキャラの一覧
	private List<UIObjectFormation_HeroSetCell>	_cellList 			= new List<UIObjectFormation_HeroSetCell>();
	
	/// <summary>
	/// Scroll view, main grid and centering component together position the hero set cells; see the
	/// onReposition handler in InitBehaviour.
	/// </summary>
	[SerializeField] private UIScrollView 			_scrollRoot			= null;
	[SerializeField] private UIGrid 				_gridRoot			= null;
	[SerializeField] private UICenterOnChild 		_centerOnChild 		= null;
	/// <summary>
	/// Overwritten in UIInit by GetComponent, so the serialized value is replaced before ShowUI or
	/// CloseUI use it.
	/// </summary>
	[SerializeField] private Tweener 				_tweener			= null;

	/// <summary>
	/// Needs at least two grids, because the thumbnails alternate between index 0 and index 1.
	/// </summary>
	[SerializeField] private UIGrid[]               _gridHeroList       = null;

	/// <summary>
	/// Stays -1 until a centered cell holds a hero with a nonzero CHARA_ID.
	/// </summary>
	private int                                     _lastSelectHeroID   = -1;

	[SerializeField] private UISprite				_sprLevelUpItem		= null;
	[SerializeField] private UILabel				_labelLevelUpItemCount	= null;
	int												_targetHeroCellIndex;

	/// <summary>
	/// Set from the Sender's OpenMode; while it is true, button clicks are ignored until the idle
	/// check has run the level-up on the centered cell.
	/// </summary>
	bool											_requestLevelUp;

	public enum OPEN_MODE {
		DEFAULT,
		REQUEST_LEVELUP
	}
	/// <summary>
	/// TargetHeroItemCode of -1 means no target; a value of zero or more centers the cell whose
	/// HeroID matches, or the first cell if none match.
	/// </summary>
	public class Sender : SenderBase {
		public OPEN_MODE OpenMode = OPEN_MODE.DEFAULT;
		public int		 TargetHeroItemCode = -1;
	}
	Sender						_sender = null;

	/// <summary>
	/// In tutorial mode the first idle check plays the tips, and every later check opens the party
	/// construction page.
	/// </summary>
	bool						_isTutorialTalkEnd	= false;

	/// <summary>
	/// UIの初期化・表示
	/// </summary>
	protected override IEnumerator UIInit()
	{
		// Null when the page was opened without a Sender; InitBehaviour and onReposition check for
		// that.
		_sender			= GetSenderObject<Sender>();


		_tweener		= GetComponent<Tweener>();

        ContentRoot.LoadRequest(RES_ID_UIOBJECTFORMATION_HEROSETCELL	);
		Loader.Request(RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL			);
		Loader.Request(RES_ID_UIOBJECTFORMATION_HEROMASTERYREWARDITEM	);
		Loader.Request(RES_ID_UIOBJECTFORMATION_HEROMASTERYCOSTITEM		);

		// Polls every frame, but only on ContentRoot.IsLoadEnd; the Loader requests are read later
		// with Loader.Get.
		while(!ContentRoot.IsLoadEnd)
		{
			yield return null;
		}


		var formationInfo = new FormationInfo ();

		// Same guard as CallPreAPI: if a preload is already running, this simply waits for it.
		if (disposable == null) {
			disposable = CreateLoadSequence ().Subscribe (_ => {
				disposable = null;
			});
		}
		// Because failing requests retry, this loop keeps waiting until every request has
		// succeeded.
		while(
			getList_result == null || 
			getHeroList_result == null || 
			getListSetting_result == null) {
			yield return null;
		}
		// InitBehaviour reads the static results directly, so they may only be cleared after it
		// returns.
		InitBehaviour (formationInfo);
		disposable = null;
		getList_result = null;
		getHeroList_result = null;
		getListSetting_result = null;
	}
	/// <summary>
	/// Moves the API results into FormationInfo and ContentRoot.Stack, builds one cell and one
	/// thumbnail per party, and wires up centering, repositioning and the level-up item display.
	/// </summary>
	private void InitBehaviour (FormationInfo formationInfo) {

		if (_sender != null) {
			_requestLevelUp = (_sender.OpenMode == OPEN_MODE.REQUEST_LEVELUP);
		}

		formationInfo.setServantList(getList_result, Loader);
		ContentRoot.Stack.set(getList_result);
		ContentRoot.Stack.set(getListSetting_result);
		ContentRoot.Stack.set(getHeroList_result);
		
		formationInfo.setGetHeroListResult(getHeroList_result, Loader);
		
		ContentRoot.Stack.set(formationInfo);
		
        // Empty slots (CharaID 0) are drawn gray, and filled ones white, for both the character
        // and the frame.
        System.Func<CharacterThumbnailInfo, Color> commonChangeColorFunc = (info) => {
            if (info.CharaID == 0) {
                return Color.gray;
            }
            return Color.white;
        };
	
		//共通オブジェクトをStackから拾う
		GameObject heroSetCellRes     		 = ContentRoot.GetResource<GameObject>(RES_ID_UIOBJECTFORMATION_HEROSETCELL);
		GameObject rewardCellRes    		= Loader.Get<GameObject>(RES_ID_UIOBJECTFORMATION_HEROMASTERYREWARDITEM);
		GameObject costCellRes      		= Loader.Get<GameObject>(RES_ID_UIOBJECTFORMATION_HEROMASTERYCOSTITEM);
		GameObject UnitCellRes				= Loader.Get<GameObject>(RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL);

		// making main formation layout

		var isHeroDataEditable = (getHeroList_result.actionDisabledFlg == 0);

		// The thumbnails alternate grids: even indices go to _gridHeroList[0] and odd ones to
		// _gridHeroList[1].
		int index = 0;
		foreach (var partyInfo in formationInfo.PartyDataList) {
			var go = SACustomBehaviour.CreateWork(heroSetCellRes, _gridRoot.transform);
			
			var cell = go.GetComponent<UIObjectFormation_HeroSetCell>();

			cell.Loader				= Loader;
			cell.RewardCellPrefab	= rewardCellRes;
			cell.CostCellPrefab		= costCellRes;
			cell.UnitCellPrefab		= UnitCellRes;

            // Find returns null when no level-up entry matches the hero code, and SetUp then
            // receives null; editing is allowed only when actionDisabledFlg is 0.
            cell.SetUp(ContentRoot, partyInfo, getHeroList_result.heroLevelUpList.Find(info => info.HERO_ITEM_CODE == partyInfo._heroParam.Code), isHeroDataEditable);
			// Flags the cell whose hero code equals SUB_CURRENT_DECK_GROUP_CODE as the main deshi
			// deck.
			cell.setMainDeshiInfo(getHeroList_result.SUB_CURRENT_DECK_GROUP_CODE == partyInfo._heroParam.Code);

			_cellList.Add(cell);
			
			var iconCell = SACustomBehaviour.CreateWork(UnitCellRes, _gridHeroList[index % 2].transform).GetComponent<UICommonObject_CharacterThumbnail> ();
			iconCell.transform.localScale = Vector3.one * 0.55f;
			iconCell.CharacterInfo				= partyInfo._heroParam.ThumbnailInfo;
			iconCell.ChangeCharacterColorFunction = commonChangeColorFunc;
			iconCell.ChangeFrameColorFunction = commonChangeColorFunc;
			// Only filled slots show the attribute-only view.
			iconCell.IsShowAttributeOnly		= !(partyInfo._heroParam.ThumbnailInfo.CharaID == 0);
			iconCell.IsShowHeroMastery			= false;
			iconCell.IsShowData					= false;
			// Clicking a thumbnail plays a sound and centers the matching hero set cell captured
			// by this closure.
			iconCell.OnClick					= (info) => {
				SAAudioManager.Play("RES_ID_SE_UI_Button_Main", false, 2f);
				_centerOnChild.CenterOn(cell.transform);
			};
			index++;
		}

		// Only filled slots update _lastSelectHeroID and the STACK_LAST_SELECT_HERO value;
		// centering an empty slot keeps the previous selection.
		_centerOnChild.onCenter = obj => {
			if (obj != null) {
				var cell = obj.GetComponent<UIObjectFormation_HeroSetCell>();
				if (cell.TargetHeroData != null && cell.TargetHeroData.ChrInfo.CHARA_ID != 0) {
					_lastSelectHeroID = cell.HeroID;
					AppDebug.Log ("OnCenter : _lastSelectHeroID = " + _lastSelectHeroID);
					SAStackManager.set ("STACK_LAST_SELECT_HERO", _lastSelectHeroID);
				}
			}
		};

		_gridHeroList.ForEach (grid => {
			grid.repositionNow = true;
		});

		// After each reposition the scroll is reset and a cell is centered without animation: the
		// Sender's target cell if it is found, otherwise index 0.
		_gridRoot.onReposition = () => {
			_scrollRoot.ResetPosition();
			int centerCellIndex = 0;
			if (_sender != null && _sender.TargetHeroItemCode >= 0) {
				var targetCell = _cellList.Find (cell => cell.HeroID == _sender.TargetHeroItemCode);
				if (targetCell != null) {
					centerCellIndex = _cellList.IndexOf(targetCell);
				}
			}
			_centerOnChild.CenterOnDirect (_cellList [centerCellIndex].transform);
		};


		// The handler is assigned before the flag is set, so it is in place when the grid
		// repositions.
		_gridRoot.repositionNow = true;

		// 昇格アイテム
		var itemInfo = getHeroList_result.ownerHeroLevelUpItemInfo;

		if(itemInfo != null)
		{
			// RESOURCE_TYPE.ITEMに記録されているファイルパスの通りだと
			// 、万が一アップデート未施行で
			// 親クライアントにRESOURCE_TYPE.ITEM_ICON扱いのディレクトリがなかったら参照エラーが起こり、
			// アセットバンドルのロードが止まってしまう
			// 事態を防ぐため念の為
			const int HERO_LEVEL_UP_ITEM_ICON_TYPE_ID = 0;
			var iconPath = AppManager.GetFilePathToResourceID(AppDefine.RESOURCE_TYPE.ITEM_ICON, itemInfo.FILE_PATH, HERO_LEVEL_UP_ITEM_ICON_TYPE_ID);

			SAResourceManager.SetSprite(iconPath, _sprLevelUpItem);
			// Shows the owned amount with the unit name appended directly after it.
			_labelLevelUpItemCount.text	= itemInfo.OWNER_AMOUNT + itemInfo.UNIT_NAME;
		}

		updateButtonDelegate();
	}

	/// <summary>
	/// 表示開始のアニメーション
	/// </summary>
	protected override IEnumerator ShowUI()
	{
		// Plays tween state "State0" and waits for it to finish.
		yield return StartCoroutine (_tweener.PlayAndEndWait ("State0"));
	}

	/// <summary>
	/// 表示終了のアニメーション
	/// </summary>
	protected override IEnumerator CloseUI()
	{
		// Plays tween state "State99" and waits for it to finish.
		yield return StartCoroutine (_tweener.PlayAndEndWait ("State99"));
	}

	/// <summary>
	/// In tutorial mode this returns true and never reaches the base check.
	/// </summary>
	protected override bool OnStateIdle_OtherPageOpenCheck()
	{
		if(SAManagerBase<AppTutorialManager>.Instance.IsTutorialMode)
		{
			if(!_isTutorialTalkEnd)
			{
				SAManagerBase<AppTipsManager>.Instance.PlayTips("RES_ID_s0240_formation_01_JSON", ContentRoot);
				_isTutorialTalkEnd = true;
			}
			else
			{
				var sender						= new UIPageFormation_PartyConstraction.Sender();
				sender.HeroID					= 50110001;
				
				ContentRoot.PageOpen("RES_ID_UIPageFormation_PartyConstraction", sender, false);
			}
			return true;
		}

		// A pending level-up request runs once, on whichever cell is centered at that moment, and
		// is then cleared.
		if (_requestLevelUp) {
			_centerOnChild.centeredObject.GetComponent<UIObjectFormation_HeroSetCell> ().OnClickLevelup ();
			_requestLevelUp = false;
		}

		return base.OnStateIdle_OtherPageOpenCheck();
	}

	#endregion

	/// <summary>
	/// ボタンイベント
	/// </summary>
	protected override void UIButtonClicked(UIButton btn)
	{
		// Clicks are ignored in tutorial mode and while a level-up request is still pending.
		if(SAManagerBase<AppTutorialManager>.Instance.IsTutorialMode)
		{
			return;
		}

		if (_requestLevelUp) {
			return;
		}

		switch(btn.name)
		{
		case "btMenuSkin":
		{
			UIPageOther_SkinList.Sender sender	= new UIPageOther_SkinList.Sender();
			sender.BackPageResId				= "RES_ID_UISCREENFORMATION";
			
			SAUISystemManager.setScreenChange("RES_ID_UISCREENOTHER", "RES_ID_UIPAGEOTHER_SKINLIST", sender, true);
		}
			
			break;
		case "btMenuLibrary":
		{
			UIPageOther_Library.Sender sender	= new UIPageOther_Library.Sender();
			sender.BackPageResId				= "RES_ID_UISCREENFORMATION";

			SAUISystemManager.setScreenChange("RES_ID_UISCREENOTHER", "RES_ID_UIPAGEOTHER_LIBRARY", sender, true);
		}
			break;
			
		case "btDeshi":
			this.sendMainDeckInfo(btn);
			break;
			
		case "btInfo":
			UIPageCommon_OkDialog.openDialog(ContentRoot, "編成", "デッキを編成する画面です。\nデッキはヒーローごとに編成する必要があります。\n\n[弟子出場用]\tに設定したヒーローのデッキを使って、\n弟子が自動的に公式戦に参戦します。\n\n昇格条件を満たせば、ヒーローを昇格できます。\nヒーローが昇格すると、様々な褒賞が獲得できます。", false);
			break;
			
		case "btBack":
			//btMyPageでないのはチュートリアル用コードが反応してしまうのを防ぐため
			SAUISystemManager.setScreenChange("RES_ID_UIScreenMypage");
			break;
            
		case "_test_btLevelUp":
		{
			// A null Sender is passed; the page opens over the frame when ContentRoot is an
			// SAUIOverFrameManager, and through PageOpen otherwise.
			UIPageCommon_UnitSearch.Sender sender = null;

			if(ContentRoot as SAUIOverFrameManager == null)
			{
				ContentRoot.PageOpen("RES_ID_UIPAGECOMMON_MASTERYLEVELUP", sender, true);
			}
			else
			{
				(ContentRoot as SAUIOverFrameManager).PageOpenOverFrame("RES_ID_UIPAGECOMMON_MASTERYLEVELUP", sender);
			}
		}
			break;
		}
	}
	
	/// <summary>
	/// Picks a sound by button name; names that are not listed play nothing here.
	/// </summary>
	protected override void PlaySE_ButtonPressed(UIButton btn)
	{
		switch(btn.name)
		{
		case "btDeck":
		case "btDeshi":
			SAAudioManager.Play("RES_ID_SE_UI_Button_Selecting", false, 2f);
		break;
			
		case "IconDetail":
		case "btFormation":
		case "btToFormation":
		case "btInfo":
		case "btMenuSkin":
		case "btMenuLibrary":
			SAAudioManager.Play("RES_ID_SE_UI_Button_Main", false, 2f);
		break;
		}
	}

	/// <summary>
	/// Does nothing when the button is already on; otherwise it reads the hero from the button's
	/// parent cell and requests setMainDeck with change_type 2.
	/// </summary>
	private void sendMainDeckInfo(UIButton btn) {
		var buttonOnOff = btn.GetComponent<UIObjectFormation_ButtonOnOff>();
		if(buttonOnOff.isOn)
		{
			// タップを無効にしました、何もしない場合は
			return;
		}
		var heroCell	= buttonOnOff.ParentObject.GetComponent<UIObjectFormation_HeroSetCell>();
		var selectedHeroID	= heroCell.HeroID;
		var fs					= new LoadSequenceHandler(
										ContentRoot,
										new ILoadSequenceHandler[] {
                                            new WebAPICallHandler<API_chara_setMainDeck.result>(
                                                new Dictionary<string,string>() {
                                                    { "item_group_code",	selectedHeroID.ToString() },
                                                    { "change_type",		"2" }
                                                },
										        result => {
                                                    // On success every cell is updated, so only the
                                                    // selected hero keeps the main deshi mark.
                                                    _cellList.ForEach (cell => {
                                                        cell.setMainDeshiInfo(cell.HeroID == selectedHeroID);
                                                    });
                                                }, 
										        ContentRoot)});
		fs.StartSequence();
	}
    
    /// <summary>
    /// Uses the general navigation mode, and the back button returns to the my page screen.
    /// </summary>
    protected override void GNaviSetting()
    {
        SAManagerBase<AppGNaviStaticParam>.Instance.SetDrawMode(AppGNaviStaticParam.DRAW_MODE.GENERAL);
        SAManagerBase<AppGNaviStaticParam>.Instance.SetBackButton_ScreenMoveTarget("RES_ID_UISCREENMYPAGE");
    }
}
