/*
 * Shows one unit's detail page and handles its actions, with a front parameter view and a back
 * view that differs for heroes and servants. The static openers pack their options into a Sender
 * and open the page through the content manager; UIInit then reads the Sender, waits for cell
 * prefabs, builds the front view, starts texture loads, picks the crystal balance and starts the
 * entry animation. Button clicks are routed by button name to animator states, confirmation
 * dialogs or web API calls for level-up, spoiling, lock-on, skin change and share text. Public
 * methods named as animation event keys fill the views once those animations reach them.
 * _isEnableButton is the shared input gate: it is cleared while a request or gauge animation runs
 * and set again in the callbacks, which also replace or mutate _sender._servantInfo and rerun the
 * view setup.
 */
using UnityEngine;

public class UIPageCommon_ServantDetail : UIPageAppBase
{
	/// <summary>
	/// Options handed from an opener to UIInit, which reads them back with GetSenderObject; any
	/// field a caller leaves unset keeps the default shown here.
	/// </summary>
	public class Sender : WeldaNex.SAUIContentBase.SenderBase
	{
		public bool _isDetailButton = true;
		/// <summary>
		/// Set only by openServantDetail_getResult; PlayMixLevelupAnimationFront reads it directly,
		/// so _isPlayLvUpAnimation should be true only when this is filled.
		/// </summary>
		public API_common.getUnitResult _unitResult = null;
		public ParsedData_ServantUniq _servantInfo = null;
		/// <summary>
		/// When false, the btUseCrystal handler returns before showing the level-up dialog.
		/// </summary>
		public bool _isLevelup = false;
		public string _textPageJump = string.Empty;
		public bool _isPlayLvUpAnimation = true;
		public System.Action _eventPageJump = null;
		public System.Action _eventLevelup = null;
		public bool _isSkinListEnable = false;
		public bool _isShowSkinListFirst = false;
		public bool _isSwitchingSkinEnabled = false;
		public bool _isOptionUIEnabled = true;
		/// <summary>
		/// Non-null switches the page into sell mode: the entry animation starts on the back side
		/// and the crystal balance comes from DustPoint instead of the stacked list setting.
		/// </summary>
		public SellModeInfo _sellModeInfo = null;
	}
	/// <summary>
	/// Terms for spoiling one unit back into crystals; ExchangeUnitLevel mutates this object after
	/// a successful sale, so the opener sees the updated counts.
	/// </summary>
	public class SellModeInfo
	{
		public bool IsEnable;

		public int RemainNum;
		/// <summary>
		/// A LimitNum of zero or less means no count limit: the button stays usable, no
		/// remaining-count line is shown and RemainNum is not decremented.
		/// </summary>
		public int LimitNum;
		public string LimitDate;
		public int ExchangeCrystal;
		/// <summary>
		/// Invoked after every sell response, including error codes, with the result and the
		/// RemainNum current at that moment.
		/// </summary>
		public System.Action<API_chara_sellChara.result, int> AfterSellAction;
		public int DustPoint;

		public SellModeInfo(string limitDate, int remainNum, int limitNum, int exchangeCrystal, System.Action<API_chara_sellChara.result, int> afterSellAction, int dustPoint)
		{
			LimitDate = limitDate;
			RemainNum = remainNum;
			LimitNum = limitNum;
			ExchangeCrystal = exchangeCrystal;
			// Computed only here, so later changes to ExchangeCrystal leave it as it was; for
			// example ExchangeCrystal 0 gives true and -1 gives false.
			IsEnable = (ExchangeCrystal >= 0);
			AfterSellAction = afterSellAction;
			DustPoint = dustPoint;
		}
	}

    [SerializeField] private UICommonObject_ServantDetailFrontParam _frontParamView = null;
	[SerializeField] private UICommonObject_ServantDetailBackHero _backHeroView = null;
	[SerializeField] private UICommonObject_ServantDetailBackServant _backServantView = null;
	/// <summary>
	/// Two separate gauges: the front one replays the gain from a mix result, the back one animates
	/// a crystal level-up.
	/// </summary>
	[SerializeField] private UICommonObject_ServantDetailLevelupGauge _levelupGaugeFront = null;
	[SerializeField] private UICommonObject_ServantDetailLevelupGauge _levelupGaugeBack = null;
	[SerializeField] private GameObject _particleMix = null;
	[SerializeField] private GameObject _btnBBS = null;
	[SerializeField] private GameObject _sellModeView = null;
	[SerializeField] private UISprite _ownerGetDivMark = null;
	[SerializeField] private UIButton _btFullImage = null;
	[SerializeField] private GameObject _objOverExpInfo = null;
	[SerializeField] private UILabel _labelOverExpInfo = null;
	[SerializeField] private GameObject _btnShare = null;
	//-----------------------------------------------
	private bool _isHero = false;
	/// <summary>
	/// Input gate checked at the top of UIButtonClicked; cleared for the duration of a request or
	/// gauge animation.
	/// </summary>
	private bool _isEnableButton = true;
	private Sender _sender;
	/// <summary>
	/// Local crystal balance used for cost checks and dialog numbers; kept in step with the server
	/// after level-up and spoil responses.
	/// </summary>
	private int _haveCrystal = 0;

	/// <summary>
	/// Set by the EndEntryAnime animation event; PlayMixLevelupAnimationFront waits on it before
	/// starting the front status animation.
	/// </summary>
	bool isEntryEnd = false;

	private bool _isActiceShareButton = false;
	/// <summary>
	/// Caches the first share-info response so later share or full-image taps reuse it without
	/// another request.
	/// </summary>
	private API_unit_getShareInfo.result _shareInfo = null;

