/*
 * Runs a blocking dialog that downloads a list of asset bundles and closes itself when the
 * download is done. The static openDialog packs the bundle list, the finish callback and the
 * download-all flag into a Sender, and UIInit reads that Sender back. UIInit then attaches a
 * UIObjectBundleDownload to this GameObject, starts it and launches three coroutines. UpdateLabel
 * copies the downloader's message and progress to the screen every frame, and MessageLabel cycles
 * the tip texts. LoadEndWait waits for the download to finish, runs the callback and goes back one
 * page.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

using WeldaNex;

public class UIPageCommon_BundleDownloadDialog : UIAnimatorPageAppBase
{
    /// <summary>
    /// Resource key that openDialog passes to the content manager to open this page.
    /// </summary>
    private const string RES_ID_DIALOG = "RES_ID_UIPAGECOMMON_BUNDLEDOWNLOADDIALOG";
    /// <summary>
    /// Set once in UIInit from the Sender built by openDialog; LoadEndWait reads its
    /// loadFinishEvent later.
    /// </summary>
    private Sender _senderObject;

    [SerializeField]
    private UILabel _labelMessage;
    [SerializeField]
    private UILabel _labelNetworkTips;
    [SerializeField]
    private UISlider _slider;

    private SAUtil_AnimatorHelper _animator;

    [SerializeField]
    private UILabel _messageLabel;
    [SerializeField]
    private UILabel _nameLabel;
    /// <summary>
    /// Replaced in UIInit by the list held in SAStackManager; MessageLabel indexes into whatever
    /// list is there at that point.
    /// </summary>
    List<API_system_initialize.downloadTipsInfo> _tipsInfo = new List<API_system_initialize.downloadTipsInfo>();

    protected override IEnumerator UIInit()
    {
        _senderObject = GetSenderObject<Sender>();

        // バンドルDL用オブジェクトを乗っける
        UIObjectBundleDownload dlObj = gameObject.AddComponent<UIObjectBundleDownload>();
        // The downloader receives the bundle list before either start call below, so both download
        // modes work on the same targets.
        dlObj.SetUP(_senderObject.loadTargetBundleInfoList);

        _labelNetworkTips.text = "データをダウンロード中　Wi-Fiに接続することをおすすめします";

        // ダウンロード中はスリープ抑止
        Screen.sleepTimeout = 180;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // The flag comes from openDialog's dlAll, which defaults to false, so by default
        // StartDownload is used.
        if (_senderObject.isDownloadAll)
        {
            dlObj.DownloadRequestAll();
        }
        else
        {
            dlObj.StartDownload();
        }
        
        // チップスデータ取得
        _tipsInfo = SAStackManager.get<List<API_system_initialize.downloadTipsInfo>>();

        // All three loops are coroutines on this component, so Unity stops them when the page's
        // GameObject is destroyed.
        StartCoroutine(UpdateLabel(dlObj));
        StartCoroutine(LoadEndWait(dlObj));
        StartCoroutine(MessageLabel());

        yield return 0;
    }

    private IEnumerator LoadEndWait(UIObjectBundleDownload dlObj)
    {
        // The callback and the close happen only after both waits pass, even when the download
        // finishes before touch is enabled.
        while (!dlObj.IsComplete) { yield return 0; }
        while (!IsTouchEnable) { yield return 0; } // タッチが効くようになるまで待機

        // 成功コールバック...
        if (_senderObject.loadFinishEvent != null)
        {
            _senderObject.loadFinishEvent();
        }

        // バンドルDL用ダイアログを自分で閉じます
        ContentRoot.BackPage();
    }

    
    /// <summary>
    /// dlObj is a component on this same GameObject, so Unity's null check ends the loop once that
    /// component is destroyed; until then the label and slider are overwritten every frame.
    /// </summary>
    private IEnumerator UpdateLabel(UIObjectBundleDownload dlObj)
    {
        while (dlObj != null)
        {
            _labelMessage.text = dlObj.Message;
            _slider.value = dlObj.Progress;
            
            yield return 0;
        }
    }

    /// <summary>
    /// Shows each tip for 4 seconds and wraps the index after the last one; with three tips the
    /// order is 0, 1, 2, 0, and so on. The list must hold at least one entry, because the first
    /// read happens before any bounds check.
    /// </summary>
    private IEnumerator MessageLabel()
    {
        int i = 0;
        while (true)
        {
            _messageLabel.text = _tipsInfo[i].TEXT;
            _nameLabel.text = _tipsInfo[i].SIGNATURE;
            yield return new WaitForSeconds(4.0f);
            i++;
            if (i >= _tipsInfo.Count) { i = 0; }
        }
    }
    
    
    protected override void UIButtonClicked(UIButton btn)
    {
    }

	#region Static methods
	/// <summary>
	/// If the manager is an SAUIOverFrameManager, the page opens as an over-frame page; otherwise
	/// it opens through PageOpen. A failed open is logged and returns false.
	/// </summary>
	public static bool openDialog( SAUIContentManager contentManager
		, List<SAParsedInfo_BundleInfo> loadTargetBundleInfoList
		, Action loadFinishEvent = null, bool dlAll = false )
    {
		SAUIOverFrameManager overFrameMng = contentManager as SAUIOverFrameManager;
		bool ret = false;

		Sender sender = new Sender()
        {
			loadFinishEvent = loadFinishEvent
			, loadTargetBundleInfoList = loadTargetBundleInfoList
			, isDownloadAll = dlAll
		};

        if (overFrameMng != null)
        {
		    ret = overFrameMng.PageOpenOverFrame(RES_ID_DIALOG, sender);
        }
        else
        {
            ret = contentManager.PageOpen(RES_ID_DIALOG, sender, true);
        }

		if (!ret)
		{
			AppDebug.LogError("UIPageCommon_BundleDownloadDialog.openDialog : ダイアログのオープンに失敗");
		}

        return ret;
    }
	#endregion

	#region SAUIPageBase implements
	protected override void GNaviSetting(){ }
	#endregion

	#region Sender Class
    /// <summary>
    /// Carries openDialog's arguments to the page instance, which reads them through
    /// GetSenderObject.
    /// </summary>
    private class Sender : SAUIContentBase.SenderBase
    {
        public System.Action loadFinishEvent { get; set; }
        public List<SAParsedInfo_BundleInfo> loadTargetBundleInfoList { get; set; }
		public bool isDownloadAll { get; set; }
    }
	#endregion
}
