/*
 * Shared base for the message list dialogs. Reload calls the bbs getMessageList web API with a
 * LoadInfo's parameters and maps the entries to MessageInfo. It links entries by the same owner
 * and then fills a scroll view with one cell per message. Subclasses choose the LoadInfo, the cell
 * prefab and when to reload; the base owns the scroll view and the per-load subscriptions. Tapping
 * a cell opens the detail page, and tapping its favorite button toggles that message's favorite
 * state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using WeldaNex;
using UniRx;

public abstract class UIPageMessageDialog_MessageView_Base : UIAnimatorPageAppBase {

    [SerializeField]
    private UITemplate_ScrollViewGenerator _scrollViewGenerator;

    /// <summary>
    /// Holds the owner-sync subscriptions of the latest load; it is disposed and replaced on each
    /// Reload so links between messages of an older list stop working.
    /// </summary>
    private CompositeDisposable _disposable;

    /// <summary>
    /// Sent to the API as its int value, so member order must match the server codes noted beside
    /// each member.
    /// </summary>
    public enum OrderDiv {
        Latest,     //00     新しい順
        Fovorite    //01     値の高い順
    }

    /// <summary>
    /// Also sent as its int value; reordering or inserting members changes the request sent to the
    /// server.
    /// </summary>
    public enum RequestDiv {
        FromTarget,     //00     差出人取得
        ToTarget,       //01     宛先取得
        FromTargetAndToTarget,     //02     差出人取得(宛先もあれば取得)
        TimeLine,     //03     自分宛の情報取得
        Fovorite,     //04
    }

    protected UIPageMessageDialog_MessageView_Base() {
        
    }

    //===========================================================================
    // Method.
    //===========================================================================
    //---------------------------------------------------------------------------
    // Public Method.
    //---------------------------------------------------------------------------
    public void Reload(string cellResID, string scrollBarResID, LoadInfo loadInfo) {
        // A null LoadInfo is rejected up front, before any subscription is disposed or request is
        // built.
        if (loadInfo == null) {
            throw new Exception("loadInfoがnullです");
        }

        // The API result callback assigns this and the GenerateScrollView lambda reads it; both
        // capture the same variable, so the lambda sees whatever list has been assigned when it
        // runs.
        List<MessageInfo> resultList = null;

        if (_disposable != null) {
            _disposable.Dispose();
            _disposable = null;
        }

        _disposable = new CompositeDisposable();

        // The request parameters are read from loadInfo when the sequence is built, and the enums
        // are sent as ints.
        var loadSequence = new LoadSequenceHandler(ContentRoot, () => GenerateScrollView(cellResID, scrollBarResID, resultList), new ILoadSequenceHandler[]{
            new WebAPICallHandler<API_bbs_getMessageList.result>(new Dictionary<string, string>(){
                { "bbs_type", ((int)loadInfo.BbsType).ToString() },
                { "target_cd", loadInfo.TargetCd.ToString() },
                { "request_div", ((int)loadInfo.RequestDiv).ToString() },
                { "order_div", ((int)loadInfo.OrderDiv).ToString() },
            }, result => {
                resultList = result.BbsList.Select(info =>
                    MessageInfoMapper.ToMessageInfo(info, loadInfo.BbsType, result.TARGET_NAME, Loader)
                ).ToList();
                
                //お気に入り状態、ブロック状態で同じユーザーの情報をできる限り反映させる
                resultList.GroupBy(info => info.OwnerID).ForEach(group => {
                    // Within each owner group, a change of IsCanBlock on any post is copied to the
                    // others, so blocking from one of three posts by the same owner updates the
                    // other two. Only entries that differ are written, so any change event a write
                    // raises finds nothing left to copy.
                    Observable.Merge(group.Select(info => info.OnChangeIsCanBlockObservable))
                        .Subscribe(isCanBlock => {
                            group.Where(info => info.IsCanBlock != isCanBlock).ForEach(info => {
                                info.IsCanBlock = isCanBlock;
                            });
                        }).AddTo(_disposable);

                    // The same copying applies to follow status, so following from one post shows
                    // on every post by that owner in this list.
                    Observable.Merge(group.Select(info => info.OnChangeOwnerFollowStatus))
                        .Subscribe(followState => {
                            group.Where(info => info.OwnerFollowStatus != followState).ForEach(info => {
                                info.OwnerFollowStatus = followState;
                            });
                        }).AddTo(_disposable);
                });
            } , ContentRoot),
        });

        loadSequence.StartSequence();
    }

    //===========================================================================
    // Private Method.
    //===========================================================================
    //---------------------------------------------------------------------------
    // Private Method.
    //---------------------------------------------------------------------------
    private void GenerateScrollView(string cellResID, string scrollBarResID, List<MessageInfo> messageInfoList) {
        // The generator takes untyped objects, hence the Cast; the prefab and sprite are taken
        // from the Loader and must already have been requested by the subclass.
        _scrollViewGenerator.SetUp(Loader.Get<GameObject>(cellResID), messageInfoList.Cast<object>().ToList(), Loader.Get<SAResourceManager.SpritePair>(scrollBarResID));
        _scrollViewGenerator.ScrollCellGenerator.CellList.Select(cell => cell as UIObject_MessageCell).ForEach(cell => {
            // Each subscription is tied to both the cell and the page, so it ends when either one
            // is destroyed.
            cell.OnClickCellButtonObservable.Subscribe(OnClickCellButton).AddTo(cell).AddTo(this);
            cell.OnClickFavoriteButtonObservable.Subscribe(OnClickFavoriteButton).AddTo(cell).AddTo(this);
        });
    }

    /// <summary>
    /// Opens the detail page for a tapped message only while the content manager is idle, so taps
    /// during a page transition are ignored.
    /// </summary>
    private void OnClickCellButton(MessageInfo messageInfo) {
        //IDLE状態以外では動作させない
        if (ContentRoot.IsStateIdle == false)
            return;

        ContentRoot.PageOpen("RES_ID_UIPageMessageDialog_ShowDetail", new UIPageMessageDialog_ShowDetail.Sender(messageInfo), true);
    }

    private void OnClickFavoriteButton(MessageInfo messageInfo) {
        messageInfo.SwitchFovorite(ContentRoot);
    }

    /// <summary>
    /// Immutable request parameters for one list: the board type and target code, a display name
    /// used when opening the write page, and how messages are selected and ordered.
    /// </summary>
    public class LoadInfo {
        public LoadInfo(MessageTargetCodeDiv bbsType, int targetCd, string targetName, RequestDiv requestDiv, OrderDiv orderDiv) {
            BbsType = bbsType;
            TargetCd = targetCd;
            TargetName = targetName;
            RequestDiv = requestDiv;
            OrderDiv = orderDiv;
        }

        public MessageTargetCodeDiv BbsType { get; private set; }

        public int TargetCd { get; private set; }

        public string TargetName { get; private set; }

        public RequestDiv RequestDiv { get; private set; }

        public OrderDiv OrderDiv { get; private set; }
    }

}
