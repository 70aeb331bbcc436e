/*
 * Runs the resource download as a small step machine. UIInit takes the Sender and enters
 * DOWNLOAD_CONFIRM, which jumps straight to DOWNLOAD_COMPLETE when the DOWNLOAD_COMPLETED
 * preference is 1. Each call of OnStateIdle_OtherPageOpenCheck then performs one step: confirm
 * dialog, preload download dialog, boot tips page while the remaining bundles download, and
 * finally it records completion, calls finishEvent and goes back a page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using WeldaNex;
using UnityEngine;

public class UIPageTitle_BundleDownload : UIAnimatorPageAppBase
{
    private Sender _sender;

    private STEP _step;

    protected override IEnumerator UIInit()
    {
        _sender = GetSenderObject<Sender>();

        // UIの初期処理を終えたら次の処理へ
        UpdateStep(STEP.DOWNLOAD_CONFIRM);
        yield return 0;
    }

    protected override void UIButtonClicked(UIButton btn)
    {
    }

    protected override void GNaviSetting()
    {
    }

    /// <summary>
    /// Every step but the last opens something, advances _step and returns true; DOWNLOAD_COMPLETE
    /// finishes and defers to the base result.
    /// </summary>
    protected override bool OnStateIdle_OtherPageOpenCheck()
    {
        switch (_step)
        {
            case STEP.DOWNLOAD_CONFIRM:
                var message = "リソースファイルのダウンロードを行います\n" +
                              "Wi-fiに接続することをお勧めします";
                UIPageCommon_OkDialog.openDialog(ContentRoot, "リソースファイルのダウンロード", message, false, null, string.Empty);
                UpdateStep(STEP.DOWNLOAD_PRE);
                return true;
            case STEP.DOWNLOAD_PRE:
                UIMaskLoadingIndicator.IsLoadIndicatorEnable = false;
                var dlInfoListPre = UIObjectBundleDownload.GetUnloadInfoList(
                    SADataParser_BundleInfo.Instance.ParseSearchList("IS_PRELOAD", "1"));
                UIPageCommon_BundleDownloadDialog.openDialog(ContentRoot, dlInfoListPre, null, true);
                UpdateStep(STEP.DOWNLOAD_WAIT);
                return true;

            case STEP.DOWNLOAD_WAIT:
                // The downloader is added here but only fed and started by WaitDownloadComplete;
                // _step moves to DOWNLOAD_COMPLETE right away.
                var dlObj = gameObject.AddComponent<UIObjectBundleDownload>();
                var d = new UIPageCommon_BootTips.Sender(dlObj);
                ContentRoot.PageOpen("RES_ID_UIPAGECOMMON_BOOTTIPS", d, true);
                StartCoroutine(WaitDownloadComplete(dlObj));
                UpdateStep(STEP.DOWNLOAD_COMPLETE);
                return true;

            case STEP.DOWNLOAD_COMPLETE:
                UIMaskLoadingIndicator.IsLoadIndicatorEnable = true;
                PlayerPrefs.SetInt("DOWNLOAD_COMPLETED", 1);
                _sender.finishEvent();
                ContentRoot.BackPage();
                break;
        }

        return base.OnStateIdle_OtherPageOpenCheck();
    }

    private void UpdateStep(STEP step)
    {
        _step = step;
        switch (_step)
        {
            case STEP.DOWNLOAD_CONFIRM:
                // The recursive call sets _step to DOWNLOAD_COMPLETE, so the dialogs and downloads
                // are skipped on later runs.
                if (PlayerPrefs.GetInt("DOWNLOAD_COMPLETED") == 1)
                    UpdateStep(STEP.DOWNLOAD_COMPLETE);
                break;
            case STEP.DOWNLOAD_PRE:
                break;
            case STEP.DOWNLOAD_WAIT:
                break;
        }
    }

    private IEnumerator WaitDownloadComplete(UIObjectBundleDownload dlObj)
    {
        // Waits one frame, then until ContentRoot is idle, before loading the non-preload bundles
        // (IS_PRELOAD "0") into the downloader and requesting them all.
        yield return 0;
        while (!ContentRoot.IsStateIdle)
            yield return 0;
        var dlInfoList = UIObjectBundleDownload.GetUnloadInfoList(
            SADataParser_BundleInfo.Instance.ParseSearchList("IS_PRELOAD", "0"));
        dlObj.SetUP(dlInfoList);
        dlObj.DownloadRequestAll();
    }

    private enum STEP
    {
        START = 0,
        DOWNLOAD_CONFIRM = 1,
        DOWNLOAD_PRE = 2,
        DOWNLOAD_WAIT = 3,
        DOWNLOAD_COMPLETE = 4,
    }

    public class Sender : SAUIContentBase.SenderBase
    {
        public Sender(Action finishEventFunc)
        {
            finishEvent = finishEventFunc;
        }

        public Action finishEvent { get; set; }
    }
}
