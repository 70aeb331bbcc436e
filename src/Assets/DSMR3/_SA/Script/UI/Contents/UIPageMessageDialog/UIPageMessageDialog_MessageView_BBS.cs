/*
 * Shows one target's message board as a scrolling list with two tabs: newest posts first and the
 * Fovorite order. From here the user can reload, write a post or close. OpenDialog packs the
 * target into a Sender and opens the page. UIInit reads it back, waits for the cell and scroll bar
 * resources, and builds one LoadInfo per tab. Tab changes and reload requests feed one reactive
 * stream that ends in the base class Reload, which fetches and redraws the list. Writing opens a
 * separate page whose callback pushes another reload through the same stream.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using WeldaNex;
using UniRx;

/// <summary>
/// 掲示板 / 掲示板表示ダイアログ
/// </summary>
public class UIPageMessageDialog_MessageView_BBS : UIPageMessageDialog_MessageView_Base {
    //---------------------------------------------------------------------------
    // GUI Define.
    //---------------------------------------------------------------------------
    private const string RES_ID_SCROLL_BAR = "RES_ID_COMMONUI_DECO_SCROLL_01";
    private const string RES_ID_UIOBJECT_MESSAGECELL = "RES_ID_UIOBJECT_MESSAGECELL";
    private const string RES_ID_DIALOG = "RES_ID_UIPAGEMESSAGEDIALOG_MESSAGEVIEW_BBS";

    /// <summary>
    /// Carries the target chosen by the caller of OpenDialog; it is read once in UIInit to set the
    /// name label and build both tabs' load info.
    /// </summary>
    private Sender _sender;

    //------------------------
    // GUI変数.
    //------------------------
    [SerializeField]
    private GameObject _selectCorsor;

    [SerializeField]
    private UILabel _targetNameLabel;

    /// <summary>
    /// Maps each selectable tab to the request parameters handed to Reload; it is built in UIInit,
    /// has no None key and is null before then.
    /// </summary>
    private Dictionary<TabMode, LoadInfo> _tabLoadMode;

    private enum TabMode {
        None,
        Latest,
        Fovorite,
    }

    /// <summary>
    /// Starts at None so that setting Latest in UIInit is a real change and emits, which starts the
    /// first load; every subscriber filters None out.
    /// </summary>
    private ReactiveProperty<TabMode> _tabModeProperty = new ReactiveProperty<TabMode>(TabMode.None);

    /// <summary>
    /// Fires on a reload request. Merged with the tab stream, it re-emits the current tab so the
    /// list loads again even though the tab value did not change, which the property alone would
    /// not emit.
    /// </summary>
    private Subject<Unit> _reloadSubject = new Subject<Unit>();

    /// <summary>
    /// Hands the board target from OpenDialog to the page instance through the page open call.
    /// </summary>
    public class Sender : SenderBase {
        public Sender(MessageTargetInfo messageTargetInfo) {
            MessageTargetInfo = messageTargetInfo;
        }

        public MessageTargetInfo MessageTargetInfo { get; private set; }
    }

    //===========================================================================
    // Static Method.
    //===========================================================================
    public static bool OpenDialog(SAUIContentManager contentRoot, MessageTargetInfo messageTargetInfo) {
        // An over-frame manager opens the page above the current frame; any other content manager
        // opens it as a normal page, and either failure is logged and returned as false.
        var overFrameManager = contentRoot as SAUIOverFrameManager;
        var isSucceessDialog = false;

        var sender = new Sender(messageTargetInfo);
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
        Loader.Request<SAResourceManager.SpritePair>(RES_ID_SCROLL_BAR);
        // The cell prefab and scroll bar sprite must be loaded before the first Reload, because
        // GenerateScrollView in the base class takes both from the Loader.
        yield return new WaitWhile(() => Loader.IsLoadEnd == false);

        //表示名設定
        _targetNameLabel.text = _sender.MessageTargetInfo.BBSName;

        //タブ切り替え時のロード情報作成
        _tabLoadMode = new Dictionary<TabMode, LoadInfo>();
        // Both tabs address the same target with the same RequestDiv and differ only in OrderDiv,
        // Latest versus Fovorite.
        _tabLoadMode.Add(TabMode.Latest, new LoadInfo(_sender.MessageTargetInfo.TargetCodeDiv, _sender.MessageTargetInfo.TargetCode, _sender.MessageTargetInfo.TargetName, RequestDiv.FromTargetAndToTarget, OrderDiv.Latest));
        // The stream below turns each tab change or reload into a Reload call. It must be attached
        // before the tab is set to Latest, since that assignment is what triggers the first load.
        _tabLoadMode.Add(TabMode.Fovorite, new LoadInfo(_sender.MessageTargetInfo.TargetCodeDiv, _sender.MessageTargetInfo.TargetCode, _sender.MessageTargetInfo.TargetName, RequestDiv.FromTargetAndToTarget, OrderDiv.Fovorite));

        //ロードする板の変更
        _tabModeProperty
            .Merge(_reloadSubject.Select(_ => _tabModeProperty.Value))
            .Where(tabMode => tabMode != TabMode.None)
            .Subscribe(tabMode => Reload(RES_ID_UIOBJECT_MESSAGECELL, RES_ID_SCROLL_BAR, _tabLoadMode[tabMode]))
            ;

        //最新の書き込みタブ
        _tabModeProperty.Value = TabMode.Latest;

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
        // Buttons are told apart by their GameObject name, so a renamed button in the scene
        // matches no case and does nothing.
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
                LoadInfo loadInfo = _tabLoadMode[_tabModeProperty.Value];
                // The write page receives the active tab's target and a callback that fires the
                // reload subject, so the list can refresh after a post is written.
                ContentRoot.PageOpen("RES_ID_UIPageMessageDialog_Write", new UIPageMessageDialog_Write.Sender(new MessageTargetInfo(loadInfo.BbsType, loadInfo.TargetCd, loadInfo.TargetName), () => _reloadSubject.OnNext(Unit.Default), 0), true);
                break;
            //最新の書き込み
            case "LatestButton":
                // Slides the tab cursor horizontally under the pressed button, keeping the
                // cursor's own y and z.
                _selectCorsor.transform.position = new Vector3(btn.transform.position.x, _selectCorsor.transform.position.y, _selectCorsor.transform.position.z);
                // Setting the tab that is already active emits nothing, so re-tapping it does not
                // reload; only ReloadButton or the write callback do that.
                _tabModeProperty.Value = TabMode.Latest;
                break;
            //お気に入り
            case "FovoriteButton":
                _selectCorsor.transform.position = new Vector3(btn.transform.position.x, _selectCorsor.transform.position.y, _selectCorsor.transform.position.z);
                _tabModeProperty.Value = TabMode.Fovorite;
                break;
        }
    }

    // ================================================================================ //
    // UIAnimatorPageAppBase
    // ================================================================================ //
    protected override void GNaviSetting() {}
}
