/*
 * Shows nearby players for a free battle and lets the user challenge one or answer an incoming
 * challenge. UIInit preloads the player-cell prefab, then UpdateList replaces the shared
 * CompositeDisposable and starts GetLocation, which opens a loading page, reads one location fix
 * and closes that page again. InitPage sends the position and deck kind to the server and fetches
 * the pool user list and polling interval. InitBehaviour then fills the scroll view, polls for
 * challenges and wires each cell's challenge button. CloseUI disposes those subscriptions and
 * tells the server the player leaves the pool and the game is forced to end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using WeldaNex;
using UniRx;
using UnityEngine;

public class UIPageFreeBattle_NearUserList : UIPageAppBase {
    #region フィールド

    /// <summary>
    /// Values handed in by the opening page; the arena and map codes, wait times and deck flag are
    /// forwarded to the matching dialogs.
    /// </summary>
    public class Sender : SAUIContentBase.SenderBase {
        public int FreeBattleArenaCode { get; set; }
        public int FreeBattleMapCode { get; set; }
        public int WaitTime { get; set; }
        public int DispWaitTime { get; set; }
        public string ArenaBGName { get; set; }
        public UIPageFreeBattle_Top.DeckType SettingDeckType { get; set; }
        public bool IsUseProvisionDeck { get; set; }
    }

    private const string RES_ID_UIOBJECT_FREE_BATTLE_PLAYER_CELL = "RES_ID_UIObject_FreeBattlePlayerCell";

    [SerializeField] private Tweener _tweener;
    [SerializeField] private UITemplate_ScrollViewGenerator _scrollRoot;
    [SerializeField] private UILabel _deckTypeLabel;
    
    private List<FreeBattleUserInfo> _freeBattleUserInfoList;

    /// <summary>
    /// Holds every subscription made for the current list; UpdateList replaces it and CloseUI
    /// disposes it, so a refresh stops the old status poll and button handlers.
    /// </summary>
    private CompositeDisposable _disposable;

    private Sender _sender;

    /// <summary>
    /// Poll interval in seconds from the pool-list API, used as the delay between status retries.
    /// </summary>
    private int _polingSec;
    #endregion フィールド


    #region オーバーライド関数

    protected override IEnumerator UIInit() {
        _sender = GetSenderObject<Sender>();
        // Provision decks show the challenge label, custom decks the customize label.
        _deckTypeLabel.text = _sender.IsUseProvisionDeck ? "チャレンジ" : "カスタマイズ";
        
        Loader.Request<GameObject>(RES_ID_UIOBJECT_FREE_BATTLE_PLAYER_CELL);
        // InitBehaviour later takes the prefab with Loader.Get, so loading must be finished first.
        yield return new WaitWhile(() => !Loader.IsLoadEnd);

        UpdateList();
    }

    private void UpdateList()
    {
        // UpdateList is also run by the update button and whenever a matching dialog reports
        // failure; disposing first keeps old polls from running beside the new ones.
        if (_disposable != null) {
            _disposable.Dispose();
            _disposable = null;
        }
        _disposable = new CompositeDisposable();
        
        StartCoroutine(GetLocation());
    }

    private IEnumerator GetLocation()
    {
        // The first wait lets the loading page open from an idle state; the second lets its
        // opening finish before location work starts.
        yield return new WaitWhile(() => !ContentRoot.IsStateIdle);
        ContentRoot.PageOpen("RES_ID_UIPAGECOMMON_LOADSEQUENCE", true);
        yield return new WaitWhile(() => !ContentRoot.IsStateIdle);
        // Used for every location error: after a frame it pops two pages in turn, waiting for the
        // content root to be idle before each pop.
        Action errorDialogCallback = () => {
            SAUtility.callLateNextFlame(() => {
                SAUtility.waitConditionsComplete(() => ContentRoot.IsStateIdle, () => {
                    ContentRoot.BackPage();
                    SAUtility.waitConditionsComplete(() => ContentRoot.IsStateIdle, () => {
                        ContentRoot.BackPage();    
                    });
                });
            });
        };

        // When the user has denied location access, the service is never started.
        if (!Input.location.isEnabledByUser) {
            UIPageCommon_OkDialog.openDialog(ContentRoot, "位置情報取得失敗", "位置情報の取得が許可されていません。\nこの機能を利用する為にはアプリ設定から位置情報の取得を許可してください。", callback: errorDialogCallback);
            yield break;
        }
        
        Input.location.Start();
        
        // Checks once per second while the service initializes; if it is still initializing after
        // 120 checks, maxWait reaches 0 and the failure dialog opens.
        int maxWait = 120;
        while (Input.location.status == LocationServiceStatus.Initializing && maxWait > 0) {
            yield return new WaitForSeconds(1);
            maxWait--;
        }

        if (maxWait < 1) {
            UIPageCommon_OkDialog.openDialog(ContentRoot, "位置情報取得失敗", "位置情報の取得に失敗しました。", callback: errorDialogCallback);
            yield break;
        }

        if (Input.location.status == LocationServiceStatus.Failed) {
            UIPageCommon_OkDialog.openDialog(ContentRoot, "位置情報取得失敗", "位置情報の取得に失敗しました。", callback: errorDialogCallback);
            yield break;
        }

        // Only this single reading is used, so the service is stopped right after it.
        var latitude = Input.location.lastData.latitude;
        var longitude = Input.location.lastData.longitude;

        Input.location.Stop();
        
        // Closes the loading page and waits for idle before the API sequence opens its own
        // loading.
        ContentRoot.BackPage();
        yield return new WaitWhile(() => !ContentRoot.IsStateIdle);
        InitPage(latitude, longitude);
    }

    private void InitPage(float latitude, float longitude) {
        // setLocation sends latitude, longitude and deck_div (2 for the provision deck, 1 for a
        // custom deck); getLocationPoolUserList fills the user list and poll interval that
        // InitBehaviour reads.
        var loadSequence = new LoadSequenceHandler(ContentRoot, InitBehaviour, new ILoadSequenceHandler[]{
            new WebAPICallHandler<API_pvp_setLocation.result>(new Dictionary<string, string>{{"lat", latitude.ToString()}, {"lon", longitude.ToString()}, {"deck_div", (_sender.IsUseProvisionDeck ? 2 : 1).ToString()}}, result => { }, ContentRoot),
            new WebAPICallHandler<API_pvp_getLocationPoolUserList.result>(new Dictionary<string, string>{}, result => {
                // Each raw entry is mapped to FreeBattleUserInfo for the cells.
                _freeBattleUserInfoList = result.user_list.Select(info => FreeBattleUserInfoMapper.ToFreeBattleUserInfo(info)).ToList();
                _polingSec = result.polling;
            }, ContentRoot),
        });
        loadSequence.StartSequence();
    }

    private void InitBehaviour()
    {
        // Cells are built from the preloaded prefab, with the users passed as plain objects.
        _scrollRoot.SetUp(Loader.Get<GameObject>(RES_ID_UIOBJECT_FREE_BATTLE_PLAYER_CELL), _freeBattleUserInfoList.Cast<object>().ToList());

        // While the pool status is 3 the call is retried every _polingSec seconds; any other
        // result opens the incoming-challenge dialog with the challenger and battle id. Success
        // leaves for the next screen, failure rebuilds the list, and network errors ask whether to
        // retry.
        IDisposable _waitChallengeDisposable = AppWWWManager.Instance.callWebAPIAsObservable<API_pvp_getLocationPoolStatus.result>(AppWWWManager.API.PVP_GET_LOCATION_POOL_STATUS, new Dictionary<string, string>{})
            .ConditionalRetry(result => result.status == 3, TimeSpan.FromSeconds(_polingSec))
            .ForEachAsync(result => UIPageFreeBattle_ChallengeResponseDialog.openDialog(ContentRoot, isSuccess =>
            {
                if (isSuccess)
                {
                    OnMatchingSuccess();
                }
                else
                {
                    UpdateList();
                }
            }, FreeBattleUserInfoMapper.ToFreeBattleUserInfo(result.challengerInfo), result.battle_id, _sender.FreeBattleArenaCode, _sender.FreeBattleMapCode, _sender.WaitTime, _sender.DispWaitTime))
            .DoOnErrorRetryDialog(ContentRoot, "通信エラーが発生しました。リトライしますか？")
            .Subscribe()
            .AddTo(_disposable)
            .AddTo(this);
        
        _scrollRoot.ScrollCellGenerator.CellList.Select(cell => cell as UIObject_FreeBattlePlayerCell)
            .ForEach(playerCell => {
                // Tapping a cell's challenge button first disposes the status poll, so polling
                // stops while the outgoing challenge dialog is open.
                playerCell.OnClickChallengeButtonObservable.Subscribe(info => {
                    _waitChallengeDisposable.Dispose();
                    UIPageFreeBattle_ChallengerDialog.openDialog(ContentRoot, isSuccess => {
                        if (isSuccess) {
                            OnMatchingSuccess();
                        } else {
                            UpdateList();
                        }
                    }, info.UserID, _sender.FreeBattleArenaCode, _sender.FreeBattleMapCode, _sender.WaitTime, _sender.DispWaitTime, _sender.IsUseProvisionDeck);
                }).AddTo(_disposable).AddTo(this);
            });
       
    }

    private void OnMatchingSuccess() {
        // The tracking event is sent only once the tutorial is finished; the screen changes either
        // way.
        if (SAManagerBase<AppTutorialManager>.Instance.IsTutorialEnd) {
            com.adjust.sdk.Adjust.saTrackEvent(com.adjust.sdk.Adjust.ADJUST_EVENT_PVP_FREE);
        }
        SAUISystemManager.setScreenChange("RES_ID_UISCREENELECTION");
    }

    protected override void UIInitEnd()
    {
        base.UIInitEnd();
    }


    protected override void UIUpdate()
    {
        base.UIUpdate();
    }

    protected override IEnumerator ShowUI()
    {
        yield return StartCoroutine(_tweener.PlayAndEndWait("State99"));
    }

    protected override IEnumerator CloseUI()
    {
        // Stops polling and button handlers before the leave calls below are made.
        _disposable.Dispose();

        // Sets pool status 5, then SelectMany chains a forced end-game call; each step offers a
        // retry dialog on error. The chain is not awaited, so the close tween starts at once.
        AppWWWManager.Instance.callWebAPIAsObservable<API_pvp_setLocationPoolStatus.result>(AppWWWManager.API.PVP_SET_LOCATION_POOL_STATUS, new Dictionary<string, string>{{"status", "5"}})
            .ForEachAsync(result => { })
            .DoOnErrorRetryDialog(ContentRoot, "通信エラーが発生しました。リトライしますか？")
            .SelectMany(_ => AppWWWManager.Instance.callWebAPIAsObservable<API_pvp_endGame.result>(AppWWWManager.API.PVP_ENDGAME, new Dictionary<string, string>{{"v_div", "1"}, {"s_div", "1"}, {"force", "1"}}))
            .ForEachAsync(result => { })
            .DoOnErrorRetryDialog(ContentRoot, "通信エラーが発生しました。リトライしますか？")
            .Subscribe();
        yield return StartCoroutine(_tweener.PlayAndEndWait("State0"));
    }

    protected override void UIButtonClicked(UIButton btn)
    {
        // Only the update button is handled here; it repeats the location read and list load.
        switch (btn.name)
        {
            case "UpdateButton":
                UpdateList();
                break;
        }
    }

    protected override void GNaviSetting()
    {
        SAManagerBase<AppGNaviStaticParam>.Instance.SetDrawMode(AppGNaviStaticParam.DRAW_MODE.GENERAL);
        SAManagerBase<AppGNaviStaticParam>.Instance.SetBackButton_BackPage();
    }
    #endregion オーバーライド関数
}
