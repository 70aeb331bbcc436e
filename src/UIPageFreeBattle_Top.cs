/*
 * Top page of free battle: it loads battle settings from the server, keeps the chosen deck type
 * and starts each matching route. UIInit sets up the recording controls and runs
 * getFreeBattleInfo, whose result fills the arena, map, wait-time, password and invite fields.
 * InitBehaviour then sets _isLoaded and binds the deck toggle marks, and buttons are ignored until
 * then. The nearby button opens character select directly, while the password, random and Deshi
 * routes go through setArenaMatching, which first sends a forced end-game call.
 */
using System.Collections;
using System.Collections.Generic;
using WeldaNex;
using UniRx;
using UnityEngine;

public class UIPageFreeBattle_Top : UIPageAppBase {
    #region フィールド
	private string _arenaBGFilepath = string.Empty;

    private int _freeBattleArenaCode;
    private API_pvp_getFreeBattleInfo.areaInfo _areaInfo;
    private int _freeBattleMapCode;
    private int _waitTime;
    private int _dispWaitTime;

    private bool _isLoaded = false;
	/// <summary>
	/// Set by the nearby button so HideUI and ResumeUI play their tweens only for that route;
	/// ResumeUI clears it afterwards.
	/// </summary>
	private bool _nextIsNearOrRivalMatching = false;
	
	private string _passwordRegex;
	private string _passwordRegexText;
	private string _inviteTextTemplate;
    
    public enum DeckType {
        ProvisionDeck,
        CustomDeck,
    }

	/// <summary>
	/// Starts as the custom deck; the value decides the toggle marks and the provision-deck flag
	/// sent to character select.
	/// </summary>
	private ReactiveProperty<DeckType> _deckTypeProperty = new ReactiveProperty<DeckType>(DeckType.CustomDeck);

	[SerializeField] private Tweener _tweener;
    [SerializeField] private GameObject _provisionDeckToggleMark;
    [SerializeField] private GameObject _customDeckToggleMark;
    
	[SerializeField] private UILabel _battleCountLabel;
	[SerializeField] private UIButton _recButton;
	[SerializeField] private UICommonObject_RecSettingInfo _recSettingInfo;
	
	[SerializeField] private GameObject _buttonRootView;
	[SerializeField] private GameObject _buttonRootView_DMM;
	
    #endregion フィールド



    #region オーバーライド関数

    protected override IEnumerator UIInit() {
        // Fixed to false, so the standard button root is shown and the alternate root hidden.
        bool isDMM = false;

        _buttonRootView.SetActive(!isDMM);
        _buttonRootView_DMM.SetActive(isDMM);
        
		var lrm = SAManagerBase<LobiRecManager>.Instance;
		
		// When recording is inactive, its button and settings info are hidden and the info is not
		// filled.
		bool isLobiRecActive = lrm.isLobiRecActive();
		_recButton.gameObject.SetActive(isLobiRecActive);
		_recSettingInfo.gameObject.SetActive(isLobiRecActive);
		if (isLobiRecActive) {
			_recSettingInfo.setRecInfo(lrm.IsMovieRec, lrm.IsEnableMic, lrm.IsEnableWipe);
		}
		
        var loadSequence = new LoadSequenceHandler(ContentRoot, InitBehaviour, new ILoadSequenceHandler[]{
            new WebAPICallHandler<API_pvp_getFreeBattleInfo.result>(new Dictionary<string, string>{}, result => {
                _freeBattleArenaCode = result.arena_code;
                _freeBattleMapCode = result.map_code;
                // Both wait times take the same server value.
                _dispWaitTime = _waitTime = result.WAIT_TIME;
				_passwordRegex = result.PASSWORD_REGEX;
				_passwordRegexText = result.PASSWORD_REGEX_TEXT;
				_arenaBGFilepath = AppManager.GetFilePathToResourceID(AppDefine.RESOURCE_TYPE.BG_ARENA_BATTLE, result.ARENA_FILE_PATH);
				_inviteTextTemplate = result.inviteMessage;
                _areaInfo = result.myMascotBattleAreaInfo;
                
                //ポインとが足りない場合にダイアログ
                DCVS_API_ErrorCodeCheck.DoOnCostOverOpenDialog(ContentRoot, result.errorCd,()=> {
                    SAUtility.waitConditionsComplete(()=>ContentRoot.IsStateIdle, ()=> {
                        SAUISystemManager.setScreenChange("RES_ID_UISCREENMYPAGE");
                    });
                });
                
            }, ContentRoot),
        });
        loadSequence.StartSequence();
        yield return null;

    }

