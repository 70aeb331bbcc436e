/*
 * Lets the player choose which unit fills one slot of a hero's party, or clear that slot. UIInit
 * reads the Sender and preloads thumbnail resources. It then lists every servant not already in
 * that hero's main party, shows the slot's current servant or a blank frame, and fills the cost
 * and affinity labels. Tapping a list icon opens a detail dialog that offers the place action only
 * when the cost fits; confirming it runs exchangeServant, which writes the change into the
 * FormationInfo kept on ContentRoot.Stack and returns to the party construction page. The sort
 * page hands back a servant list through the Stack, and OnStateIdle_OtherPageOpenCheck picks it up
 * when isPageChange is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UniRx;
using WeldaNex;

public class UIPageFormation_SetUnitExchange : UIPageAppBase
{
    /// <summary>
    /// Page the Back button and gotoPartyConstruction both open, always with a Sender carrying the
    /// same HeroID.
    /// </summary>
    private const string RES_ID_BACK_PAGE_TARGET = "RES_ID_UIPAGEFORMATION_PARTYCONSTRACTION";

    [SerializeField]
    private Transform _cellRoot;

    [SerializeField]
    private Tweener _tweener;

    [SerializeField]
    private UILabel _labelCost;

    [SerializeField]
    private UILabel _labelMember;

    [SerializeField]
    private UILabel _labelFineAffinity;

    [SerializeField]
    private UILabel _labelAffinity;

    [SerializeField]
    private UILabel _labelCreatureCost;

    [SerializeField]
    private UILabel _labelCreatureSpeed;

    [SerializeField]
    private UILabel _labelGreatAffinity;

    [SerializeField]
    private UILabel _labelGoodAffinity;

    [SerializeField]
    private GameObject _objThumbnail;

    [SerializeField]
    private UILabel _labelName;

    [SerializeField]
    private UILabel _labelInfoDisplay;

    [SerializeField]
    private UITemplate_ScrollViewGenerator servantListScrollGen;

    [SerializeField]
    private UIButton _btRemove;

    [SerializeField]
    private GameObject _objBlankFrame;

    [SerializeField]
    private UIButton _btTargetThumb;

    /// <summary>
    /// Set only in the thumbnail subscription when the Sender names a servant; the btTargetThumb
    /// handler uses it, and that button is disabled when the slot is empty.
    /// </summary>
    private UICommonObject_CharacterThumbnail _targetThumb;
    [SerializeField]
    private UIObjectFormation_ButtonOnOff _btFilterAffinityToggle;

    [SerializeField]
    private UILabel _labelDeckName;
    
    /// <summary>
    /// Only COST and SPEED have entries in DISPLAY_INFO_NAMES, so switchDisplayInfo must not
    /// receive NONE: the dictionary indexer throws for a missing key.
    /// </summary>
    public enum DISPLAY_INFO_TYPE
    {
        COST,
        SPEED,

        NONE
    }

    /// <summary>
    /// _servant is the unit currently in the slot being edited, or null for an empty slot; HeroID
    /// is passed back to the party construction page.
    /// </summary>
    public class Sender : SAUIContentBase.SenderBase
    {
        public ParsedData_PartyData _partyInfo;
        public ParsedData_ServantUniq _servant;
        public int HeroID;
    }

    private Dictionary<DISPLAY_INFO_TYPE, string> DISPLAY_INFO_NAMES = new Dictionary<DISPLAY_INFO_TYPE, string>()
    {
        { DISPLAY_INFO_TYPE.COST, "コスト" },
        { DISPLAY_INFO_TYPE.SPEED, "スピード" },
    };

    /// <summary>
    /// UniRx ReactiveProperty replays its current value to a new subscriber, so setting ThumbRoot
    /// just before subscribing in UIInit still builds the thumbnail immediately.
    /// </summary>
    private ReactiveProperty<GameObject> _thumbRoot = new ReactiveProperty<GameObject>();
    public GameObject ThumbRoot
    {
        set { this._thumbRoot.Value = value; }
    }

    /// <summary>
    /// Static fields are initialized before any instance field initializer runs, so this safely
    /// reads the list declared below and starts in COST mode.
    /// </summary>
    private DISPLAY_INFO_TYPE _displayInfoType = DISPLAY_INFO_TOGGLE_LIST[0];

    /// <summary>
    /// Filled from the sender's party in UIInit; removals and additions happen here and reach
    /// FormationInfo only through UpdatePartyData in exchangeServant.
    /// </summary>
    private ParsedData_PartyData _heroData = new ParsedData_PartyData();

    /// <summary>
    /// Cached by RefreshServantIcon and read by both cost checks, so it must be refreshed before
    /// icons are judged.
    /// </summary>
    private int _totalCost;

    private ScrollCellGenerator<ParsedData_ServantUniq> _scrollCellGenerator;
    private bool _isServantFooterCost = true;

    /// <summary>
    /// Order in which btInfoSelector cycles the info shown on each icon.
    /// </summary>
    private static List<DISPLAY_INFO_TYPE> DISPLAY_INFO_TOGGLE_LIST =
        new List<DISPLAY_INFO_TYPE>() { DISPLAY_INFO_TYPE.COST, DISPLAY_INFO_TYPE.SPEED };

    private Sender _sender;

    /// <summary>
    /// Set when the sort overlay is opened and cleared on the next idle check after the list is
    /// reloaded.
    /// </summary>
    private bool isPageChange;

    private System.Collections.IEnumerator _tweenerEndWait(string stateName)
    {
        yield return StartCoroutine(this._tweener.PlayEndWait(stateName));
    }

    protected override System.Collections.IEnumerator UIInit()
    {
        // Starts the filter off so the SetUnitList call below shows every candidate.
        this._btFilterAffinityToggle.SetOff();

        this._sender = this.GetSenderObject<Sender>();

        // 事前ロードリクエスト
        Loader.Request("RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL");
        Loader.Request<SAResourceManager.SpritePair>("RES_ID_COMMONUI_DECO_SCROLL_01");
        // Shows the hero's affinity costs; for example a FINE_AFFINITY_COST_1 of 3 gives "◎-3"
        // once the placeholder is replaced.
        var greatAffinityCost = this._sender._partyInfo._heroParam.FINE_AFFINITY_COST_1;
        var goodAffinityCost = this._sender._partyInfo._heroParam.AFFINITY_COST_1;
        this._labelGreatAffinity.text = "◎-{0}".Replace( "{0}",greatAffinityCost.ToString());
        this._labelGoodAffinity.text = "○-{0}".Replace("{0}", goodAffinityCost.ToString());

        // ロード待機
        while (Loader.IsLoadEnd == false)
            yield return 0;

        var servantList = new List<ParsedData_ServantUniq>();

        // FormationInfo is shared between pages through ContentRoot.Stack.
        var formationInfo = ContentRoot.Stack.get<FormationInfo>();

        // 編成サーバント
        servantList = new List<ParsedData_ServantUniq>();
        // Servants already in this hero's main party are left out, so the list holds only possible
        // replacements.
        foreach (var servant in formationInfo.ServantDataList)
        {
            if (!formationInfo.isAtMainParty(_sender._partyInfo._heroParam.Code, servant._uniqID))
                servantList.Add(servant);
        }
        SetUnitList(servantList);

        // サーバントの指定
        if (_sender._servant == null)
        {
            // サーバント指定なし
            _objBlankFrame.SetActive(true);

            // With no servant there is nothing to describe, so placeholders are shown and the
            // detail button is disabled below.
            _labelCreatureCost.text = "-";
            _labelCreatureSpeed.text = "-";
            _labelName.text = "未編成";

            _btTargetThumb.enabled = false;
        }
        else
        {
            // サーバントの指定あり
            var servantUniq = _sender._servant;

            _objBlankFrame.SetActive(false);

            // The value is set before subscribing; the subscription receives it straight away
            // through the replay.
            ThumbRoot = Loader.Get<GameObject>("RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL");
            _thumbRoot.WhereNotNull().Subscribe((zipedValue) =>
            {
                // 対象サーバントサムネイル
                var targetThumb = UICommonObject_CharacterThumbnail.CreateThumbnail(zipedValue, _objThumbnail.GetComponent<UIWidget>(), false, false, true, false, false, true);
                // The thumbnail is created under _objThumbnail's widget and kept in _targetThumb
                // for later refreshes.
                targetThumb.CharacterInfo = CharacterThumbnailInfoMapper.ToCharacterThumbnailInfo(servantUniq.ChrInfo);
                targetThumb.transform.localScale = Vector2.one;
                this._targetThumb = targetThumb;
            });

            setTargetThumbInfo(servantUniq);

            _btTargetThumb.enabled = true;
        }

        // Must run before the labels below, which read the deck name list, SelectPartyIndex and
        // _heroParam from _heroData.
        _heroData.setPartyData(_sender._partyInfo);
        _labelDeckName.text = _heroData._deckNameList[_heroData.SelectPartyIndex];

        _labelFineAffinity.text = _heroData._heroParam.UNIT_TYPE_NAME_1;
        // Joins the second and third type names with a slash only when the third is non-empty; for
        // example "A" and "B" give "A/B", and "A" with an empty third gives "A".
        _labelAffinity.text = _heroData._heroParam.UNIT_TYPE_NAME_2 + (_heroData._heroParam.UNIT_TYPE_NAME_3 != string.Empty ? "/" + _heroData._heroParam.UNIT_TYPE_NAME_3 : string.Empty);

        // 編成コスト、編成数の表示の更新
        RefreshServantIcon();

        switchDisplayInfo(_displayInfoType);

        yield return 0;
    }

    /// <summary>
    /// Shows only the lower navigation bar and points its back button at the party construction
    /// page for the same hero.
    /// </summary>
    protected override void GNaviSetting()
    {
        SAManagerBase<AppGNaviStaticParam>.Instance.SetDrawMode(AppGNaviStaticParam.DRAW_MODE.LOWER_ONLY);

        var senderPageParty = new UIPageFormation_PartyConstraction.Sender();
        senderPageParty.HeroID = this._sender.HeroID;

        SAManagerBase<AppGNaviStaticParam>.Instance.SetBackButton_PageMoveTarget(RES_ID_BACK_PAGE_TARGET, senderPageParty);
    }

    /// <summary>
    /// Buttons are told apart by their GameObject name.
    /// </summary>
    protected override void UIButtonClicked(UIButton btn)
    {
        var formationInfo = this.ContentRoot.Stack.get<FormationInfo>();

        switch (btn.name)
        {
            // The detail view opens with no place action. Its second callback looks the servant up
            // again in formationInfo by _uniqID, requests its unit icon sprite, and once Loader
            // reports it loaded sets the sprite as the thumbnail override and rewrites the slot
            // labels.
            case "btTargetThumb":

                var servantUniq = this._sender._servant;

                UIPageCommon_ServantDetail.openServantDetail(this.ContentRoot, servantUniq, string.Empty, null, () =>
                {
                    servantUniq = formationInfo.GetServant(servantUniq._uniqID);

                    // サムネイルの取得
                    this._targetThumb.CharacterInfo = CharacterThumbnailInfoMapper.ToCharacterThumbnailInfo(servantUniq.ChrInfo);
                    var thumbID = AppManager.GetFilePathToResourceID(AppDefine.RESOURCE_TYPE.UNIT_ICON, servantUniq.FILE_PATH, 0);
                    Loader.Request<SAResourceManager.SpritePair>(thumbID);

                    // Runs the second delegate once the first returns true, so the sprite is read
                    // only after it has loaded.
                    SAUtility.waitConditionsComplete(
                        () => { return Loader.IsLoaded(thumbID); },
                        () =>
                        {
                            var thumbnailSp = Loader.Get<SAResourceManager.SpritePair>(thumbID);
                            servantUniq.ThumbnailInfo.OverrideThumbnailSpritePair = thumbnailSp;
                            this.setTargetThumbInfo(servantUniq);

                        });
                }, null, false, true, true);

                break;

            // The tapped button sits under the icon object, so the servant icon component is taken
            // from its parent.
            case "objThumbnail":
                var servantObj = btn.transform.parent.gameObject;
                var servantIcon = servantObj.GetComponent<UIObjectCommon_ServantIcon>();
                openServantDetail(servantIcon);
                break;

            case "btInfoSelector":
                switchDisplayInfo(getNextInfoType());
                break;
            // Returns without a page change, so the party page opens at once rather than after
            // waiting for idle.
            case "btCancel":

                gotoPartyConstruction(isPageChange: false);

                break;
            // The sort overlay receives the full ServantDataList, including main party members.
            // isPageChange makes the next idle check reload the list it leaves on the Stack.
            case "btSort":
                var aOverFrame = this.ContentRoot as SAUIOverFrameManager;
                var senderPage = new UIPageFormation_SetUnitSort.Sender();
                senderPage.list = formationInfo.ServantDataList;
                senderPage.hero = this._heroData._heroParam;
                senderPage.isAlreadyUse = false;

                aOverFrame.PageOpenOverFrame(
                    "RES_ID_UIPAGEFORMATION_SETUNITSORT",
                    senderPage);
                this.isPageChange = true;
                break;
            // Both the remove button and the leading empty cell clear the slot in _heroData and
            // return with the page change flag set.
            case "btRemove":
            case "NullFrame":
                SAAudioManager.Play("RES_ID_SE_UI_Remove", false, 2.0f);

                this._heroData.RemoveServantData(this._sender._servant);
                gotoPartyConstruction(isPageChange: true);
                break;
            // Rebuilds the list after toggling. It prefers a sorted list left on the Stack,
            // otherwise it rebuilds the same main party exclusion UIInit used, and SetUnitList
            // applies the affinity filter.
            case "btFilterAffinity":
                this._btFilterAffinityToggle.Press();
                SetUnitList(this.ContentRoot.Stack.get<List<ParsedData_ServantUniq>>() ?? (from i in formationInfo.ServantDataList where (formationInfo.isAtMainParty(this._heroData._heroParam.Code, i._uniqID) == false) select i).ToList());
                break;
            case "btInfo":
                UIPageCommon_OkDialog.openDialog
                (
                    ContentRoot,
                    "個別編成",
                    "編成するユニットを選びます。\n" + "[ソート]機能の[フィルタ] を利用することで、\nユニットを絞り込むことが出来ます。",
                    false,
                    null, string.Empty
                );
                break;
        }
    }

#pragma warning disable 0612

    /// <summary>
    /// Warning 0612 (use of an obsolete member) is silenced around this override, which picks a tap
    /// sound by button name.
    /// </summary>
    protected override void PlaySE_ButtonPressed(UIButton btn)
    {
        switch (btn.name)
        {
            // ボタンのタップ時効果音
            case "btSpeed":
            case "btCost":
            case "btInfoSelector":
                SAAudioManager.Play("RES_ID_SE_UI_Button_Selecting", false, 2.0f);
                break;
            case "btSort":
            case "objThumbnail":
            case "btRemove":
            case "NullFrame":
                SAAudioManager.Play("RES_ID_SE_UI_Button_Main", false, 2.0f);
                break;
            case "btCancel":
                SAAudioManager.Play("RES_ID_SE_UI_Button_Back_or_Close", false, 2.0f);
                break;
        }
    }
#pragma warning restore 0612

    /// <summary>
    /// Updates the header totals and re-evaluates every cell. For example a party cost of 12
    /// against a hero COST of 20 shows "12/20" after the label; the bracketed hex and [-] are NGUI
    /// colour markup.
    /// </summary>
    public void RefreshServantIcon()
    {
        var cells = _cellRoot.GetComponentsInChildren<UIObjectCommon_ServantIcon>();

        _totalCost = _heroData.GetMainPartyCost();

        _labelCost.text = "[C8B491FF]コスト[-] " + _totalCost + "/" + _heroData._heroParam.COST;

        var partyData = _heroData.GetPartyServantInfo(-1);
        // Member count is the attached servants over the number of slots returned for the party.
        _labelMember.text = "[C8B491FF]編成数[-] " + _heroData.getAttachedMemberNum(partyData) + "/" + partyData.Length;

        foreach (var cell in cells)
        {
            RefreshServantIconMain(cell);
        }
    }

    /// <summary>
    /// Builds the scroll list from the given servants. It does nothing if the icon prefab is
    /// missing or the list is null.
    /// </summary>
    public void SetUnitList(List<ParsedData_ServantUniq> list)
    {
        // ビューの生成
        GameObject cellView = this.ContentRoot.GetResource<GameObject>("RES_ID_UIObjectCommon_ServantIcon");

        if (cellView == null)
            return;

        if (list == null)
        {
            return;
        }

        // With the filter on, only non-null servants whose AffinityCost differs from their COST
        // are kept; with it off, everything passes, nulls included.
        var sourceList = list.Where(i => _btFilterAffinityToggle.isOn == false || (i != null && i.AffinityCost != i.COST)).Cast<object>().ToList();
        // When the slot is occupied, a null entry is placed first; its cell has no servant and
        // RefreshServantIconMain shows it as the remove cell.
        if (_sender._servant != null)
        {
            sourceList.Insert(0, null);
        }
        servantListScrollGen.SetUp(cellView, sourceList, Loader.Get<SAResourceManager.SpritePair>("RES_ID_COMMONUI_DECO_SCROLL_01"));

        // Each generated icon gets the loader, thumbnail prefab, a 1.25 scale, and a handler that
        // refreshes it when it enters the screen.
        var cells = servantListScrollGen.ScrollCellGenerator.CellList;
        int count = 0;

        // 必要な情報を作成したServantIconに渡す処理
        cells.Select(cell => cell.GetTransform().GetComponent<UIObjectCommon_ServantIcon>()).
            Where(cell => cell != null).
            ForEach(cell =>
            {
                cell.Loader = Loader;
                cell.CellPrefab = Loader.Get<GameObject>("RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL");

                cell.transform.localScale = new Vector3(1.25f, 1.25f);

                cell.inScreenEvent += cellIsInScreen;
                count++;
            }
        );

        // Later lookups walk _cellRoot's children, so it is pointed at the newly built scroll view
        // before button delegates are updated.
        _cellRoot = servantListScrollGen.ScrollViewObject.transform;
        updateButtonDelegate();
    }

    /// <summary>
    /// Opens detail for a list icon and offers the place action only if the swap keeps the party
    /// within cost. For example, with total 18, candidate affinity cost 5, current slot 4 and hero
    /// COST 20, the result is 18 + 5 − 4 = 19, which fits; a candidate costing 7 gives 21 and opens
    /// without the action.
    /// </summary>
    private void openServantDetail(UIObjectCommon_ServantIcon servantIcon)
    {
        SAAudioManager.Play("RES_ID_SE_UI_TextCursor", false, 2.0f);

        var servantUniq = servantIcon.ServantUniq;

        var formationInfo = ContentRoot.Stack.get<FormationInfo>();

        // An empty slot frees no cost, so nothing is subtracted.
        int selAffinityCost = _sender._servant == null?0:_sender._servant.AffinityCost;

        if ((_totalCost + servantIcon.ServantUniq.AffinityCost - selAffinityCost) <= _heroData._heroParam.COST)
        {
            // 与えられたコスト内に収まる時
            UIPageCommon_ServantDetail.openServantDetail(ContentRoot, servantUniq, "編成", () =>
            {
                SAAudioManager.Play("RES_ID_SE_UI_Attach", false, 2.0f);

                exchangeServant(servantIcon, formationInfo);
            }, () =>
            {
                // Both branches share this refresh: re-read the servant, load its unit icon
                // sprite, then set up the list icon again with the new data.
                servantUniq = formationInfo.GetServant(servantUniq._uniqID);

                // サムネイルの取得
                var thumbID = AppManager.GetFilePathToResourceID(AppDefine.RESOURCE_TYPE.UNIT_ICON, servantUniq.FILE_PATH, 0);
                Loader.Request<SAResourceManager.SpritePair>(thumbID);

                SAUtility.waitConditionsComplete(
                    () => { return Loader.IsLoaded(thumbID); },
                    () =>
                    {
                        var thumbnailSp = Loader.Get<SAResourceManager.SpritePair>(thumbID);
                        servantUniq.ThumbnailInfo.OverrideThumbnailSpritePair = thumbnailSp;
                        servantIcon.SetUpServant(servantUniq, true, true);
                    });
            }, null, false, true, true);
        }
        else
        {
            // コスト超過
            UIPageCommon_ServantDetail.openServantDetail(ContentRoot, servantUniq, string.Empty, null, () =>
            {
                servantUniq = formationInfo.GetServant(servantUniq._uniqID);

                // サムネイルの取得
                var thumbID = AppManager.GetFilePathToResourceID(AppDefine.RESOURCE_TYPE.UNIT_ICON, servantUniq.FILE_PATH, 0);
                Loader.Request<SAResourceManager.SpritePair>(thumbID);

                SAUtility.waitConditionsComplete(
                    () => { return Loader.IsLoaded(thumbID); },
                    () =>
                    {
                        var thumbnailSp = Loader.Get<SAResourceManager.SpritePair>(thumbID);
                        servantUniq.ThumbnailInfo.OverrideThumbnailSpritePair = thumbnailSp;
                        servantIcon.SetUpServant(servantUniq, true, true);
                    });
            }, null, false, true, true);
        }
    }

    /// <summary>
    /// The current occupant is removed before the new servant is added. The updated party is
    /// written into FormationInfo, which is stored back on the Stack for the next page.
    /// </summary>
    private void exchangeServant(UIObjectCommon_ServantIcon servantIcon, FormationInfo formationInfo)
    {
        this._heroData.RemoveServantData(this._sender._servant);
        this._heroData.SetServantData(servantIcon.ServantUniq);

        formationInfo.UpdatePartyData(this._heroData);
        this.ContentRoot.Stack.set<FormationInfo>(formationInfo);

        gotoPartyConstruction(isPageChange: true);
    }

    /// <summary>
    /// Clears the stored sort settings so they do not carry into the party page. With isPageChange
    /// true, the page opens only once ContentRoot reports it is idle.
    /// </summary>
    private void gotoPartyConstruction(bool isPageChange)
    {
        this.ContentRoot.Stack.set<UIPageFormation_SetUnitSort.SortInfo>(null);

        var senderPageParty = new UIPageFormation_PartyConstraction.Sender();
        senderPageParty.HeroID = this._sender.HeroID;
        senderPageParty.isPageChange = isPageChange;

        if (isPageChange == true)
        {
            SAUtility.waitConditionsComplete(() =>
            {
                return this.ContentRoot.IsStateIdle;
            }, () =>
            {
                this.ContentRoot.PageOpen(RES_ID_BACK_PAGE_TARGET, senderPageParty, false);
            });
        }
        else
        {
            this.ContentRoot.PageOpen(RES_ID_BACK_PAGE_TARGET, senderPageParty, false);
        }
    }

    /// <summary>
    /// Steps to the next mode and wraps around. COST at index 0 gives (0+1)%2 = 1, which is SPEED;
    /// SPEED gives (1+1)%2 = 0, which is COST. A mode not in the list has IndexOf −1 and maps to
    /// COST.
    /// </summary>
    private DISPLAY_INFO_TYPE getNextInfoType()
    {
        int index = (DISPLAY_INFO_TOGGLE_LIST.IndexOf(_displayInfoType) + 1) % DISPLAY_INFO_TOGGLE_LIST.Count;
        return DISPLAY_INFO_TOGGLE_LIST[index];
    }

    /// <summary>
    /// Sets the selector label, switches every current cell to cost or speed info, and records the
    /// mode so rebuilt lists can reapply it.
    /// </summary>
    private void switchDisplayInfo(DISPLAY_INFO_TYPE type)
    {
        this._labelInfoDisplay.text = DISPLAY_INFO_NAMES[type];

        UIObjectCommon_ServantIcon[] cells = _cellRoot.GetComponentsInChildren<UIObjectCommon_ServantIcon>();

        switch (type)
        {
            case DISPLAY_INFO_TYPE.COST:
                for (int i = 0; i < cells.Length; ++i)
                {
                    cells[i].ChangeCostInfo();
                }
                break;

            case DISPLAY_INFO_TYPE.SPEED:
                for (int i = 0; i < cells.Length; ++i)
                {
                    cells[i].ChangeSpeedInfo();
                }
                break;
        }
        this._displayInfoType = type;
    }

    /// <summary>
    /// Puts a cell into one of three states. The null cell is the remove cell; a main party servant
    /// is marked selected; a servant that would push the cost past the limit is disabled and marked
    /// cost over; otherwise it can be placed.
    /// </summary>
    private void RefreshServantIconMain(UIObjectCommon_ServantIcon cell)
    {
        if (cell.ServantUniq == null)
        {
            cell.ShowRemoveLabel = true;
            cell.SetSelectedIcon(false);
            cell.SetCostOverIcon(false);
            return;
        }

        var formationInfo = ContentRoot.Stack.get<FormationInfo>();

        int selAffinityCost = this._sender._servant == null ? 0 : this._sender._servant.AffinityCost;

        if (formationInfo.isAtMainParty(this._sender._partyInfo._heroParam.Code, cell.ServantUniq._uniqID))
        {
            // メイン編成内のサーバント
            cell.setButtonActive(true);
            cell.SetSelectedIcon(true);
            cell.SetCostOverIcon(false);
        }

        else if (this._heroData._heroParam.COST < (this._totalCost + cell.ServantUniq.AffinityCost - selAffinityCost))
        {
            // コスト超過
            cell.setButtonActive(false);
            cell.SetSelectedIcon(false);
            cell.SetCostOverIcon(true);
        }
        else
        {
            // 編成可
            cell.setButtonActive(true);
            cell.SetSelectedIcon(false);
            cell.SetCostOverIcon(false);
        }
    }

    /// <summary>
    /// On the first idle after the sort overlay, the list is rebuilt from the Stack if one was left
    /// there, and the display mode is reapplied so the cells show the current info type.
    /// </summary>
    protected override bool OnStateIdle_OtherPageOpenCheck()
    {
        if (isPageChange)
        {
            List<ParsedData_ServantUniq> servantListOrNull = ContentRoot.Stack.get<List<ParsedData_ServantUniq>>();
            if (servantListOrNull != null)
            {
                SetUnitList(servantListOrNull);
                RefreshServantIcon();
            }
            isPageChange = false;
            switchDisplayInfo(this._displayInfoType);
        }

        return base.OnStateIdle_OtherPageOpenCheck();
    }

    protected override System.Collections.IEnumerator ShowUI()
    {
        yield return StartCoroutine(_tweener.PlayAndEndWait("State0"));
    }

    protected override System.Collections.IEnumerator CloseUI()
    {
        // Clears the sorted list so a later opening of this page does not reuse it.
        ContentRoot.Stack.set<List<ParsedData_ServantUniq>>(null);
        yield return StartCoroutine(_tweener.PlayAndEndWait("State99"));
    }

    /// <summary>
    /// Refreshes a cell's state as it scrolls into view; the sender is expected to be the icon
    /// itself.
    /// </summary>
    private void cellIsInScreen(System.Object sender, EventArgs e)
    {
        RefreshServantIconMain(sender as UIObjectCommon_ServantIcon);
    }

    /// <summary>
    /// Colours the slot's cost label by affinity when the servant is tied to a hero (TargetHeroID
    /// above 0). Speed is scaled by 0.1, so an SPD of 125 shows "12.5".
    /// </summary>
    private void setTargetThumbInfo(ParsedData_ServantUniq servantUniq)
    {
        // 対象ユニットの親和度表示
        if (servantUniq.TargetHeroID > 0 && servantUniq.AffinityType== AppDefine.FORMATION.GREAT_AFFINITY)
        {
            _labelCreatureCost.text = "[ffb400]" + (servantUniq.AffinityCost) + " ◎[-]";
        }
        else if (servantUniq.TargetHeroID > 0 && servantUniq.AffinityType == AppDefine.FORMATION.GOOD_AFFINITY)
        {
            _labelCreatureCost.text = "[ff8c8c]" + (servantUniq.AffinityCost) + " ◯[-]";
        }
        else
        {
            _labelCreatureCost.text = servantUniq.AffinityCost.ToString();
        }
        
        // 対象ユニットのスピード表示
        _labelCreatureSpeed.text = (servantUniq.SPD * 0.1f).ToString("0.0");
        _labelName.text = servantUniq.Name;
    }
}
