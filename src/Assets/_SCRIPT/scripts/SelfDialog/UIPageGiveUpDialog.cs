/*
 * Shows a confirmation dialog that lists captured characters before the player gives up a battle.
 * openDialog packs the capture info into a Sender and opens the page. UIInit then reads that
 * Sender, loads the thumbnail and page prefabs, and hands both to the list view together with the
 * capture info. Confirming moves to the result screen flagged as a resignation, and cancelling
 * returns to the previous page.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using WeldaNex;

public class UIPageGiveUpDialog : UIAnimatorPageAppBase
{
    private class Sender : SAUIContentBase.SenderBase
    {
        public StageProgressInfo.CaptureInfo CaptureInfo { get; set; }
    }

    private const string RES_ID_DIALOG = "RES_ID_UIPAGEGIVEUPDIALOG";
    private const string RES_ID_THUMBNAIL = "RES_ID_UICOMMONOBJECT_CHARACTERTHUMBNAIL";
    private const string RES_ID_PAGE_VIEW = "RES_ID_UIOBJECT_CHAPTUERDCHARACTERPAGEVIEW";

    #region SerializeField

    [SerializeField]
    private UIObject_ChaptuerdCharacterListView _captureListView;

    #endregion

    Sender _sender;

    protected override IEnumerator UIInit()
    {
        _sender = GetSenderObject<Sender>();
        Loader.Request<GameObject>(RES_ID_THUMBNAIL);
        Loader.Request<GameObject>(RES_ID_PAGE_VIEW);
        // The list view is filled only after both requested prefabs have finished loading.
        yield return new WaitWhile(() => !Loader.IsLoadEnd);

        this._captureListView.ThumbnailPrefab = Loader.Get<GameObject>(RES_ID_THUMBNAIL);
        this._captureListView.PagePrefab = Loader.Get<GameObject>(RES_ID_PAGE_VIEW);
        this._captureListView.CaptureInfo = this._sender.CaptureInfo;
    }

    protected override void UIButtonClicked(UIButton btn)
    {
        // Buttons are matched by their GameObject name; any other name does nothing.
        switch (btn.name)
        {
            case "DecisionButton":
                // Stage ID and battle type both come from the BATTLEINFO entry, and resignFlg is
                // set to 1.
                SAUISystemManager.setScreenChange("RES_ID_UISCREENRESULT", new UIScreenResult.Sender {
                    stageID = Competition_Data.GetData("BATTLEINFO").AreaID
                    , resignFlg = 1
                    , _battleType = Competition_Data.GetData("BATTLEINFO").BTType
                });
                break;

            case "CancelButton":
                ContentRoot.BackPage();
                break;
        }
    }

    /// <summary>
    /// ダイアログをオープンする.
    /// </summary>
    public static bool openDialog(SAUIContentManager mng, StageProgressInfo.CaptureInfo captureInfo)
    {
        // The cast yields null for a manager that is not an overframe manager, which selects the
        // generic PageOpen path.
        SAUIOverFrameManager omng = mng as SAUIOverFrameManager;
        bool ret = false;

        Sender sender = new Sender { CaptureInfo = captureInfo };

        // オーバーフレームなら専用の命令、それ以外は汎用の命令を使用する.
        if (omng != null)
        {
            ret = omng.PageOpenOverFrame(RES_ID_DIALOG, (SAUIContentBase.SenderBase)sender);
        }
        else
        {
            ret = mng.PageOpen(RES_ID_DIALOG, (SAUIContentBase.SenderBase)sender, true);
        }

        // On failure the error is logged and false is returned to the caller.
        if (!ret)
        {
            AppDebug.LogError("UIPageGiveUpDialog.openDialog: ダイアログのオープンに失敗");
        }

        return ret;
    }

    protected override void GNaviSetting()
    {
    }
}