    private void InitBehaviour()
    {
        // UIButtonClicked, ResumeUI and HideUI all check this flag.
        _isLoaded = true;

        // A ReactiveProperty sends its current value on subscribe, so the marks show the custom
        // deck at once.
        _deckTypeProperty.Subscribe(deckType => {
            switch (deckType) {
                case DeckType.ProvisionDeck:
                    _provisionDeckToggleMark.SetActive(true);
                    _customDeckToggleMark.SetActive(false);
                    break;
                case DeckType.CustomDeck:
                    _provisionDeckToggleMark.SetActive(false);
                    _customDeckToggleMark.SetActive(true);
                    break;
            }
        });
    }

    protected override IEnumerator ResumeUI()
    {
        // Without a load or the nearby route the tween is skipped, so returning from the password
        // page plays nothing.
        if (!_isLoaded || !_nextIsNearOrRivalMatching) yield break;
        yield return StartCoroutine(_tweener.PlayAndEndWait("State99"));
        _nextIsNearOrRivalMatching = false;
    }

    protected override IEnumerator HideUI()
    {
        if (!_isLoaded || !_nextIsNearOrRivalMatching) yield break;
        yield return StartCoroutine(_tweener.PlayAndEndWait("State0"));
    }
    protected override void UIInitEnd() {
        base.UIInitEnd();
    }


    protected override void UIUpdate() {
        base.UIUpdate();
    }

    protected override void UIButtonClicked(UIButton btn) {
        if (!_isLoaded) return;

        switch(btn.name) {

        case "PasswordMatchingButton":
            (ContentRoot as SAUIOverFrameManager).PageOpenOverFrame(
                "RES_ID_UIPageFreeBattle_PasswordSetting",
                new UIPageFreeBattle_PasswordSetting.Sender() {
                    ArenaMatchingFunc = setArenaMatching,
                    PasswordRegex = _passwordRegex,
                    PasswordRegexText = _passwordRegexText,
                    InviteTextTemplate = _inviteTextTemplate
                });
        break;

        case "NearOrRivalMatchingButton":
            SAAudioManager.Play("RES_ID_SE_UI_Transition_Enter");
            _nextIsNearOrRivalMatching = true;

            // Saves the battle info as PvP and non-arena, the same as setArenaMatching, before
            // character select opens.
            Competition_Data battleData = new Competition_Data();
            battleData.SetBattleType(Competition_Data.BattleType.PvP);
            battleData.IsArenaBattle = false;
            battleData.Save("BATTLEINFO");

            // The nearby route passes the free battle codes and wait times and marks the battle as
            // near; the provision flag is derived from the deck type.
            ContentRoot.PageOpen("RES_ID_UIPAGECHARACTERSELECT", new UIPageCharacterSelect.Sender {
                FreeBattleArenaCode = _freeBattleArenaCode,
                FreeBattleMapCode = _freeBattleMapCode,
                SettingDeckType = _deckTypeProperty.Value,
                WaitTime = _waitTime,
                DispWaitTime = _dispWaitTime,
                ArenaBGName = _arenaBGFilepath,
                IsUseProvisionDeck = _deckTypeProperty.Value == DeckType.ProvisionDeck,
				IsNearBattle = true
            }, true);
        break;

        case "ProvisionDeckButton":
            _deckTypeProperty.Value = DeckType.ProvisionDeck;
            break;

        case "CustomDeckButton":
            _deckTypeProperty.Value = DeckType.CustomDeck;
            break;

        case "InfoButton":
            UIPageCommon_OkDialog.openDialog(ContentRoot, "対戦デッキ選択", "対戦デッキの選択が同じ相手とマッチングされます。\r\n\t\t\t\t「チャレンジ」は決められたデッキ、「カスタマイズ」は自分のデッキで対戦します。");
        break;
			
		case "RecSettingButton":
			UIPageCommon_LobiRecSettingDialog.openDialog(ContentRoot, SAManagerBase<LobiRecManager>.Instance.IsMovieRec, SAManagerBase<LobiRecManager>.Instance.IsEnableMic, SAManagerBase<LobiRecManager>.Instance.IsEnableWipe, (isMovieRec, isEnableMic, isEnableWipe) => {
				SAManagerBase<LobiRecManager>.Instance.IsMovieRec = isMovieRec;
				SAManagerBase<LobiRecManager>.Instance.IsEnableMic = isEnableMic;
				SAManagerBase<LobiRecManager>.Instance.IsEnableWipe = isEnableWipe;
				_recSettingInfo.setRecInfo(isMovieRec, isEnableMic, isEnableWipe);
			});
			break;
			
		case "RandomMatchingButton":
			// Uses a fixed password string, the same for every random-match request from this
			// page.
			setArenaMatching("らんだむまっち");
			break;
			
		case "DeshiBattleButton":
			// The Deshi route passes an empty password and takes its map and arena from the
			// player's own area info.
			setArenaMatching(string.Empty, true);
			break;
        }
    }

