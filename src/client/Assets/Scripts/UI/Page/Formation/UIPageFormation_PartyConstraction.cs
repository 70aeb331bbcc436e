/*
 * Shows one hero's deck on the formation screen and lets the user change it. UIInit looks up the
 * party for _sender.HeroID in the FormationInfo kept on ContentRoot.Stack, creates one servant
 * icon cell per party slot and fills the hero's labels. From then on, AlignServantCellInfo
 * refreshes the cells and the cost and member labels from _partyData. Deck switching, the
 * automatic (omakase) build, deck renaming and sharing all work on that same _partyData and
 * FormationInfo. After any edit, SendDeckPosition posts the slot layout to the server, either
 * right away or when the page becomes idle again after another page closes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using WeldaNex;
using com.adjust.sdk;

/// <summary>
/// 編成画面 ：編成退避
/// </summary>
public class UIPageFormation_PartyConstraction : UIPageAppBase
{
	/// <summary>
	/// Back-button target set in GNaviSetting; the Main page receives this hero's code so it can
	/// show it again.
	/// </summary>
	const string RES_ID_BACK_PAGE_TARGET = "RES_ID_UIPAGEFORMATION_MAIN";
	const string RES_ID_UIPAGEFORMATION_DECKNAMECHANGE = "RES_ID_UIPAGEFORMATION_DECKNAMECHANGE";

	/// <summary>
	/// Weight of each point of affinity-reduced cost in omakaseTempData.RarePoint.
	/// </summary>
	const float RARE_POINT_PER_COST_BONUS	= 0.6f;
	/// <summary>
	/// Weight of each level above 1 in the same RarePoint formula.
	/// </summary>
	const float RARE_POINT_PER_LEVEL_BONUS	= 0.45f;
	/// <summary>
	/// Number of member slots besides the hero; SendDeckPosition sends exactly this many, as
	/// position_code_2 to position_code_9.
	/// </summary>
	const int MAX_FORMATION_COUNT			= 8;
	/// <summary>
	/// SetOmakaseFormation cycles attribute codes modulo this value and matches them against
	/// servant ATTRIBUTE values 1 to 3.
	/// </summary>
	const int MAX_ATTRIBUTE_CODE			= 3;

	public enum DISPLAY_INFO_TYPE
	{
		COST,
		SPEED,

		NONE,
	}

	/// <summary>
	/// Cycle order for the info selector button; getNextInfoType steps through it and wraps around.
	/// </summary>
	static List<DISPLAY_INFO_TYPE> DISPLAY_INFO_TOGGLE_LIST = new List<DISPLAY_INFO_TYPE>() {
		DISPLAY_INFO_TYPE.COST,
		DISPLAY_INFO_TYPE.SPEED
	};

	/// <summary>
	/// switchDisplayInfo reads this map with the indexer, so only COST and SPEED can be passed to
	/// it; NONE has no entry.
	/// </summary>
	Dictionary<DISPLAY_INFO_TYPE, string> DISPLAY_INFO_NAMES = new Dictionary<DISPLAY_INFO_TYPE, string>() {
		{ DISPLAY_INFO_TYPE.COST, "コスト" },
		{ DISPLAY_INFO_TYPE.SPEED, "スピード" },
	};




	#region member

	[SerializeField]
	UILabel _labelGreatAffinity;
	[SerializeField]
	UILabel _labelGoodAffinity;
	
	[SerializeField]
	UITexture _mainTexture;

	[SerializeField]
	UIGrid _gridRoot;

	[SerializeField]
	UILabel _labelName;
	[SerializeField]
	UILabel _labelAttack;
	[SerializeField]
	UILabel _labelSpeed;
	[SerializeField]
	UILabel _labelHp;
	
	[SerializeField]
	UISprite _spriteMasteryLevel;
	[SerializeField]
	UISprite _spriteAttribute;

	[SerializeField]
	UILabel _labelCost;
	[SerializeField]
	UILabel _labelMember;

	[SerializeField]
	UILabel _labelFineAffinity;
	[SerializeField]
	UILabel _labelAffinity;

	[SerializeField]
	UIObjectFormation_ButtonOnOff[] _btDeck;
	[SerializeField]
	UILabel _labelDeckName;

	private Tweener _tweener;
	private Sender _sender;
	private ParsedData_PartyData _partyData;

	[SerializeField]
	UILabel _labelInfoDisplay;
	/// <summary>
	/// Starts on COST and is remembered so that the same view can be applied again when the page
	/// returns from another page.
	/// </summary>
	DISPLAY_INFO_TYPE _displayInfoType = DISPLAY_INFO_TOGGLE_LIST[0];

	[SerializeField]
	GameObject _btnShare;
	/// <summary>
	/// Makes the tutorial tips play only on the first idle check; later idle checks run the
	/// automatic build instead.
	/// </summary>
	bool _isTutorialTalkEnd = false;
	bool _isActiceShareButton = false;

	#endregion



	#region Sender class
	public class Sender : SenderBase
	{
		public int HeroID;			// ヒーローID
		// MEMO : シーケンス遷移なら基本的にページオープン処理不要のUI
		public bool isPageChange;       // ページチェンジフラグ
	}
	#endregion Sender class

	/// <summary>
	/// Hero of the shown party, set in UIInit; getShareWord reads its name from here.
	/// </summary>
	ParsedData_ServantUniq heroData;

	/// <summary>
	/// Zero-based index of the selected deck; getShareWord uses it to pick the deck name.
	/// </summary>
	int _selectNum;

	/// <summary>
	/// おまかせ編成用の一時データ
	/// </summary>
	class omakaseTempData
	{
		public int RarePoint { get; set; }
		public int AffinityCost { get; set; }
		public ParsedData_ServantUniq Servant { get; set; }

		/// <summary>
		/// Scores a servant for the automatic build. For example, COST 10, affinity cost 4, LEVEL 5
		/// and RARE 30 give (6×0.6 + 4×0.45 + 3.0)×1000, which is about 8400, rounded up.
		/// </summary>
		public omakaseTempData(ParsedData_ServantUniq servant,ParsedData_ServantUniq hero)
		{
			Servant = servant;
			AffinityCost = servant.GetAffinityCost(hero);
			RarePoint = (int)Mathf.Ceil((((servant.COST - AffinityCost) * RARE_POINT_PER_COST_BONUS) +
						((servant.LEVEL - 1) * RARE_POINT_PER_LEVEL_BONUS) + servant.RARE / 10.0F) * 1000f);
		}

		/// <summary>
		/// Unreduced cost, used only as the first sort key in SetOmakaseFormation.
		/// </summary>
		public int OriginalCost
		{
			get
			{
				return Servant.COST;
			}
		}
	}

	#region UIInit
	/// <summary>
	/// UI初期化.
	/// </summary>
	/// <returns>The init.</returns>
	protected override IEnumerator UIInit()
	{

		// Runs while the page is still hidden: it requests resources, waits for the loader, and
		// then fills the UI for the party that matches _sender.HeroID.
		this._tweener = this.GetComponent<Tweener>();
		this._sender = this.GetSenderObject<Sender>();

		UIPanel panel = GetComponent<UIPanel>();

		// UIを表示させない
		if (panel != null)
		{
			panel.alpha = 0.0f;
		}

		// 親UI経由で使うので親から読み込む.
		ContentRoot.LoadRequest("RES_ID_UIObjectCommon_ServantIcon");
		// The thumbnail prefab is read at each cell's creation, so the wait loop below must finish
		// before the cells are built.
		Loader.Request("RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL");

		_isActiceShareButton = true;
		_btnShare.SetActive( _isActiceShareButton );

		FormationInfo _fInfo = ContentRoot.Stack.get<FormationInfo>();
		// Assumes that a party exists for HeroID; Find returns null when none matches, and the
		// dereference then throws.
		var heroInfo = _fInfo.PartyDataList.Find(partyData => partyData._heroParam.Code == _sender.HeroID )._heroParam.ChrInfo;
		_labelGreatAffinity.text = string.Format("◎-{0}", heroInfo.FINE_AFFINITY_COST_1.ToString());
        _labelGoodAffinity.text  = string.Format("○-{0}", heroInfo.AFFINITY_COST_1.ToString());
		
		while (!Loader.IsLoadEnd)
		{
			yield return 0;
		}
		
		foreach (ParsedData_PartyData pData in _fInfo.PartyDataList )
		{
			// Only the first matching party is used, because of the break at the end of this
			// block.
			if (_sender.HeroID > 0 && _sender.HeroID == pData._heroParam.Code)
			{
				foreach ( var svt in _fInfo.ServantDataList )
				{
					// Every servant in the list is given this hero before the page shows any cost
					// or affinity.
					svt.SetHeroID( pData._heroParam );
				}

				_partyData = pData;
				heroData = pData._heroParam;

				// メインデッキ番号セット
				pData.SelectPartyIndex = heroData.MAIN_DECK_CODE - 1;

				string mainTextureID = AppManager.GetFilePathToResourceID(
					AppDefine.RESOURCE_TYPE.UNIT_DETAIL, heroData.FILE_PATH, 0);
				Loader.Request<Texture2D>(mainTextureID);
				// The portrait is assigned later, once loading finishes; UIInit does not wait for
				// it.
				SAUtility.waitConditionsComplete(
					() =>
					{
						return Loader.IsLoadEnd;
					}, () =>
					{
						_mainTexture.mainTexture = Loader.Get<Texture2D>(mainTextureID);
					});

				UIDataServantCellInfo[] arrayCellInfo = pData.GetPartyServantInfo();

				// Creates one empty cell per slot; AlignServantCellInfo then fills them and moves
				// empty slots to the end.
				for (int i = 0; i < arrayCellInfo.Length; i ++)
				{
					GameObject go = SACustomBehaviour.CreateWork(
						ContentRoot.GetResource<GameObject>("RES_ID_UIObjectCommon_ServantIcon"),
						_gridRoot.transform);
					UIObjectCommon_ServantIcon sc = go.GetComponent<UIObjectCommon_ServantIcon>();
					sc.Loader = this.Loader;
					sc.CellPrefab = Loader.Get<GameObject>( "RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL" );
					sc.transform.localScale = new Vector3(1.35f, 1.35f);
				}
				AlignServantCellInfo();

				_labelName.text = heroData.Name;
				_labelAttack.text = heroData.GetLevelupAttack(-1).ToString();
				// Speed is stored in tenths: a value of 35 is shown as "3.5".
				_labelSpeed.text = getSpeedInfoText( heroData.GetLevelupSpeed(-1) );
				_labelHp.text = heroData.GetLevelupHp(-1).ToString();
				_labelCost.text = getCostInfoText(pData.GetMainPartyCost(), heroData.COST);
				_labelMember.text = getMembertInfoText(pData.getAttachedMemberNum(arrayCellInfo), arrayCellInfo.Length);
				
				_labelFineAffinity.text = heroData.UNIT_TYPE_NAME_1;
				// The "/" separator and the third type name are added only when that name is not
				// empty.
				_labelAffinity.text = heroData.UNIT_TYPE_NAME_2 + (heroData.UNIT_TYPE_NAME_3 != string.Empty ? "/" + heroData.UNIT_TYPE_NAME_3 : string.Empty);
	
				// SelectPartyIndex was set from MAIN_DECK_CODE, which is 1-based; for example,
				// deck code 2 becomes index 1.
				_selectNum = pData.SelectPartyIndex;
				selectDeckType(_selectNum);
	
				// Zero-padded to two digits, so level 3 uses the sprite "CommonUI_ico_mastery_03".
				_spriteMasteryLevel.spriteName = string.Format("CommonUI_ico_mastery_{0:D2}", heroData.LEVEL);
				_spriteAttribute.spriteName = string.Format("CommonUI_ico_attribute_{0:00}", heroData.ATTRIBUTE);
				_spriteAttribute.MakePixelPerfect();
				break;
			}
		}

		// 初期状態の情報タイプにして反映
		switchDisplayInfo(_displayInfoType);

		// Asks the grid to lay out the newly created cells again.
		this._gridRoot.repositionNow = true;
		updateButtonDelegate();
	}
	#endregion

	protected override void GNaviSetting()
	{
		AppGNaviStaticParam.Instance.SetDrawMode(AppGNaviStaticParam.DRAW_MODE.GENERAL);

		UIPageFormation_Main.Sender senderGNavi = new UIPageFormation_Main.Sender();
		// Reads _partyData, so it relies on UIInit having found the party.
		senderGNavi.TargetHeroItemCode = _partyData._heroParam.Code;
		AppGNaviStaticParam.Instance.SetBackButton_PageMoveTarget(RES_ID_BACK_PAGE_TARGET, senderGNavi);
	}

	/// <summary>
	/// ボタン押下時の処理.
	/// </summary>
	protected override void UIButtonClicked (UIButton btn)
	{
		// チュートリアルのステップ中はUIに触らせないようにする
		if ( AppTutorialManager.Instance.IsTutorialMode )
		{
			return;
		}

		// Dispatches on the GameObject name of the pressed button.
		FormationInfo fInfo = ContentRoot.Stack.get<FormationInfo>();

		switch (btn.name)
		{
			case "btDeck1":
			case "btDeck2":
			case "btDeck3":
				if (!btn.GetComponent<UIObjectFormation_ButtonOnOff>().isOn)
				{
					// The deck number is the last character of the name ("btDeck2" gives 2) and is
					// sent to the server as the 1-based deck_code. This only happens when the
					// pressed deck is not already on.
					int btnNum = int.Parse(btn.name.Substring(btn.name.Length - 1,1));
					
					// ヒーローのメインデッキ変更通信
					LoadSequenceHandler API_setMainDeck = new LoadSequenceHandler(ContentRoot,
						new WebAPICallHandler<API_chara_setMainDeck.result>(new Dictionary<string, string>()
                        {{"item_group_code" , _partyData._heroParam.Code.ToString()},
                         {"deck_code"       , btnNum.ToString()                    }, 
                         {"change_type"     , "0"                                  }},
					    (result) => 
						{
							 /* 通信が成功してたら、画面を更新 */
							_selectNum = btnNum - 1;
							// selectDeckType must run first: it rebuilds the current cells from
							// the new deck, and AlignServantCellInfo then reads them.
							selectDeckType(_selectNum);
							AlignServantCellInfo();
							fInfo.UpdateSelectedHeroDeck(_partyData, btnNum);
							ContentRoot.Stack.set<FormationInfo>(fInfo);
						},ContentRoot));

					API_setMainDeck.StartSequence();
				}
				break;

			case "IconDetail":
				UIPageCommon_ServantDetail.openServantDetail(ContentRoot, _partyData._heroParam);
				break;
	
			case "objThumbnail":
				// The thumbnail button is a child of the icon; the ServantIcon component sits on
				// its parent.
				UIObjectCommon_ServantIcon servantIcon = btn.transform.parent.GetComponent<UIObjectCommon_ServantIcon>();
				SAAudioManager.Play("RES_ID_SE_UI_TextCursor");
				openServantDetail(servantIcon);
				break;

			//おまかせボタン
			case "btOmakase":
				UIPageCommon_YesNoDialog.openDialog(
					ContentRoot,
					"確認",
					"おまかせ編成を行いますか？[-]",
					string.Empty,
					selectYes =>
					{
					 if ( selectYes )
			            {
							if ( !AppTutorialManager.Instance.IsTutorialMode )
							{
								Adjust.saTrackEvent( Adjust.ADJUST_EVENT_DECK );
							}
							PushOmakaseBehaviour();
						}
					});
				break;

			//編成変更
			case "btHenkou":
				// The party is saved to FormationInfo before the SetUnit page opens, so that page
				// reads the current edits.
				UIPageFormation_SetUnit.Sender addSender = new UIPageFormation_SetUnit.Sender();
				addSender._partyInfo = _partyData;
				addSender.HeroID = _sender.HeroID;
				fInfo.UpdatePartyData(_partyData);
				ContentRoot.Stack.set<FormationInfo>(fInfo);

				ContentRoot.PageOpen("RES_ID_UIPageFormation_SetUnit", addSender, false);
				break;

			//何もついていない枠をタップしたとき
			case "NullFrame":
				// Passing null opens the exchange page with no servant selected.
				openSetUnitExchange(null);
				break;

			case "btInfo":
				UIPageCommon_OkDialog.openDialog(ContentRoot, "デッキ編成", 
				                                 "このヒーローのデッキを編成します。\n一人のヒーローにつき3つまでデッキを作成できます。",
				                                 false, null);

				break;


			case "btInfoSelector":
				switchDisplayInfo ( getNextInfoType() );
				break;
			case "btChangeDeckName":
				var char_info = fInfo.PartyDataList.Find(partyData => partyData._heroParam.Code == _sender.HeroID)._heroParam.ChrInfo;
				UIPageFormation_DeckNameChange.Sender senderDeckNameChange =
					new UIPageFormation_DeckNameChange.Sender( char_info.ITEM_CODE, char_info.MAIN_DECK_CODE, _partyData._deckNameList[_partyData.SelectPartyIndex],
															   name => {
                                                                        AppDebug.Log("でっき名 = " + name);
																		// Writes to whichever deck is selected when the
																		// rename page calls back.
																		_partyData._deckNameList[_partyData.SelectPartyIndex] = name;   // これでデッキ名が変わる
																		_labelDeckName.text = name;
                                                                       });
				
				// Decides whether the rename page opens as an overlay frame or as a normal page.
				if ( ContentRoot as SAUIOverFrameManager )
				{
					// オーバーフレームページ.
					((SAUIOverFrameManager)ContentRoot).PageOpenOverFrame(RES_ID_UIPAGEFORMATION_DECKNAMECHANGE, senderDeckNameChange);
				}
				else
				{
					// 通常ページ.
					ContentRoot.PageOpen(RES_ID_UIPAGEFORMATION_DECKNAMECHANGE, senderDeckNameChange, true);
				}
				break;
			case "btnShare":
				UIPageCommon_ShareDialog.openDialog(ContentRoot, _btnShare, getShareWord(), null );
				break;
		}
	}

	/// <summary>
	/// おまかせ編成Behaviour
	/// </summary>
	void PushOmakaseBehaviour()
	{
		// The order matters here: build the deck, lay out the cells (which also stores the layout
		// and updates the labels), and then post it with setting_type 1. The post happens only if
		// _partyData._updateFlag is set.
		SAAudioManager.Play("RES_ID_SE_UI_Attach");
		SetOmakaseFormation();
		AlignServantCellInfo();
		SendDeckPosition(1);
	}
	
	protected override void PlaySE_ButtonPressed(UIButton btn)
	{
		// Buttons not listed here play no sound.
		switch (btn.name)
		{
			case "btDeck1":
			case "btDeck2":
			case "btDeck3":
			case "btInfoSelector":
				SAAudioManager.Play("RES_ID_SE_UI_Button_Selecting");
				break;

			case "IconDetail":
			case "btInfo":
			case "NullFrame":
			case "objThumbnail":
			case "btOmakase":
			case "btHenkou":
			case "btnShare":
				SAAudioManager.Play("RES_ID_SE_UI_Button_Main");
				break;
		}

	}

	protected override bool OnStateIdle_OtherPageOpenCheck()
	{
		// During the tutorial, the first idle check plays the tips and returns true, which skips
		// the base check. Later idle checks build the deck automatically and then continue below.
		if (AppTutorialManager.Instance.IsTutorialMode)
		{
			if (!_isTutorialTalkEnd)
			{
				AppTipsManager.Instance.PlayTips("RES_ID_s0240_formation_02_JSON" , ContentRoot );
				_isTutorialTalkEnd = true;
				return true;
			}
			// がちゃからおまかせ編成に飛んできたときは、自動的にメンバーはおまかせをしとく
			PushOmakaseBehaviour();
		}

		FormationInfo fInfo = ContentRoot.Stack.get<FormationInfo>();
		ParsedData_PartyData partyData = null;

		if ( _sender.isPageChange )
		{
			// Cleared first so that the refresh and the post run once per return from another
			// page.
			_sender.isPageChange = false;

			foreach (ParsedData_PartyData pData in fInfo.PartyDataList)
			{
				if (_sender.HeroID > 0 && _sender.HeroID == pData._heroParam.Code)
				{
					partyData = pData;
					break;
				}
			}

			// partyData is null when no party matches HeroID, and this line then throws.
			if (partyData._updateFlag)
			{
				_partyData = partyData;
				// Reloads the cells from the updated party and applies the info view that was
				// active before.
				AlignServantCellInfo();

				// StartUI 時の情報タイプで更新
				switchDisplayInfo( _displayInfoType );
			}

			//パーティ情報送信
			if (SendDeckPosition())
			{
				// A request was started, so the base check is skipped.
				return true;
			}
		}

		return base.OnStateIdle_OtherPageOpenCheck();
	}

	protected override IEnumerator ShowUI()
	{
		// Plays the tween state "State0" and waits for it to finish.
		yield return StartCoroutine( _tweener.PlayAndEndWait("State0") );
	}

	protected override IEnumerator CloseUI()
	{
		// Plays the tween state "State99" and waits for it to finish.
		yield return StartCoroutine( _tweener.PlayAndEndWait("State99") );
	}
	#region private

	/// <summary>
	/// デッキのタイプを選択させる.
	/// </summary>
	/// <param name="deckType">Deck type.</param>
	private void selectDeckType(int deckType)
	{
		//UI表示の選択状態を指定されたデッキのUIに更新する
		_partyData.SelectPartyIndex = deckType;

		//指定されたデッキのデータでCurrentPartyCellを生成する
		_partyData.CreateCurrentPartyCell();


		// ON/OFF
		for (int i = 0; i < _btDeck.Length; i++)
		{
			// Exactly one deck button ends up on: the one whose array index equals deckType.
			// deckType must also be a valid index into _deckNameList, because the label line below
			// reads it.
			UIObjectFormation_ButtonOnOff btn = _btDeck[i];

			if (i == deckType)
			{
				btn.SetOn();
			}
			else
			{
				btn.SetOff();
			}
		}

		_labelDeckName.text = _partyData._deckNameList[deckType];
	}
	/// <summary>
	/// サーバントUIを並べて表示する
	/// </summary>
	private void AlignServantCellInfo()
	{
		// The cells are filled so that occupied slots come first and keep their order. For
		// example, slots [A, null, B, empty] fill cell 0 with A and cell 1 with B, and cells 2 and
		// 3 are cleared. This needs at least as many slot entries as there are cells.
		UIObjectCommon_ServantIcon[] arrayServantCell = _gridRoot.GetComponentsInChildren<UIObjectCommon_ServantIcon>();
		UIDataServantCellInfo[] arrayCellInfo = _partyData.GetPartyServantInfo();

		// MEMO : ヒーローを除いたUIDataCellInfo配列を作成し、配置する
		//        ヒーローは別で処理する
		int count = 0;
		// count is the number of empty slots seen so far, and i - count is the next free cell.
		for (int i = 0; i < arrayServantCell.Length; i ++)
		{
			if (arrayCellInfo[i] == null)
			{
				count++;
			}
			else
			{
				if (arrayCellInfo[i].Servant == null)
				{
					count++;
				}
				else
				{
					UIObjectCommon_ServantIcon serveantCell = arrayServantCell[i - count];
					serveantCell.SetUpServant(arrayCellInfo[i].Servant, true, true);
				}
			}
		}
		
		// 空白のセルは、SetUpServant(null)を呼ぶ
		for (int i = arrayServantCell.Length - count; i < arrayServantCell.Length; i++)
		{
			// The last count cells receive null, which shows them as empty.
			arrayServantCell[i].SetUpServant(null, true, true);
		}

		// 並び終わったら、CurrentPartyCellを並び終わったデータで更新する
		// ヒーローも更新されているので、「GetPartyServantInfo()」の戻り配列で更新するのが正しい
		_partyData.SetCurrentPartyData(arrayCellInfo);

		// The cost text turns red when the party cost exceeds the hero's COST, which is the
		// budget.
		_labelCost.text = getCostInfoText(_partyData.GetMainPartyCost(), _partyData._heroParam.COST);
		_labelMember.text = getMembertInfoText(_partyData.getAttachedMemberNum(arrayCellInfo), arrayCellInfo.Length);
	}

	/// <summary>
	/// おまかせパーティ編成の作成と現在のパーティ情報への追加を行う
	/// </summary>
	private void SetOmakaseFormation()
	{
		//　おまかせ用の配列を作る
		List<omakaseTempData> arrayOmakase = new List<omakaseTempData>();
		// Scores every servant and sorts the list twice. Because the second sort replaces the
		// first order, candidates end up with the highest RarePoint first. Up to 8 are then picked
		// and written as the current party.
		FormationInfo fInfo = ContentRoot.Stack.get<FormationInfo>();
		foreach (ParsedData_ServantUniq servant in fInfo.ServantDataList)
		{
			arrayOmakase.Add(new omakaseTempData(servant,_partyData._heroParam));
		}

		//コスト。高い順で並び変える。
		arrayOmakase.Sort((a, b) => b.OriginalCost - a.OriginalCost);

		// レアポイントが高い順で並び変える
		arrayOmakase.Sort((a, b) => b.RarePoint - a.RarePoint);

		// 配置の際の計算のために、ヒーローのコストを足しておく
		int calcCost = _partyData._heroParam.COST;

		// ヒーローの属性から、最初の属性を指定する
		int currentAttributeCode = _partyData._heroParam.ATTRIBUTE % MAX_ATTRIBUTE_CODE;
		// The budget starts at the hero's COST, and each pick subtracts its AffinityCost. The
		// first target attribute is ATTRIBUTE % 3 + 1; for example, ATTRIBUTE 2 wants attribute 3
		// first, then 1, then 2.
		int continueCount = 0;

		List<omakaseTempData> resultPosition = new List<omakaseTempData>();

		// Each pass drops the servants that no longer fit the budget. It then takes the
		// best-scored servant with the target attribute and moves on to the next attribute. A pass
		// with no match adds nothing but still advances both the attribute and the counter.
		while (arrayOmakase.Count > 0 && resultPosition.Count < MAX_FORMATION_COUNT)
		{
			// 残りコストで配置できないものを除外する
			arrayOmakase.RemoveAll(a => calcCost < a.AffinityCost);

			// 同じ属性が連続しないように配置します。
			foreach (var target in arrayOmakase)
			{
				// 同じ属性を３回まで試行
				if (continueCount <= 3 && target.Servant.ATTRIBUTE != currentAttributeCode + 1)
				{
					// For the first four passes (continueCount 0 to 3), only the target attribute
					// is taken; from the fifth pass on, the top remaining servant is taken
					// regardless of attribute.
					continue;
				}

				// The break right after Remove ends the enumeration before the changed list is
				// enumerated again.
				arrayOmakase.Remove(target);
				resultPosition.Add(target);
				calcCost -= target.AffinityCost;
				break;
			}

			currentAttributeCode = (currentAttributeCode + 1) % MAX_ATTRIBUTE_CODE;
			++continueCount;
		}

		// 編成サイズの配列を作る
		UIDataServantCellInfo[] arrayDataCell = new UIDataServantCellInfo[MAX_FORMATION_COUNT];

		// 選出した配列から、編成配列へ転送。
		for (int i = 0; i < MAX_FORMATION_COUNT; i++)
		{
			// All 8 slots get a cell object; slots beyond the number of picks stay without a
			// servant.
			arrayDataCell[i] = new UIDataServantCellInfo();
			if (i >= resultPosition.Count)
			{
				continue;
			}
			arrayDataCell[i].SetServant(resultPosition[i].Servant);
		}

		// 新たに編成したパーティをCurrentPartyCellに設定する
		_partyData.SetCurrentPartyData(arrayDataCell);
	}

	/// <summary>
	/// デッキ情報を送信する
	/// </summary>
	/// <param name="settingType">Setting type.</param>
	/// <returns>送信した場合true.</returns>
	private bool SendDeckPosition(int settingType = 0)
	{
		// Posts the layout only when _partyData._updateFlag is set, and returns whether a request
		// was started.
		List<ILoadSequenceHandler> arrayHandler = new List<ILoadSequenceHandler>();

		UIDataServantCellInfo[] arrayCellInfo;

		if (_partyData._updateFlag)
		{
			// extract member only
			Dictionary<string, string> param = new Dictionary<string, string>();

			// position_code(1~8)にはMATCH_CODEではなくてuniqIDが入る.
			arrayCellInfo = (_partyData.GetPartyServantInfo()
							.OrderBy(info => (info._uniqID != 0) ? 0 : 1)).ToArray();
			
			// The array is ordered by a stable OrderBy: slots with a non-zero uniqID come first in
			// their original order, and empty slots go last. The hero always takes
			// position_code_1, and at least 8 slot entries are needed.
			param.Add("item_code"		, _partyData._heroParam.Code.ToString());
			param.Add("deck_code"		, (_partyData.SelectPartyIndex + 1).ToString());
			
			param.Add("position_code_1"	, _partyData._heroParam._uniqID.ToString());
			param.Add("position_code_2"	, arrayCellInfo[0]._uniqID.ToString());
			param.Add("position_code_3"	, arrayCellInfo[1]._uniqID.ToString());
			param.Add("position_code_4"	, arrayCellInfo[2]._uniqID.ToString());
			param.Add("position_code_5"	, arrayCellInfo[3]._uniqID.ToString());
			param.Add("position_code_6"	, arrayCellInfo[4]._uniqID.ToString());
			param.Add("position_code_7"	, arrayCellInfo[5]._uniqID.ToString());
			param.Add("position_code_8"	, arrayCellInfo[6]._uniqID.ToString());
			param.Add("position_code_9"	, arrayCellInfo[7]._uniqID.ToString());
			
			// 0 when called from the idle check, and 1 when called from the automatic build.
			param.Add("setting_type"	, settingType.ToString());

			arrayHandler.Add(new WebAPICallHandler<API_chara_setDeckPosition.result>(param, 
			                                 (result) => {
                                                        // A successful post during the formation tutorial
                                                        // step moves the tutorial to its next step.
                                                        if(AppTutorialManager.Instance.IsSameStep(new[] {AppTutorialManager.STEP.S0240_FORMATION}))
                                                        {
                                                            AppTutorialManager.Instance.CallNextStep(ContentRoot);
                                                        }
                                                        
                                                       },ContentRoot));

			// The flag is cleared as soon as the request is queued, so a second call sends nothing
			// until the party changes again.
			_partyData._updateFlag = false;
		}
		
		if (arrayHandler.Count > 0)
		{
			// Sequenceハンドラを作成し、引数のデータでコマンドを送るようにしている
			LoadSequenceHandler API_Command = new LoadSequenceHandler(ContentRoot, arrayHandler);
			API_Command.StartSequence();
			return true;
		}
		
		return false;
	}

	private string getCostInfoText(int current, int max)
	{
		// For example, current 12 and max 10 give red text "12/10"; at or below max, the text is
		// white.
		string color = (current > max) ? "FF0000" : "FFFFFF";
		return "[C8B491FF]コスト[-] [" + color + "]" + current + "/" + max + "[-]";
	}

	private string getSpeedInfoText( int value )
	{
		// Converts tenths to one decimal place; for example, 7 becomes "0.7".
		return ( value * 0.1f ).ToString( "0.0" );
	}

	private string getMembertInfoText(int current, int max)
	{
		Color color = (current <= max) ? Color.white : Color.red;
		// Packs the RGB channels into an integer and formats it as lowercase hex: white gives
		// "ffffff" and red gives "ff0000".
		string colorCode = Convert.ToString((int)(color.r * 16711680f + color.g * 65280f + color.b * 255f), 16);
		return "[C8B491FF]編成数[-] [" + colorCode + "]" + current + "/" + max + "[-]";
	}

	/// <summary>
	/// 入れ替え画面を開く
	/// </summary>
	private void openSetUnitExchange(ParsedData_ServantUniq servantUniq)
	{
		// Saves the party to FormationInfo, then waits until the root page manager is idle before
		// opening the exchange page.
		FormationInfo fInfo = ContentRoot.Stack.get<FormationInfo>();

		UIPageFormation_SetUnitExchange.Sender sender = new UIPageFormation_SetUnitExchange.Sender();
		sender._partyInfo = _partyData;
		sender.HeroID = _sender.HeroID;
		sender._servant = servantUniq;
		fInfo.UpdatePartyData(_partyData);
		ContentRoot.Stack.set<FormationInfo>(fInfo);

		SAUtility.waitConditionsComplete(
			() =>
			{
				return ContentRoot.IsStateIdle;
			}, () =>
			{
				ContentRoot.PageOpen("RES_ID_UIPAGEFORMATION_SETUNITEXCHANGE", sender, false);
			});
	}

	/// <summary>
	/// サーバント詳細を開く
	/// </summary>
	private void openServantDetail(UIObjectCommon_ServantIcon servantIcon)
	{
		// Empty icons have no servant, so tapping one does nothing.
		ParsedData_ServantUniq servantUniq = servantIcon.ServantUniq;
		if (servantUniq == null)
		{
			return;
		}

		FormationInfo fInfo = ContentRoot.Stack.get<FormationInfo>();

		// The first callback opens the exchange page for this servant, in the same way as
		// openSetUnitExchange.
		UIPageCommon_ServantDetail.openServantDetail(ContentRoot, servantUniq, "入れ替え",
			() =>
			{
				// 入れ替え画面へ
				UIPageFormation_SetUnitExchange.Sender sender = new UIPageFormation_SetUnitExchange.Sender();
				sender._partyInfo = _partyData;
				sender.HeroID = _sender.HeroID;
				sender._servant = servantUniq;
				fInfo.UpdatePartyData(_partyData);
				ContentRoot.Stack.set<FormationInfo>(fInfo);

				SAUtility.waitConditionsComplete(
					() =>
					{
						return ContentRoot.IsStateIdle;
					}, () =>
					{
						ContentRoot.PageOpen("RES_ID_UIPAGEFORMATION_SETUNITEXCHANGE", sender, false);
					});
			},
			() =>
			{
				// 詳細画面から戻ったらアイコンを更新
				servantUniq = fInfo.GetServant(servantUniq._uniqID);
				// When the detail page closes, the servant is fetched again by uniqID, and its
				// icon sprite is loaded and applied before the cell is set up again.
				string thumbID = AppManager.GetFilePathToResourceID(
					AppDefine.RESOURCE_TYPE.UNIT_ICON, servantUniq.FILE_PATH, 0);
				Loader.Request<SAResourceManager.SpritePair>(thumbID);

				SAUtility.waitConditionsComplete(
					() =>
					{
						return Loader.IsLoaded(thumbID);
					}, () =>
					{
						servantUniq.ThumbnailInfo.OverrideThumbnailSpritePair = Loader.Get<SAResourceManager.SpritePair>(thumbID);
						servantIcon.SetUpServant(servantUniq, true, true);
					});
			},
			null, false, true, true);
	}

	private DISPLAY_INFO_TYPE getNextInfoType()
	{
		int index = DISPLAY_INFO_TOGGLE_LIST.IndexOf( _displayInfoType );

		// COST moves to SPEED and SPEED wraps to COST; a type not in the list gives index -1 and
		// so moves to COST.
		index = ( 1 + index ) % DISPLAY_INFO_TOGGLE_LIST.Count;

		return DISPLAY_INFO_TOGGLE_LIST[index];
	}

	private void switchDisplayInfo(DISPLAY_INFO_TYPE type)
	{
		_labelInfoDisplay.text = DISPLAY_INFO_NAMES[type];

		UIObjectCommon_ServantIcon[] cells = _gridRoot.GetComponentsInChildren<UIObjectCommon_ServantIcon>();

		switch ( type )
		{
			case DISPLAY_INFO_TYPE.COST:
				for (int i = 0; i < cells.Length; i++)
				{
					cells[i].ChangeCostInfo();
				}
				break;

			case DISPLAY_INFO_TYPE.SPEED:
				for (int i = 0; i < cells.Length; i++)
				{
					cells[i].ChangeSpeedInfo();
				}
				break;
		}

		// Remembered so that the idle check can apply the same view again after the cells are
		// refreshed.
		_displayInfoType = type;
	}


	string getShareWord()
	{
		// Removes any trailing 'Ⅰ' characters from the user name.
		string userName = AccountManager.UserName.TrimEnd('Ⅰ');

		string dekName = _partyData._deckNameList[_selectNum];

		string heroName = heroData.Name;

		string deck_member = string.Empty;
		UIDataServantCellInfo[] servantInfos = _partyData.GetPartyServantInfo();
		for (int i = 0; i < servantInfos.Length; i++)
		{
			if ( servantInfos[i].Servant == null ) continue;

			// A separator is added before every listed name whose slot index is not 0.
			if ( i != 0 ) deck_member += "、";

			string fullName = servantInfos[i].Servant.Name;
			// Keeps the text after '】'; for example, "【A】B" gives "B". A name without '】' gives
			// index -1 and is kept whole.
			int index = fullName.IndexOf('】');
			string shortName = fullName.Substring(index + 1);
			deck_member += shortName;
		}

		return string.Format("Name：{0}\nDeck：{1}\nHero：{2}\nMembers：{3}\n\n#ライバルアリーナ\n", userName, dekName, heroName, deck_member);
	}
	#endregion
}
