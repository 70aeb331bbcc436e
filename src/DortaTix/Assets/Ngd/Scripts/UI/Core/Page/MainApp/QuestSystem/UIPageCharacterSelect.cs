/*
 * Lets the player pick a hero, and its main deck, before a quest, PvP or stage-maker battle.
 * UIInit reads the shared battle info and requests the hero list and the stage's hero
 * restrictions, retrying each. It polls every frame until both arrive, loads each hero's icon and
 * cut-in, and binds each hero to a cell with its selection division. Then it counts the usable
 * cells and picks the current cell from the current deck group. CharacterSelect refreshes the
 * portrait, name panel and select effect for the current cell or for the random slot. It is called
 * after init and after each click. The OK button saves the main deck through the API, then
 * branches on battle type to start a quest, open PvP matching or the near-user list, or start a
 * stage-maker game.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using WeldaNex;
using UniRx;

public class UIPageCharacterSelect : UIPageAppBase
{
    /// <summary>
    /// Filled by the opening page; the PvP branch of OK copies these values into the sender for the
    /// next page.
    /// </summary>
    public class Sender : SAUIContentBase.SenderBase
    {
        public string Password { get; set; }
        public int MapCode { get; set; }
        public int EventCode { get; set; }
        public int ArenaCode { get; set; }
        public string ArenaBGName { get; set; }
        public bool IsFrendBattle { get; set; }
        public bool IsUseProvisionDeck { get; set; }
        public int FreeBattleArenaCode { get; set; }
        public int FreeBattleMapCode { get; set; }
        public int WaitTime { get; set; }
        public int DispWaitTime { get; set; }
        public UIPageFreeBattle_Top.DeckType SettingDeckType { get; set; }
        public bool IsNearBattle { get; set; }
        public string BackPage { get; set; }
    }

    [SerializeField]
    private List<UIObject_CharacterSelectCell> _charaList;
    [SerializeField]
    private UIPageObject_CharacterSelectTexture _charaTexture;
    [SerializeField]
    private UIPageObject_CharacterSelectHeader _charaName;
    [SerializeField]
    private Animator _animCharaChange;
    [SerializeField]
    private Animator _animNameChange;
    [SerializeField]
    private Animator _animSelect;
    [SerializeField]
    private UIButton _btOk;
    [SerializeField]
    private UIPanel _fadeBoard;
    [SerializeField]
    private Transform _selectEffectTrn;
    [SerializeField]
    private Transform _randomCellTrn;

    /// <summary>
    /// Null means nothing is picked and the random slot is shown; OK then picks a random usable
    /// cell.
    /// </summary>
    private UIObject_CharacterSelectCell _currentCell;
    private API_unit_getHeroList.result _heroList;
    private List<API_battle_getStageInfo.heroInfo> _restrictionHeroList;
    private bool _isRandam;
    /// <summary>
    /// BATTLE_DIV_GROUP from stage info; the back button uses the value 1 to choose which
    /// quest-select screen to return to.
    /// </summary>
    private int _battleDivGroup;
    private Competition_Data _battleData;
    private Sender _sender = null;
    private Tweener _tweener;
    private Transform _selectEffectPearent;
    /// <summary>
    /// Set after a successful main-deck save so that CloseUI and HideUI reload global info;
    /// OnResumeStart clears it.
    /// </summary>
    private bool _isMainCharacterUpdate;
    private Tweener _loadingTw;
    /// <summary>
    /// Number of cells whose division is SELECT or RANDOM; when it is zero, OK is disabled and an
    /// error dialog opens.
    /// </summary>
    private int _useCharacterCount;

    /// <summary>
    /// Numbered from 1 (SELECT=1 up to RANDOM_NOTHING=6). A hero with no restriction entry gets 0,
    /// so it matches none of these. Only SELECT and RANDOM cells count as usable, and only a SELECT
    /// cell can become the current cell at init.
    /// </summary>
    public enum SELECT_DIV
    {
        SELECT = 1,
        NO_SELECT,
        RANDOM,
        NOTHING,
        NOTHING_NOSELECT,
        RANDOM_NOTHING,
    }
    /// <summary>
    /// Error code from the stage-maker start-game call; it opens a dialog and returns to the
    /// stage-maker screen instead of starting the battle.
    /// </summary>
    private const int ERROR_STAGE_DELETE = 3115;

    protected override IEnumerator UIInit()
    {
        // The fade board covers the page until ShowUI finishes the State0 tween, and CloseUI shows
        // it again.
        _fadeBoard.gameObject.SetActive(true);
        _tweener = GetComponent<Tweener>();
        _sender = GetSenderObject<Sender>();
        _selectEffectPearent = _selectEffectTrn.parent;
        // The shared DispRoot tweener shows a loading state during UIInit; ShowUI plays "hide" on
        // it.
        _loadingTw = GameObject.Find("DispRoot").GetComponent<Tweener>();
        _loadingTw.Play("show");
        // Animators stay off during setup; OnShowStart and OnResumeStart turn them back on.
        AnimatorEnable(false);
        _battleData = Competition_Data.GetData("BATTLEINFO");
        var panel = GetComponent<UIPanel>();
        if (panel != null) panel.alpha = 0;

        // place_code depends on battle type: PvP sends EventCode, StageMaker sends MapCode, and
        // any other type sends the stage ID. For example, a quest on stage 12 sends "12". item_gp
        // and limit are fixed at "5" and "0".
        var heroListRequest = SAManagerBase<AppWWWManager>.Instance.callWebAPIAsObservable<API_unit_getHeroList.result>(AppWWWManager.API.UNIT_GETHEROLIST, new Dictionary<string, string>
        {
            {
                "battle_div",
                ((int)_battleData.BTType).ToString()
            },
            {
                "place_code",
                ((_battleData.BTType == Competition_Data.BattleType.PvP) ? _sender.EventCode : (_battleData.BTType == Competition_Data.BattleType.StageMaker) ? _sender.MapCode : _battleData.StageInfo.StageID).ToString()
            },
            {
                "item_gp",
                "5"
            },
            {
                "limit",
                "0"
            }
        });
        // Retries up to 3 times, 1 second apart, without feedback, then opens a retry-prompt
        // dialog. The result is stored, and the loop below polls for it each frame.
        heroListRequest.OnErrorRetry((System.Exception ex) => { }, 3, System.TimeSpan.FromSeconds(1))
        .DoOnErrorRetryDialog<API_unit_getHeroList.result, SAWWWManagerBase<AppWWWManager>.CallAPIException>(ContentRoot, "エラーが発生しました。リトライしますか？")
        .Subscribe((API_unit_getHeroList.result result) =>
        {
            _heroList = result;
        });
        while (_heroList == null)
        {
            yield return 0;
        }

        // The code parameter follows the same choice as place_code, except that the default branch
        // sends EventCode for every type other than Quest and StageMaker.
        var hDic = new Dictionary<string, string>();
        hDic.Add("battle_div", ((int)_battleData.BTType).ToString());
        switch (_battleData.BTType)
        {
            case Competition_Data.BattleType.Quest:
                hDic.Add("code", _battleData.StageInfo.StageID.ToString());
                break;
            case Competition_Data.BattleType.StageMaker:
                hDic.Add("code", _sender.MapCode.ToString());
                break;
            default:
                hDic.Add("code", _sender.EventCode.ToString());
                break;
        }

        var stageInfoRequest = SAManagerBase<AppWWWManager>.Instance.callWebAPIAsObservable<API_battle_getStageInfo.result>(AppWWWManager.API.BATTLE_GETSTAGEINFO, hDic);
        stageInfoRequest.OnErrorRetry((System.Exception ex) => { }, 3, System.TimeSpan.FromSeconds(1))
        .DoOnErrorRetryDialog<API_battle_getStageInfo.result, SAWWWManagerBase<AppWWWManager>.CallAPIException>(ContentRoot, "エラーが発生しました。リトライしますか？")
        .Subscribe((API_battle_getStageInfo.result result) => 
        {
            _restrictionHeroList = result.SELECT_HERO_LIST;
            _battleDivGroup = result.BATTLE_DIV_GROUP;
        });

        // The restriction list doubles as the arrival flag, so BATTLE_DIV_GROUP is set by the time
        // this loop exits.
        while (_restrictionHeroList == null)
        {
            yield return 0;
        }


        // Resource IDs come from the hero's FILE_PATH; for example, "abc" requests
        // "RES_ID_Iabc_SELICON" and "RES_ID_Iabc_CUTIN". Cells are set up only after all of them
        // finish loading.
        foreach (var info in _heroList.aryCharaInfo)
        {
            Loader.Request<SAResourceManager.SpritePair>("RES_ID_I" + info.FILE_PATH + "_SELICON");
            Loader.Request<Texture2D>("RES_ID_I" + info.FILE_PATH + "_CUTIN");
        }

        while (!Loader.IsLoadEnd)
        {
            yield return 0;
        }
        // Hero i is bound to _charaList[i], so the list needs at least as many cells as heroes.
        // select stays 0 if no restriction entry matches, and the last matching entry wins.
        for (int i = 0; i < _heroList.aryCharaInfo.Count; i++)
        {
            int select = 0;
            foreach (var info in _restrictionHeroList)
            {
                if (info.ITEM_CODE == _heroList.aryCharaInfo[i].ITEM_CODE) select = info.SELECT_DIV;
            }
            _charaList[i].SetUp(_heroList.aryCharaInfo[i], Loader, select);
        }

        foreach (var cell in _charaList)
        {
            // The usable count covers every cell, including cells that a restriction marks as
            // random-only.
            if (cell.SelectDiv == (int)SELECT_DIV.SELECT || cell.SelectDiv == (int)SELECT_DIV.RANDOM)
            {
                _useCharacterCount++;
            }
            // 現在のデッキがキャラリスト内にあれば、カレントを設定
            if (cell.CharaData != null && _heroList.CURRENT_DECK_GROUP_CODE == cell.CharaData.ITEM_CODE && cell.SelectDiv == (int)SELECT_DIV.SELECT)
            {
                // Only a SELECT cell whose hero matches the current deck group code becomes the
                // initial selection.
                _currentCell = cell;
            }
        }

        //使用できるヒーローがいなかった場合はOKボタン無効
        if (_useCharacterCount == 0)
        {
            _btOk.isEnabled = false;
            // The dialog opens only once the content root is idle, so it does not collide with the
            // page's opening transition.
            SAUtility.waitConditionsComplete(
                () => { return ContentRoot.IsStateIdle; },
                () => {
                    UIPageCommon_OkDialog.openDialog(ContentRoot, "エラー", "使用可能ヒーローがいません", false);
                });
        }

        // 現在デッキがなかった場合
        CharacterSelect(_currentCell == null);
        yield return 0;
    }
    protected override void OnShowStart()
    {
        SAManagerBase<AppGNaviStaticParam>.Instance.SetDrawMode(AppGNaviStaticParam.DRAW_MODE.HIDE);
        AnimatorEnable(true);
        base.OnShowStart();
    }

    /// <summary>
    /// Resuming discards the pending global reset, returns the select effect to its original
    /// parent, and clears any random sprite.
    /// </summary>
    protected override void OnResumeStart()
    {
        _isMainCharacterUpdate = false;
        _selectEffectTrn.gameObject.SetActive(false);
        _selectEffectTrn.parent = _selectEffectPearent;
        _charaTexture.DeleteRandamSprite();
        SAManagerBase<AppGNaviStaticParam>.Instance.SetDrawMode(AppGNaviStaticParam.DRAW_MODE.HIDE);
        AnimatorEnable(true);
        base.OnResumeStart();
    }

    protected override IEnumerator ShowUI()
    {
        _loadingTw.Play("hide");
        yield return StartCoroutine(_tweener.PlayAndEndWait("State0"));
        _fadeBoard.gameObject.SetActive(false);
    }
    protected override IEnumerator CloseUI()
    {
        // The global info reload finishes before the fade-out tween starts.
        if (_isMainCharacterUpdate)
        {
            yield return SAManagerBase<AppGNaviStaticParam>.Instance.ResetGlobalInfo().ToAwaitableEnumerator();
        }
        _fadeBoard.gameObject.SetActive(true);
        yield return StartCoroutine(_tweener.PlayAndEndWait("State99"));
    }
    protected override IEnumerator HideUI()
    {
        if (_isMainCharacterUpdate)
        {
            yield return SAManagerBase<AppGNaviStaticParam>.Instance.ResetGlobalInfo().ToAwaitableEnumerator();
        }
    }
    protected override void GNaviSetting()
    {
    }
    protected override void UIButtonClicked(UIButton btn)
    {
        // Cell buttons are recognized by "character" in their name. Clicking the cell that is
        // already current, or a cell with no hero data, does nothing.
        if (btn.name.Contains("character"))
        {
            var charaSel = btn.GetComponent<UIObject_CharacterSelectCell>();
            if (charaSel != null && charaSel.CharaData != null && _currentCell != charaSel)
            {
                SAAudioManager.Play("RES_ID_SE_UI_Button_Main", false);
                _currentCell = charaSel;
                CharacterSelect();
            }
        }

        switch (btn.name)
        {
            case "btOk":
                SAAudioManager.Play("RES_ID_SE_UI_Button_Start", false);
                // Captured before the random fill below. When true, the deck sent is the picked
                // cell's FirstSelectDeck; otherwise it is the hero's MAIN_DECK_CODE.
                var isSelectNothing = _currentCell == null; //何も選んでない状態でOKを押したか

                // 何も選択していない場合、ランダムで選択する
                if (_currentCell == null)
                {
                    var selectCellList = new List<UIObject_CharacterSelectCell>();
                    //選択可能のキャラのリストを作る
                    foreach (var cell in _charaList)
                    {
                        if (cell.SelectDiv == (int)SELECT_DIV.RANDOM ||
                            cell.SelectDiv == (int)SELECT_DIV.SELECT)
                        {
                            selectCellList.Add(cell);
                        } 
                    }
                    // The integer Random.Range excludes its upper bound; for example, 3 usable
                    // cells give index 0, 1 or 2.
                    var selectCount = UnityEngine.Random.Range(0, selectCellList.Count);
                    _currentCell = selectCellList[selectCount];
                }
                // The hero and deck are saved first, and every battle-type branch below runs only
                // inside this call's result handler.
                var setMainDeckSequence = new LoadSequenceHandler(ContentRoot, new WebAPICallHandler<API_chara_setMainDeck.result>(new Dictionary<string, string> {
                            { "item_group_code", _currentCell.CharaData.ITEM_CODE.ToString() },
                            { "deck_code", (isSelectNothing ? _currentCell.FirstSelectDeck : _currentCell.CharaData.MAIN_DECK_CODE).ToString() },
                            { "check_cost_flg", "1" },
                            { "change_type", "1" },
                        },
                        result => {
                            // Only the cost-over code is intercepted here; it opens its dialog and
                            // skips both the flag and the branching.
                            if(result.errorCode == DCVS_API_ErrorCodeCheck.ERROR_CODE_COST_OVER)
                            {
                                DCVS_API_ErrorCodeCheck.DoOnCostOverOpenDialog(ContentRoot,result.errorCode);
                                return;
                            }
                            _isMainCharacterUpdate = true;
                            switch (_battleData.BTType)
                            {
                                case Competition_Data.BattleType.Quest:
                                    // The start-stage result stores stage_id in AreaID; the action
                                    // passed with it waits for the content root to be idle before
                                    // changing to the stage-progress screen.
                                    var startStageSequence = new LoadSequenceHandler(ContentRoot, new System.Action(() => {
                                        ObservableExtensions.Subscribe(SAUtility.waitConditionsCompleteObservable(() => ContentRoot.IsStateIdle), _ => 
                                        {
                                            SAUISystemManager.setScreenChange("RES_ID_UISCREENSTAGEPROGRESS");
                                        });
                                    }), new WebAPICallHandler<API_quest_startStage.result>(new Dictionary<string, string>
                                        {
                                            {
                                                "stage_code",
                                                _battleData.StageInfo.StageID.ToString()
                                            }
                                        }, (API_quest_startStage.result sResult) => {
                                            _battleData.AreaID = sResult.stage_id;
                                        }, ContentRoot));
                                    startStageSequence.StartSequence();
                                    break;
                                case Competition_Data.BattleType.PvP:
                                    // ネアバト(2016年夏)の場合
                                    if (_sender.IsNearBattle)
                                    {
                                        ContentRoot.PageOpen("RES_ID_UIPageFreeBattle_NearUserList", new UIPageFreeBattle_NearUserList.Sender
                                        {
                                            FreeBattleArenaCode = _sender.FreeBattleArenaCode,
                                            FreeBattleMapCode = _sender.FreeBattleMapCode,
                                            SettingDeckType = _sender.SettingDeckType,
                                            WaitTime = _sender.WaitTime,
                                            DispWaitTime = _sender.DispWaitTime,
                                            ArenaBGName = _sender.ArenaBGName,
                                            IsUseProvisionDeck = _sender.IsUseProvisionDeck,
                                        }, true);
                                    }
                                    else
                                    {
                                        // Friend battle and provision deck are forced off for
                                        // ordinary matching, whatever the incoming sender held.
                                        var sender = new UIPageArenaMatchingWait.Sender
                                        {
                                            Password = _sender.Password,
                                            MapCode = _sender.MapCode,
                                            EventCode = _sender.EventCode,
                                            ArenaCode = _sender.ArenaCode,
                                            ArenaBGName = _sender.ArenaBGName,
                                            IsFrendBattle = false,
                                            IsUseProvisionDeck = false,
                                        };
                                        ContentRoot.PageOpen("RES_ID_UIPageArenaMatchingWait", sender, true);
                                    }
                                    break;
                                case Competition_Data.BattleType.StageMaker:
                                    var startGameSequence = new LoadSequenceHandler(ContentRoot, new WebAPICallHandler<API_maker_startGame.result>(new Dictionary<string, string>
                                    {
                                        {
                                            "stage_code",
                                            _sender.MapCode.ToString()
                                        },
                                    }, (API_maker_startGame.result resultStartGame) => {
                                        // A deleted stage sends the player back to the stage-maker
                                        // screen when the dialog closes, and no battle ID is
                                        // stored.
                                        if(resultStartGame.errorCode == ERROR_STAGE_DELETE)
                                        {
                                            var al = new System.Action(() => { SAUISystemManager.setScreenChange("RES_ID_UISCREENSTAGEMAKER"); });
                                            UIPageCommon_OkDialog.openDialog(ContentRoot, "エラー", "既にステージが削除されています", false, al, string.Empty);
                                        }
                                        else
                                        {
                                            // The battle ID is stored in the shared battle info
                                            // before the screen changes.
                                            _battleData.SetBattleID(resultStartGame.battle_id);
                                            SAUISystemManager.setScreenChange("RES_ID_UISCREENELECTION");
                                        
                                        }
                                    }, ContentRoot));
                                    startGameSequence.StartSequence();
                                    break;
                            }
                        }, ContentRoot));
                setMainDeckSequence.StartSequence();

                break;
            case "btBack":
                //選択前のキャラクター情報を使わなくても良くなったのでそのまま利用する
                SAAudioManager.Play("RES_ID_SE_UI_Button_Main", false);
                // Battle info is read again, so the branch follows the current shared data.
                _battleData = Competition_Data.GetData("BATTLEINFO");
                switch (_battleData.BTType)
                {
                    case Competition_Data.BattleType.Quest:
                        //ヒーロー限定クエストだったらヒーロー限定クエストに戻す
                        if (_battleDivGroup == 1)
                        {
                            SAUISystemManager.setScreenChange("RES_ID_UISCREENQUESTSELECT", new UIPageQuestSelect.Sender()
                            {
                                ShowTargetQuestID = _battleData.MapCode
                            });
                        }
                        else
                        {
                            SAUISystemManager.setScreenChange("RES_ID_UISCREENHEROESQUESTSELECT", new UIPageQuestSelect.Sender()
                            {
                                ShowTargetQuestID = _battleData.MapCode
                            });
                        }
                        break;
                    case Competition_Data.BattleType.PvP:
                        //ネアバトの場合は前の画面指定を使う
                        if (string.IsNullOrEmpty(_sender.BackPage))
                        {
                            ContentRoot.BackPage();
                        }
                        else
                        {
                            ContentRoot.PageOpen(_sender.BackPage);
                        }
                        break;
                    case Competition_Data.BattleType.StageMaker:
                        if (string.IsNullOrEmpty(_sender.BackPage))
                        {
                            ContentRoot.BackPage();
                        }
                        else
                        {
                            // The stage-maker screen is opened with BackPage passed as its
                            // parameter.
                            SAUISystemManager.setScreenChange("RES_ID_UISCREENSTAGEMAKER", _sender.BackPage);
                        }
                        break;
                }

                break;
            case "randam":
                // CharacterSelect(true) runs before _currentCell is cleared, so it receives the
                // previous hero's data together with the random flag.
                if (_currentCell != null)
                {
                    SAAudioManager.Play("RES_ID_SE_UI_Button_Main", false);
                    CharacterSelect(true);
                    _currentCell = null;
                }
                break;
            case "DeckIcon":
                if (_currentCell != null && _currentCell.CharaData != null)
                {
                    //メインデッキをインクリメント (4で1に戻る)
                    _currentCell.CharaData.MAIN_DECK_CODE++;
                    if (_currentCell.CharaData.MAIN_DECK_CODE > 3)
                    {
                        _currentCell.CharaData.MAIN_DECK_CODE = 1;
                    }
                    CharacterSelect();
                }
                break;
        }
    }

    public void CharacterSelect(bool isRandom = false)
    {
		// With isRandom false, _currentCell must be set, because the effect is parented to its
		// transform.
		_selectEffectTrn.parent = isRandom ? _randomCellTrn : _currentCell.transform;
		_selectEffectTrn.localPosition = new Vector3(0, 5, 0);
		_selectEffectTrn.localRotation = Quaternion.identity;
        API_common.charaInfo currentHeroData = null;
        List<API_unit_getHeroList.deckInfo> deckInfoList = null;
        List<API_unit_getHeroList.positionInfo> currentPositionInfos = null;
        // Deck list holds every deck in the hero's group; positions come from the deck whose code
        // equals MAIN_DECK_CODE, with the last match winning.
        if (_currentCell != null)
        {
            currentHeroData = _currentCell.CharaData;
            deckInfoList = new List<API_unit_getHeroList.deckInfo>();
            _heroList.aryDeckInfo.Where(info => info.DECK_GROUP_CODE == currentHeroData.ITEM_CODE).ForEach(info => deckInfoList.Add(info));
            foreach (var info in _heroList.aryDeckInfo)
            {
                if (info.DECK_GROUP_CODE == currentHeroData.ITEM_CODE && info.DECK_CODE == currentHeroData.MAIN_DECK_CODE)
                {
                    currentPositionInfos = info.CHARA_INFO_LIST;
                }
            }
        }

        _charaTexture.ChangeHero(Loader, currentHeroData, isRandom);
        // Built as DETAIL_TEXT + ":" + REQUIRE_EXP + UNIT_NAME; for example, "Next", 120 and "pt"
        // give "Next:120pt". It stays empty when no hero is selected.
        var leveInfo = string.Empty;
        foreach (var levelInfo in _heroList.heroLevelUpList)
        {
            if (currentHeroData == null) break;
            if (levelInfo.HERO_ITEM_CODE == currentHeroData.ITEM_CODE)
            {
                leveInfo = levelInfo.DETAIL_TEXT + ":" + levelInfo.REQUIRE_EXP + levelInfo.UNIT_NAME;
            }
        }

        _charaName.ChangeHero(currentHeroData, deckInfoList, currentPositionInfos, isRandom, leveInfo);
        // Change animations play only after init. The first change sets IsChange, and later
        // changes restart the change state at time 0.
        if (IsInitComplete)
        {
            _charaTexture.DeleteRandamSprite();
            if (!_animCharaChange.GetBool("IsChange"))
            {
                _animCharaChange.SetBool("IsChange", true);
            }
            else
            {
                _animCharaChange.Play("an_CurrentCharacter_change", 0, 0);
            }
            if (!_animNameChange.GetBool("IsChange"))
            {
                _animNameChange.SetBool("IsChange", true);
            }
            else
            {
                _animNameChange.Play("an_Footer_change", 0, 0);
            }
        }
    }

    /// <summary>
    /// All three animators are switched together.
    /// </summary>
    private void AnimatorEnable(bool flg)
    {
        _animCharaChange.enabled = flg;
        _animNameChange.enabled = flg;
        _animSelect.enabled = flg;
    }

}
