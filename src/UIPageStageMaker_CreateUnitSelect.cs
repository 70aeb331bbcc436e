/*
 * Lets the player pick up to nine of their own units to appear in a stage-maker battle. Init loads
 * the icon, thumbnail and scroll-frame resources, wraps each owned character in a
 * ParsedData_ServantUniq sorted by descending GET_TIME, fills the scroll list and re-selects the
 * ids already in _stageInfo.UnitIdList. Picking a cell appends the servant to _selectCharaData and
 * lowers its limit count; tapping a footer thumbnail removes it and raises the count again. Both
 * paths refresh every cell's button and the footer. Back and Next write the selection into
 * _stageInfo through SetUnitData, then open step 2 or step 4. Sort opens an overlay, and the list
 * is rebuilt from the stack once this page is idle again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine;
using WeldaNex;
using UniRx;

public class UIPageStageMaker_CreateUnitSelect : UIPageStageMaker_CreateBase
{
	private const String RES_ID_UIOBJECTCOMMON_SERVANTICON = "RES_ID_UIOBJECTCOMMON_SERVANTICON";	
	private const String RES_ID_COMMONUI_DECO_SCROLL_01 = "RES_ID_COMMONUI_DECO_SCROLL_01";
	private const String RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL = "RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL";
	/// <summary>
	/// The footer indexes selectThumbList by selection position, so it needs at least as many
	/// entries as there can be selections.
	/// </summary>
	private const Int32 MAX_SELECT_CHARA = 9;
	
	[SerializeField]
	private UITemplate_ScrollViewGenerator servantListScrollGen;
	[SerializeField]
	private List<UICommonObject_CharacterThumbnail> selectThumbList = new List<UICommonObject_CharacterThumbnail>();
	
	/// <summary>
	/// Replaced on every SetUnitList call; cellAllRefresh walks these cells.
	/// </summary>
	private ReadOnlyCollection<IScrollableCell<object>> cellList;
	/// <summary>
	/// Ordered selection in which the same servant may appear more than once while its limit count
	/// stays above zero; entry i is shown by selectThumbList[i].
	/// </summary>
	private List<ParsedData_ServantUniq> _selectCharaData = new List<ParsedData_ServantUniq>() ;
	private List<ParsedData_ServantUniq> _servantData = new List<ParsedData_ServantUniq>();
	/// <summary>
	/// Set when the sort overlay opens and cleared by OnStateIdle_OtherPageOpenCheck after it
	/// rebuilds the list.
	/// </summary>
	private Boolean isPageChangeSort = false;
	
	protected override IEnumerator UIInit()
	{
		yield return StartCoroutine (base.UIInit());
		
		Loader.Request<GameObject> (RES_ID_UIOBJECTCOMMON_SERVANTICON);
		Loader.Request<GameObject> (RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL);
		Loader.Request<WeldaNex.SAResourceManager.SpritePair> (RES_ID_COMMONUI_DECO_SCROLL_01);
		
		// SetUnitList reads the loaded prefabs and sprite with Loader.Get, so loading must finish
		// first.
		yield return new WaitWhile (() => !Loader.IsLoadEnd);
		
		// 配下控えキャラ
		List<API_common.charaInfo> charaList = new List<API_common.charaInfo> (_stageInfo.UnitInfo.aryCharaInfo);
		List<API_common.charaInfo> useCharaData = SAUtility.chain(
			charaList,
			list => {
				// Descending order: for GET_TIME values 100 and 300, compare(100, 300) returns
				// 200, so the 300 entry comes first.
				list.Sort (
					(x, y) => y.GET_TIME - x.GET_TIME
			    );
			}
		);
		foreach (API_common.charaInfo charaData in useCharaData) {
			_servantData.Add (
				new ParsedData_ServantUniq (
					charaData, 
					Loader
					)
				);
		}
		
		SetUnitList (_servantData);
		// Replays the saved ids in order and selects every servant whose Code matches, so a
		// repeated id selects that servant again and lowers its count each time.
		for (Int32 i = 0; i < _stageInfo.UnitIdList.Count; i++) {
			foreach (ParsedData_ServantUniq servantData in _servantData) {
				if(_stageInfo.UnitIdList[i] == servantData.Code){
					SelectUnitIcon(servantData);
				}
			}
		}
		yield return 0;
	}
	
	protected override void UIButtonClicked (UIButton btn)
	{
		SAAudioManager.Play("RES_ID_SE_UI_Button_Main");
		switch (btn.name) {
		case "BackButton":
			_endTransition = TRANSITION.BACK;
			// Page change waits until the content root is idle and this page is current.
			SAUtility.waitConditionsComplete(() => {
				return ContentRoot.IsStateIdle && ContentRoot.IsCurrent(this);
			}, () => {
                //検索に受け渡しデータ
                SetUnitData();
				ContentRoot.PageOpen (StepDic [STEP.STEP2], new Sender () { Transition = TRANSITION.BACK_START, StageInfo = _stageInfo});
			});
			break;
		case "NextButton":
			_endTransition = TRANSITION.NEXT;
			// At least one unit must be selected before moving on.
			if (_selectCharaData.Count == 0) {
				UIPageCommon_OkDialog.openDialog (ContentRoot, "設定失敗", "1体以上ユニットを選択して下さい");
				return;
			}				
			SAUtility.waitConditionsComplete (() => { 
				return ContentRoot.IsStateIdle && ContentRoot.IsCurrent(this);
			}, () => {
				SetUnitData();
                ContentRoot.PageOpen (StepDic [STEP.STEP4], new Sender () { Transition = TRANSITION.START, StageInfo = _stageInfo});
			});
			break;
		case "SortButton":
			var page = ContentRoot as SAUIOverFrameManager;
			var sender = new UIPageFormation_SetUnitSort.Sender ();
			sender.list = _servantData;
			page.PageOpenOverFrame ("RES_ID_UIPAGEFORMATION_SETUNITSORT", sender);
			isPageChangeSort = true;
			break;
		
		case "InfoButton":
			UIPageCommon_OkDialog.openDialog(ContentRoot, "出現ユニット選択", "バトルに出現するユニットを選択できます。\n解放値分、同じユニットを複数選択出来ます。\n（解放値0⇒1体。解放値1⇒2体。）\n全ユニット解放値0での出現になります。");
			break;
		
		//　サーバント選択
		case "objThumbnail":
			// The tapped button is a child of the icon root, which holds
			// UIObjectCommon_ServantIcon.
			GameObject obj = btn.transform.parent.gameObject;
			UIObjectCommon_ServantIcon iconInfo = obj.GetComponent<UIObjectCommon_ServantIcon> ();
			// 9体以上は選択できない
			if(_selectCharaData.Count < MAX_SELECT_CHARA){
				// 選択されたサーバント
				UIObjectCommon_ServantIcon servantIcon = btn.transform.parent.GetComponent<UIObjectCommon_ServantIcon> ();
				// A servant with count 1 can be added once; its count then drops to 0 and
				// cellAllRefresh disables its button.
				if (servantIcon.LimitCount > 0) {
					SelectUnitIcon (iconInfo.ServantUniq);
				}
			}
			break;
		//　選択したサーバント画像を押した場合選択したサーバントを選択リストから消す
		case "UICommonObject_CharacterThumbnail":
			// Footer thumbnail i matches _selectCharaData[i]; the count is restored before the
			// entry is removed, and the footer is redrawn so the later entries shift left.
			for (Int32 i = 0; i < selectThumbList.Count; i++) {
				if(selectThumbList[i].gameObject == btn.gameObject){
					if (_selectCharaData.Count > i) {
						_selectCharaData[i].IncrementLimitCount();
						_selectCharaData.Remove(_selectCharaData[i]);
					}
				}
			}
			cellAllRefresh();
			UpdataFooterThumbnail();
			break;
		}
	}
	
	/// <summary>
	/// Does nothing if the icon prefab is not loaded or the list is null. Each cell gets the
	/// loader, the thumbnail prefab, an in-screen handler and a long-tap subscription that is
	/// disposed with the cell through AddTo.
	/// </summary>
	public void SetUnitList(List<ParsedData_ServantUniq> list){
		GameObject cellPrefab = Loader.Get<GameObject>(RES_ID_UIOBJECTCOMMON_SERVANTICON);
		if (cellPrefab == null) {
			return;
		}
		if (list == null) {
			return;
		}

		var items = list.Cast<object>().ToList();
		servantListScrollGen.SetUp(cellPrefab, items, Loader.Get<SAResourceManager.SpritePair>(RES_ID_COMMONUI_DECO_SCROLL_01));
		cellList = servantListScrollGen.ScrollCellGenerator.CellList;
		cellList
			.Select(cell => cell.GetTransform().GetComponent<UIObjectCommon_ServantIcon>())
			.Where(cell => cell != null)
			.ForEach(cell => {
				cell.Loader = Loader;
				cell.CellPrefab = Loader.Get<GameObject>(RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL);
				cell.SetUpServantCount(cell.ServantUniq);
				cell.inScreenEvent += cellIsInScreen;
				//　長押しイベント
				SAUtil_NGUIEventListener listener = SAUtility.NGUIEventListener(cell.ObjThumbnail);
				listener
					.LongTapObservable()
					.Subscribe(_ => {
						SAAudioManager.Play("RES_ID_SE_UI_TextCursor");
						openServantDetail(cell);
					})
					.AddTo(cell);
			});
		updateButtonDelegate ();
	}
	
	private void openServantDetail(UIObjectCommon_ServantIcon servantIcon){
		ParsedData_ServantUniq servant = servantIcon.ServantUniq;
		if(servant == null){
			return;
		}
		var formationInfo = ContentRoot.Stack.get<FormationInfo>();
		Action bossSelectCallback = () => {
		};
		UIPageCommon_ServantDetail.openServantDetail(
			ContentRoot, 
			servant,
			String.Empty,
			null,
			bossSelectCallback,
			null,
			false,
			true,
			false
			);
	}
	
	/// <summary>
	/// Hides every footer slot, then shows the first N slots with the thumbnails of the N selected
	/// servants.
	/// </summary>
	private void UpdataFooterThumbnail()
	{
		for (Int32 i = 0; i < selectThumbList.Count; i++) {
			selectThumbList[i].gameObject.SetActive (false);
		}
		for (Int32 i = 0; i < _selectCharaData.Count; i++) {
			selectThumbList[i].gameObject.SetActive (true);
			selectThumbList[i].CharacterInfo = _selectCharaData[i].ThumbnailInfo;
		}
	}
	
	/// <summary>
	/// Runs when a cell scrolls into view, so recycled cells show the current count and button
	/// state.
	/// </summary>
	private void cellIsInScreen(System.Object sender, System.EventArgs e){
		var servantIcon = (UIObjectCommon_ServantIcon)sender;
		servantIcon.RefreshServantCount();
		servantIcon.setButtonActive (servantIcon.LimitCount > 0);
	}
	
	/// <summary>
	/// The limit count is lowered after the footer update, and all cells are refreshed afterwards
	/// so button states reflect the new count.
	/// </summary>
	private void SelectUnitIcon(ParsedData_ServantUniq servantIcon){		
		_selectCharaData.Add (servantIcon);
		UpdataFooterThumbnail ();
		servantIcon.DerementLimitCount();
		cellAllRefresh();
	}
	
	private void cellAllRefresh(){
		cellList
			.Select(cell => cell.GetTransform().GetComponent<UIObjectCommon_ServantIcon>())
			.Where(cell => cell != null)
			.ForEach(cell => {
				cell.RefreshServantCount();
				cell.setButtonActive (cell.LimitCount > 0);
		    });
	}

	/// <summary>
	/// After the sort overlay closes, the list is rebuilt from the sorted list left on the stack.
	/// </summary>
	protected override Boolean OnStateIdle_OtherPageOpenCheck ()
	{
		if (isPageChangeSort == true) {
			SetUnitList (ContentRoot.Stack.get<List<ParsedData_ServantUniq>> ());
			isPageChangeSort = false;
		}
		
		return base.OnStateIdle_OtherPageOpenCheck ();
	}
	
	/// <summary>
	/// Writes the selected codes in order into UnitIdList and gives back each count taken during
	/// selection. Any change in the id sequence, even order alone, clears Election; the sort info
	/// on the stack is reset.
	/// </summary>
	private void SetUnitData ()
	{
		var beforeIds = new List<Int32> (_stageInfo.UnitIdList);
		_stageInfo.UnitIdList.Clear ();
		foreach (ParsedData_ServantUniq data in _selectCharaData) {
			_stageInfo.UnitIdList.Add (data.Code);
			data.IncrementLimitCount();
		}
		if (!beforeIds.SequenceEqual (_stageInfo.UnitIdList)) {
			_stageInfo.Election.Clear ();
		}
		ContentRoot.Stack.set<UIPageFormation_SetUnitSort.SortInfo> (null);
	}
}
