/*
 * Fills one hero card on the formation screen: the portrait, the affinity labels, mastery progress
 * with its cost and reward items, and the hero's selected deck with thumbnails of its members. A
 * caller sets Loader and the three cell prefabs, then calls SetUp. SetUp stores the party data and
 * pushes the hero into a reactive property; the subscription made in Start loads the portrait from
 * it. For an owned hero, SetUp also fills the mastery and deck views. Button handlers use the
 * stored content manager and hero data to open pages, and the deck buttons call a web API before
 * redrawing the deck view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UniRx;
using WeldaNex;

public class UIObjectFormation_HeroSetCell : SACustomBehaviour {
    const string RES_ID_UIPAGECOMMON_MASTERYLEVELUP = "RES_ID_UIPAGECOMMON_MASTERYLEVELUP";
    const string RES_ID_UIPAGEFORMATION_DECKNAMECHANGE = "RES_ID_UIPAGEFORMATION_DECKNAMECHANGE";

    /// <summary>
    /// Tint for the portrait: full color for an owned hero, gray for any other.
    /// </summary>
    readonly Color COL_HERO_ENABLE  = Color.white;
    readonly Color COL_HERO_DISABLE = Color.gray;

    [SerializeField] UITexture _mainTexture = null;
    [SerializeField] UIButton _btShowDetail = null;
    [SerializeField] UILabel _labelHeroName = null;
    [SerializeField] UISprite _sprMasteryLevel = null;
    [SerializeField] GameObject _levelupAlert = null;
    [SerializeField] UILabel _labelAffinityGreat = null;
    [SerializeField] UILabel _labelAffinityGreatName = null;
    [SerializeField] UILabel _labelAffinityGood = null;
    [SerializeField] UILabel _labelAffinityGoodName = null;
    [SerializeField] GameObject _objMasteryView = null;
    [SerializeField] UILabel _labelLevelupTask = null;
    [SerializeField] UITable _levelupCostTable = null;
    [SerializeField] UIScrollView _levelupRewardScrollView = null;
    [SerializeField] UIGrid _levelupRewardGrid = null;
    [SerializeField] UISlider _masteryTaskGaugeSlider = null;
    [SerializeField] UILabel _labelGaugeRate = null;

    [SerializeField] GameObject _objMasteryLevelMaxView = null;
    [SerializeField] UISprite _sprMasteryLevelMax = null;
    [SerializeField] UIButton _btLevelUp = null;
    [SerializeField] GameObject _objDeckView = null;
    [SerializeField] UILabel _labelDeckID = null;
    [SerializeField] UILabel _labelDeckName = null;
    [SerializeField] UILabel _labelHeroCost = null;
    [SerializeField] UILabel _labelHeroMember = null;
    [SerializeField] UIGrid _deckUnitInfoGrid = null;
    [SerializeField] UIObjectFormation_ButtonOnOff _btDeshi = null;
    [SerializeField] UIObjectFormation_ButtonOnOff[] _btDeckList = null;
    [SerializeField] GameObject[] _thumbRootList = null;

    [SerializeField] GameObject _objInfoView = null;
    [SerializeField] GameObject _objHintView = null;
    [SerializeField] UILabel _labelHintText = null;

    [SerializeField] GameObject _objMasteryDisabledView = null;
    [SerializeField] UILabel _labelMasteryDisabled = null;

    /// <summary>
    /// Level-up requirements passed to SetUp, kept so the confirmation dialog shows the same data
    /// the mastery view was drawn from.
    /// </summary>
    API_common.heroLevelUpInfo _heroLevelUpInfo;

    SAResourceLoadHelper _loader;

    ParsedData_PartyData _partyData;
    SAUIContentManager   _contentManager;

    /// <summary>
    /// The prefabs are read through .Value when cells are created, so they must be assigned before
    /// SetUp builds cost, reward and thumbnail cells.
    /// </summary>
    ReactiveProperty<GameObject> _costCell    = new ReactiveProperty<GameObject>();
    ReactiveProperty<GameObject> _rewardCell  = new ReactiveProperty<GameObject>();
    ReactiveProperty<GameObject> _unitCell    = new ReactiveProperty<GameObject>();
    public GameObject CostCellPrefab    { set { this._costCell.Value   = value; } }
    public GameObject RewardCellPrefab  { set { this._rewardCell.Value = value; } }
    public GameObject UnitCellPrefab    { set { this._unitCell.Value   = value; } }

    /// <summary>
    /// Each new value fires the portrait load subscribed in Start.
    /// </summary>
    ReactiveProperty<ParsedData_ServantUniq> _targetHeroData = new ReactiveProperty<ParsedData_ServantUniq>(null);
    public ParsedData_ServantUniq TargetHeroData { get { return _targetHeroData.Value; } }

    /// <summary>
    /// Thumbnail objects made for the current deck, destroyed at the start of the next redraw.
    /// </summary>
    List<GameObject> _deckUnitList = new List<GameObject>();

    public SAResourceLoadHelper Loader {
        get { return _loader; }
        set { _loader = value; }
    }

    public int HeroID {
        get {
            // The hero's Code is used as its key for the formation page and the main-deck API.
            return _targetHeroData == null ? -1 : _targetHeroData.Value.Code;
        }
    }

    public void Start() {
        // Reloads the portrait on each hero change. It builds the resource ID from the hero's
        // FILE_PATH, queues the request on Loader, and assigns the texture once Loader reports
        // loading finished. Loader must therefore be set before the first value arrives.
        _targetHeroData.Subscribe(param => {
            string mainTextureID = AppManager.GetFilePathToResourceID(AppDefine.RESOURCE_TYPE.UNIT_FULL, param.FILE_PATH);
            Loader.Request<Texture2D>(mainTextureID);
            SAUtility.waitConditionsComplete(
                () => Loader.IsLoadEnd,
                () => {
                    _mainTexture.mainTexture = Loader.Get<Texture2D>(mainTextureID);
                }
            );
        });
    }

    public void SetUp(SAUIContentManager mng, ParsedData_PartyData partyData, API_common.heroLevelUpInfo heroLevelUpInfo, bool isMasteryEnabled = true) {
        _contentManager = mng;
        _partyData = partyData;
        _targetHeroData.Value = partyData._heroParam;

        _heroLevelUpInfo = heroLevelUpInfo;

        // Ownership means OWNER_GET_DIV equals 1. Any other value grays the portrait and shows the
        // hint in place of the info panel.
        bool isOwn = (TargetHeroData.ChrInfo.OWNER_GET_DIV == 1);
        _btShowDetail.gameObject.SetActive(isOwn);
        _mainTexture.color = isOwn ? COL_HERO_ENABLE : COL_HERO_DISABLE;
        _objInfoView.SetActive(isOwn);
        _objHintView.SetActive(!isOwn);

        // A hero that is not owned only gets the hint text. The mastery and deck views are not
        // filled.
        if(!isOwn) {
            _labelHintText.text = TargetHeroData.ChrInfo.ITEM_EFFECT_DETAIL;
            return;
        }

        UIDataServantCellInfo[] serbantCellInfo = partyData.GetPartyServantInfo();

        _labelHeroName.text = TargetHeroData.Name;
        // The level is zero-padded to two digits to pick the sprite, e.g. LEVEL 7 gives
        // "CommonUI_ico_mastery_07".
        _sprMasteryLevel.spriteName = "CommonUI_ico_mastery_"+TargetHeroData.LEVEL.ToString("00");
        // Example: a FINE_AFFINITY_COST_1 of 3 shows "◎-3".
        _labelAffinityGreat.text = "◎-{0}".Replace("{0}", TargetHeroData.FINE_AFFINITY_COST_1.ToString());
        _labelAffinityGood.text  = "○-{0}".Replace("{0}", TargetHeroData.AFFINITY_COST_1.ToString());
        _labelAffinityGreatName.text = TargetHeroData.ChrInfo.UNIT_TYPE_NAME_1;
        // The second and third type names are joined with a slash, e.g. "A" and "B" give "A/B"; an
        // empty third name leaves just "A".
        _labelAffinityGoodName.text  = TargetHeroData.ChrInfo.UNIT_TYPE_NAME_2 + (TargetHeroData.ChrInfo.UNIT_TYPE_NAME_3 != string.Empty ? "/" + TargetHeroData.ChrInfo.UNIT_TYPE_NAME_3 : string.Empty);

        setupMasteryView(isMasteryEnabled, _heroLevelUpInfo);
        // Shows the deck at the party's selected index, which is zero-based.
        setupDeckInfo(partyData.SelectPartyIndex);
    }

    void setupDeckCreatureList(UIDataServantCellInfo[] servantCellList) {
        int thumbCount = 0;
        // Removes the thumbnails from the previous redraw before new ones are made.
        _deckUnitList.ForEach( obj => {
                Destroy( obj );
        } );
        // Only slots holding a servant get a thumbnail. These take the roots in order, so the Nth
        // occupied slot goes under the Nth root whatever its slot position. There must be at least
        // as many roots as occupied slots.
        servantCellList.Where( cellInfo => cellInfo.Servant != null).Select( cellInfo => cellInfo.Servant ).ForEach ( servant => {
            var thumbnailObject = CreateWork(this._unitCell.Value, this._thumbRootList[thumbCount++].transform)
                .GetComponent<UICommonObject_CharacterThumbnail>();


            thumbnailObject.CharacterInfo = servant.ThumbnailInfo;
            // Each thumbnail opens the detail page of the servant captured for its slot.
            thumbnailObject.OnClick = info => {
                SAAudioManager.Play("RES_ID_SE_UI_Button_Main", false, 2.0f);
                UIPageCommon_ServantDetail.openServantDetail(this._contentManager, servant, string.Empty, null, () => { }, null, false, true);
            };

            this._deckUnitList.Add(thumbnailObject.gameObject);
        } );
    }

    public void setMainDeshiInfo(bool isSet) {
        if(isSet) _btDeshi.SetOn();
        else _btDeshi.SetOff();
    }

    public void OnClickDetail() {
        SAAudioManager.Play("RES_ID_SE_UI_Button_Main", false, 2.0f);
        UIPageCommon_ServantDetail.openServantDetail (_contentManager, TargetHeroData, string.Empty, null, null, null, false, true, true );
    }

    public void OnClickFormation() {
        SAAudioManager.Play("RES_ID_SE_UI_Button_Main", false, 2.0f);
        UIPageFormation_PartyConstraction.Sender pageSenderParam = new UIPageFormation_PartyConstraction.Sender ();
        // The formation page is sent this hero's Code as its HeroID.
        pageSenderParam.HeroID = HeroID;
        _contentManager.PageOpen ("RES_ID_UIPageFormation_PartyConstraction", pageSenderParam , false );
    }

    public void OnClickRewardList() {
        SAAudioManager.Play("RES_ID_SE_UI_Button_Main", false, 2.0f);
        var pageSenderParam = new UIPageFormation_MasteryRewardListDialog.Sender () {
            _heroItemCode = this.TargetHeroData.Code
        };

        // The reward list dialog is keyed by the hero's Code, the same value sent to the level-up
        // API.
        this._contentManager.PageOpen("RES_ID_UIPAGEFORMATION_MASTERYREWARDLISTDIALOG", pageSenderParam, true);
    }

    public void OnClickLevelup()
    {
		SAAudioManager.Play("RES_ID_SE_UI_Button_Main", false, 2.0f);
        // Asks for confirmation first. Only a yes answer calls the level-up API with the hero's
        // Code; the cancel callback does nothing.
        UIPageFormation_HeroLevelUpConfirmDialog.openDialog(
            _contentManager,
            TargetHeroData.Name,
            _heroLevelUpInfo,
            selectYes => {
                if(selectYes) {
                    var loadHandler = new LoadSequenceHandler(this._contentManager, new WebAPICallHandler<API_unit_heroLevelUp.result>(
                        new Dictionary<string, string>() {
                            {"hero_item_code", this.TargetHeroData.Code.ToString()},
                        },
                        result => {
                            // Only an error code of 0 goes on to the level-up page; any other code
                            // ends the handling here.
                            if(result.errorCode == 0) {

                   
                                // The page gets the hero's FILE_PATH and the levels before and
                                // after, e.g. 4 and 5. Its callback switches to the formation
                                // screen with this hero as the target.
                                var pageParam = new UIPageCommon_MasteryLevelUp.Sender (this.TargetHeroData.FILE_PATH, TargetHeroData.LEVEL, TargetHeroData.LEVEL+1, () => {
                                    SAUISystemManager.setScreenChange("RES_ID_UISCREENFORMATION", string.Empty, new UIPageFormation_Main.Sender()
                                                                      {
                                                                          TargetHeroItemCode = this.TargetHeroData.Code
                                                                      });
                                });


                                // Opens through PageOpenOverFrame when the content manager is an
                                // SAUIOverFrameManager, and through plain PageOpen otherwise.
                                if ( this._contentManager as SAUIOverFrameManager == null ) {
                                    this._contentManager.PageOpen(RES_ID_UIPAGECOMMON_MASTERYLEVELUP, pageParam);
                                } else {
                                    (this._contentManager as SAUIOverFrameManager).PageOpenOverFrame(RES_ID_UIPAGECOMMON_MASTERYLEVELUP, pageParam);
                                }
                            }
                        },
                        this._contentManager)
                    );
                    loadHandler.StartSequence();
                }
            },
            () => {}
        );
    }

    public void OnClickSwitchDeck(GameObject btn)
    {
        // Only buttons named btDeck1 to btDeck3 are handled; any other name does nothing.
        switch (btn.name)	{
            case "btDeck1":
            case "btDeck2":
            case "btDeck3":
                // The deck number is the last character of the name, e.g. "btDeck2" gives 2.
                int deckNum = int.Parse( btn.name.Substring( btn.name.Length-1, 1));

                // Sends the hero's ID as item_group_code and the one-based deck number, with
                // change_type "0".
                var loadHandler = new LoadSequenceHandler( this._contentManager,
                                                           new WebAPICallHandler<API_chara_setMainDeck.result> (
                                                               new Dictionary<string, string>() {
                    {"item_group_code", HeroID.ToString()},
                    {"deck_code", deckNum.ToString() },
                    {"change_type", "0"},
                },
                result => {
                    // The callback redraws with the zero-based index, so deck 2 becomes index 1.
                    // It does not look at the result.
                    setupDeckInfo( deckNum -1 );
                },
                _contentManager
                )
                );
                loadHandler.StartSequence();

                break;
        }
    }

    public void OnClickChangeDeckName()
    {
        var charaInfo = TargetHeroData.ChrInfo;
        // The dialog starts with the selected deck's name. Its callback writes the new name into
        // the party data's list at the same index and updates the label, so later redraws keep it.
        var pageParam = new UIPageFormation_DeckNameChange.Sender (charaInfo.ITEM_CODE, charaInfo.MAIN_DECK_CODE, _partyData._deckNameList [_partyData.SelectPartyIndex], name => {
            AppDebug.Log("でっき名 = " + name);
            _partyData._deckNameList[_partyData.SelectPartyIndex] = name;
            _labelDeckName.text = name;
        });
        // Opens over the frame when the content manager is an SAUIOverFrameManager, and with
        // PageOpen otherwise.
        if (_contentManager as SAUIOverFrameManager) {
            (_contentManager as SAUIOverFrameManager).PageOpenOverFrame(RES_ID_UIPAGEFORMATION_DECKNAMECHANGE, pageParam);
        } else {
            _contentManager.PageOpen (RES_ID_UIPAGEFORMATION_DECKNAMECHANGE, pageParam );
        }
    }

    /// <summary>
    /// 熟練度の表示
    /// </summary>
    /// <param name="isMasteryEnabled">If set to <c>true</c> is mastery enabled.</param>
    /// <param name="heroLevelUpInfo">Hero level up info.</param>
    void setupMasteryView(bool isMasteryEnabled, API_common.heroLevelUpInfo heroLevelUpInfo) {
        // 開放日以前の場合のみ表示
        if(!isMasteryEnabled) {
            // When mastery is disabled, the mastery panel stays visible under the disabled view
            // and a fixed message, and no gauge or items are built.
            _objMasteryView.SetActive(true);
            _objMasteryDisabledView.SetActive(true);
            _labelMasteryDisabled.text = "この機能はバージョンアップ\nメンテナンス終了後から\n利用できるようになります";
            _labelMasteryDisabled.gameObject.SetActive(true);
            return;
        }
        _objMasteryDisabledView.SetActive(false);
        _labelMasteryDisabled.gameObject.SetActive(false);

        // 最大レベルに達したら、レベルマックス画像を表示
        if(TargetHeroData.LEVEL >= TargetHeroData.MAX_LEVEL) {
            // At or above MAX_LEVEL only the level-max view shows, and no gauge, costs or rewards
            // are built.
            _objMasteryView.SetActive(false);
            _objMasteryLevelMaxView.SetActive(true);
            return;
        }

        _objMasteryView.SetActive(true);
        _objMasteryLevelMaxView.SetActive(false);


        int currentExp = TargetHeroData.INTERVAL_GET_EXP;
        int requireExp = heroLevelUpInfo.REQUIRE_EXP;
        // Level-up is allowed once INTERVAL_GET_EXP reaches REQUIRE_EXP, e.g. 120 of 120 enables
        // the button and 119 of 120 does not.
        bool isLevelUpEnabled = currentExp >= requireExp;
        _btLevelUp.isEnabled = isLevelUpEnabled;
        _btLevelUp.SetState(isLevelUpEnabled ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, false);
        // The button label is dimmed to half alpha while the button is disabled.
        _btLevelUp.gameObject.GetComponentInChildren<UILabel>().alpha = isLevelUpEnabled ? 1.0f : 0.5f;

        // The gauge is the ratio of the two values, e.g. 30 of 120 gives 0.25 and the label
        // "30/120".
        _masteryTaskGaugeSlider.value = (float)currentExp/(float)requireExp;
        _labelGaugeRate.text = currentExp + "/" + requireExp;
        _labelLevelupTask.text = heroLevelUpInfo.DETAIL_TEXT;

        // 必要アイテム
        heroLevelUpInfo.REQUIRE_ITEM_LIST.ForEach(itemInfo => {
            // One cost cell per required item, made from the cost prefab under the table.
            var costItem = CreateWork(_costCell.Value, _levelupCostTable.transform)
                .GetComponent<UIObjectFormation_HeroMasteryCostItem>();
            costItem.Setup(itemInfo, false);
        });
        _levelupCostTable.repositionNow = true;

        // 報酬アイテム
        heroLevelUpInfo.REWARD_LIST.ForEach(itemInfo => {
            // Each reward cell is also handed the unit prefab through its Setup.
            var rewardItem = CreateWork(_rewardCell.Value, _levelupRewardGrid.transform)
                .GetComponent<UIObjectFormation_HeroMasteryRewardItem>();
            rewardItem.Setup(itemInfo, _unitCell.Value);
        });
        // After the grid lays out the rewards, the scroll view's position is reset.
        _levelupRewardGrid.onReposition = () => {
            _levelupRewardScrollView.ResetPosition();
        };
        _levelupRewardGrid.repositionNow = true;
    }

    void setupDeckInfo(int deckCode) {
        AppDebug.Log("setupDeckInfo(" + deckCode + ")");
        // Only the button at index deckCode is turned on; an index outside the list turns all of
        // them off.
        for(int i = 0; i < _btDeckList.Length; ++i) {
            var btn = _btDeckList[i];
            if(i == deckCode) btn.SetOn();
            else btn.SetOff();
        }

        // The formation info is read from the manager's stack, updated with the one-based deck
        // number, and written back, so index 0 stores deck 1.
        var formationInfo = _contentManager.Stack.@get<FormationInfo>();
        formationInfo.UpdateSelectedHeroDeck(this._partyData, deckCode + 1);
        _contentManager.Stack.@set<FormationInfo>(formationInfo);


        var serbantCellInfo = _partyData.GetPartyServantInfo();
        _labelDeckName.text = _partyData._deckNameList[deckCode];
        // Shows the main party's cost over the hero's COST, with NGUI color markup around the
        // caption.
        _labelHeroCost.text = "[C8B491FF]コスト[-] " + _partyData.GetMainPartyCost().ToString() + "/" + TargetHeroData.COST.ToString();
        // Shows the attached member count over the total number of party slots.
        _labelHeroMember.text = "[C8B491FF]編成数[-] " + _partyData.getAttachedMemberNum(serbantCellInfo) + "/" + serbantCellInfo.Length;
        setupDeckCreatureList(_partyData.GetPartyServantInfo());
    }

    public class ItemInfo {
        public string FilePath;
        public string ItemName;

        public ItemInfo(string filePath, string itemname) {
            FilePath = filePath;
            ItemName = itemname;
        }
    }
}
