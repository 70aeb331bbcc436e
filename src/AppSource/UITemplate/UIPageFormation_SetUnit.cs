/*
 * Lets the player assign several units at once to one hero's party while keeping the party's total
 * cost within the hero's COST limit. UIInit reads the Sender and the FormationInfo on
 * ContentRoot.Stack. It lists units with current main-party members first and builds the scroll
 * list, which also sets _cellRoot. It then copies the party into _heroData and saves a snapshot of
 * the starting slots in _arrayServant. Each selection change edits _heroData, redraws through
 * RefreshServantIcon, and compares against the snapshot to decide whether leaving should ask for
 * confirmation. Confirm writes _heroData back into FormationInfo, while cancel restores the
 * snapshot; the sort page hands back a reordered list through the stack, which the idle check
 * picks up.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using WeldaNex;
using UniRx;
using UnityEngine;
using com.adjust.sdk;
using SpritePair = WeldaNex.SAResourceManager.SpritePair;

public class UIPageFormation_SetUnit : UIPageAppBase
{
	#region FIELD

	[SerializeField]
	private Transform _cellRoot;

	[SerializeField]
	private Tweener _tweener;
	
	[SerializeField]
	private UILabel _labelCost;
	
	[SerializeField]
	private UILabel _labelMemberNum;

	[SerializeField]
	private UILabel _labelFineAffinity;

	[SerializeField]
	private UILabel _labelAffinity;

	[SerializeField]
	private UIObjectFormation_ButtonOnOff _btFilterAffinityToggle;

	[SerializeField]
	private UILabel _labelGreatAffinity;

	[SerializeField]
	private UILabel _labelGoodAffinity;

	[SerializeField]
	private UISlider _sliderRock;
	
	[SerializeField]
	private UISlider _sliderScissors;

	[SerializeField]
	private UISlider _sliderPaper;

	[SerializeField]
	private UILabel _labelRock;

	[SerializeField]
	private UILabel _labelScissors;

	[SerializeField]
	private UILabel _labelPaper;
	
	[SerializeField]
	private UILabel _labelInfoDisplay;
	
	[SerializeField]
	private UITemplate_ScrollViewGenerator servantListScrollGen;
	
	[SerializeField]
	private UIButton _btConfirm;

	[SerializeField]
	UILabel _labelDeckName;

	#endregion FIELD

	/// <summary>
	/// Hex colours put inside NGUI colour tags in the cost label; the over-cost colour is used once
	/// the total exceeds the hero's COST.
	/// </summary>
	private const string TEXT_COLOR_NORMAL = "FFFFFF";
	private const string TEXT_COLOR_COST_OVER = "FF0000";

	/// <summary>
	/// Only COST and SPEED have names here, so switchDisplayInfo must only be given one of those
	/// two; NONE has no entry.
	/// </summary>
	private readonly Dictionary<DISPLAY_INFO_TYPE, string> DISPLAY_INFO_NAMES = new Dictionary<DISPLAY_INFO_TYPE, string>() {
		{ DISPLAY_INFO_TYPE.COST, "コスト" },
		{ DISPLAY_INFO_TYPE.SPEED, "スピード" }
	};

	public enum DISPLAY_INFO_TYPE
	{
		COST,
		SPEED,
		NONE
	}
	private const string RES_ID_BACK_PAGE_TARGET = "RES_ID_UIPAGEFORMATION_PARTYCONSTRACTION"; // 戻る先のページリソースID

	/// <summary>
	/// Starts as COST, the first entry of the toggle list; static initializers run before any
	/// instance exists.
	/// </summary>
	private DISPLAY_INFO_TYPE _displayInfoType = DISPLAY_INFO_TOGGLE_LIST[0];
	private ParsedData_PartyData _heroData = new ParsedData_PartyData();
	private int _totalCost = 0;

	private bool _isServantFooterCost = true;
	private ScrollCellGenerator<ParsedData_ServantUniq> _scrollCellGenerator;

	private UIPageFormation_SetUnit.Sender _sender;

	/// <summary>
	/// Snapshot of the party as the page opened. It is indexed in step with
	/// GetPartyServantInfo(-1): UIInit reads eight entries from that array and isUpdated reads this
	/// one up to that array's length, so both must hold exactly eight slots.
	/// </summary>
	private UIDataServantCellInfo[] _arrayServant = new UIDataServantCellInfo[8];

	/// <summary>
	/// Set when the sort page is opened over this page and cleared once the idle check has reloaded
	/// the list from the stack.
	/// </summary>
	private bool isPageChangeSort = false;

	/// <summary>
	/// Order in which btInfoSelector cycles the info shown on each cell.
	/// </summary>
	private static List<DISPLAY_INFO_TYPE> DISPLAY_INFO_TOGGLE_LIST = new List<DISPLAY_INFO_TYPE>(){
		UIPageFormation_SetUnit.DISPLAY_INFO_TYPE.COST,
		UIPageFormation_SetUnit.DISPLAY_INFO_TYPE.SPEED,
	};

	#region TWEENER_EVENT

	private IEnumerator _tweenerEndWait(string stateName)
	{
		yield return StartCoroutine(_tweener.PlayEndWait(stateName));
	}

	#endregion TWEENER_EVENT

	protected override IEnumerator UIInit()
	{
		// フィルタのOFF固定
		_btFilterAffinityToggle.SetOff();

		// The opener must supply a Sender with _partyInfo set; it is read straight away for the
		// affinity costs and the hero code.
		this._sender = this.GetSenderObject<Sender>();
		// 並び順のソート
		List<ParsedData_ServantUniq> listMainServant = new List<ParsedData_ServantUniq>();
		List<ParsedData_ServantUniq> listOtherServant = new List<ParsedData_ServantUniq>();

		// 必要なリソースをロード
		Loader.Request("RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL");
		Loader.Request<SpritePair>("RES_ID_COMMONUI_DECO_SCROLL_01");

		// 相性情報
		int greatAffinity = _sender._partyInfo._heroParam.FINE_AFFINITY_COST_1;
		int goodAffinity = _sender._partyInfo._heroParam.AFFINITY_COST_1;

		// The "{0}" placeholder is filled with Replace, so the label shows the symbol, a dash and
		// the cost value.
		_labelGreatAffinity.text = "◎-{0}".Replace("{0}", greatAffinity.ToString());
		_labelGoodAffinity.text = "○-{0}".Replace("{0}", goodAffinity.ToString());

		// リソースのロード完了を待機
		yield return new WaitWhile(() => { return Loader.IsLoadEnd == false; });

		// このページの読み込みが終わるまで非表示にしておく
		UIPanel panel = gameObject.GetComponent<UIPanel>();
		if (panel != null) {
			panel.alpha = 0f;
		}

		// FormationInfo must already be on the shared stack; it holds the unit list and answers
		// which units belong to the hero's main party.
		FormationInfo _fInfo = ContentRoot.Stack.get<FormationInfo>();

		// 所属ユニットリストのソート
		listOtherServant = new List<ParsedData_ServantUniq>();
		// Main-party units are moved to the front while the rest keep their order. For example,
		// with A, B, C, D where B and D are in the party, the result is B, D, A, C.
		foreach (var servant in _fInfo.ServantDataList)
		{
			listOtherServant.Add(servant);
		}

		for (int i = 0; i < _fInfo.ServantDataList.Count; i++)
		{
			ParsedData_ServantUniq servant = _fInfo.ServantDataList[i];
			if (_fInfo.isAtMainParty(this._sender._partyInfo._heroParam.Code, servant._uniqID))
			{
				listMainServant.Add(servant);
				for(int j=0; j<listOtherServant.Count; j++)
				{
					if (servant._uniqID == listOtherServant[j]._uniqID)
					{
						listOtherServant.RemoveAt(j);
					}
				}
				
			}
		}

		listMainServant.AddRange(listOtherServant);

		// Building the list also sets _cellRoot, which RefreshServantIcon and switchDisplayInfo
		// below read.
		SetUnitList(listMainServant);
		
		// _heroData must be filled before any cost or slot is read from it.
		this._heroData.setPartyData(this._sender._partyInfo);

		_labelDeckName.text = _heroData._deckNameList[_heroData.SelectPartyIndex];

		_labelFineAffinity.text = _heroData._heroParam.UNIT_TYPE_NAME_1;
		// The second and third type names are joined with a slash only when the third is not
		// empty, giving "X/Y" or just "X".
		_labelAffinity.text = _heroData._heroParam.UNIT_TYPE_NAME_2 
			+ (_heroData._heroParam.UNIT_TYPE_NAME_3 != string.Empty ? "/" + _heroData._heroParam.UNIT_TYPE_NAME_3 : string.Empty);

		// 操作対象の初期値、値を入れる
		RefreshServantIcon();

		// 装備ユニットの初期情報を保存しておく
		UIDataServantCellInfo[] arrayCellInfo = _heroData.GetPartyServantInfo(-1);
		// Every snapshot slot gets its own cell info, and empty party slots leave the servant
		// unset, so isUpdated can compare each slot directly.
		for (int i = 0; i < this._arrayServant.Length; i++) {
			this._arrayServant[i] = new UIDataServantCellInfo();
			if (arrayCellInfo[i] != null) {
				this._arrayServant[i].SetServant(arrayCellInfo[i].Servant);
			}			
		}
		
		// Applies the current COST/SPEED mode to the cells that were just built.
		switchDisplayInfo(_displayInfoType);

		yield return 0;
	}

	protected override void GNaviSetting()
	{
		// Hides the global navigation while this page is shown.
		SAManagerBase<AppGNaviStaticParam>.Instance.SetDrawMode(AppGNaviStaticParam.DRAW_MODE.HIDE);
	}

	protected override void UIButtonClicked(UIButton btn)
	{
		FormationInfo _fInfo = ContentRoot.Stack.get<FormationInfo>();

		switch (btn.name) {
			case "objThumbnail":
				GameObject icon = btn.transform.parent.gameObject;
				UIObjectCommon_ServantIcon servantIcon = icon.GetComponent<UIObjectCommon_ServantIcon>();
				// A unit can be added only if its affinity cost keeps the total within COST, but a
				// selected unit can always be removed. With COST 50 and a total of 45, a unit
				// costing 6 is refused, since 51 is over 50.
				if (_totalCost + servantIcon.ServantUniq.GetAffinityCost(_heroData._heroParam) <= _heroData._heroParam.COST || servantIcon.IsSelected) {
					switchIconSelection(servantIcon);
				}
				break;
	
			case "btConfirm":
				// The deck event is reported through Adjust only outside tutorial mode.
				if (!SAManagerBase<AppTutorialManager>.Instance.IsTutorialMode)
				{
					Adjust.saTrackEvent(Adjust.ADJUST_EVENT_DECK);
				}

				UIPageFormation_PartyConstraction.Sender _send = new UIPageFormation_PartyConstraction.Sender();
				_send.HeroID = _sender.HeroID;
				_send.isPageChange = true;

				// The edited party goes into FormationInfo before it is stored back on the stack,
				// and the sort state is cleared. The party page is then opened with isPageChange
				// set.
				_fInfo.UpdatePartyData(_heroData);
				ContentRoot.Stack.set<FormationInfo>(_fInfo);
				ContentRoot.Stack.set<UIPageFormation_SetUnitSort.SortInfo>(null);
				ContentRoot.PageOpen("RES_ID_UIPageFormation_PartyConstraction", _send, false);
				ContentRoot.BackPage();
				break;
	
			case "btInfoSelector":
				switchDisplayInfo(getNextInfoType());
				break;
	
			case "btClear":
				// After clearing, the icons are redrawn and the discard-confirmation state is
				// recomputed against the snapshot.
				_heroData.ClearServantData();
				RefreshServantIcon();
				// 更新情報を保持
				setConfirmState(isUpdated());
				break;
				
			case "btSort":
				// The sort page opens as an overlay, and the flag makes
				// OnStateIdle_OtherPageOpenCheck load the sorted list once this page is idle
				// again.
				SAUIOverFrameManager overFrame = ContentRoot as SAUIOverFrameManager;
				UIPageFormation_SetUnitSort.Sender _senderSort = new UIPageFormation_SetUnitSort.Sender();
				_senderSort.list = _fInfo.ServantDataList;
				_senderSort.hero = _heroData._heroParam;
				overFrame.PageOpenOverFrame("RES_ID_UIPAGEFORMATION_SETUNITSORT", _senderSort);
				isPageChangeSort = true;
				break;
				
			case "btCancel":
				// 更新している場合は、ポップアップを表示する。
				if (isUpdated()) {
					UIPageCommon_YesNoDialog.openDialog(ContentRoot, "確認", 
						"このままページを移動すると変更は破棄されます。\nよろしいですか？\n\n[888888]※変更を反映させるには\n「決定」ボタンをタップしてください。[-]",
						string.Empty, 
						(bool selectYes) => { if (selectYes == true) { SAUtility.waitConditionsComplete(() => { return !IsBusy; }, toBackPage); } },
						string.Empty, string.Empty, null
					);
				} else {
					toBackPage();
				}
				break;

			case "btFilterAffinity":
				_btFilterAffinityToggle.Press();
				// Rebuilds the list after the filter flips, using the sorted list on the stack if
				// one exists, else the full unit list.
				SetUnitList(ContentRoot.Stack.get<List<ParsedData_ServantUniq>>() ?? _fInfo.ServantDataList);
				break;

			case "btInfo":
				UIPageCommon_OkDialog.openDialog(
					ContentRoot, "一括編成", 
					"複数のユニットを同時に編成できます。\n" +
					"長押しすることで、ユニットの詳細を確認できます。\n" +
					"[ソート]機能の[フィルタ] を利用することで、\nユニットを絞り込むことが出来ます。",
					false,
					null, string.Empty
				);
				break;
		}
	}

	protected override void PlaySE_ButtonPressed(UIButton btn)
	{
		switch (btn.name)
		{
			case "btSpeed":
			case "btCost":
			case "btInfoSelector":
				// Plays a sound chosen by button group: selecting, main action, or back/close.
				SAAudioManager.Play("RES_ID_SE_UI_Button_Selecting", false, 2f);
				break;
			case "btSort":
			case "btConfirm":
				SAAudioManager.Play("RES_ID_SE_UI_Button_Main", false, 2f);
				break;
			case "btCancel":
			case "btClear":
				SAAudioManager.Play("RES_ID_SE_UI_Button_Back_or_Close", false, 2f);
				break;
		}
	}


	public void RefreshServantIcon()
	{

		UIObjectCommon_ServantIcon[] cellList = _cellRoot.GetComponentsInChildren<UIObjectCommon_ServantIcon>();
		// The cost label turns red when the main-party cost exceeds COST, for example "52/50".
		_totalCost = this._heroData.GetMainPartyCost();
		// COSTの色つけ
		string totalCostColor = _totalCost <= _heroData._heroParam.COST ? TEXT_COLOR_NORMAL : TEXT_COLOR_COST_OVER;
		_labelCost.text = "[C8B491FF]コスト[-] [" + totalCostColor + "]" + _totalCost + "/" + _heroData._heroParam.COST  + "[-]";
		UIDataServantCellInfo[] partyServantInfo = this._heroData.GetPartyServantInfo(-1);
		// The member counter compares filled slots with the slot count and turns red once every
		// slot is filled, for example "8/8".
		int maxCostNum = partyServantInfo.Length;
		int currentServantNum = _heroData.getAttachedMemberNum(partyServantInfo);
		
		_labelMemberNum.text = string.Empty + currentServantNum + "/" + maxCostNum;
		_labelMemberNum.color = currentServantNum < maxCostNum ?  Color.white : Color.red;

		// Cells are refreshed after _totalCost is updated because each cell's cost-over state
		// depends on it.
		RefreshAttributeInfo(partyServantInfo);

		foreach (var cell in cellList)
		{
			RefreshServantIconMain(cell);
		}

	}

	private void RefreshAttributeInfo(UIDataServantCellInfo[] servantList)
	{
		// グーチョキパー
		var atCount = new Dictionary<int, int>() { { 1, 0 }, { 2, 0 }, { 3, 0 } };

		// Counts party units per attribute 1, 2 and 3. Any other attribute value has no key in the
		// dictionary.
		servantList.Where(cell => cell != null && cell.Servant != null).ForEach(info =>
		{
			AppDebug.Log("info.Servant.ATTRIBUTE = " + info.Servant.ATTRIBUTE);
			atCount[info.Servant.ATTRIBUTE]++;
		});

		int total = 0;
		atCount.ForEach(cnt => { total += cnt.Value; });

		// With an empty party the divisor becomes 1, so all sliders read 0 instead of dividing by
		// zero.
		if (total <= 0)
		{
			total = 1;
		}

		AppDebug.Log("total = " + total);

		_labelRock.text = atCount[1].ToString();
		_labelScissors.text = atCount[2].ToString();
		_labelPaper.text = atCount[3].ToString();

		// The sliders stack cumulatively. With 2, 1 and 1 units the total is 4, so rock reads 0.5,
		// scissors 0.75 and paper 1.
		_sliderRock.value = (float)atCount[1] / (float)total;
		_sliderScissors.value = _sliderRock.value + (float)atCount[2] / (float)total;
		_sliderPaper.value = atCount[3] > 0 ? 1.0f : 0.0f;
		
	}

	/// <summary>
	/// Each cell is shown in one of three states: selected when FormationInfo places the unit in
	/// the hero's main party, cost-over and not pressable when adding it would exceed COST, and
	/// selectable otherwise.
	/// </summary>
	private void RefreshServantIconMain(UIObjectCommon_ServantIcon cell)
	{
		// 身にまとっているかどうか
		FormationInfo _fInfo = ContentRoot.Stack.get<FormationInfo>();
		if (_fInfo.isAtMainParty(this._sender._partyInfo._heroParam.Code, cell.ServantUniq._uniqID))
		{
			cell.setButtonActive(true);
			cell.SetSelectedIcon(true);
			cell.SetCostOverIcon(false);
		} 
		else if (_heroData._heroParam.COST < _totalCost + cell.ServantUniq.GetAffinityCost(_heroData._heroParam)) 
		{
			cell.setButtonActive(false);
			cell.SetSelectedIcon(false);
			cell.SetCostOverIcon(true);
		} 
		else 
		{
			cell.setButtonActive(true);
			cell.SetSelectedIcon(false);
			cell.SetCostOverIcon(false);
		}
		
		// コスト超過の場合は、決定不可
		_btConfirm.isEnabled = _totalCost <= this._sender._partyInfo._heroParam.COST;
	}
	
	/// <summary>
	/// After returning from the sort page, this reloads the list from the stack, where null leaves
	/// the list unchanged. It then redraws costs and reapplies the display mode to the new cells.
	/// </summary>
	protected override bool OnStateIdle_OtherPageOpenCheck()
	{
		// 次のページを開いている
		if (isPageChangeSort)
		{
			// ソートの表示を更新
			this.SetUnitList(ContentRoot.Stack.get<List<ParsedData_ServantUniq>>());

			// コスト情報の完了後に再描画
			RefreshServantIcon();
			isPageChangeSort = false;

			//表示更新
			switchDisplayInfo(_displayInfoType);
		}

		return base.OnStateIdle_OtherPageOpenCheck();
	}

	protected override IEnumerator ShowUI()
	{
		yield return StartCoroutine(_tweener.PlayAndEndWait("State0"));
	}

	protected override IEnumerator CloseUI()
	{
		// ソート済みリストを初期化
		ContentRoot.Stack.set<List<ParsedData_ServantUniq>>(null);

		yield return StartCoroutine(_tweener.PlayAndEndWait("State99"));
	}
	
	/// <summary>
	/// Called when a cell scrolls into view, so its selection and cost state match the current
	/// party.
	/// </summary>
	private void cellIsInScreen (object sender, EventArgs e) {
		RefreshServantIconMain((UIObjectCommon_ServantIcon)sender);
	}

	/// <summary>
	/// 与えられたリストから所持ユニットのリストを生成する。
	/// </summary>
	/// <param name="list">ユニットリスト</param>
	public void SetUnitList(List<ParsedData_ServantUniq> list) {
		// リソースの存在確認
		GameObject prefab = ContentRoot.GetResource<GameObject>("RES_ID_UIObjectCommon_ServantIcon");
		// Both the icon prefab and the list are required; without either, the existing cells stay
		// as they are.
		if (prefab == null) {
			return;
		}
		// nullの場合は、更新処理を行わない
		if (list == null) {
			return;
		}

		// While the affinity filter is on, only units whose AffinityCost differs from COST are
		// kept.
		var listCast = list
			.Where(i => !this._btFilterAffinityToggle.isOn || i.AffinityCost != i.COST)
			.Cast<object>()
			.ToList();

		servantListScrollGen.SetUp(
			prefab, 
			listCast, 
			Loader.Get<SpritePair>("RES_ID_COMMONUI_DECO_SCROLL_01"),
			null
		);

		var cellList = servantListScrollGen.ScrollCellGenerator.CellList;
		int count = 0;
		
		// Every icon cell is given the loader, the thumbnail prefab, the in-view handler and a
		// long-press subscription that opens the unit detail. AddTo ties the subscription to the
		// cell's lifetime.
		cellList
			.Select(cell => cell.GetTransform().GetComponent<UIObjectCommon_ServantIcon>())
			.Where(cell => cell != null)
			.ForEach(cell => {
				// クリックイベント登録
				cell.Loader = Loader;
				cell.CellPrefab = Loader.Get<GameObject>("RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL");
				cell.inScreenEvent += cellIsInScreen;

				var listener = SAUtility.NGUIEventListener(cell.ObjThumbnail);
				listener
					.LongTapObservable(0.5f, 5f)
					.Subscribe(_ =>
					{
						SAAudioManager.Play("RES_ID_SE_UI_TextCursor", false, 2f);
						openServantDetail(cell);
					})
					.AddTo(cell);
				
				count++;
			});
		// キャッシュにセルルートを格納しておく
		_cellRoot = servantListScrollGen.ScrollViewObject.transform;
		updateButtonDelegate();
	}

	private void openServantDetail(UIObjectCommon_ServantIcon servantIcon)
	{
		// Returns without opening anything if the cell holds no unit.
		ParsedData_ServantUniq _listServantUniq = servantIcon.ServantUniq;

		if (_listServantUniq == null) 
		{
			return;
		}

		FormationInfo fInfo = ContentRoot.Stack.get<FormationInfo>();

		// Uses the same cost rule as tapping. When the rule allows it, the detail offers a remove
		// or assign action that toggles the selection; otherwise it opens with no action button.
		if (_totalCost + servantIcon.ServantUniq.GetAffinityCost(_heroData._heroParam) <= _heroData._heroParam.COST || servantIcon.IsSelected) 
		{
			UIPageCommon_ServantDetail.openServantDetail(ContentRoot, _listServantUniq, servantIcon.IsSelected ? "外す" : "編成",
				()=>
				{
					switchIconSelection(servantIcon);
				},
				()=>
				{
					// Re-reads the unit from FormationInfo by unique ID, then loads its icon
					// sprite and re-sets up the cell once the sprite has loaded.
					_listServantUniq = fInfo.GetServant(_listServantUniq._uniqID);
					// リソースをロード
					string thumbID = AppManager.GetFilePathToResourceID(AppDefine.RESOURCE_TYPE.UNIT_ICON, _listServantUniq.FILE_PATH,0);

					Loader.Request<SpritePair>(thumbID);
					SAUtility.waitConditionsComplete(
						() => { return Loader.IsLoaded(thumbID); },
						() =>
						{
							_listServantUniq.ThumbnailInfo.OverrideThumbnailSpritePair = Loader.Get<SpritePair>(thumbID); 
							servantIcon.SetUpServant(_listServantUniq, true, true);
						}
						);
				},
				null, false, true, true
			);
		} 
		else 
		{
			UIPageCommon_ServantDetail.openServantDetail(ContentRoot, _listServantUniq, string.Empty, null,
				()=>
				{
					// Same refresh as above, for the case where the detail opened without an
					// action button.
					_listServantUniq = fInfo.GetServant(_listServantUniq._uniqID);
					
					// リソースをロード
					string thumbID = AppManager.GetFilePathToResourceID(AppDefine.RESOURCE_TYPE.UNIT_ICON, _listServantUniq.FILE_PATH,0);
					
					Loader.Request<SpritePair>(thumbID);
					SAUtility.waitConditionsComplete(
						() => { return Loader.IsLoaded(thumbID); },
						() =>
						{
							_listServantUniq.ThumbnailInfo.OverrideThumbnailSpritePair = Loader.Get<SpritePair>(thumbID); 
							servantIcon.SetUpServant(_listServantUniq, true, true);
						}
					);
				},
				null, false, true, true
			);
		}
	}
	
	private void switchIconSelection(UIObjectCommon_ServantIcon servantIcon) {
		// Removes or adds the unit in _heroData, then redraws and recomputes whether leaving needs
		// confirmation.
		if (servantIcon.IsSelected) {
			SAAudioManager.Play("RES_ID_SE_UI_Button_Back_or_Close", false, 2f);
			_heroData.RemoveServantData(servantIcon.ServantUniq);
		} else {
			SAAudioManager.Play("RES_ID_SE_UI_Button_Selecting", false, 2f);
			_heroData.SetServantData(servantIcon.ServantUniq);
		}
		RefreshServantIcon();
		// 更新情報を保持
		setConfirmState(isUpdated());
	}
	
	private DISPLAY_INFO_TYPE getNextInfoType() {
		// Steps through the list and wraps around: COST at index 0 goes to SPEED, and SPEED gives
		// (1+1)%2=0, which is COST.
		int index = (DISPLAY_INFO_TOGGLE_LIST.IndexOf(_displayInfoType) + 1) % DISPLAY_INFO_TOGGLE_LIST.Count;
		return DISPLAY_INFO_TOGGLE_LIST[index];
	}
	
	private void switchDisplayInfo(DISPLAY_INFO_TYPE type) {
		_labelInfoDisplay.text = DISPLAY_INFO_NAMES[type];
		// Applies the mode to every icon under _cellRoot and stores it, so later list rebuilds can
		// reapply it.
		UIObjectCommon_ServantIcon[] cellList = _cellRoot.GetComponentsInChildren<UIObjectCommon_ServantIcon>();
		switch (type) {
		case DISPLAY_INFO_TYPE.COST:
			for (int i = 0; i < cellList.Length; i++) {
				cellList[i].ChangeCostInfo();
			}
			break;
		case DISPLAY_INFO_TYPE.SPEED:
			for (int i = 0; i < cellList.Length; i++) {
				cellList[i].ChangeSpeedInfo();
			}
			break;
		}
		_displayInfoType = type;
	}
	
	private bool isUpdated() {
		AppDebug.Log("isUpdated()");
		if (_arrayServant.First(data => data != null) == null) {
			return false;
		}

		AppDebug.Log("------------------------------------------------------------------");
    
		// Returns true at the first slot whose servant reference differs from the snapshot; an
		// empty current slot counts as null.
		UIDataServantCellInfo[] cellList = _heroData.GetPartyServantInfo(-1);
		for (int i = 0; i < cellList.Length; i++) {
			if ((cellList[i] != null ? cellList[i].Servant : null) != _arrayServant[i].Servant) {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// While changes exist, the global navigation shows the discard-confirmation dialog when the
	/// player leaves; otherwise it hides that dialog.
	/// </summary>
	private void setConfirmState(bool isEnableConfirm) {
		if (isEnableConfirm) {
			SAManagerBase<AppGNaviStaticParam>.Instance.SetConfirmDlgShow("確認", "このままページを移動すると変更は破棄されます。\nよろしいですか？\n\n[888888]※変更を反映させるには\n「決定」ボタンをタップしてください。[-]");
		} else {
			SAManagerBase<AppGNaviStaticParam>.Instance.SetConfirmDlgHide();
		}
	}
	
	/// <summary>
	/// Writes the snapshot servants back into non-null slots and calls CancelUpdate. It then opens
	/// the party page without isPageChange.
	/// </summary>
	private void toBackPage() {
		ContentRoot.Stack.set<UIPageFormation_SetUnitSort.SortInfo>(null);

		UIDataServantCellInfo[] cellList = _heroData.GetPartyServantInfo(-1);
		for (int i = 0; i < cellList.Length; i++) {
			if (cellList[i] != null) {
				cellList[i].SetServant(_arrayServant[i].Servant);
			}
		}
		_heroData.CancelUpdate();

		UIPageFormation_PartyConstraction.Sender _sendPage = new UIPageFormation_PartyConstraction.Sender();
		_sendPage.HeroID = _sender.HeroID;

		ContentRoot.PageOpen("RES_ID_UIPageFormation_PartyConstraction", _sendPage, false);
	}

	/// <summary>
	/// Carries the page's input: the party data and the hero ID that is passed back to the party
	/// page.
	/// </summary>
	public class Sender : SAUIContentBase.SenderBase
	{
		public ParsedData_PartyData _partyInfo;
		public int HeroID;
		public Sender() { }
	}
}
