/*
 * Shows the users the player has blocked in a scroll view and lets the player unblock them or open
 * a message dialog to them. UIInit loads the cell prefab and then calls Reload. Reload empties the
 * list, fetches the block list from the server and, when the load sequence ends, calls
 * InitBehaviour to fill the scroll view and wire each cell's buttons. An unblock sends a request
 * to the server and shows a dialog, and closing that dialog runs Reload again a frame later, so
 * the fetch-then-wire cycle repeats. An empty list sends the player back to the my-page screen.
 */
using UnityEngine;
using WeldaNex;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;

/// <summary>
/// ブラックリスト画面
/// </summary>
public class UIPageBlackList : UIPageAppBase
{
    private const string RES_ID_UIOBJECT_RIVALCELL = "RES_ID_UIOBJECT_RIVALCELL";

    #region editor
    [SerializeField]
    private UITemplate_ScrollViewGenerator _scrollViewGenerator;
    #endregion

    /// <summary>
    /// Filled by Reload from the server response and read by InitBehaviour; each fetch replaces it
    /// as a whole instead of editing it in place.
    /// </summary>
    private List<RivalUserInfo> _blockUserList = new List<RivalUserInfo>();

    protected override IEnumerator UIInit()
    {
        //ロード待ち
        Loader.Request<GameObject>(RES_ID_UIOBJECT_RIVALCELL);

        // Reload hands the loaded prefab to the scroll view, so it must not run before the loader
        // has finished.
        yield return new WaitWhile(() => !Loader.IsLoadEnd);

        Reload();
    }

    /// <summary>
    /// Runs as the end callback of Reload's load sequence, so _blockUserList already holds the
    /// fresh result; AddTo ties every subscription made here to this page's lifetime.
    /// </summary>
    private void InitBehaviour()
    {
        //----------スクロールビュー更新------------
        _scrollViewGenerator.SetUp(Loader.Get<GameObject>(RES_ID_UIOBJECT_RIVALCELL), this._blockUserList.Cast<object>().ToList());

        // Merges the release-block events of every cell into one stream, so a single subscription
        // serves the whole list and receives the clicked user's info.
        _scrollViewGenerator.ScrollCellGenerator.CellList.Select(cell => (cell as UIObjectRivalCell).OnClickReleaseBlockObservable).Merge().Subscribe(
            rivalInfo =>
            {
                SAUIContentManager contentManager = this.ContentRoot;
                System.Action onLoadInfoSequenceEnd = () =>
                {
                    System.Action routine = () =>
                    {
                        //再リロード
                        SAUtility.callLateNextFlame(() => this.Reload());
                    };

                    //「ブロックを解除しました」ダイアログ
                    UIPageCommon_OkDialog.openDialog(ContentRoot, "ブロック解除", rivalInfo.UserName + "さんのブロックを解除しました", false, routine);
                };

                // Sends the target user ID with del_flg 1 and ignores the response body; the
                // unblocked dialog only appears once this sequence ends.
                LoadSequenceHandler loadSequenceHandler = new LoadSequenceHandler(contentManager, onLoadInfoSequenceEnd, new ILoadSequenceHandler[]{
                        new WebAPICallHandler<API_blacklist_setList.result>(
                            new System.Collections.Generic.Dictionary<string, string>{
                                { "target_uid", rivalInfo.UserID.ToString() },
                                { "del_flg" , 1.ToString() }
                            },
                            (result) =>
                            {
                            },
                            contentRoot : this.ContentRoot
                            )
                    });

                loadSequenceHandler.StartSequence();
            }).AddTo(this);

        _scrollViewGenerator.ScrollCellGenerator.CellList.Select(cell => (cell as UIObjectRivalCell).OnClickBBSButtonObservable).Merge().Subscribe(
            userInfo =>
            {
                UIPageMessageDialog_MessageView_BBS.OpenDialog(this.ContentRoot, new MessageTargetInfo(MessageTargetCodeDiv.User, userInfo.UserID, userInfo.UserName));
            }).AddTo(this);
    }

    private void Reload()
    {
        //----------データ取得------------

        _scrollViewGenerator.SetUp(Loader.Get<GameObject>(RES_ID_UIOBJECT_RIVALCELL), Enumerable.Empty<object>().ToList());
        // The scroll view is emptied before the request, so cells from the previous fetch are not
        // shown while the new list loads.
        LoadSequenceHandler loadSequenceHandler = new LoadSequenceHandler(ContentRoot, this.InitBehaviour,
        new ILoadSequenceHandler[]{
            new WebAPICallHandler<API_blacklist_getList.result>(
                new System.Collections.Generic.Dictionary<string, string>{
                },
                (result) =>
                {
                    _blockUserList = result.UserList.Select(info => RivalInfoMapper.ToRivalInfo(info, true, Loader)).ToList();

                    // With no blocked users there is nothing to show, so closing the OK dialog
                    // moves the player to the my-page screen.
                    if (_blockUserList.Count == 0)
                    {
                        System.Action routine = () =>
                        {
                            //メインへ
                            SAUISystemManager.setScreenChange("RES_ID_UIScreenMypage");
                        };

                        //ブロックユーザーが存在しませんダイアログ
                        UIPageCommon_OkDialog.openDialog(ContentRoot, "ブロックユーザーが存在しません", "現在ブロックしているユーザーが存在しません\nメインページに戻ります。", false, routine);
                    }

                },
                contentRoot : this.ContentRoot
                )
    });

        loadSequenceHandler.StartSequence();
    }

    protected override void UIInitEnd()
    {
        base.UIInitEnd();
    }

    protected override void UIUpdate()
    {
        base.UIUpdate();
    }

    protected override void UIButtonClicked(UIButton btn)
    {
        //処理は無し
    }

    protected override void GNaviSetting()
    {
        SAManagerBase<AppGNaviStaticParam>.Instance.SetDrawMode(AppGNaviStaticParam.DRAW_MODE.GENERAL);

        // From any other scene the back button jumps straight to my-page; inside my-page it just
        // returns to the previous page.
        if (SAManagerBase<SAUISystemManager>.Instance.CurrentSceneName != "RES_ID_UISCREENMYPAGE")
        {
            SAManagerBase<AppGNaviStaticParam>.Instance.SetBackButton_ScreenMoveTarget("RES_ID_UISCREENMYPAGE");
        }
        else
        {
            SAManagerBase<AppGNaviStaticParam>.Instance.SetBackButton_BackPage();
        }
    }
}
