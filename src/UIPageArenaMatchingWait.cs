/*
 * Runs the arena matchmaking wait page. It fades the rest of the UI out behind its own view, asks
 * the server for an opponent list, and then either joins the first listed battle or hosts a new
 * battle and polls until someone joins. Both paths end in StartGame, which stores both players'
 * info in fields, slides the footer away and plays the matching movie on the LWF object; the End
 * handler registered in UIInit then opens the Vs page from those fields. Matching subscriptions go
 * into _disposable, so the cancel button can stop polling before it asks the server whether
 * leaving is still possible. CloseUI calls the end-game API with force set and restores the hidden
 * UI from the cached active states.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using WeldaNex;
using UnityEngine;
using UniRx;
using com.adjust.sdk;


public class UIPageArenaMatchingWait : UIPageCommon_LWFViewer {
    #region public

    /// <summary>
    /// Parameters for the page, read once in UIInit; the matching requests are built from these
    /// values.
    /// </summary>
    public class Sender : SAUIPageCommon_LWFViewer.Sender {
        /// <summary>
        /// When non-empty, the opponent-list and start-game requests also carry the password and a
        /// deck division; when null or empty, neither is sent.
        /// </summary>
        public string Password {
            get;
            set;
        }

        /// <summary>
        /// Sent as m_cd only with the opponent-list request; the start-game request does not
        /// include it.
        /// </summary>
        public int MapCode {
            get;
            set;
        }

        /// <summary>
        /// Zero means no event: e_cd is added to a request only for a non-zero value.
        /// </summary>
        public int EventCode {
            get;
            set;
        }

        /// <summary>
        /// Sent as a_cd on both the opponent-list and the start-game request.
        /// </summary>
        public int ArenaCode {
            get;
            set;
        }

        public string ArenaBGName {
            get;
            set;
        }

        /// <summary>
        /// Chooses which Adjust event StartGame records: the free-battle event when true, the
        /// official one when false.
        /// </summary>
        public bool IsFrendBattle {
            get;
            set;
        }

        /// <summary> 提供デッキを利用するか：※有料ガチャ後に使えるようになるデッキが指定されていた場合、提供されたデッキで対戦 </summary>
        public bool IsUseProvisionDeck {
            get;
            set;
        }
    }

    public class MatchingException : Exception {
        public MatchingException() : base() { }

        public MatchingException(string message) : base(message) { }

        public MatchingException(string message, Exception inner) : base(message, inner) { }
    }

    #endregion
    #region field

    [SerializeField]
    private UITexture _fadePanel;

    [SerializeField]
    private GameObject _footerObject;

    [SerializeField]
    private GameObject _touchProtectWidget;

    [SerializeField]
    private UIButton _cancelButton;

    /// <summary> 退避用ゲームオブジェクト情報 </summary>
    private Dictionary<GameObject, bool> _cacheContentActive = new Dictionary<GameObject, bool>();

    /// <summary>
    /// Active state of this page's own children, taken in UIInit before they are hidden for the
    /// first fade, restored midway through that fade and hidden again by CloseUI. The touch
    /// protection panel and the fade panel are never added, so those passes leave them alone. The
    /// dictionary above plays the same role for the other contents this page hides.
    /// </summary>
    private Dictionary<GameObject, bool> _cacheViewObjectsActive = new Dictionary<GameObject, bool>();

    /// <summary> 対戦情報保存用インスタンス </summary>
    private Competition_Data _battleData;

    /// <summary> 前回指定のデータ </summary>
    private Sender _sender;

    /// <summary>
    /// Holds the matching subscriptions so the cancel button can stop them with one Dispose. In
    /// UniRx, a subscription added to a CompositeDisposable after it has been disposed is disposed
    /// at once.
    /// </summary>
    private CompositeDisposable _disposable = new CompositeDisposable();

    /// <summary> 対戦相手が見つかるまでのtips表示への参照(中途リトライあり) </summary>
    [SerializeField]
    private UIObject_WaitOption_NPCTalkView _waitOptionTalkView;

    /// <summary> 初めてマッチングが行われたか </summary>
    private bool isFirst = true;

    /// <summary> NGUIに配置されているLWFオブジェクト </summary>
    private LwfObject_Matching_Load_Beta _lwfObject;

    /// <summary> プレイヤーの情報 </summary>
    private MatchingPlayerInfo _playerInfo;

    /// <summary> 対戦相手の情報 </summary>
    private MatchingPlayerInfo _enemyInfo;

    /// <summary>
    /// Set from the server's isOnTheCase value (1 means true) by the join or join-wait result and
    /// passed on to the Vs movie; the two flags below follow the same pattern.
    /// </summary>
    private bool _isOnTheCase;

    private bool _isRival;

    private bool _isSuccession;

    /// <summary> プレイヤーの立ち絵ファイルパス </summary>
    private string _playerHeroFilePath;

    /// <summary> 敵の立ち絵ファイルパス </summary>
    private string _enemyHeroFilePath;

    #endregion
    #region function

    /// <summary>
    /// Registers the Vs hand-off first, then hides this page's children and loads the sender and
    /// battle data. After Loader.IsLoadEnd it runs the fade and starts matching; the fade is not
    /// awaited, so matching requests run while it plays.
    /// </summary>
    protected override IEnumerator UIInit() {
        this._lwfObject = base.GetComponentInChildren<LwfObject_Matching_Load_Beta>();

        // The End handler can only be added once the LWF asset has initialised, so it is attached
        // inside this subscription.
        this._lwfObject.OnInitLWFAsObservable().Subscribe(asset =>
        {
            this._lwfObject.AddEventHandler("End", (movie, button) =>
            {
                // Opens the Vs page and, once its viewer is ready, copies the player, enemy and
                // flag fields that StartGame or the cancel path filled in.
                this.ContentRoot.PageOpen("RES_ID_UIPageCommon_Matching_Vs", new SAUIPageCommon_LWFViewer.Sender
                {
                    _onLWFViewerInitEnd = viewer =>
                    {
                        LwfObject_Matching_Vs lwfObj = viewer.GetLFWObject<LwfObject_Matching_Vs>();
                        lwfObj.PlayerUserinfo = this._playerInfo;
                        lwfObj.EnemyUserinfo = this._enemyInfo;
                        lwfObj.IsOnTheCase = this._isOnTheCase;
                        lwfObj.IsRival = this._isRival;
                        lwfObj.IsSuccession = this._isSuccession;
                        lwfObj.OnInitLWFAsObservable().Subscribe(_ =>
                        {
                            // Hero file paths are spliced into resource IDs; for example, a path
                            // of 0012 gives RES_ID_I0012_DETAIL for the texture and
                            // RES_ID_SE_VOICE_I0012_01 for the voice.
                            lwfObj.switchTexture("lwf_Matching_Vs_ver2/lwf_Mv_rep_a", string.Format("RES_ID_I{0}_DETAIL", this._playerHeroFilePath), typeof(Texture2D));
                            lwfObj.switchTexture("lwf_Matching_Vs_ver2/lwf_Mv_rep_b", string.Format("RES_ID_I{0}_DETAIL", this._enemyHeroFilePath), typeof(Texture2D));

                            SAAudioManager.Play("RES_ID_SE_VOICE_I" + this._playerHeroFilePath + "_01", false, 2.0f);
                            SAUtility.callLateAfterSecond(1, () =>
                            {
                                // The enemy voice starts one second after the player's. When both
                                // heroes share a file path, the enemy plays the _07 clip rather
                                // than repeating the player's _01 clip.
                                SAAudioManager.Play("RES_ID_SE_VOICE_I" + this._enemyHeroFilePath + (this._enemyHeroFilePath != this._playerHeroFilePath ? "_01" : "_07"), false, 2.0f);
                            });
                        });
                    }
                }, true);
            });
        });

        // Fade演出時にコンテンツを非表示にする為、フレーム情報を退避しておく
        foreach (Transform child in this.CacheTransform) {
            if (child.name == "UITouchProtectionPanel")
                continue;

            if (child == this._fadePanel.cachedTransform)
                continue;

            this._cacheViewObjectsActive.Add(child.gameObject, child.gameObject.activeSelf);
        }
        // Every cached child is hidden right away; the first fade turns them back to their cached
        // states once the panel is fully opaque.
        this._cacheViewObjectsActive.Where(kv => kv.Key != null).ForEach(kv => kv.Key.SetActive(false));

        this._touchProtectWidget.SetActive(false);
        this._sender = this.GetSenderObject<Sender>();
        // Battle data is shared under the BATTLEINFO key; this page fills in its battle ID and
        // owner flag and saves it back.
        this._battleData = Competition_Data.GetData("BATTLEINFO");

        yield return new WaitWhile(() => !Loader.IsLoadEnd);

        // Fades the panel to opaque over 0.5 s, swaps which UI is visible while nothing can be
        // seen, then fades back to clear over another 0.5 s.
        ObservableTweener.FloatTweener(0f, 1f, 0.5f, SATweenCalculator.EaseType.linear).ForEachAsync(tweenValue => this._fadePanel.alpha = tweenValue)
            .DoOnCompleted(() => {
                foreach (Transform content in this.ContentRoot.CacheTransform) {
                    // This page and the global navigation content are left as they are.
                    if (content == this.CacheTransform || content.GetComponent<UIOverPageGNavi_Main>() != null)
                        continue;

                    // A plain object is hidden whole; a content page keeps its touch protection
                    // panel and has only its other children hidden. Each hidden object's prior
                    // state goes into _cacheContentActive for CloseUI.
                    if (content.GetComponent<SAUIContentBase>() == null) {
                        this._cacheContentActive.Add(content.gameObject, content.gameObject.activeSelf);
                        content.gameObject.SetActive(false);
                    }
                    else {
                        foreach (Transform child in content) {
                            if (child.name == "UITouchProtectionPanel")
                                continue;

                            this._cacheContentActive.Add(child.gameObject, child.gameObject.activeSelf);
                            child.gameObject.SetActive(false);
                        }
                    }
                }
                // Brings this page's own children back to the states recorded before they were
                // hidden.
                this._cacheViewObjectsActive.Where(kv => kv.Key != null).ForEach(kv => kv.Key.SetActive(kv.Value));
            })
            .Concat(ObservableTweener.FloatTweener(1f, 0f, 0.5f, SATweenCalculator.EaseType.linear).ForEachAsync(tweenValue => {
                this._fadePanel.alpha = tweenValue;
            }))
            .Subscribe();

        // Tied both to this component's lifetime and to _disposable, so either destroying the page
        // or pressing cancel ends the sequence.
        this.MatchingSequenceFactory()
            .Subscribe()
            .AddTo(this)
            .AddTo(this._disposable);

        yield return null;
    }

    protected override void UIInitEnd() {
        // Starts the cancel button's delayed appearance before the base class finishes init.
        StartCoroutine(this.waitCancelButton());
        base.UIInitEnd();
    }

    protected override void UIButtonClicked(UIButton btn) {
        switch (btn.name) {
            case "CancelButton":
                SAAudioManager.Play("RES_ID_SE_UI_Button_Back_or_Close");
                // Stops any pending opponent-list, join or join-wait polling before the cancel
                // check, so a later poll cannot start the game behind the cancel request.
                this._disposable.Dispose();

                // Calls join-wait once with isCheckCancel=1 for the current battle ID; the result
                // decides whether leaving is still allowed.
                new LoadSequenceHandler(this.ContentRoot,
                    new WebAPICallHandler<API_pvp_joinWait.result>(new Dictionary<string, string>() {
                        { "b_id", this._battleData.BTID.ToString() },
                        { "isCheckCancel", "1" }
                    }, result => {
                        // A positive uid with error code 0 means an opponent had already joined,
                        // so leaving fails and the game starts after the OK dialog; any other
                        // result leaves the page.
                        if (result.uid > 0 && result.errorCd == 0) {
                            // 問題なくJoinできて、返ってきた情報から対戦相手が見つかった
                            this._playerHeroFilePath = result.heroFilePath;
                            // As host, the player hero comes from heroFilePath and the opponent
                            // from joinHeroFilePath, matching JoinWaitSequenceFactory.
                            this._enemyHeroFilePath = result.joinHeroFilePath;
                            // Dialogs and page changes wait until this page is current and the
                            // content root is idle.
                            SAUtility.waitConditionsComplete(() => this.ContentRoot.IsCurrent(this) && this.ContentRoot.IsStateIdle, () => {
                                Action action = () => this.StartGame(result.rndSeed, result.userInfo, result.joinUserInfo, result.deckName, result.joinDeckName);
                                UIPageCommon_OkDialog.openDialog(this.ContentRoot, "退室失敗", "マッチング相手が現れた為、退室に失敗しました", false, action);
                            });
                        }
                        else {
                            // 問題なくJoinできたが、対戦相手が見つかる前に処理実行の為、退室させる。
                            SAUtility.waitConditionsComplete(() => this.ContentRoot.IsCurrent(this) && this.ContentRoot.IsStateIdle, () => {
                                this.ContentRoot.BackPage();
                            });
                        }
                    }, this.ContentRoot)).StartSequence();
                break;
        }
    }

    protected override IEnumerator CloseUI() {
        //  戦闘開始処理の関係上、どのタイミングで入室しているかわからないため、
        //　EndGameは誰が呼んでも良いように作られているのでここで呼んでしまう。
        SAManagerBase<AppWWWManager>.Instance.callWebAPIAsObservable<API_pvp_endGame.result>(AppWWWManager.API.PVP_ENDGAME, new Dictionary<string, string>() {
            { "v_div", "1" },
            { "s_div", "1" },
            { "force", "1" }
        }).Subscribe(result => {
            AppDebug.Log("EndGame ErrorCode : " + result.errorCd);
        });

        // Set by the final completion, so the coroutine can wait on the whole fade chain.
        var isFinish = false;
        ObservableTweener.FloatTweener(0f, 1f, 0.5f, SATweenCalculator.EaseType.linear).ForEachAsync(tweenValue => this._fadePanel.alpha = tweenValue)
            .DoOnCompleted(() => {
                // Reverse of the UIInit swap: while the panel is opaque, this page's children are
                // hidden and every other cached object returns to its recorded state.
                this._cacheViewObjectsActive.Where(kv => kv.Key != null).ForEach(kv => kv.Key.SetActive(false));
                this._cacheContentActive.Where(kv => kv.Key != null).ForEach(kv => kv.Key.SetActive(kv.Value));
            })
            .Concat(ObservableTweener.FloatTweener(1f, 0f, 0.5f, SATweenCalculator.EaseType.linear).ForEachAsync(tweenValue => {
                this._fadePanel.alpha = tweenValue;
            }))
            .DoOnCompleted(() => isFinish = true)
            .Subscribe();
        yield return new WaitWhile(() => !isFinish);
    }

    /// <summary> 退室ボタンを制御する </summary>
    private IEnumerator waitCancelButton() {
        // Keeps the cancel button hidden for the first 1.5 seconds after init.
        this._cancelButton.gameObject.SetActive(false);
        yield return new WaitForSeconds(1.5f);

        this._cancelButton.gameObject.SetActive(true);
    }

    /// <summary> マッチング処理全てを含めたIObservable </summary>
    private IObservable<Unit> MatchingSequenceFactory() {
        // For example, MapCode 3, ArenaCode 5, a password and EventCode 0 give m_cd=3, a_cd=5,
        // password and d_div, and no e_cd.
        var param = new Dictionary<string, string>();
        param.Add("m_cd", this._sender.MapCode.ToString());
        param.Add("a_cd", this._sender.ArenaCode.ToString());
        if (!this._sender.Password.IsNullOrEmpty()) {
            param.Add("password", this._sender.Password);
            // The deck division is sent only together with a password; IsUseProvisionDeck picks
            // PROVISION over PLAYER.
            param.Add("d_div", ((int)(this._sender.IsUseProvisionDeck ? AppCommon.DECK_DIVISION.PROVISION : AppCommon.DECK_DIVISION.PLAYER)).ToString());
        }

        if (this._sender.EventCode != 0) {
            param.Add("e_cd", this._sender.EventCode.ToString());
        }

        return SAManagerBase<AppWWWManager>.Instance
            .callWebAPIAsObservable<API_pvp_getOpponentList.result>(AppWWWManager.API.PVP_GET_OPPONENTLIST, param)
            .DoOnErrorRetryDialog(this.ContentRoot, "通信エラーが発生しました。リトライしますか？")
            .Do(result => {
                // Tips are filled only from the first opponent-list result; a restarted matching
                // keeps the talk view's existing data.
                if (this.isFirst) {
                    this._waitOptionTalkView.Data = WaitOptionNPCTalkDataMapper.ToWaitOptionNPCTalkData(result.tipsInfo, this.Loader);
                    this.isFirst = false;
                }
            })
            .SelectMany(result => {
                // Only the first listed opponent is tried; a null or empty list makes this client
                // host its own battle.
                if (result.opponentUserInfo != null && result.opponentUserInfo.Count > 0) {
                    return this.JoinSequenceFactory(result.opponentUserInfo[0].bID);
                }
                else {
                    return this.StartGameSequenceFactory();
                }
            });
    }

    /// <summary>
    /// Joins another player's battle as guest. An error code offers leaving or searching again;
    /// success records the battle ID, marks this client as not the owner and starts the game.
    /// </summary>
    private IObservable<Unit> JoinSequenceFactory(int battleID) {
        return SAManagerBase<AppWWWManager>.Instance
            .callWebAPIAsObservable<API_pvp_joinGame.result>(AppWWWManager.API.PVP_JOIN_GAME, new Dictionary<string, string>() {
                { "b_id", battleID.ToString() }
            })
            .ForEachAsync(result => {
                if (result.errorCd != 0) {
                    // Yes leaves the page once it is current and idle; no restarts the whole
                    // matching sequence from the opponent list.
                    Action<bool> action = isYes => {
                        if (isYes) {
                            SAUtility.waitConditionsComplete(() => this.ContentRoot.IsStateIdle && this.ContentRoot.IsCurrent(this), this.ContentRoot.BackPage);
                        }
                        else {
                            // マッチングからやり直し
                            this.MatchingSequenceFactory()
                                .Subscribe()
                                .AddTo(this)
                                .AddTo(this._disposable);
                        }
                    };
                    UIPageCommon_YesNoDialog.openDialog(this.ContentRoot, "対戦相手が見つかりませんでした", "もう一度対戦相手を探しますか？", string.Empty, action, "退室する");
                    return;
                }

                this._battleData.SetBattleID(battleID);
                this._battleData.IsOwner = false;
                this._isOnTheCase = result.isOnTheCase == 1;
                this._isRival = result.isRival == 1;
                this._isSuccession = result.isSuccession == 1;
                // In the join result, the join fields describe this client and the plain fields
                // describe the host, so player and enemy are swapped compared with
                // JoinWaitSequenceFactory.
                this._playerHeroFilePath = result.joinHeroFilePath;
                this._enemyHeroFilePath = result.heroFilePath;

                this.StartGame(result.rndSeed, result.joinUserInfo, result.userInfo, result.joinDeckName, result.deckName);
            })
            .DoOnErrorRetryDialog(this.ContentRoot, "通信エラーが発生しました。リトライしますか？");
    }

    /// <summary>
    /// Hosts a new battle. No map code is sent here, only the battle division, the arena, an
    /// optional password with its deck division and a non-zero event.
    /// </summary>
    private IObservable<Unit> StartGameSequenceFactory() {
        var param = new Dictionary<string, string>();
        param.Add("b_div", ((int)AppCommon.BT_DIVISION.BATTLE).ToString());
        param.Add("a_cd", this._sender.ArenaCode.ToString());
        if (!this._sender.Password.IsNullOrEmpty()) {
            param.Add("password", this._sender.Password);
            param.Add("d_div", ((int)(this._sender.IsUseProvisionDeck ? AppCommon.DECK_DIVISION.PROVISION : AppCommon.DECK_DIVISION.PLAYER)).ToString());
        }

        if (this._sender.EventCode != 0) {
            param.Add("e_cd", this._sender.EventCode.ToString());
        }

        return SAManagerBase<AppWWWManager>.Instance
            .callWebAPIAsObservable<API_pvp_startGame.result>(AppWWWManager.API.PVP_STARTGAME, param)
            .ForEachAsync(result => {
                // Marks this client as owner and saves the new battle ID before polling, so
                // join-wait and the cancel request read it from _battleData.
                this._battleData.IsOwner = true;
                this._battleData.SetBattleID(result.bID);
                this._battleData.Save("BATTLEINFO");
            })
            .DoOnErrorRetryDialog(this.ContentRoot, "通信エラーが発生しました。リトライしますか？")
            .SelectMany(_ => this.JoinWaitSequenceFactory());
    }

    /// <summary>
    /// Polls join-wait for the hosted battle. Its battle ID is read when this method runs, which is
    /// after the start-game result has stored it.
    /// </summary>
    private IObservable<Unit> JoinWaitSequenceFactory() {
        var api = SAManagerBase<AppWWWManager>.Instance
            .callWebAPIAsObservable<API_pvp_joinWait.result>(AppWWWManager.API.PVP_JOIN_WAIT, new Dictionary<string, string>() {
                { "b_id", this._battleData.BTID.ToString() }
            });

        // The first lambda marks a result that ends the polling: an opponent uid above 0 or any
        // error code. The second takes the wait before the next request from the result's polling
        // seconds, so a polling of 3 waits three seconds.
        return api
            .ConditionalRetry(
                result => result.uid > 0 || result.errorCd != 0,
                result => TimeSpan.FromSeconds(result.polling))
            .ForEachAsync(result => {
                // Errors offer the same leave-or-search-again choice as a failed join.
                if (result.errorCd != 0) {
                    Action<bool> action = isYes => {
                        if (isYes) {
                            // 退室
                            SAUtility.waitConditionsComplete(() => this.ContentRoot.IsStateIdle && this.ContentRoot.IsCurrent(this), this.ContentRoot.BackPage);
                        }
                        else {
                            // マッチングからやり直し
                            this.MatchingSequenceFactory()
                                .Subscribe()
                                .AddTo(this)
                                .AddTo(this._disposable);
                        }
                    };
                    UIPageCommon_YesNoDialog.openDialog(this.ContentRoot, "対戦相手が見つかりませんでした", "もう一度対戦相手を探しますか？", string.Empty, action, "退室する");
                    return;
                }

                // As host, the plain fields describe this client and the join fields the opponent;
                // the battle ID was already set when the battle was created.
                this._isOnTheCase = result.isOnTheCase == 1;
                this._isRival = result.isRival == 1;
                this._isSuccession = result.isSuccession == 1;
                this._playerHeroFilePath = result.heroFilePath;
                this._enemyHeroFilePath = result.joinHeroFilePath;
                this.StartGame(result.rndSeed, result.userInfo, result.joinUserInfo, result.deckName, result.joinDeckName);
            })
            .DoOnErrorRetryDialog(this.ContentRoot, "通信エラーが発生しました。リトライしますか？");
    }
        
    /// <summary>
    /// Shared finish of the host, guest and failed-cancel paths. It saves the battle data and
    /// builds both players' display info for the Vs page. Once resources are loaded, it plays the
    /// battle music, records the Adjust event for players past the tutorial, and starts the
    /// matching movie after both the footer slide and the talk view's close have finished.
    /// </summary>
    private void StartGame(int rndSeed, API_common.userInfo playerInfo, API_common.userInfo enemyInfo, string playerDeckName, string enemyDeckName) {
        this._battleData.Save("BATTLEINFO");

        this._playerInfo = MatchingPlayerInfoMapper.ToMatchingPlayerInfo(playerInfo, playerDeckName, this.Loader);
        this._enemyInfo = MatchingPlayerInfoMapper.ToMatchingPlayerInfo(enemyInfo, enemyDeckName, this.Loader);

        SAUtility.waitConditionsComplete(() => this.Loader.IsLoadEnd, () => {
            SAAudioManager.Play("RES_ID_BGM_PVP_LOCALBATTLE");

            // アドジャスト計測_ピーブイピー
            if (SAManagerBase<AppTutorialManager>.Instance.IsTutorialEnd) {
                Adjust.saTrackEvent(this._sender.IsFrendBattle ? Adjust.ADJUST_EVENT_PVP_FREE : Adjust.ADJUST_EVENT_PVP_OFFICIAL);
            }

            var isTalkViewCloseEnd = false;
            var isFinishTween = false;
            // The close callback is set before IsMatching is switched on, so it is already in
            // place if that switch closes the view.
            this._waitOptionTalkView.OnClose = () => isTalkViewCloseEnd = true;
            // Slides the footer down to y = -640 over 0.5 s with a cubic ease-in.
            ObservableTweener.Vector3Tweener(this._footerObject.transform.localPosition, new Vector3(0f, -640f), 0.5f, SATweenCalculator.EaseType.easeInCubic)
                .Subscribe(tweenValue => this._footerObject.transform.localPosition = tweenValue, () => isFinishTween = true);

            // 画面下部の会話ウィンドウのアニメーションが終了したら、マッチング演出シーケンスに入る
            this._waitOptionTalkView.IsMatching = true;
            // Both flags must be true, so the movie waits for whichever of the two animations
            // finishes last.
            SAUtility.waitConditionsComplete(() => isTalkViewCloseEnd && isFinishTween, () => {
                this._lwfObject.GotoAndPlayMovie("_root", "Matching_set", false);
            });
        });
    }

    #region ContentsBase

    protected override void OnShowStart() {
        // The global navigation is hidden both when the page first shows and when it resumes from
        // another page.
        SAManagerBase<AppGNaviStaticParam>.Instance.SetDrawMode(AppGNaviStaticParam.DRAW_MODE.HIDE);
        base.OnShowStart();
    }

    protected override void OnResumeStart() {
        SAManagerBase<AppGNaviStaticParam>.Instance.SetDrawMode(AppGNaviStaticParam.DRAW_MODE.HIDE);
        base.OnResumeStart();
    }

    #endregion
    #endregion
}