	/// <summary>
	/// General opener. _isLevelup is true only when no sell info is passed, so a sell-mode page
	/// cannot use crystal level-up; the level-up animation is off and the skin list is on.
	/// </summary>
	public static void openServantDetail(WeldaNex.SAUIContentManager mng, ParsedData_ServantUniq servantInfo, string textPageJump = "",
		System.Action eventPagejump = null, System.Action eventLevelup = null, SellModeInfo sellModeInfo = null, bool isShowSkinListFirst = false, bool isSwitchingSkinEnabled = true, bool isOptionUIEnabled = true)
    {
		Sender sender = new Sender() {
			_servantInfo = servantInfo, _isDetailButton = true, _isLevelup = (sellModeInfo == null), _textPageJump = textPageJump,
			_eventPageJump = eventPagejump, _eventLevelup = eventLevelup, _isPlayLvUpAnimation = false, _sellModeInfo = sellModeInfo,
			_isSkinListEnable = true, _isShowSkinListFirst = isShowSkinListFirst, _isSwitchingSkinEnabled = isSwitchingSkinEnabled, _isOptionUIEnabled = isOptionUIEnabled,
		};

		openPage(mng, sender);
    }

	/// <summary>
	/// Opener built from raw chara info; option UI is turned off and the caller chooses level-up,
	/// detail button and skin settings.
	/// </summary>
	public static void openServantDetail_charaInfo(WeldaNex.SAUIContentManager mng, API_common.charaInfo info, bool isDetailButton = true, bool isLevelup = false, string textPageJump = "", bool isSkinListEnable = false, bool isShowSkinListFirst = false, bool isSwitchingSkinEnabled = false)
	{
		Sender sender = new Sender() { _servantInfo = new ParsedData_ServantUniq(info), _isDetailButton = isDetailButton, _isLevelup = isLevelup,
			_textPageJump = textPageJump, _isPlayLvUpAnimation = false, _isOptionUIEnabled = false,
			_isSkinListEnable = isSkinListEnable, _isShowSkinListFirst = isShowSkinListFirst, _isSwitchingSkinEnabled = isSwitchingSkinEnabled };

		openPage(mng, sender);
	}

	/// <summary>
	/// Opener for a mix result; unitResult must be non-null because its charaInfo is parsed here.
	/// isSwapPage replaces the current page instead of stacking a new one.
	/// </summary>
	public static void openServantDetail_getResult(WeldaNex.SAUIContentManager mng, API_common.getUnitResult unitResult, bool isPlayLvUpAnimation = false, bool isSwapPage = false, bool isShowSkinListFirst = false)
	{
		Sender sender = new Sender() { _unitResult = unitResult, _servantInfo = new ParsedData_ServantUniq(unitResult.charaInfo), _isDetailButton = true, _isPlayLvUpAnimation = isPlayLvUpAnimation, _isOptionUIEnabled = false, _isSkinListEnable = false, _isShowSkinListFirst = isShowSkinListFirst, _isSwitchingSkinEnabled = false };

		openPage(mng, sender, isSwapPage);
	}

	/// <summary>
	/// Chooses over-frame opening when the manager is an over-frame manager, otherwise the plain
	/// manager call; isSwap picks swap over open in both branches.
	/// </summary>
	private static void openPage(WeldaNex.SAUIContentManager mng, Sender sender, bool isSwap = false)
	{
		WeldaNex.SAUIOverFrameManager overFrameManager = mng as WeldaNex.SAUIOverFrameManager;
		if (overFrameManager != null)
		{
			if (isSwap)
			{
				overFrameManager.SwapPage("RES_ID_UIPageCommon_ServantDetail", sender);
			}
			else
			{
				overFrameManager.PageOpenOverFrame("RES_ID_UIPageCommon_ServantDetail", sender);
			}
		}
		else
		{
			if (isSwap)
			{
				mng.SwapPage("RES_ID_UIPAGECOMMON_SERVANTDETAIL", sender);
			}
			else
			{
				mng.PageOpen("RES_ID_UIPageCommon_ServantDetail", sender);
			}
		}
	}

	private void Awake()
	{
		// 画像が付くまで表示しないように透明にしておく
		var panel = GetComponent<UIPanel>();
		// Pages without a UIPanel skip the alpha change and show at once.
		if (panel != null)
		{
			panel.alpha = 0.0f;
		}
	}

	protected override System.Collections.IEnumerator UIInit()
	{
		// -----------------------
		this._sender = GetSenderObject<Sender>();

		// The message board button is hidden while the tutorial runs.
		_btnBBS.SetActive(!AppTutorialManager.Instance.IsTutorialMode);

		// The share button is turned on for every page; the flag is kept in a field alongside the
		// cached share info.
		_isActiceShareButton = true;
		_btnShare.SetActive(_isActiceShareButton);

		// リソース読み込みリクエスト
		ContentRoot.LoadRequest<GameObject>("RES_ID_UICOMMONOBJECT_SERVANTDETAILSPCELL");
		// Both prefab loads must finish before the front view is built, which is why the loop
		// below yields until IsLoadEnd.
		ContentRoot.LoadRequest<GameObject>("RES_ID_UIOBJECTCOMMON_SKINCELL");

		// ロード待ち
		while (!ContentRoot.IsLoadEnd)
		{
			yield return 0;
		}

		if (_sender != null)
		{
			// _isHero has to be set before updateSetup and initTexture, which both branch on it,
			// and before setBackViewActive runs later.
			this._isHero = (_sender._servantInfo.ELEMENT == 501);

			updateSetup();

 			// Only prepares the front gauge here; the gauge itself plays when the animator reaches
 			// its status-up state.
 			if (_sender._isPlayLvUpAnimation == true)
			{
				this.PlayMixLevelupAnimationFront();
			}
			
			// use Texture
			initTexture(_sender._servantInfo);
			setDetailButtonState(_sender._servantInfo.ChrInfo);

			// In sell mode the balance comes from the sell info; otherwise from the stacked list
			// setting, and if that is absent the balance stays 0.
			if (_sender._sellModeInfo != null)
			{
				_haveCrystal = _sender._sellModeInfo.DustPoint;
			}
			else
			{
				var stackItem = ContentRoot.Stack.get<API_unit_getListSetting.result>();
				if (stackItem != null)
				{
					_haveCrystal = stackItem.dustPoint;
				}
			}
			AppSound.PlaySE(AppSound.SEID.WINDOW_OPEN);

			// Waits one frame after setup before the animator is started.
			yield return 0;
		}

		Animator targetAnimator = GetComponent<Animator>();
		if (targetAnimator != null)
		{
			targetAnimator.enabled = true;
			// Sell mode opens directly on the back side where the spoil button lives.
			if (_sender._sellModeInfo != null)
			{
				targetAnimator.Play("AN_UIPageCommon_ServantDetail_EntryBack");

				var sellBtnAnm = _sellModeView.GetComponent<Animator>();
				// Enough uses remain when there is no limit or at least one use is left; for
				// example LimitNum 3 with RemainNum 0 gives false, LimitNum 0 gives true.
				bool isEnough = (
					_sender._sellModeInfo.LimitNum <= 0
					|| (_sender._sellModeInfo.RemainNum > 0)
					);
				// The spoil button's animator runs only when there is something to gain and the
				// count allows it.
				sellBtnAnm.enabled = (_sender._sellModeInfo.ExchangeCrystal > 0 && isEnough);
			}
		}
	}