    protected override void GNaviSetting()
    {
        SAManagerBase<AppGNaviStaticParam>.Instance.SetDrawMode(AppGNaviStaticParam.DRAW_MODE.HERO);
        // When this page is reached from another screen, back goes to my page; on my page it just
        // pops this page.
        if (SAManagerBase<SAUISystemManager>.Instance.CurrentSceneName != "RES_ID_UISCREENMYPAGE")
        {
            SAManagerBase<AppGNaviStaticParam>.Instance.SetBackButton_ScreenMoveTarget("RES_ID_UISCREENMYPAGE");
        }
        else
        {
            SAManagerBase<AppGNaviStaticParam>.Instance.SetBackButton_BackPage();
        }
    }
    #endregion オーバーライド関数
    
    /// <summary>
    /// アリーナマッチングセット＆ページ遷移
    /// </summary>
    /// <param name="passward">通常マッチング：合言葉、合言葉マッチング：入力された合言葉、でしバトル：空</param>
    /// <param name="isDeshiBattle">通常の場合:false、でしバトルの場合はtrue</param>
    public void setArenaMatching(string passward, bool isDeshiBattle = false) {
        // The handler list holds only the forced end-game call, and character select opens after
        // it as a friend battle. For the Deshi route the codes and background come from _areaInfo,
        // otherwise from the free battle fields; "_BATTLE" is removed from the background path, so
        // "X_BATTLE" becomes "X".
        Competition_Data battleData = new Competition_Data();
        battleData.SetBattleType(Competition_Data.BattleType.PvP);
        battleData.IsArenaBattle = false;
        battleData.Save("BATTLEINFO");

        var loadSequence = new LoadSequenceHandler(ContentRoot, ()=> {
            ContentRoot.PageOpen("RES_ID_UIPAGECHARACTERSELECT", new UIPageCharacterSelect.Sender {
                MapCode = isDeshiBattle ? _areaInfo.BATTLE_MAP_CODE : _freeBattleMapCode,
                ArenaCode = isDeshiBattle ? _areaInfo.BATTLE_AREA_CODE : _freeBattleArenaCode,
                ArenaBGName = (isDeshiBattle ? _areaInfo.BATTLE_AREA_FILE_PATH : _arenaBGFilepath).Replace("_BATTLE", string.Empty),
                Password = passward,
                IsFrendBattle = true,
                IsUseProvisionDeck = _deckTypeProperty.Value == DeckType.ProvisionDeck
            }, true);
        }, new ILoadSequenceHandler[]{
            //バトルを終わらせる
            new WebAPICallHandler<API_pvp_endGame.result>(new Dictionary<string, string>{{"v_div", "1"}, {"s_div", "1"}, {"force", "1"}}, ContentRoot)
        });
        loadSequence.StartSequence();
    }
}
