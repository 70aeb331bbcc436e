/*
 * Base for the stage maker list pages that load stage lists from the server into a scroll view.
 * UIInit hides the panel and search form, requests the cell prefab and scroll bar sprite, and
 * waits for the loader; ShowUI and CloseUI then play tweener states. OpenListPage sends the list
 * type and any search terms, builds one cell data object per returned stage, and fills the scroll
 * view. _currentListType changes only after a successful load, so a repeat request for the same
 * list is skipped unless isUpdate is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

public abstract class UIPageStageMaker_PlayBase : UIPageAppBase
{
	public enum STATUS
	{
		NOT_CLEAR,
		WAIT_RELEASE,
		RELEASE,
		STOP_RELEASE,
	}

	public enum ListType
	{
		NONE,
		RECOMMENDED,
		FAVORITE,
		RIVAL,
		NEW,
		SEARCH,
		RELEASE,
		STOCK,
	}
	const string		RES_ID_UIOBJECT_STAGEMAKECELL = "RES_ID_UIOBJECT_STAGEMAKECELL";

	protected static Color	_tabOffLabelColor = new Color(1f, 1f, 1f);

	[SerializeField]
	private UILabel								_countLabel;
	[SerializeField]
	protected Transform							_searchRoot;
	[SerializeField]
	protected UITemplate_ScrollViewGenerator	_scrollVeiw;
	[SerializeField]
	protected Transform							_selectCursor;
	protected Color								_tabOnLabelColor = new Color(0.7647059f, 0.7058824f, 0.627451f);

	const string		RES_ID_SCROLL_BAR	= "RES_ID_COMMONUI_DECO_SCROLL_01";

	Tweener	_tweener	= null;

	protected ListType			_currentListType	= ListType.NONE;

	/// <summary>
	/// Must run before ShowUI and CloseUI, which use _tweener. Alpha 0 keeps the page invisible
	/// until the "State0" tween plays.
	/// </summary>
	protected override IEnumerator UIInit()
	{
		_tweener	= GetComponent<Tweener>();
		GetComponent<UIPanel>().alpha	= 0f;

		if(null != _searchRoot){
			_searchRoot.gameObject.SetActive(false);
		}

		// OpenListPage reads both resources with Loader.Get, so it depends on this load having
		// finished.
		Loader.Request<GameObject>(RES_ID_UIOBJECT_STAGEMAKECELL);
		Loader.Request<WeldaNex.SAResourceManager.SpritePair>(RES_ID_SCROLL_BAR);

		yield return new WaitWhile(() => !Loader.IsLoadEnd);
	}

	protected override IEnumerator ShowUI()
	{
		yield return StartCoroutine(_tweener.PlayAndEndWait("State0"));
	}

	protected override IEnumerator CloseUI()
	{
		yield return StartCoroutine(_tweener.PlayAndEndWait("State99"));
	}

	/// <summary>
	/// Example: with the NEW list showing, OpenListPage(ListType.NEW) returns at once, while a
	/// search call with isUpdate true always sends a new request.
	/// </summary>
	protected void OpenListPage(ListType listType, string text = "", string stageId = "", string userId = "", bool isUpdate = false)
	{
		if(_currentListType == listType && isUpdate == false){
			return;
		}

		var paramDic = new Dictionary<string, string>();
		// Sent as the enum's integer, so NEW goes as "4" and SEARCH as "5". Empty terms are left
		// out of the request.
		paramDic.Add("list_type", ((int)listType).ToString());
		if(string.IsNullOrEmpty(text) == false){
			paramDic.Add("free_text", text);
		}
		if(string.IsNullOrEmpty(stageId) == false){
			paramDic.Add("stage_code", stageId);
		}
		if(string.IsNullOrEmpty(userId) == false){
			paramDic.Add("user_id", userId);
		}

		new LoadSequenceHandler(ContentRoot, new WebAPICallHandler<API_maker_getStageList.result>(paramDic, result => {
			// The handler returns without changing _currentListType, so the same list can be
			// requested again.
			if(result.errorCode != 0){
				AppDebug.LogError("Error: ErrorCode" + result.errorCode);
				return;
			}

			var stageInfoList = new List<object>();

			if(_countLabel != null){
				_countLabel.text = "ステージ数 " + result.stageCount + "/" + result.stageLimitCount;
			}

			foreach(var stageInfo in result.stageList){
				var dataObject = new UIObject_StageMakerPlayCell.DataObject();
				dataObject.StageInfo	= stageInfo;
				dataObject.Loder		= Loader;
				// Only the RELEASE and STOCK lists mark their cells as the player's own stages.
				dataObject.IsMyStage	= listType == ListType.RELEASE || listType == ListType.STOCK;
				stageInfoList.Add(dataObject);
			}
			// An empty search returns before the scroll view is shown, so the search form stays
			// open and _currentListType is not updated. An empty list of any other type still sets
			// up an empty scroll view.
			if(result.stageList.Count == 0 && listType == ListType.SEARCH){
				UIPageCommon_OkDialog.openDialog(ContentRoot, "確認", "該当するステージがありません", false);
				return;
			}
			_scrollVeiw.gameObject.SetActive(true);
			if(null != _searchRoot){
				_searchRoot.gameObject.SetActive(false);
			}

			_scrollVeiw.SetUp(
				Loader.Get<GameObject>(RES_ID_UIOBJECT_STAGEMAKECELL),
				stageInfoList,
				Loader.Get<WeldaNex.SAResourceManager.SpritePair>(RES_ID_SCROLL_BAR)
			);

			updateButtonDelegate();

			// Set last, so only a fully shown list counts as current for the guard at the top.
			_currentListType	= listType;
		}, ContentRoot)).StartSequence();
	}

	protected override void GNaviSetting()
	{
		WeldaNex.SAManagerBase<AppGNaviStaticParam>.Instance.SetDrawMode(AppGNaviStaticParam.DRAW_MODE.GENERAL);
		WeldaNex.SAManagerBase<AppGNaviStaticParam>.Instance.SetBackButton_PageMoveTarget("RES_ID_UIPageStageMaker_Top");
	}
}