    protected override void UIButtonClicked(UIButton btn)
    {
        AppDebug.Log("UIButtonClicked(" + btn.name + ") _isEnableButton = " + _isEnableButton);

        // Ignores every button while a request or animation holds the gate.
        if (_isEnableButton == false)
        {
            return;
        }

		switch (btn.name)
		{
			// Page flips and closes are driven by animator states; the views are filled by the
			// event methods further down rather than here.
			case "btFrontToBack":
				GetComponent<Animator>().Play("AN_UIPageCommon_ServantDetail_OpenBack");
				break;
			case "btBackToFront":
				GetComponent<Animator>().Play("AN_UIPageCommon_ServantDetail_OpenFront");
				break;
			case "btCancelFront":
				GetComponent<Animator>().Play("AN_UIPageCommon_ServantDetail_CancelFront");
				break;
			case "btCancelBack":
				GetComponent<Animator>().Play("AN_UIPageCommon_ServantDetail_CancelBack");
				break;
			case "btPageJumpFront":
				GetComponent<Animator>().Play("AN_UIPageCommon_ServantDetail_PageJumpFront");
				break;
			case "btPageJumpBack":
				GetComponent<Animator>().Play("AN_UIPageCommon_ServantDetail_PageJumpBack");
				break;

			case "btFullImage":
				// The button stays disabled until the share text arrives, then the full image page
				// opens with the share message built from that text.
				btn.isEnabled = false;
				getShareInfo(
					(string str) => {
						btn.isEnabled = true;
						UIPageOther_LibraryFullImage.Sender sender = new UIPageOther_LibraryFullImage.Sender();
						sender.FILE_PATH = _sender._servantInfo.FILE_PATH;
						sender.ShareMessage = getShareWord(str);
						ContentRoot.PageOpen("RES_ID_UIPAGEOTHER_LIBRARYFULLIMAGE", sender, true);
					}
				);
				break;

		// 魂結晶でレベルアップ
			case "btUseCrystal":
			{
				// Checks run in order: back gauge still animating, level-up not allowed for this
				// page, balance below cost, then back view animating or level already at maximum;
				// any failure returns without a dialog.
				int fixDustPoint = GetLevelupDustPoint();
				FormationInfo _formationInfo = ContentRoot.Stack.get<FormationInfo>();

				if (_levelupGaugeBack.IsAnimation == true)
				{
					return;
				}

				if (_sender._isLevelup == false)
				{
					return;
				}

				// ポイント不足
				if (_haveCrystal < fixDustPoint)
				{
					return;
				}

				if (_backServantView.isAnimeLevelup == false
				&&  _sender._servantInfo.LEVEL < _sender._servantInfo.MAX_LEVEL)
				{
					int presentCrystal = _haveCrystal;
					int useCrystal = fixDustPoint;
					// Worked example: a balance of 1200 and a cost of 300 show 1200 > 900 with
					// (-300).
					int restCrystal = presentCrystal - useCrystal;

					// The dialog shows LEVEL minus one as the current value and one more as the
					// target; a LEVEL of 5 reads 4 > 5.
					int nowLevel = _sender._servantInfo.LEVEL -1;
					int afterLevel = nowLevel + 1;

					string text = string.Format(
						"魂結晶を使用し、\n解放値を上げますか？\n\n"
						+ "魂結晶\n"
						+ "{0} ＞ [00B0F0]{1}[-]\n"
						+ "[00B0F0](-{2})[-]\n\n"
						+ "解放値\n"
						+ "{3} ＞ [FF8800]{4}[-]",
						string.Format("{0}", presentCrystal),
						string.Format("{0}", restCrystal),
						string.Format("{0}", useCrystal),
						string.Format("{0}", nowLevel),
						string.Format("{0}", afterLevel)
						);

					// Only a yes answer starts the request; cancel leaves all state untouched.
					System.Action<bool> callback = (bool isYes) =>
					{
						if (isYes == true)
						{
							UnitLevelup();
						}
					};

					UIPageCommon_YesNoDialog.openDialog(ContentRoot, "解放確認", text, string.Empty, callback, "はい", "キャンセル");
				}
			}
				break;

			case "btnBBS":
				// Opens the board for this unit's item code and name.
				UIPageMessageDialog_MessageView_BBS.OpenDialog(ContentRoot, new MessageTargetInfo(MessageTargetCodeDiv.Item, _sender._servantInfo.ChrInfo.ITEM_CODE, _sender._servantInfo.ChrInfo.ITEM_NAME));
				break;
		// スポイルモード
			case "btExchangeCrystal":
                {
					string postscript = string.Empty;
					// The remaining-use line is added only when the count is limited.
					if (_sender._sellModeInfo.LimitNum > 0)
					{
						postscript = "（残り[FF0000]" + _sender._sellModeInfo.RemainNum + "[-]回）\n";
					}

					int  presentCrystal = _haveCrystal;
					int useCrystal = _sender._sellModeInfo.ExchangeCrystal;
					// Spoiling adds crystals; a balance of 500 and an exchange of 200 show 500 >
					// 700 with (+200).
					int restCrystal = presentCrystal + useCrystal;

					int nowLevel = _sender._servantInfo.ChrInfo.LEVEL -1;
					// The dialog shows the value dropping to 0 from LEVEL minus one.
					int afterLevel = 0;

					string text = string.Format(
						"解放値をスポイルし、魂結晶に還元しますか？\n"
						+ "{5}\n"
						+ "魂結晶\n"
						+ "{0} ＞ [FF8800]{1}[-]\n"
						+ "[FF8800](+{2})[-]\n\n"
						+ "解放値\n"
						+ "{3} ＞ [00B0F0]{4}[-]\n\n"
						+ "[FF0000]※実行するとユニットのパラメータが下がります[-]",
						string.Format("{0}", presentCrystal),
						string.Format("{0}", restCrystal),
						string.Format("{0}", useCrystal),
						string.Format("{0}", nowLevel),
						string.Format("{0}", afterLevel),
						string.Format("{0}", postscript)
						);

					System.Action<bool> callback = (bool isYes) =>
					{
						if (isYes == true)
						{
							ExchangeUnitLevel();
						}
					};

					UIPageCommon_YesNoDialog.openDialog(ContentRoot, "スポイル確認", text, string.Empty, callback, "はい", "キャンセル");
				}
				break;

		// スキン選択モード
			case "btDefaultSkin": // デフォルトスキン選択
			{
				// The first entry of SKIN_LIST is taken as the default skin, so the list needs at
				// least one entry.
				API_common.skinInfo skinInfo = _sender._servantInfo.ChrInfo.SKIN_LIST[0];
				switchSkin(skinInfo);
			}
				break;
			case "btShowSkinList": // スキンリスト表示モード
				_frontParamView.switchSkinUIEnabled(true);
				break;
			case "btShowStatus": // ステータス表示モード
				_frontParamView.switchSkinUIEnabled(false);
				break;

		// ロックオン切り替え
			case "btLockon":
			{
				// Sends the single item code as a JSON object keyed 0.
				string itemCord = MiniJSON.Json.Serialize(new System.Collections.Generic.Dictionary<int, int>(){
					{0, _sender._servantInfo.ChrInfo.ITEM_CODE}
				});

				// Toggles between the two lock values: a flag of 1 requests 2, a flag of 2 or 0
				// requests 1.
				var requestValue = 1 + _sender._servantInfo.ChrInfo.OWNER_LOCK_FLG % 2;
				var loadSequence = new LoadSequenceHandler(ContentRoot, 
				new ILoadSequenceHandler[] 
				{
					new WebAPICallHandler<API_chara_setLock.result>(
					new System.Collections.Generic.Dictionary<string, string>()
					{
						{"item_codes", itemCord },
						{"action_div", requestValue.ToString() },
					},
						(result) =>
						{
							switch (result.errorCode)
							{
								case 0:
                                    // On success the global lock count and this unit's flag are
                                    // updated, then the button is redrawn with the new value.
                                    WeldaNex.SAManagerBase<AppGNaviStaticParam>.Instance.LockCount =
                                        result.lockCount;
									_sender._servantInfo.ChrInfo.OWNER_LOCK_FLG = requestValue;
									_frontParamView.setUpLockonButton(requestValue);
									break;
								// Error 3007 gets its own dialog; every other non-zero code gets
								// the generic failure dialog and the flag is left unchanged.
								case 3007: // 登録件数の上限に到達しています
									UIPageCommon_OkDialog.openDialog(ContentRoot, "登録件数最大", "これ以上ロックオンできません。\nロックオン済みのユニットを解除してください。", false);
									break;
								default:
									UIPageCommon_OkDialog.openDialog(ContentRoot, "エラー", "ロックオンの切り替えに失敗しました。", false);
									break;
							}
							_isEnableButton = true;
						},
						ContentRoot)
					}
				);

				loadSequence.StartSequence();
				break;
			}

		// 検索画面へ
			case "btSearch":
			{
				// The search page reports its own lock value back through this callback so the
				// lock button here stays in step.
				var senderObj = new UIPageCommon_UnitSearch.Sender(_sender._servantInfo.ChrInfo, (int requestValue) => {
					_frontParamView.setUpLockonButton(requestValue);
				});

				if ((ContentRoot as WeldaNex.SAUIOverFrameManager) != null)
				{
					(ContentRoot as WeldaNex.SAUIOverFrameManager).PageOpenOverFrame("RES_ID_UIPAGECOMMON_UNITSEARCH", senderObj);
				}
				else
				{
					ContentRoot.PageOpen("RES_ID_UIPAGECOMMON_UNITSEARCH", senderObj);
				}

				break;
			}

			case "btnShare":
			{
				// Reuses the cached share text when present, otherwise fetches it first.
				getShareInfo(
					(string str) => {
						UIPageCommon_ShareDialog.openDialog(ContentRoot, _btnShare, getShareWord(str),null);
					}
				);
				break;
			}
		}
	}

