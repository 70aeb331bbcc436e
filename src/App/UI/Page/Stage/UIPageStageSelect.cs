/*
 * Shows the stages of a selected quest and starts the chosen one. UIInit copies the tapped quest
 * cell from the previous page into a local cell and tweens it into place. At the same time it
 * fades in the backdrop, loads the stage list (from the web API, or from tutorial data) and waits
 * for two prefabs; when all of these complete, InitBehaviour wires the list view's click streams.
 * QuestStart routes a stage tap by tutorial step and quest ID. CloseUI plays the cell animation in
 * reverse once the list view reports it has closed.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UniRx;
using System;
using WeldaNex;

/// <summary>ステージ選択ページ</summary>
public class UIPageStageSelect : UIPageAppBase
{
    /// <summary>送りデータ</summary>
    public class Sender : SAUIContentBase.SenderBase
    {
        // Properties.........................................................................
        /// <summary>選択したクエスト情報</summary>
        public UIObject_QuestCell SelectQuestCell { get; set; }

        public int MapCode { get; set; }
    }

    // リソースID

    /// <summary>ステージセル(リソース:UIObject_StageCell)</summary>
    private const string RES_ID_UIOBJECT_STAGE_CELL = "RES_ID_UIOBJECT_STAGECELL";
    /// <summary>参加キャラがnullの時キャラのサムネイル(リソース:UICommonObject_CharacterThumbnail)</summary>
    private const string RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL = "RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL";

    // Properties.........................................................................
    /// <summary>WEBViewボタン用オブジェクト</summary>
    [SerializeField] private GameObject _webviewButtonObject;
    /// <summary>ステージリストビュー</summary>
    [SerializeField] private UIObject_StageListView _stageListView;
    /// <summary>クエストセルビュー</summary>
    [SerializeField] private UIObject_QuestCell _questCell;
    /// <summary>背景フェードパネル</summary>
    [SerializeField] private UIWidget _fadePanel;
    /// <summary>ステージ情報リスト</summary>
    private List<SelectStageInfo> _stageInfoList;
    private List<API_common.charaInfo> _targetCharaInfoList = new List<API_common.charaInfo>();
    private List<API_common.talkInfo> _tipsTalkList = new List<API_common.talkInfo>();
    /// <summary>送りデータ</summary>
    private Sender _sender;


    // Methods.........................................................................
    /// <summary>初期化のコルーチン メソッドをオーバーライド</summary>
    protected override IEnumerator UIInit()
    {
        // 送りデータ取得
        _sender = GetSenderObject<Sender>();

        // The button is shown only when the selected quest has a web view URL; WebViewButton in
        // UIButtonClicked opens that same URL.
        _webviewButtonObject.SetActive(!SAUtility.IsNullOrEmpty(_sender.SelectQuestCell.QuestInfo.WebViewURL));

        yield return null;

        // リソースのロード構築
        Loader.Request(RES_ID_UIOBJECT_STAGE_CELL);
        // Both prefabs are read with Loader.Get in InitBehaviour, which runs only after
        // loadResourceWait sees Loader.IsLoadEnd.
        Loader.Request(RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL);

        // クエストセルビューの座標とサイズをリセット
        Vector3 cellTargetPosition = _questCell.CacheTransform.position;
        // Start values come from the cell tapped on the previous page and targets from this page's
        // own cell layout. The local cell is snapped to the start values and then tweened back to
        // its layout.
        Vector3 cellStartPosition = _sender.SelectQuestCell.CacheTransform.position;
        Vector3 cellTargetScale = _questCell.CacheTransform.localScale;
        Vector3 cellStartScale = _sender.SelectQuestCell.CacheTransform.localScale;
        _questCell.CacheTransform.position = cellStartPosition;
        _questCell.CacheTransform.localScale = cellStartScale;
        // The copy takes the same lock prefab and quest data so it looks like the tapped cell.
        _questCell.LockPrefab = _sender.SelectQuestCell.LockPrefab;
        _questCell.QuestInfo = _sender.SelectQuestCell.QuestInfo;
        _questCell.CacheGameObject.SetActive(true);
        // The source cell is hidden in a deferred callback rather than here. The copy already sits
        // at the source's position and scale, so swapping one for the other does not change what
        // is shown.
        SAUtility.callLateNextFlame(() => {
            _sender.SelectQuestCell.CacheGameObject.SetActive(false);
        });

        // アニメーション
        IObservable<Unit> fadeAnimation =
            ObservableTweener.FloatTweener(0f, 1f, 0.4f, SATweenCalculator.EaseType.spring)
            .ForEachAsync(tweenValue =>
        {
            // Backdrop alpha goes from 0 to 1 over 0.4 s, the same duration as the cell move and
            // scale.
            _fadePanel.alpha = tweenValue;
        });
        IObservable<Unit> moveAnimation =
            ObservableTweener.Vector3Tweener(cellStartPosition, cellTargetPosition, 0.4f, SATweenCalculator.EaseType.easeOutExpo)
            .ForEachAsync(tweenValue =>
        {
            _questCell.CacheTransform.position = tweenValue;
        });
        IObservable<Unit> scaleAnimation =
            ObservableTweener.Vector3Tweener(cellStartScale, cellTargetScale, 0.4f, SATweenCalculator.EaseType.easeOutExpo)
            .ForEachAsync(tweenValue =>
        {
            _questCell.CacheTransform.localScale = tweenValue;
        });


        // リソースのロード
        //      クエストIDに紐づくステージクエスト一覧情報 API
        IObservable<Unit> loadStageList = Observable.Empty<Unit>();
        // Outside the tutorial, stages come from the stage-list API keyed by map code; in the
        // tutorial they come from the tutorial manager's stored result.
        if (!(SAManagerBase<AppTutorialManager>.Instance.IsTutorialMode)) {
            loadStageList =
                SAManagerBase<AppWWWManager>.Instance.callWebAPIAsObservable<API_quest_getStageList.result>(AppWWWManager.API.QUEST_GETSTAGELIST,
                new Dictionary<string, string> { { "map_code", _sender.MapCode.ToString() } })
            .DoOnErrorRetryDialog(ContentRoot, "エラーが発生しました。リトライしますか？")
            .Take(1)
            .ForEachAsync(result =>
            {
                // リソースのロード構築
                _stageInfoList = result.stageList.Select(stageInfo => SelectStageInfoMapper.ToSelectStageInfo( stageInfo, Loader )).ToList();

                // Stages without a capture character are dropped. The list is searched by CHARA_ID
                // for thumbnail taps and is handed to the confirmation page.
                _targetCharaInfoList = result.stageList.Select(stageInfo => stageInfo.CAPTURE_CHARA_INFO).Where(charaInfo => charaInfo != null).ToList();
                // Replaces the empty initial list; OnStateIdle_OtherPageOpenCheck consumes it one
                // entry per call.
                _tipsTalkList = result.talkList;

                // Once the root is idle, this plays the first tip talk, if any; the bool result is
                // not used here.
                SAUtility.waitConditionsComplete(() => ContentRoot.IsStateIdle, () =>
                {
                    OnStateIdle_OtherPageOpenCheck();
                });

                // The helper receives the API error code and a callback that leaves this page once
                // the root is idle.
                DCVS_API_ErrorCodeCheck.DoOnCostOverOpenDialog(ContentRoot, result.errorCd, () =>
                {
                    SAUtility.waitConditionsComplete(() => ContentRoot.IsStateIdle, () =>
                    {
                        ContentRoot.BackPage();
                    });
                });
            });
        } else {
            // The item list button is hidden during the tutorial.
            setButtonActive("btItemList", false);
            // Only stages of this quest are kept, by integer division of the stage code: stage
            // code 12345 / 100 = 123, so it is kept only when the quest ID is 123.
            _stageInfoList = SAManagerBase<AppTutorialManager>.Instance.getAPIStageListResult.stageList.Where(stg => stg.QUEST_STAGE_CODE / 100 == _questCell.QuestInfo.QuestID).Select(stageInfo => SelectStageInfoMapper.ToSelectStageInfo(stageInfo, Loader)).ToList();
            _tipsTalkList = SAManagerBase<AppTutorialManager>.Instance.getAPIStageListResult.talkList;
        }

        // リソースのロード待ち
        IObservable<Unit> loadResourceWait =
            SAUtility.waitConditionsCompleteObservable(() => Loader.IsLoadEnd);

        // 同時処理
        Observable.Merge(
            fadeAnimation, moveAnimation, scaleAnimation,
            loadStageList,
            loadResourceWait
        ).DoOnCompleted(() => InitBehaviour()).Subscribe();
    }


    /// <summary>開始演出が完了した時のイベント メソッドをオーバーライド</summary>
    protected override void OnShowStart()
    {
        base.OnShowStart();
        // The back button stays disabled until GNaviSetting sets it to BackPage, which happens
        // when the list view opens.
        SAManagerBase<AppGNaviStaticParam>.Instance.SetBackButton_Disable();
    }


    /// <summary>アイドル時に会話を再生するチェック メソッドをオーバーライド</summary>
    protected override bool OnStateIdle_OtherPageOpenCheck()
    {
        // Each call plays and removes one talk and returns true; once the list is empty, the
        // decision falls to the base class.
        if (_tipsTalkList.Count > 0) {
            UIPageTalk_AppTalk.PlayAppTalk(_tipsTalkList[0], ContentRoot);
            _tipsTalkList.Remove(_tipsTalkList[0]);
            return true;
        } else {
            return base.OnStateIdle_OtherPageOpenCheck();
        }
    }


    /// <summary>動作初期処理</summary>
    private void InitBehaviour()
    {
        // ステージリストビューにリソースを渡す
        SAUtility.chain(Loader.Get<GameObject>(RES_ID_UIOBJECT_STAGE_CELL), cellPrefab => {
            _stageListView.CellPrefab = cellPrefab;
        });
        // The list view receives the stage infos built in UIInit, so this must run after loading
        // completes.
        _stageListView.StageInfoList = _stageInfoList;
        _stageListView.ThumbnailPrefab = Loader.Get<GameObject>(RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL);
        
        // ThrottleFirst lets the first tap through and ignores further taps for 0.5 s, so a double
        // tap cannot start the quest twice.
        _stageListView.OnClickStageButtonObservable
            .ThrottleFirst(TimeSpan.FromSeconds(0.5))
            .Subscribe(stageInfo =>
        {
            SAAudioManager.Play("RES_ID_SE_UI_Button_Main");
            QuestStart(stageInfo);
        });
        // 詳細アイコンクリック
        _stageListView.OnClickDetailButtonObservable.Subscribe(stageInfo =>
        {
            SAAudioManager.Play("RES_ID_SE_UI_Button_Selecting");
            // Opens over the current frame when the root supports it, otherwise as a normal page.
            if (ContentRoot is SAUIOverFrameManager) {
                (ContentRoot as SAUIOverFrameManager).PageOpenOverFrame("RES_ID_UIPAGESTAGECHALLENGE", new UIPageStageChallenge.Sender(stageInfo));
            } else {
                ContentRoot.PageOpen("RES_ID_UIPAGESTAGECHALLENGE", new UIPageStageChallenge.Sender(stageInfo));
            }
        });
        // サムネイルのクリックイベント
        _stageListView.OnClickThumbnailObservable.Subscribe(info =>
        {
            // A character that is not in _targetCharaInfoList (no match) gives null, and the tap
            // is then ignored.
            API_common.charaInfo targetCharaInfo = _targetCharaInfoList.FirstOrDefault(i => i.CHARA_ID == info.CharaID);
            if (targetCharaInfo != null) {
                SAAudioManager.Play("RES_ID_SE_UI_TextCursor");
                UIPageCommon_ServantDetail.openServantDetail_charaInfo(ContentRoot, targetCharaInfo, true, false, "", true, false, false);
                SAManagerBase<AppTutorialManager>.Instance.Focus.Remove("");
            }
        });
        _stageListView.OnClickSkinThumbnailObservable.Subscribe(info =>
        {
            // The full image page only needs the skin's file path.
            UIPageOther_LibraryFullImage.Sender sender = new UIPageOther_LibraryFullImage.Sender();
            sender.FILE_PATH = info.FILE_PATH;
            (ContentRoot as SAUIOverFrameManager).PageOpenOverFrame("RES_ID_UIPAGEOTHER_LIBRARYFULLIMAGE", sender);
        });
        _stageListView.OnOpenObservable.Subscribe(_ =>
        {
            GNaviSetting();
            // Back-by-tapping-the-quest-cell is armed only after the list opens, and not at
            // tutorial step S0070_QUEST. Take(1) limits each subscription to one BackPage, and
            // AddTo(this) ties it to this component.
            if (!SAManagerBase<AppTutorialManager>.Instance.IsTutorialMode || SAManagerBase<AppTutorialManager>.Instance.NowStep != AppTutorialManager.STEP.S0070_QUEST) {
                _questCell.OnClickButtonObservable.Take(1).Subscribe(info => {
                    ContentRoot.BackPage();
                }).AddTo(this);
            }
        });
    }

    /// <summary>
    /// Routes a stage tap in order: the tutorial step with its stage advances the tutorial; the
    /// four listed quest IDs go straight to battle after the novice mission API call; quest 9701
    /// plays a fixed talk; every other quest opens the confirmation page.
    /// </summary>
    public void QuestStart(SelectStageInfo stageInfo)
    {
        if (SAManagerBase<AppTutorialManager>.Instance.IsSameStep(AppTutorialManager.STEP.S0070_QUEST) && stageInfo.StageID == 900310) {
            SAManagerBase<AppTutorialManager>.Instance.CallNextStep(ContentRoot);
            return;
        } else if (_questCell.QuestInfo.QuestID == 9801 ||
                   _questCell.QuestInfo.QuestID == 9003 ||
                   _questCell.QuestInfo.QuestID == 9004 ||
                   _questCell.QuestInfo.QuestID == 9601) {
            string scenarioResID = string.Empty;
            // The ID is built as "RES_ID_STORY" + ScenarioID + "_OP_JSON" (ScenarioID "12" gives
            // "RES_ID_STORY12_OP_JSON"). It is used only if that resource is registered; otherwise
            // the game screen opens directly.
            if (!string.IsNullOrEmpty(stageInfo.ScenarioID) && SAResourceManager.HasResourceID("RES_ID_STORY" + stageInfo.ScenarioID + "_OP_JSON")) {
                scenarioResID = "RES_ID_STORY" + stageInfo.ScenarioID + "_OP_JSON";
            }
            // The screen changes only in the callback, after the mission API call.
            SAManagerBase<AppNoviceMissionManager>.Instance.CallNovicMissionAPI(AppNoviceMissionManager.STEP.BATTLE, stageInfo.StageID, () => {
                if (!string.IsNullOrEmpty(scenarioResID)) {
                    UIPageTalk_AppTalk.Sender sender = new UIPageTalk_AppTalk.Sender(scenarioResID, "RES_ID_UISCREENMAINGAME", stageInfo);
                    SAUISystemManager.setScreenChange("RES_ID_UIScreenTalkStory", "RES_ID_UIPAGETALK_STORYLWFBACK", sender, true);
                } else {
                    SAUISystemManager.setScreenChange("RES_ID_UISCREENMAINGAME", true);
                }
            });
        } else if (_questCell.QuestInfo.QuestID == 9701) {
            // This talk is fixed and does not use stageInfo.
            UIPageTalk_AppTalk.Sender sender = new UIPageTalk_AppTalk.Sender("RES_ID_S0150_01_TALK_JSON", "RES_ID_UISCREENSTAGEPROGRESS");
            SAUISystemManager.setScreenChange("RES_ID_UIScreenTalkStory", sender);
        } else {
            (ContentRoot as SAUIOverFrameManager).PageOpenOverFrame("RES_ID_UIPageStageConfirmation", new UIPageStageConfirmation.Sender() {
                StageInfo = stageInfo, MapCode = _sender.MapCode, CharaInfoList = _targetCharaInfoList
            });
        }
    }


    /// <summary>終了演出が開始した時のイベント メソッドをオーバーライド</summary>
    protected override void OnCloseStart()
    {
        // Base close handling runs first, then the transition sound plays.
        base.OnCloseStart();

        SAAudioManager.Play("RES_ID_SE_UI_Transition");

        // 不要なアセットの開放
        Resources.UnloadUnusedAssets();
		// A full collection follows the unload to reclaim memory from this page's assets.
		System.GC.Collect();
    }


    /// <summary>親クラスの値をセットしたら呼ばれる</summary>
    protected override void GNaviSetting()
    {
        SAManagerBase<AppGNaviStaticParam>.Instance.SetDrawMode(AppGNaviStaticParam.DRAW_MODE.HERO);
        SAManagerBase<AppGNaviStaticParam>.Instance.SetBackButton_BackPage();
    }


    /// <summary>ボタンイベントが発生した時に呼ばれる通知イベントメソッド</summary>
    protected override void UIButtonClicked(UIButton btn)
    {
        // Buttons are told apart by GameObject name; names not listed here are ignored.
        switch (btn.name)
        {
            case "BackButton":				// もどる
                ContentRoot.BackPage();
				break;

            case "btItemList":
                UIPageCommon_ItemList.OpenDialog(ContentRoot, UIPageCommon_ItemList.TAB_DIV.TICKET, UIPageCommon_ItemList.FilterDiv.ExpeditionOnly);
                break;

            case "WebViewButton":
                UIPageCommon_WebViewDialog.openDialog(ContentRoot, _sender.SelectQuestCell.QuestInfo.WebViewURL);
                break;
        }
    }


    /// <summary>
    /// Mirrors UIInit: the local cell tweens from where it is back onto the source cell, over a
    /// third of the opening time.
    /// </summary>
    protected override IEnumerator CloseUI()
    {
        // クエストセルビューの座標とサイズ
        Vector3 cellTargetPosition = _sender.SelectQuestCell.CacheTransform.position;
        Vector3 cellStartPosition = _questCell.CacheTransform.position;
        Vector3 cellTargetScale = _sender.SelectQuestCell.CacheTransform.localScale;
        Vector3 cellStartScale = _questCell.CacheTransform.localScale;
        // Restores the source cell's quest data on the copy before it animates back.
        _questCell.QuestInfo = _sender.SelectQuestCell.QuestInfo;

        // アニメーション
        IObservable<Unit> fadeAnimation =
            ObservableTweener.FloatTweener(1f, 0f, 0.4f / 3, SATweenCalculator.EaseType.spring)
            .ForEachAsync(tweenValue =>
        {
            // Backdrop alpha goes from 1 to 0 over 0.4 / 3 ≈ 0.133 s.
            _fadePanel.alpha = tweenValue;
        });
        IObservable<Unit> moveAnimation =
            ObservableTweener.Vector3Tweener(cellStartPosition, cellTargetPosition, 0.4f / 3, SATweenCalculator.EaseType.easeOutExpo)
            .ForEachAsync(tweenValue =>
        {
            _questCell.CacheTransform.position = tweenValue;
        });
        IObservable<Unit> scaleAnimation =
            ObservableTweener.Vector3Tweener(cellStartScale, cellTargetScale, 0.4f / 3, SATweenCalculator.EaseType.easeOutExpo)
            .ForEachAsync(tweenValue =>
        {
            _questCell.CacheTransform.localScale = tweenValue;
        });

        // Set when the merged animations complete; the coroutine polls it below.
        bool isFinishAnimation = false;
        // The close animations start only after the list view's first close notification.
        _stageListView.OnCloseObservable.Take(1).SelectMany(_ => {
            return Observable.Merge(
                    fadeAnimation, moveAnimation, scaleAnimation)
                .DoOnCompleted(() =>
                {
                    isFinishAnimation = true;
                    // The source cell is shown again only after the copy has landed on it,
                    // reversing the hide done in UIInit.
                    _sender.SelectQuestCell.CacheGameObject.SetActive(true);
                });
        }).Subscribe();

        // The subscription above is made before Close, so a close notification raised during Close
        // is still received.
        _stageListView.Close();
        
        // The page's close coroutine does not finish until the reverse animation has completed.
        yield return new WaitWhile(() => !isFinishAnimation);
    }
}
