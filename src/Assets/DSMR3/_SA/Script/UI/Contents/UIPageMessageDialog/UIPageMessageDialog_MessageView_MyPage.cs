/*
 * Shows the player's own message board hub with five tabs: the open world board, the emblem board,
 * comments to the player, the player's own post history, and posts by followed users. OpenDialog
 * hands in a count of comments to the player, shared with the caller, and an observable of scale
 * values that animates the count badge. UIInit loads resources and asks the bbs getAddressInfo API
 * for the emblem board's target. It then builds a LoadInfo and a description for each tab. A
 * single tab property drives the list reload, the description text and the clearing of the count
 * when the to-me tab opens.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using WeldaNex;
using UniRx;

/// <summary>
/// マイページ / 書き込み履歴ダイアログ
/// </summary>
public class UIPageMessageDialog_MessageView_MyPage : UIPageMessageDialog_MessageView_Base {
    //---------------------------------------------------------------------------
    // GUI Define.
    //---------------------------------------------------------------------------
    private const string RES_ID_SCROLL_BAR = "RES_ID_COMMONUI_DECO_SCROLL_01";
    private const string RES_ID_UIOBJECT_MESSAGECELL = "RES_ID_UIOBJECT_MESSAGECELL";
    private const string RES_ID_UIOBJECT_MESSAGECELL_HISTORY = "RES_ID_UIOBJECT_MESSAGECELL_HISTORY";
    private const string RES_ID_DIALOG = "RES_ID_UIPAGEMESSAGEDIALOG_MESSAGEVIEW_MYPAGE";

    /// <summary>
    /// Holds the count property and the tween stream from OpenDialog; both are subscribed in
    /// UIInit.
    /// </summary>
    private Sender _sender;

    //------------------------
    // GUI変数.
    //------------------------
    [SerializeField]
    private UILabel _toMeBBSCommentCountLabel;

    [SerializeField]
    private GameObject _selectCorsor;

    [SerializeField]
    private UILabel _descriptionLabel;

    /// <summary>
    /// Request parameters per tab; these are built only after the address lookup, because the
    /// Embrem entry needs its target code and name.
    /// </summary>
    private Dictionary<TabMode, LoadInfo> _tabLoadMode;
    /// <summary>
    /// Description shown above the list for each tab, with the same keys as _tabLoadMode.
    /// </summary>
    private Dictionary<TabMode, string> _tabDescriptionText;

    private enum TabMode {
        None,
        World,
        Embrem,
        ToMe,
        FromMe,
        TimeLine,
    }

    /// <summary>
    /// Starts at None so that setting World in UIInit is a change and starts the first load; the
    /// reload and description subscribers skip None.
    /// </summary>
    private ReactiveProperty<TabMode> _tabModeProperty = new ReactiveProperty<TabMode>(TabMode.None);

    /// <summary>
    /// Re-emits the current tab so ReloadButton and the write callback can reload even when the tab
    /// has not changed.
    /// </summary>
    private Subject<Unit> _reloadSubject = new Subject<Unit>();

    /// <summary>
    /// Private, so only OpenDialog here can build it. The count property is the caller's own
    /// object, so setting it to 0 here is visible to the caller.
    /// </summary>
    private class Sender : SenderBase {
        public ReactiveProperty<int> _toMeBBSCommentCountProperty;
        public IObservable<Vector3> _tweenObservable;
    }

    //===========================================================================
    // Static Method.
    //===========================================================================
    public static bool OpenDialog(SAUIContentManager contentRoot, ReactiveProperty<int> toMeBBSCommentCountProperty, IObservable<Vector3> tweenObservable) {
        // As in the board dialog: an over-frame manager opens the page above the current frame;
        // otherwise it opens as a normal page, and a failure is logged.
        var overFrameManager = contentRoot as SAUIOverFrameManager;
        var isSucceessDialog = false;

        var sender = new Sender() {
            _toMeBBSCommentCountProperty = toMeBBSCommentCountProperty,
            _tweenObservable = tweenObservable,
        };
        if (overFrameManager != null) {
            isSucceessDialog = overFrameManager.PageOpenOverFrame(RES_ID_DIALOG, sender);
        } else {
            isSucceessDialog = contentRoot.PageOpen(RES_ID_DIALOG, sender, true);
        }

        if (isSucceessDialog == false) {
            AppDebug.LogError("UIPageMessageDialog_MessageView.OpenDialog: ダイアログのオープンに失敗");
        }

        return isSucceessDialog;
    }

    // ================================================================================ //
    // UIAppPageBase
    // ================================================================================ //

    //---------------------------------------------------------------------------
    // 初期化処理.
    //---------------------------------------------------------------------------
    protected override IEnumerator UIInit() {
        _sender = GetSenderObject<Sender>();
        Loader.Request<GameObject>(RES_ID_UIOBJECT_MESSAGECELL);
        Loader.Request<GameObject>(RES_ID_UIOBJECT_MESSAGECELL_HISTORY);
        Loader.Request<SAResourceManager.SpritePair>(RES_ID_SCROLL_BAR);
        // Both cell prefabs and the scroll bar must be loaded before the first Reload; the history
        // cell is used only by the FromMe tab.
        yield return new WaitWhile(() => Loader.IsLoadEnd == false);

        // Set only by the address API callback; the Embrem LoadInfo below reads its target code
        // and name.
        API_bbs_getAddressInfo.addressInfo addressInfo = null;

        var loadSequence = new LoadSequenceHandler(ContentRoot, new ILoadSequenceHandler[] {
            new WebAPICallHandler<API_bbs_getAddressInfo.result>(new Dictionary<string, string>(){
                { "bbs_type", 8.ToString() },
            }, result => addressInfo = result.addressInfo, ContentRoot)
        });
        // Waits for the address request to finish before any tab data is built.
        yield return loadSequence.AsObservable().ToAwaitableEnumerator();

        //タブ切り替え時のロード情報作成
        _tabLoadMode = new Dictionary<TabMode, LoadInfo>();
        // World and the three Mine tabs use target code 0 and fixed names; only Embrem depends on
        // the address result.
        _tabLoadMode.Add(TabMode.World, new LoadInfo(MessageTargetCodeDiv.World, 0, "ワールド板", RequestDiv.FromTargetAndToTarget, OrderDiv.Latest));
        _tabLoadMode.Add(TabMode.Embrem, new LoadInfo(MessageTargetCodeDiv.Emblem, addressInfo.TARGET_CODE, addressInfo.TARGET_NAME, RequestDiv.FromTargetAndToTarget, OrderDiv.Latest));
        // The three Mine tabs differ only in RequestDiv: ToTarget for comments to the player,
        // FromTarget for the player's own posts, TimeLine for posts by followed users.
        _tabLoadMode.Add(TabMode.ToMe, new LoadInfo(MessageTargetCodeDiv.Mine, 0, "自分", RequestDiv.ToTarget, OrderDiv.Latest));
        _tabLoadMode.Add(TabMode.FromMe, new LoadInfo(MessageTargetCodeDiv.Mine, 0, "自分", RequestDiv.FromTarget, OrderDiv.Latest));
        _tabLoadMode.Add(TabMode.TimeLine, new LoadInfo(MessageTargetCodeDiv.Mine, 0, "自分", RequestDiv.TimeLine, OrderDiv.Latest));

        //説明文章
        _tabDescriptionText = new Dictionary<TabMode, string>();
        _tabDescriptionText.Add(TabMode.World, "エンブレムに関係ないオープンな雑談板");
        _tabDescriptionText.Add(TabMode.Embrem, "設定中のエンブレム毎の雑談板");
        _tabDescriptionText.Add(TabMode.ToMe, "自分宛のコメント");
        _tabDescriptionText.Add(TabMode.FromMe, "自分が書き込んだコメントの履歴");
        _tabDescriptionText.Add(TabMode.TimeLine, "フォローの書き込み");

        //自分宛コメント数設定
        _sender._toMeBBSCommentCountProperty
            .Subscribe(toMeBBSCommentCount => {
                // The badge is hidden at zero and shows the count otherwise. The property gives
                // its current value on subscribe, so the badge is right as soon as the page opens.
                _toMeBBSCommentCountLabel.cachedGameObject.SetActive(toMeBBSCommentCount > 0);
                _toMeBBSCommentCountLabel.text = toMeBBSCommentCount.ToString();
            })
            .AddTo(this);

        //自分宛コメント数アニメーション設定
        _sender._tweenObservable
            .Subscribe(tweenValue => {
                // Each value from the caller's tween becomes the badge's local scale, so the
                // caller drives its animation.
                _toMeBBSCommentCountLabel.cachedTransform.localScale = tweenValue;
            })
            .AddTo(this);

        //ロードする板の変更
        _tabModeProperty
            .Merge(_reloadSubject.Select(_ => _tabModeProperty.Value))
            .Where(tabMode => tabMode != TabMode.None)
            .Subscribe(tabMode => Reload(tabMode == TabMode.FromMe ? RES_ID_UIOBJECT_MESSAGECELL_HISTORY : RES_ID_UIOBJECT_MESSAGECELL, RES_ID_SCROLL_BAR, _tabLoadMode[tabMode]))
            ;

        //説明文章の反映
        _tabModeProperty
            .Where(tabMode => tabMode != TabMode.None)
            .Subscribe(tabMode => {
                // Each description gets a fixed note about the 100-item display limit on a new
                // line. This subscription and the ToMe one after it, which sets the shared count
                // to 0 and so hides the badge, are attached before World is assigned, so the first
                // tab value reaches all of them.
                _descriptionLabel.text = _tabDescriptionText[tabMode] + "\n※最大100件表示";
            });

        //自分宛コメント数ラベル
        _tabModeProperty
            .Where(tabMode => tabMode == TabMode.ToMe)
            .Subscribe(tabMode => _sender._toMeBBSCommentCountProperty.Value = 0)
            ;

        //最初は世界板を見る
        _tabModeProperty.Value = TabMode.World;

        yield return null;
    }

    protected override void UIInitEnd() {
        base.UIInitEnd();
    }

    //---------------------------------------------------------------------------
    // UI毎の更新処理
    //---------------------------------------------------------------------------
    protected override void UIUpdate() {
        base.UIUpdate();
    }

    //---------------------------------------------------------------------------
    // ボタン入力
    //---------------------------------------------------------------------------
    protected override void UIButtonClicked(UIButton btn) {
        // Buttons are matched by GameObject name; a name with no case does nothing.
        switch (btn.name) {
            case "ReloadButton":
                _reloadSubject.OnNext(Unit.Default);
                break;
            case "LobiButton":
                CommunityBridge.officialCommunityHandler();
                break;
            //閉じる
            case "CloseButton":
                ContentRoot.BackPage();
                break;
            //作成
            case "WriteButton":
                // Writing targets the active tab's board. For the Mine tabs that is target code 0
                // with a fixed name, and the callback reloads the list after a post.
                LoadInfo loadInfo = _tabLoadMode[_tabModeProperty.Value];
                ContentRoot.PageOpen("RES_ID_UIPageMessageDialog_Write", new UIPageMessageDialog_Write.Sender(new MessageTargetInfo(loadInfo.BbsType, loadInfo.TargetCd, loadInfo.TargetName), () => _reloadSubject.OnNext(Unit.Default), 0), true);
                break;
            //世界板
            case "WorldBBSButton":
                // The cursor slides horizontally under the tapped tab, keeping its y and z; every
                // tab button does the same move.
                _selectCorsor.transform.position = new Vector3(btn.transform.position.x, _selectCorsor.transform.position.y, _selectCorsor.transform.position.z);
                _tabModeProperty.Value = TabMode.World;
                break;
            //エンブレム板
            case "EmblemBBSButton":
                _selectCorsor.transform.position = new Vector3(btn.transform.position.x, _selectCorsor.transform.position.y, _selectCorsor.transform.position.z);
                _tabModeProperty.Value = TabMode.Embrem;
                break;
            //自分宛
            case "ToMeButton":
                _selectCorsor.transform.position = new Vector3(btn.transform.position.x, _selectCorsor.transform.position.y, _selectCorsor.transform.position.z);
                // Opening ToMe also zeroes the shared count through the subscription set up in
                // UIInit, which hides the badge.
                _tabModeProperty.Value = TabMode.ToMe;
                break;
            //自分から
            case "FromMeButton":
                _selectCorsor.transform.position = new Vector3(btn.transform.position.x, _selectCorsor.transform.position.y, _selectCorsor.transform.position.z);
                _selectCorsor.transform.position = new Vector3(btn.transform.position.x, _selectCorsor.transform.position.y, _selectCorsor.transform.position.z);
                // FromMe reloads with the history cell prefab instead of the normal message cell.
                _tabModeProperty.Value = TabMode.FromMe;
                break;
            //タイムライン
            case "TimeLineButton":
                _selectCorsor.transform.position = new Vector3(btn.transform.position.x, _selectCorsor.transform.position.y, _selectCorsor.transform.position.z);
                _selectCorsor.transform.position = new Vector3(btn.transform.position.x, _selectCorsor.transform.position.y, _selectCorsor.transform.position.z);
                _tabModeProperty.Value = TabMode.TimeLine;
                break;
        }
    }

    // ================================================================================ //
    // UIAnimatorPageAppBase
    // ================================================================================ //
    protected override void GNaviSetting() {}
}