	protected override void PlaySE_ButtonPressed(UIButton btn)
	{
		// Chooses the press sound by button group; names without a case here, such as the share,
		// full image, exchange and default skin buttons, play no sound from this method.
		switch (btn.name)
		{
		case "btPageJumpFront":
		case "btPageJumpBack":
		case "btFrontToBack":
		case "btBackToFront":
		case "btnBBS":
		case "btUseCrystal":
		case "btSearch":
            WeldaNex.SAAudioManager.Play("RES_ID_SE_UI_Button_Main", false, 2.0f);
			break;
		case "btShowSkinList":
		case "btShowStatus":
		case "btLockon":
            WeldaNex.SAAudioManager.Play("RES_ID_SE_UI_Button_Selecting", false, 2.0f);
			break;
		case "btCancelFront":
		case "btCancelBack":
            WeldaNex.SAAudioManager.Play("RES_ID_SE_UI_Button_Back_or_Close", false, 2.0f);
			break;
		}
	}
	/// <summary>
	/// 詳細画面を閉じてページ遷移イベントを呼ぶ
	/// </summary>
	public void closeDetail()
	{
		// The page is closed first, then the page-jump event runs if the opener supplied one.
		ContentRoot.BackPage();

		if (_sender._eventPageJump != null)
		{
			_sender._eventPageJump();
		}
	}
	/// <summary>
	/// 詳細画面を閉じる
	/// </summary>
	public void cancelDetail()
	{
		ContentRoot.BackPage();
	}

