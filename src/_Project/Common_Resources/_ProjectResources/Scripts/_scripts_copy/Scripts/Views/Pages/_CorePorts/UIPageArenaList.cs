/*
 * Shows a list of PvP arenas. UIInit requests two prefabs, fetches the arena list from the web API
 * with a retry dialog on error, and, when a Sender is given, opens the menu's PVP cell. Once all
 * three streams complete, InitBehaviour hands the prefabs and arenas to the list view, and then
 * the bottom panel slides in. Clicking a cell opens the arena detail page. Queued talk entries
 * play one per idle check, and CloseUI reverses the opening sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using AppCommon.LocalResource;
using AppCommon.LocalResource.GameScene;
using LocalResource;
using WeldaNex;
using UniRx;
using UnityEngine;

public class UIPageArenaList : UIPageAppBase
{
    private const string RES_ID_UIOBJECT_ARENA_CELL = "RES_ID_UIOBJECT_ARENACELL";
    private const string RES_ID_UIOBJECT_LOCK_CHAIN = "RES_ID_UIOBJECT_LOCKCHAIN";

    [SerializeField] private UIObject_ArenaListView _arenaListView;
    [SerializeField] private Transform _bottomViewTransform;

    private List<API_common.talkInfo> _tipsTalkList = new List<API_common.talkInfo>();
    private List<ArenaInfo> _arenaInfoList;
    private Sender _sender;
    private API_common.deliveryInfo _deliveryInfo;

    protected override IEnumerator UIInit()
    {
        _sender = GetSenderObject<Sender>();
        // Starts the bottom panel 245 units below its rest position, so the later tween to zero
        // slides it up; CloseUI tweens back to this same offset.
        _bottomViewTransform.localPosition = new Vector3(0, -245, 0);

        // Only queued here; the page waits on Loader.IsLoadEnd before InitBehaviour reads the
        // prefabs with Loader.Get.
        Loader.Request(RES_ID_UIOBJECT_ARENA_CELL);
        Loader.Request(RES_ID_UIOBJECT_LOCK_CHAIN);

        IObservable<Unit> loadArenaListStream = WeldaNex.SAManagerBase<AppWWWManager>.Instance
            .callWebAPIAsObservable<API_pvp_getArenaList.result>(AppWWWManager.API.PVP_GET_ARENA_LIST, new Dictionary<string, string>())
            .DoOnErrorRetryDialog<API_pvp_getArenaList.result, SAWWWManagerBase<AppWWWManager>.CallAPIException>(ContentRoot, "エラーが発生しました。リトライしますか？")
            .Take(1)
            .ForEachAsync(result =>
            {
                // These fields are read by InitBehaviour, which runs only after this stream
                // completes, so they are set by then; Take(1) keeps just the first successful
                // result.
                _arenaInfoList = result.arenaList.Select(arenaInfo => ArenaInfoMapper.ToArenaInfo(arenaInfo, Loader)).ToList();
                _tipsTalkList = result.talkList;
                _deliveryInfo = result.deliveryInfo;
                // On a cost-over error code, after the dialog it waits for ContentRoot to be idle,
                // then moves to the my page screen, or backs out one page if already on that
                // screen.
                DCVS_API_ErrorCodeCheck.DoOnCostOverOpenDialog(ContentRoot, result.errorCd, () => WeldaNex.SAUtility.waitConditionsComplete(() => ContentRoot.IsStateIdle, () =>
                {
                    if (SAManagerBase<SAUISystemManager>.Instance.CurrentSceneName != "RES_ID_UISCREENMYPAGE")
                        SAUISystemManager.setScreenChange("RES_ID_UISCREENMYPAGE");
                    else
                        ContentRoot.BackPage();
                }));
            });

        var loadResourceWait = WeldaNex.SAUtility.waitConditionsCompleteObservable(() => Loader.IsLoadEnd);

        // Building the tween does not start it; it runs only when Concat subscribes after the
        // merge completes, so the slide-in follows data and resource loading.
        var bottomAnimation = _bottomViewTransform.localPosition.Vector3Tweener(Vector3.zero, 0.5f, WeldaNex.SATweenCalculator.EaseType.easeInCirc)
            .ForEachAsync(tweenValue => _bottomViewTransform.localPosition = tweenValue);

        IObservable<Unit> menuCellOpen;
        // Subscribing triggers OpenCell, and because the listener is attached first, the open
        // notification cannot be missed; Take(1) completes on that first notification.
        if (_sender != null)
            menuCellOpen = _sender.MenuView.OnOpenCellObservable
                .Take(1)
                .DoOnSubscribe(() =>
                {
                    _sender.MenuView.OpenCell(UIObject_MyPageMenuView.MENU_CELL_TYPE.PVP);
                });
        else
            menuCellOpen = Observable.Return(Unit.Default);

        // Merge completes only after all three streams complete; InitBehaviour then runs before
        // the bottom animation starts.
        yield return Observable.Merge(menuCellOpen, loadArenaListStream, loadResourceWait)
            .DoOnCompleted(InitBehaviour)
            .Concat(bottomAnimation)
            .ToAwaitableEnumerator();

        yield return null;
    }

    protected override void OnShowStart()
    {
        base.OnShowStart();
    }

    private void InitBehaviour()
    {
        // リソースを渡す
        Loader.Get<GameObject>(RES_ID_UIOBJECT_ARENA_CELL).chain(cellPrefab =>
        {
            _arenaListView.CellPrefab = cellPrefab;
        });
        Loader.Get<GameObject>(RES_ID_UIOBJECT_LOCK_CHAIN).chain(lockPrefab =>
        {
            _arenaListView.LockPrefab = lockPrefab;
        });

        // The view gets a copy, while the detail page below receives this page's own list.
        _arenaListView.ArenaInfoList = _arenaInfoList.ToList();
        _arenaListView.OnClickButtonObservable
            .Subscribe(selectArenaCell => ContentRoot.PageOpen("RES_ID_UIPAGEARENADETAIL", new UIPageArenaDetail.Sender
            {
                ArenaInfo = selectArenaCell.ArenaInfo,
                ArenaInfoList = _arenaInfoList
            }, true));
        // GNavi is reapplied each time the list view reports that it opened.
        _arenaListView.OnOpenObservable.Subscribe(_ => GNaviSetting());
    }

    protected override void UIButtonClicked(UIButton btn)
    {
        // Buttons are matched by their GameObject name.
        switch (btn.name)
        {
            case "BackButton":
                ContentRoot.BackPage();
                break;
            case "TicketViewButton":
                UIPageCommon_ItemList.OpenDialog(ContentRoot, UIPageCommon_ItemList.TAB_DIV.TICKET, UIPageCommon_ItemList.FilterDiv.PvPOnly);
                break;
            case "btGradeView":
                AppSound.PlaySE(AppSound.SEID.BUTTON_OK);
                (ContentRoot as SAUIOverFrameManager).PageOpenOverFrame(
                    "RES_ID_UIPAGEMYPAGEDIALOG_SUPPLIEDPRODUCTINFO", new UIPageMypageDialog_SuppliedProductInfo.Sender
                    {
                        DeliveryInfo = _deliveryInfo
                    });
                break;
        }
    }

    protected override bool OnStateIdle_OtherPageOpenCheck()
    {
        // Plays and removes the first queued talk, returning true so the base check is skipped;
        // with two entries, two idle checks each play one and the third falls through to the base.
        if (_tipsTalkList.Count > 0)
        {
            UIPageTalk_AppTalk.PlayAppTalk(_tipsTalkList[0], ContentRoot);
            _tipsTalkList.Remove(_tipsTalkList[0]);
            return true;
        }
        return base.OnStateIdle_OtherPageOpenCheck();
    }

    protected override IEnumerator CloseUI()
    {
        var isFinishAnimation = false;

        _arenaListView.Close();

        var bottomAnimation = _bottomViewTransform.localPosition.Vector3Tweener(new Vector3(0, -245, 0), 0.3f, SATweenCalculator.EaseType.easeInCirc)
            .ForEachAsync(tweenValue => _bottomViewTransform.localPosition = tweenValue);

        // ToArray waits for both the slide-out and the list view's close before closing the menu
        // cell; SelectMany then waits for the cell's close notification, or continues at once
        // without a Sender.
        Observable.Merge(
                bottomAnimation,
                _arenaListView.OnCloseObservable.Take(1))
            .ToArray()
            .ForEachAsync(_ =>
            {
                if (_sender != null)
                    _sender.MenuView.CloseOpenningCell();
            })
            .SelectMany(_ =>
            {
                if (_sender != null)
                    return _sender.MenuView.OnCloseCellObservable.Take(1);
                else
                    return Observable.Return(Unit.Default);
            })
            .Subscribe(_ => isFinishAnimation = true);
            
        // Keeps the close coroutine running until the whole chain above has finished.
        yield return new WaitWhile(() => !isFinishAnimation);
    }

    /// <summary>
    /// GNavi 設定
    /// </summary>
    protected override void GNaviSetting()
    {
        AppGNaviStaticParam.Instance.SetDrawMode(AppGNaviStaticParam.DRAW_MODE.HERO);

        // The back button returns to the my page screen from any other scene, and otherwise pops
        // one page, the same rule used for the cost-over case.
        if (SAManagerBase<SAUISystemManager>.Instance.CurrentSceneName != "RES_ID_UISCREENMYPAGE")
            AppGNaviStaticParam.Instance.SetBackButton_ScreenMoveTarget("RES_ID_UISCREENMYPAGE");
        else
            AppGNaviStaticParam.Instance.SetBackButton_BackPage();
    }

    /// <summary>
    /// Passed in by the opening page; a null Sender or MenuView path is handled by skipping the
    /// menu cell animations.
    /// </summary>
    public class Sender : SAUIContentBase.SenderBase
    {
        public UIObject_MyPageMenuView MenuView { get; set; }
    }

    private static Dictionary<string, int> bob;
}
