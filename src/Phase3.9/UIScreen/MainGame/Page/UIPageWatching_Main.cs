/*
 * Runs the battle-watching page: each tab picks a list type, requests that battle list from the
 * server and fills a scroll view of watching cells with the result. In its result callback,
 * OpenListPage stores the battles as WatchingInfo and every deck character in _charaInfoList.
 * InitBehaviour then builds the cells and wires their thumbnail and cell clicks. _currentListType
 * stops the same tab from reloading, and SwitchSearchView resets it to None so the next search or
 * tab reloads. Choosing a cell asks for confirmation, fetches the battle data, saves it and moves
 * to the main game screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using WeldaNex;
using DG.Tweening;
using UniRx;
using UnityEngine;
using CountAnimation;

public class UIPageWatching_Main : UIPageAppBase
{
    private const string RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL = "RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL";
    private const string RES_ID_UIOBJECT_WATCHINGCELL = "RES_ID_UIOBJECT_WATCHINGCELL";
    private const string RES_ID_SCROLL_BAR = "RES_ID_COMMONUI_DECO_SCROLL_01";

    // 有効なタブの名称カラー.
    private static Color _tabOnLabelColor = new Color(195f / 255f, 180f / 255f, 160f / 255f);
    // 無効なタブの名称カラー.
    private static Color _tabOffLabelColor = new Color(255f / 255f, 255f / 255f, 255f / 255f);

    /// <summary>
    /// Every value except BattleID is sent as the list_type parameter. BattleID is sent as 0
    /// together with the typed battle_id. None marks the ID input view, where no list is loaded.
    /// </summary>
    public enum ListType
    {
        None                = 0,
        HighRanked          = 1,
        PickUp              = 2,
        RivalAndFollow      = 3,
        Mine                = 6,
        BattleID            = 99,
    }

    [SerializeField] public UITemplate_ScrollViewGenerator _scrollRoot;
    [SerializeField] private UIInput _battleIDInputLabel;
    [SerializeField] private GameObject _battleIDInputViewRootObject;
    [SerializeField] private GameObject _listViewRootObject;
    [SerializeField] private Transform _selectCursor;
    [SerializeField] private UILabel _highRankedLabel;
    [SerializeField] private UILabel _pickupLabel;
    [SerializeField] private UILabel _rivalAndFollowLabel;
    [SerializeField] private UILabel _battleIDLabel;
    [SerializeField] private UILabel _mineLabel;

    private List<WatchingInfo> _watchingInfoList;
    /// <summary>
    /// Starts as None; OpenListPage compares against it, so clicking the tab that is already active
    /// sends no new request.
    /// </summary>
    private ListType _currentListType;

    /// <summary>
    /// Every deck character of every battle in the last response, owner's before challenger's;
    /// thumbnail clicks look characters up here by CHARA_ID.
    /// </summary>
    List<API_common.charaInfo> _charaInfoList;

    private List<UILabel> _tabButtonLabelList;


    // -------------------------------------------------------------
    // 起動時の初期化を行います. 画面推移時の演出後に実行されます.
    protected override IEnumerator UIInit()
    {
        // The order of this list does not matter: each tab click gives the chosen label
        // _tabOnLabelColor and every other label _tabOffLabelColor.
        _tabButtonLabelList = new List<UILabel>() { _highRankedLabel, _pickupLabel, _rivalAndFollowLabel, _mineLabel, _battleIDLabel };

        // 必要なリソースのロード.
        Loader.Request<GameObject>(RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL);
        Loader.Request<GameObject>(RES_ID_UIOBJECT_WATCHINGCELL);
        Loader.Request<SAResourceManager.SpritePair>(RES_ID_SCROLL_BAR);

        // Cells, thumbnails and the scroll bar are all fetched later with Loader.Get, so the first
        // list opens only after loading has ended.
        yield return new WaitWhile(() => !Loader.IsLoadEnd);

		_tabButtonLabelList.ForEach(label => label.color = label == _highRankedLabel ? _tabOnLabelColor : _tabOffLabelColor);
		// _currentListType is still None at this point, so the guard in OpenListPage lets this
		// first request through.
		OpenListPage(ListType.HighRanked);
    }

    // ---------------------------------------------------------------
    // UIの初期化処理が終了したタイミングで呼ばれます.
    protected override void UIInitEnd()
    {
        base.UIInitEnd();
        // 派生したPageクラス用の初期化処理を記述.
    }

    // ------------------------------------------------------------------------
    // UI更新処理
    protected override void UIUpdate()
    {
        base.UIUpdate();
    }

    // ---------------------------------------------------------------
    // button動作設定
    protected override void UIButtonClicked(UIButton btn)
    {
        // Buttons are matched by their GameObject name, so renaming one in the scene stops its
        // case from matching.
        switch (btn.name)
        {
        case "ToHighRankedButton":
			_tabButtonLabelList.ForEach(label => label.color = label == _highRankedLabel ? _tabOnLabelColor : _tabOffLabelColor);

			//タブ切り替えと同時に表示リストをクエリして検索.
			OpenListPage(ListType.HighRanked);
			//カーソルの位置を変更.
			_selectCursor.position = new Vector3(btn.transform.position.x, _selectCursor.position.y);
            break;
        case "ToNewBattleButton":
			_tabButtonLabelList.ForEach(label => label.color = label == _pickupLabel ? _tabOnLabelColor : _tabOffLabelColor);

            //タブ切り替えと同時に表示リストをクエリして検索.
            OpenListPage(ListType.PickUp);
			//カーソルの位置を変更.
			_selectCursor.position = new Vector3(btn.transform.position.x, _selectCursor.position.y);
            break;
        case "ToRivalButton":
			_tabButtonLabelList.ForEach(label => label.color = label == _rivalAndFollowLabel ? _tabOnLabelColor : _tabOffLabelColor);

            //タブ切り替えと同時に表示リストをクエリして検索.
            OpenListPage(ListType.RivalAndFollow);
			//カーソルの位置を変更.
			_selectCursor.position = new Vector3(btn.transform.position.x, _selectCursor.position.y);
            break;
        case "ToMineButton":
			_tabButtonLabelList.ForEach(label => label.color = label == _mineLabel ? _tabOnLabelColor : _tabOffLabelColor);

            //タブ切り替えと同時に表示リストをクエリして検索.
            OpenListPage(ListType.Mine);
            //カーソルの位置を変更.
            _selectCursor.position = new Vector3(btn.transform.position.x, _selectCursor.position.y);
            break;
        case "ToSearchButton":
			_tabButtonLabelList.ForEach(label => label.color = label == _battleIDLabel ? _tabOnLabelColor : _tabOffLabelColor);

            // Unlike the other tabs, this sends no request; it only switches to the ID input view.
            SwitchSearchView();
            //カーソルの位置を変更.
            _selectCursor.position = new Vector3(btn.transform.position.x, _selectCursor.position.y);
            break;
        case "SearchButton":
            // This searches with the text in _battleIDInputLabel. Because of the equality guard,
            // it sends a request only when the current type is not already BattleID, which
            // SwitchSearchView ensures by resetting to None.
            OpenListPage(ListType.BattleID);
            break;
        default:
            break;
        }
    }

    // --------------------------------------------------------------------
    // 右上のGナビゲーションの設定を行います.
    protected override void GNaviSetting()
    {
        SAManagerBase<AppGNaviStaticParam>.Instance.SetDrawMode(AppGNaviStaticParam.DRAW_MODE.GENERAL);

        string naviType = "RES_ID_UISCREENMYPAGE";

        // The back button leads to the screen with resource ID RES_ID_UISCREENMYPAGE.
        SAManagerBase<AppGNaviStaticParam>.Instance.SetBackButton_ScreenMoveTarget(naviType);
    }

    private void SwitchSearchView()
    {
        // Already in the input view, so whatever ID has been typed is kept.
        if (_currentListType == ListType.None)
        {
            return;
        }

        // 「なし」.
        _currentListType = ListType.None;

        // Clears the previous ID, then shows the input view and hides the list.
        _battleIDInputLabel.text = string.Empty;
        _battleIDInputViewRootObject.SetActive(true);
        _listViewRootObject.SetActive(false);
    }

    /// <summary>
    /// Passed to the LoadSequenceHandler in OpenListPage; it relies on that handler's result
    /// callback having filled _watchingInfoList and _charaInfoList. A BattleID search that finds
    /// nothing, or finds a battle past its viewing period, shows a dialog instead of a list.
    /// Closing that dialog returns to the input view.
    /// </summary>
    private void InitBehaviour()
    {
        Action closeDialogAction;
        // エラーダイアログ
        if (_currentListType == ListType.BattleID && _watchingInfoList.Count <= 0)
        {
            //OKのみ
            closeDialogAction = () => SwitchSearchView();
            UIPageCommon_OkDialog.openDialog(ContentRoot, "リプレイIDが見つかりませんでした", "存在しないリプレイIDです", false, closeDialogAction);
            return;
        }
        // Only the first battle is checked, and the check above guarantees the list is non-empty
        // when this line runs.
        if (_currentListType == ListType.BattleID && !_watchingInfoList.First().IsEnableView)
        {
            //OKのみ
            closeDialogAction = () => SwitchSearchView();
            UIPageCommon_OkDialog.openDialog(ContentRoot, "再生期限が切れています", "再生期間が終了している為、このバトルIDは再生できません。", false, closeDialogAction);
            return;
        }

        //スクロールバーの生成.
        _scrollRoot.SetUp(Loader.Get<GameObject>(RES_ID_UIOBJECT_WATCHINGCELL), _watchingInfoList.Cast<object>().ToList(), Loader.Get<SAResourceManager.SpritePair>(RES_ID_SCROLL_BAR));

        // Each cell receives the thumbnail prefab it needs to build its character icons.
        _scrollRoot.ScrollCellGenerator.CellList.Select(cell => cell as UIObject_WatchingCell)
			.ForEach(cell => cell.ThumbnailPrefab = Loader.Get<GameObject>(RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL));

        // Thumbnail clicks from all cells are merged into one stream and nulls are dropped. Each
        // character is looked up by CharaID in _charaInfoList, where First throws if nothing
        // matches. AddTo(this) ends the subscription together with this page.
        _scrollRoot.ScrollCellGenerator.CellList.Select(cell => (cell as UIObject_WatchingCell).OnClickThumbnailObservable).Merge().WhereNotNull().Subscribe(thumbnailInfo =>
            //characterデータも生成する.
            UIPageCommon_ServantDetail.openServantDetail_charaInfo(ContentRoot,
                _charaInfoList.First(cInfo => thumbnailInfo.CharaID == cInfo.CHARA_ID),
                true, false, string.Empty, true)
		).AddTo(this);

        _scrollRoot.ScrollCellGenerator.CellList.Select(cell => (cell as UIObject_WatchingCell).OnClickCellButtonObservable).Merge().Subscribe(info =>
        {
            // 再生期間外であれば観戦できない
            if (!info.IsEnableView)
            {
                UIPageCommon_OkDialog.openDialog(ContentRoot, "再生期限が切れています", "再生期間が終了している為、このバトルは再生できません。", false);
                return;
            }

            // Runs when the confirmation dialog closes; only a Yes answer starts loading the
            // battle.
            Action<bool> dialogAction = isYes =>
            {
                if (!isYes)
                {
                    return;
                }

                // unviewed_flg is 1 when this battle has not been watched yet and 0 otherwise; it
                // is read before IsWatched is updated below.
                Dictionary<string, string> dictionary = new Dictionary<string, string>()
                {
                    { "battle_div", ((int)Competition_Data.BattlePattern.Watching).ToString() },
                    { "battle_id", info.BattleID.ToString() },
                    { "unviewed_flg", info.IsWatched ? 0.ToString() : 1.ToString() },
                };

                // On success, the battle data is saved as a watching-type Competition_Data under
                // the key BATTLEINFO, and then the screen changes to the main game.
                LoadSequenceHandler sequence = new LoadSequenceHandler(ContentRoot, new WebAPICallHandler<API_battle_getBattleInfo.result>(dictionary, result =>
                {
                    Competition_Data data = new Competition_Data();
                    data.SetBattleType(Competition_Data.BattleType.Watching);
                    data.SetBattleID(info.BattleID);
                    data.IsOwner = true;
                    data.BattleInfo = result;
                    data.Save("BATTLEINFO");
                    SAUISystemManager.setScreenChange("RES_ID_UISCREENMAINGAME");
                }, ContentRoot)
                );
                sequence.StartSequence();

                //未視聴だった場合、視聴フラグを通して、登録も行う.
                if (!info.IsWatched)
                {
                    // The battle is marked watched as soon as the request starts, not after its
                    // result arrives. The local record inserted below is what later list loads use
                    // to work out isWatched.
                    info.IsWatched = true;
                    AppParsedInfo_WatchedBattleInfo parsedInfo = new AppParsedInfo_WatchedBattleInfo();
                    parsedInfo._watchedBattleID = info.BattleID;

                    parsedInfo.Insert(true);
                }
            };

            //dialog表示に必要な情報は所持しているので引数.
            UIPageCommon_YesNoDialog.openDialog(ContentRoot, "観戦確認",
                string.Format("この対戦を観戦しますか?\n[ffb400]{0}[-] VS [ffb400]{1}[-]", info.OwnerInfo.UserName, info.ChallengerInfo.UserName), string.Empty, dialogAction, "観戦する", "閉じる");

		}).AddTo(this);
    }

    private void OpenListPage(ListType listType)
    {
        // Requesting the same type as before does nothing; a repeated search gets through only
        // because SwitchSearchView resets the type to None.
        if (_currentListType == listType)
            return;

        _currentListType = listType;

        _battleIDInputViewRootObject.SetActive(false);
        _listViewRootObject.SetActive(true);

        //リストが変わると検索テキストもリセットされる.
        //レスポンス中に表示されるスクロールを出すため、空を発行する.
        _scrollRoot.SetUp(Loader.Get<GameObject>(RES_ID_UIOBJECT_WATCHINGCELL), new List<object>().Cast<object>().ToList(), Loader.Get<SAResourceManager.SpritePair>(RES_ID_SCROLL_BAR));

        Dictionary<string, string> dictionary = new Dictionary<string, string>();

        if (listType != ListType.BattleID)
        {
            dictionary.Add("list_type", ((int)listType).ToString());
        }
        else //BATTLE_ID検索なら、テキストを取得.
        {
            dictionary.Add("list_type", 0.ToString());
            // The input text is sent exactly as typed.
            dictionary.Add("battle_id", _battleIDInputLabel.text);
        }

        LoadSequenceHandler sequence = new LoadSequenceHandler(ContentRoot, InitBehaviour, new WebAPICallHandler<API_pvp_getBattleList.result>(dictionary, result =>
        {
            // Concat flattens the per-battle sequences into one list: two battles whose decks hold
            // 3 and 4 characters on each side give 14 entries.
            _charaInfoList = result.battleList.Select(battleInfo => battleInfo.ownerInfo.deckInfo.Concat(battleInfo.challengerInfo.deckInfo)).Concat().ToList();

            // A battle counts as watched when the local watched-battle table has at least one row
            // with its BATTLE_ID.
            _watchingInfoList = result.battleList.Select(battleInfo => battleInfo.ToWatchingInfo(SADBParserBase<AppDataParser_WatchedBattleTbl, AppParsedInfo_WatchedBattleInfo>.Instance.ParseSearchList("BATTLE_ID", battleInfo.BATTLE_ID.ToString()).FirstOrDefault() != null, Loader)).ToList();
        }, ContentRoot));
        sequence.StartSequence();
    }
}