	public void setFrontViewActive()
    {
		// Shows the front parameter view, which UIInit does not activate on its own.
		AppSound.PlaySE(AppSound.SEID.WINDOW_OPEN);
		this._frontParamView.gameObject.SetActive(true);
	}

	/// <summary>
	///  Entryアニメ完了時に呼ばれる
	/// </summary>
	public void EndEntryAnime()
	{
		isEntryEnd = true;
	}

	// アニメーション用EvenetKey
	public void setBackViewActive()
    {
		AppSound.PlaySE(AppSound.SEID.WINDOW_OPEN);
		// Exactly one back view is shown. Heroes get the guardian view, servants get the view that
		// needs the crystal balance, the next cost, the sell info and the option flag.
		if (_isHero)
		{
			_backHeroView.gameObject.SetActive(true);
			_backServantView.gameObject.SetActive(false);

			_backHeroView.SetUp(ContentRoot, _sender._servantInfo.GUARDIAN_INFO);
		}
		else
		{
			_backHeroView.gameObject.SetActive(false);
			_backServantView.gameObject.SetActive(true);

			_backServantView.SetUp(ContentRoot, _sender._servantInfo, _haveCrystal, GetLevelupDustPoint(), _sender._textPageJump, _sender._sellModeInfo, _sender._isOptionUIEnabled);
			// Gauge particles stay off until a level-up plays.
			_levelupGaugeBack.setParticleObjActive(false);
		}
	}
	/// レベルアップ開始
	public void AnimeLevelupPlay()
	{
		// These three forward animator events to the servant back view at the start, middle and
		// end of the level-up animation.
		_backServantView.AnimeLevelupPlay();
	}
    /// レベルアップ実行
	public void AnimeLevelupUpdate()
	{
		_backServantView.AnimeLevelupUpdate();
	}
    /// レベルアップ終了
	public void AnimeLevelupFinish()
	{
		_backServantView.AnimeLevelupFinish();
		// The back gauge is told to end as well so its IsAnimation state clears.
		_levelupGaugeBack.EndLevelupGaugeAnime();
	}
	/// <summary>
	/// レベルアップに必要な魂結晶を取得する。
	/// </summary>
	int GetLevelupDustPoint()
	{
		ParsedData_ServantUniq servant = _sender._servantInfo;
		int fixDustPoint = 0;
		// Cost is 0 at maximum level or when there is no level-up table, otherwise NEXT_LEVEL_EXP;
		// for example LEVEL 10 of 10 costs 0, LEVEL 4 with NEXT_LEVEL_EXP 250 costs 250.
		if (servant.LEVEL == servant.MAX_LEVEL)
		{
			fixDustPoint = 0;
		}
		else
		{
			if (servant.LEVEL_UP_INFO.Count == 0)
			{
				fixDustPoint = 0;
			}
			else
			{
				fixDustPoint = servant.NEXT_LEVEL_EXP;
			}
		}
		return fixDustPoint;
	}
	/// <summary>
	///  ミックスのレベルアップ演出を準備する
	/// </summary>
	void PlayMixLevelupAnimationFront()
	{
        // Skips the whole effect for a level-1 unit that gained no experience.
        if (_sender._servantInfo.LEVEL <= 1 && _sender._servantInfo.INTERVAL_GET_EXP == 0)
            return;

		// Input stays blocked until the gauge reports its end. Each gauge range ends at interval
		// plus next-level experience; before values of 40 and 60 give a span of 100.
		_isEnableButton = false;

		// ゲージ更新をSetUp内部でやる
		_levelupGaugeFront.SetUp(
			_sender._unitResult.BEFORE_LEVEL,
			_sender._unitResult.CURRENT_LEVEL,
			_sender._servantInfo.MAX_LEVEL,
			_sender._unitResult.BEFORE_INTERVAL_GET_EXP,
			(_sender._unitResult.BEFORE_INTERVAL_GET_EXP + _sender._unitResult.BEFORE_NEXT_LEVEL_EXP),
			_sender._unitResult.INTERVAL_GET_EXP,
			(_sender._unitResult.INTERVAL_GET_EXP + _sender._unitResult.NEXT_LEVEL_EXP),
			false,																// ここでPlayはしない
			(bool requireLevelUp, int level, int current, int require) =>
			{
				// Called per gauge step; on a level change the stats shown are the before values
				// plus the gains, otherwise only the level numbers are rewritten.
				_particleMix.SetActive(true);

				// レベルアップするか.
				if (requireLevelUp)
				{
					WeldaNex.SAAudioManager.Play("RES_ID_SE_UI_LEVEL_UP", false, 2.0f);
					_frontParamView.PlayLevelupAnimationFront(
						_sender._unitResult.HP_PLUS,
						_sender._unitResult.ATTACK_PLUS,
						_sender._unitResult.SPEED_PLUS);

					_frontParamView.SetParam(
						_sender._unitResult.BEFORE_HP + _sender._unitResult.HP_PLUS,
						_sender._unitResult.BEFORE_ATTACK + _sender._unitResult.ATTACK_PLUS,
						_sender._unitResult.BEFORE_SPEED + _sender._unitResult.SPEED_PLUS,
						level, _sender._unitResult.charaInfo.MAX_LEVEL, current, require);
				}
				else
				{
					//（レベルアップしない場合でもレベル数字はここで書き換える）
					_frontParamView.SetLevelUI(level, _sender._servantInfo.MAX_LEVEL, current, require);
				}
			},
			() =>
			{
				_isEnableButton = true;
			}
		);

		// Entryアニメ終了を待つ
		WeldaNex.SAUtility.waitConditionsComplete(()=>{return (isEntryEnd == true);}, ()=>{
			// The front status animation starts only after the entry animation reports its end, so
			// the two do not overlap.
			GetComponent<Animator>().Play("AN_UIPageCommon_ServantDetail_StatusUP_FrontWindow");
		});
	}
    /// ミックスのレベルアップ演出再生
	public void CallMixLevelupAnimationFront()
	{
		// Starts the front gauge prepared by PlayMixLevelupAnimationFront.
		_levelupGaugeFront.Play();
	}
    /// レベルアップ!!
	void UnitLevelup()
	{
		// Blocks input before the request so a second tap cannot send another level-up.
		_isEnableButton = false;

		// 画面がアイドル状態になるまで待つ
		WeldaNex.SAUtility.waitConditionsComplete
		(() =>
			{
				// Waits until this page is current and the manager is idle, which lets the
				// confirmation dialog close first.
				return ContentRoot.IsCurrent(this) == true && ContentRoot.IsStateIdle == true;
			},
			() =>
			{
				var loadSequence = new LoadSequenceHandler(ContentRoot, 
				new ILoadSequenceHandler[] {
					new WebAPICallHandler<API_unit_levelUp.result>(
					new System.Collections.Generic.Dictionary<string, string>(){{"chara_id", _sender._servantInfo._uniqID.ToString()}},
						(result) =>
						{
							AppDebug.Log("result.successFlg = " + result.successFlg);
							// Only successFlg 1 changes any state; any other value just reopens
							// input.
							if (result.successFlg == 1)
							{
								API_unit_getListSetting.result settingResult = ContentRoot.Stack.get<API_unit_getListSetting.result>();
								// GetLevelupDustPoint still reads the old level here, so this
								// subtracts exactly the cost just paid.
								_haveCrystal -= GetLevelupDustPoint();
								// The third argument tells the back view whether the new level is
								// the maximum.
								_backServantView.UpdateCrystalText(_haveCrystal, GetLevelupDustPoint(), (_sender._servantInfo.LEVEL+1) == _sender._servantInfo.MAX_LEVEL);

								// Runs the back gauge from the current level to the next, from the
								// current experience to empty; its step callback only refreshes
								// the level numbers.
								_levelupGaugeBack.SetUp(_sender._servantInfo.LEVEL, _sender._servantInfo.LEVEL + 1, _sender._servantInfo.MAX_LEVEL, _sender._servantInfo.INTERVAL_GET_EXP, (_sender._servantInfo.INTERVAL_GET_EXP + _sender._servantInfo.NEXT_LEVEL_EXP), 0, _sender._servantInfo.NEXT_LEVEL_EXP, true, (bool isLevelUp, int level, int current, int require) =>
								{
									AppDebug.Log("current = "+current);
									_backServantView.SetLevelUI(level, _sender._servantInfo.MAX_LEVEL, current, require);
								});
								_levelupGaugeBack.Play();

								// After the gauge finishes, the level is applied, the formation on
								// the stack is refreshed if one exists, both views are rebuilt,
								// the thumbnail is remade and the opener's level-up event fires.
								WeldaNex.SAUtility.waitConditionsComplete(()=>{return _levelupGaugeBack.IsAnimation == false;}, ()=>{
									FormationInfo _formationInfo = ContentRoot.Stack.get<FormationInfo>();

									WeldaNex.SAAudioManager.Play("RES_ID_SE_UI_LEVEL_UP", false, 2.0f);
									_sender._servantInfo.Levelup();
									if (_formationInfo != null)
									{
										_formationInfo.UpdateServant(_sender._servantInfo);
										ContentRoot.Stack.set(_formationInfo);
									}

                                    updateSetup();

                                    _backServantView.SetUp(ContentRoot, _sender._servantInfo, _haveCrystal, GetLevelupDustPoint(), _sender._textPageJump, _sender._sellModeInfo, _sender._isOptionUIEnabled);
									_sender._servantInfo.ThumbnailInfo = CharacterThumbnailInfoMapper.ToCharacterThumbnailInfo(_sender._servantInfo.ChrInfo);

									GetComponent<Animator>().Play("AN_UIPageCommon_ServantDetail_StatusUP_BackWindow", 0, 0.0f);
									if (_sender._eventLevelup != null)
									{
										_sender._eventLevelup();
									}
									_isEnableButton = true;
								});

								// The new balance is written to the stacked list setting right
								// after the gauge starts, without waiting for it; this expects
								// that setting to be on the stack.
								settingResult.dustPoint = _haveCrystal;
								ContentRoot.Stack.set(settingResult);
							}
							else
							{
								// On failure nothing else changes, so input is simply reopened.
								_isEnableButton = true;
							}
						},
						ContentRoot)
					}
				);

				loadSequence.StartSequence();
			}
		);
	}
    /// スポイル実行
	void ExchangeUnitLevel()
	{
		// 画面がアイドル状態になるまで待つ
		WeldaNex.SAUtility.waitConditionsComplete
		(() =>
			{
				// Same idle wait as UnitLevelup, but here the gate is closed only after the wait
				// ends.
				return ContentRoot.IsCurrent(this) == true && ContentRoot.IsStateIdle == true;
			},
			()=>{
				// タップ防止
				_isEnableButton = false;

				var loadSequence = new LoadSequenceHandler(ContentRoot, 
				new ILoadSequenceHandler[] 
				{
					new WebAPICallHandler<API_chara_sellChara.result>(
					new System.Collections.Generic.Dictionary<string, string>()
					{
						{"chara_id", _sender._servantInfo._uniqID.ToString() }
					},
						(result) =>
						{
							switch (result.errorCd)
							{
							case 0: // 正常に完了
								// On success the balance and the sell info take the server's dust
								// point, the unit is rebuilt from the returned chara info and
								// ExchangeCrystal is zeroed so the sale cannot repeat.
								_haveCrystal = result.afterDustPoint;
								_sender._servantInfo = new ParsedData_ServantUniq(result.charaInfo);
								_sender._sellModeInfo.DustPoint = result.afterDustPoint;
								_sender._sellModeInfo.ExchangeCrystal = 0;
								if (_sender._sellModeInfo.LimitNum > 0)
								{
									// Only limited sales count down.
									_sender._sellModeInfo.RemainNum--;
								}
								var sellBtnAnm = _sellModeView.GetComponent<Animator>();
								// With ExchangeCrystal now 0 this stops the spoil button's
								// animator.
								sellBtnAnm.enabled = (_sender._sellModeInfo.ExchangeCrystal > 0);

								updateSetup();

								_backServantView.SetUp(ContentRoot, _sender._servantInfo, _haveCrystal, GetLevelupDustPoint(), _sender._textPageJump, _sender._sellModeInfo, _sender._isOptionUIEnabled);
								// Redraws the level bar from the rebuilt unit's values.
								_backServantView.SetLevelUI(_sender._servantInfo.LEVEL, _sender._servantInfo.MAX_LEVEL, _sender._servantInfo.INTERVAL_GET_EXP, (_sender._servantInfo.INTERVAL_GET_EXP+_sender._servantInfo.NEXT_LEVEL_EXP));
								break;
							case 3005: // スポイル可能対象外（スポイル期間外）
							{
								System.Action callback = () =>
								{
									GetComponent<Animator>().Play("AN_UIPageCommon_ServantDetail_CancelBack");
								};

								// Error 3005 shows a dialog and, once it is closed, flips the page
								// back to the front.
								UIPageCommon_OkDialog.openDialog(ContentRoot, "スポイル期間終了", "このクリーチャーのスポイル対象期間は\n終了しています。", false, callback);
							}
								break;
							default:
								break;
							}

							// Runs whatever the error code, after any state change above, so the
							// opener can react to both success and failure.
							if (_sender._sellModeInfo.AfterSellAction != null)
							{
								_sender._sellModeInfo.AfterSellAction(result, _sender._sellModeInfo.RemainNum);
							}

							_isEnableButton = true;
						},
						ContentRoot)
					}
				);

				loadSequence.StartSequence();
			}
		);
	}

	/// <summary>
	/// Requests every texture first and assigns them only after the loader finishes, so the page
	/// keeps its old images until all are ready.
	/// </summary>
	void initTexture(ParsedData_ServantUniq servantUniq)
	{
		// リソースID
		var mainTextureID = AppManager.GetFilePathToResourceID(AppDefine.RESOURCE_TYPE.UNIT_DETAIL, servantUniq.FILE_PATH);
		var guardianID = string.Empty;
		var guardianBgID =  string.Empty;
		var maskID = string.Empty;
		var backID = string.Empty;

		// アセット読み込み
		Loader.Request<Texture2D>(mainTextureID);

		if (_isHero)
		{
			// Heroの場合　守護獣も読み込む
			guardianID = AppManager.GetFilePathToResourceID(AppDefine.RESOURCE_TYPE.GUARDIAN_DETAIL, servantUniq.GUARDIAN_INFO.FILE_PATH);
			guardianBgID = "RES_ID_GUARDIAN_DETAILBG";
			backID = "RES_ID_HERO_DETAILBG";
			maskID = "RES_ID_CHARAFORMATIONSCREEN_MASK_HERO_01";
            Loader.Request<Texture2D>(guardianID);
            Loader.Request<Texture2D>(guardianBgID);
		}
		else
		{
            maskID = "RES_ID_CHARAFORMATIONSCREEN_MASK_CREATURE_01";
			// Integer division picks the background by rarity tier; RARE 35 gives the ID ending in
			// _03.
			backID = "RES_ID_CREATURE_DETAILBG_0" + servantUniq.RARE / 10;
		}
        Loader.Request<Texture2D>(maskID);
        Loader.Request<Texture2D>(backID);

		// 読み込み完了待ち
		WeldaNex.SAUtility.waitConditionsComplete(()=>{return Loader.IsLoadEnd;}, ()=>{
			// キャッシュから持ってくる
			if (_isHero)
			{
				_frontParamView.MainTextureHero.mainTexture = Loader.Get<Texture2D>(mainTextureID);
				_frontParamView.MainTextureMaskHero.clipTexture = Loader.Get<Texture2D>(maskID);
                _frontParamView.MainTextureBackHero.mainTexture = Loader.Get<Texture2D>(backID);
                // Guardian textures are assigned only when a guardian ID was built in the hero
                // branch.
                if (guardianID != string.Empty)
				{
					_backHeroView.GuardianTexture.mainTexture = Loader.Get<Texture2D>(guardianID);
					_backHeroView.BGTexture.mainTexture = Loader.Get<Texture2D>(guardianBgID);
				}
			}
			else
			{
				_frontParamView.MainTextureServant.mainTexture = Loader.Get<Texture2D>(mainTextureID);
				_frontParamView.MainTextureMaskServant.clipTexture = Loader.Get<Texture2D>(maskID);
				_frontParamView.MainTextureBackServant.mainTexture = Loader.Get<Texture2D>(backID);
			}
		});
	}

	/// <summary>
	///  スキン切り替え
	/// </summary>
	/// <param name="skinInfo">切り替え先のスキン</param>
	void switchSkin(API_common.skinInfo skinInfo)
	{
		// スキン未指定の時
		if (skinInfo == null)
		{
			// A null skin sends no request; it only fires the opener's event and refreshes the
			// full image button.
			if (_sender._eventLevelup != null)
        	{
            	_sender._eventLevelup();
        	}

        	setDetailButtonState(_sender._servantInfo.ChrInfo);
			return;
		}

		// Input is blocked until the skin request returns.
		_isEnableButton = false;

		WeldaNex.SAUtility.waitConditionsComplete
		(() =>
			{
				return ContentRoot.IsCurrent(this) == true && ContentRoot.IsStateIdle == true;
			},
			() =>
			{
				var loadSequence = new LoadSequenceHandler(ContentRoot, new ILoadSequenceHandler[] {
						new WebAPICallHandler<API_chara_setSkin.result>(
						new System.Collections.Generic.Dictionary<string, string>(){{"chara_id", _sender._servantInfo.ChrInfo.CHARA_ID.ToString()}, {"skin_item_code", skinInfo.ITEM_CODE.ToString()}},
							(result) =>
							{
								switch(result.errorCode)
								{
									case 0:
									// The skin's file path, name and detail are copied into the
									// chara info and the unit is re-parsed from it, so derived
									// fields follow the new skin.
									_sender._servantInfo.ChrInfo.SKIN_ITEM_CODE = skinInfo.ITEM_CODE;
									_sender._servantInfo.ChrInfo.FILE_PATH = skinInfo.FILE_PATH;
									_sender._servantInfo.ChrInfo.ITEM_NAME = skinInfo.ITEM_NAME;
									_sender._servantInfo.ChrInfo.ITEM_DETAIL = skinInfo.ITEM_DETAIL;
									
									_sender._servantInfo = new ParsedData_ServantUniq(_sender._servantInfo.ChrInfo);

									// 画像切り替え前の情報が入ってるので入れ直し
									initTexture(_sender._servantInfo);

									// ポップアップ内情報更新
									_frontParamView.setCharaName(_sender._servantInfo.ChrInfo.ITEM_NAME);
									_frontParamView.setCurrentSkin(_sender._servantInfo.ChrInfo);

									if (!_isHero)
									{
										// Heroes have no servant back view, so only servants get
										// the new detail text.
										_backServantView.setMainText(_sender._servantInfo.ChrInfo.ITEM_DETAIL);
									}

									_sender._servantInfo.ThumbnailInfo = CharacterThumbnailInfoMapper.ToCharacterThumbnailInfo(_sender._servantInfo.ChrInfo);

									if (_sender._eventLevelup != null)
									{
										_sender._eventLevelup();
									}

									// FullImageViewボタン更新
									setDetailButtonState(_sender._servantInfo.ChrInfo);
									
									WeldaNex.SAAudioManager.Play("RES_ID_SE_UI_Attach", false, 2.0f);
									break;
								}

								// Reached for every error code; a non-zero code changes nothing
								// but reopens input.
								_isEnableButton = true;
							},
							ContentRoot)
						}
					);
					loadSequence.StartSequence();
			}
		);
	}
	/// <summary>
	///  ゲームナビ設定
	/// </summary>
	protected override void GNaviSetting()
	{
	}

	private void updateSetup()
	{
		// Rebuilds the front view from the current unit and Sender options, giving it switchSkin
		// as the callback for skin selection.
		_frontParamView.SetUp(ContentRoot, _sender._servantInfo, _sender._isDetailButton, _sender._textPageJump,
        _sender._isSkinListEnable, _sender._isSwitchingSkinEnabled,
        switchSkin, _sender._isShowSkinListFirst);
    }

	private void setDetailButtonState(API_common.charaInfo charaInfo)
    {
		if (charaInfo == null) return;

        // Both the mark sprite and the full image button depend on whether the owner got this
        // unit.
        bool _isOwnerGet = (charaInfo.OWNER_GET_DIV == 1);
        bool _skinChange = false;

        // Looks for the skin whose file path matches the one currently shown.
        API_common.skinInfo skinInfo = charaInfo.SKIN_LIST.Find(info => info.FILE_PATH == charaInfo.FILE_PATH);

        if (skinInfo != null && skinInfo.OWNER_GET_DIV == 1)
        {
            _skinChange = true;
        }

        // The button shows only when the owner got the unit, a matching skin exists, and either
        // that skin's path equals the item code text or the owner got that skin too.
        bool _detailButtonActive = _isOwnerGet && skinInfo != null && (skinInfo.FILE_PATH == charaInfo.ITEM_CODE.ToString() || _skinChange);

		_btFullImage.gameObject.SetActive(_detailButtonActive);

		_ownerGetDivMark.spriteName = _isOwnerGet ? "CharaFormationScreen_deco_05" : "CharaFormationScreen_deco_04";
	}

	/// <summary>
	/// シェア情報取得
	/// </summary>
	/// <param name="action"></param>
	public void getShareInfo( System.Action<string> action)
	{
		// A cached response answers at once without a request.
		if(_shareInfo != null)
		{
			action(_shareInfo.secretText);
			return;
		}

		// The loading indicator is suppressed for this fetch and turned back on in the response
		// callback.
		UIMaskLoadingIndicator.IsLoadIndicatorEnable = false;
		LoadSequenceHandler loadSequence = new LoadSequenceHandler(ContentRoot, new ILoadSequenceHandler[]{
			new WebAPICallHandler<API_unit_getShareInfo.result>(
				new System.Collections.Generic.Dictionary<string, string>(){
						{"item_code", _sender._servantInfo.ChrInfo.ITEM_CODE.ToString()}
				},
				(result) => {

					_shareInfo = result;

					action(result.secretText);

					UIMaskLoadingIndicator.IsLoadIndicatorEnable = true;
				},
				ContentRoot
			)
		});

		loadSequence.StartSequence();
	}

	private string getShareWord(string s = "")
	{
		string Name = _sender._servantInfo.Name;
		// Heroes get a fixed type word; other units use their first unit type name.
		string Type = (_sender._servantInfo.ChrInfo.ITEM_DIV_CODE == (int)API_item_div.HERO) ? "ヒーロー" : _sender._servantInfo.ChrInfo.UNIT_TYPE_NAME_1;
		string Flavor = _sender._servantInfo.ITEM_DETAIL;
		// Long flavor text is cut to its first 30 characters plus an ellipsis; a 45-character text
		// ends after character 30.
		Flavor = (Flavor.Length>30) ? Flavor.Substring(0,30)+"…" : Flavor;
		string Secret = s;

		// Builds the share text from name, type, flavor and the secret text, followed by a fixed
		// hashtag line.
		return string.Format( "Name：{0}\n" + "Type：{1}\n" + "Flavor：{2}\n" + "Secret：{3}\n\n#ライバルアリーナ\n"
		, Name
		, Type
		, Flavor
		, Secret
		);
	}

}
