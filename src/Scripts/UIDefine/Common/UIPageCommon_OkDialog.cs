/*
 * Shows a title and a message with a single OK button. openDialog stores the texts, the close
 * mode, an optional page key and an optional callback in a Sender. Pressing OK either opens that
 * page, closes all pages or goes back one page. The callback runs when the page is deleted.
 */
using UnityEngine;
using System.Collections;
using WeldaNex;
using System;

public class UIPageCommon_OkDialog : UIAnimatorPageAppBase {
    private const string RES_ID_DIALOG = "RES_ID_UIPAGECOMMON_OKDIALOG";

    Sender sender;

    [SerializeField] private UILabel _titleLabel;
    [SerializeField] private UILabel _messageLabel;

    protected override IEnumerator UIInit()
    {
        sender = GetSenderObject<Sender>();

        _titleLabel.text = sender._title;
        _messageLabel.text = sender._message;

        yield return 0;
    }

    protected override void UIButtonClicked(UIButton btn)
    {
        if (btn.name == "btOk")
        {
            // A page key wins over allClose. The key defaults to an empty string, so a call such
            // as openDialog(mng, "t", "m", true) skips this branch and uses BackPageAll.
            if (sender._resIDName != string.Empty)
            {
                ContentRoot.PageOpen(sender._resIDName);
            }
            else if (sender._allClose)
            {
                ContentRoot.BackPageAll();
            }
            else
            {
                ContentRoot.BackPage();
            }
        }
    }

    /// <summary>
    /// Opens as an over-frame page when the manager supports it. A failure is logged with the title
    /// and message and returns false.
    /// </summary>
    public static bool openDialog(SAUIContentManager mng, string title, string message, bool allClose = false, System.Action callback = null, string ResIDName = "")
    {
		SAUIOverFrameManager overFrameMng = mng as SAUIOverFrameManager;
		bool ret = false;

        Sender sender = new Sender()
        {
            _title = title,
            _message = message,
            _allClose = allClose,
            _callback = callback,
            _resIDName = ResIDName
        };

        if (overFrameMng != null)
        {
		    ret = overFrameMng.PageOpenOverFrame(RES_ID_DIALOG, sender);
        }
        else
        {
            ret = mng.PageOpen(RES_ID_DIALOG, sender, true);
        }
		if (!ret) { AppDebug.LogError("UIPageCommon_OkDialog.openDialog: ダイアログのオープンに失敗 title=" + title + ", msg=" + message); }

		return ret;
    }

    /// <summary>
    /// Runs after base.UIOnDelete, so the callback fires on deletion whichever OK branch closed the
    /// page; a missing Sender or callback is skipped.
    /// </summary>
    protected override void UIOnDelete()
    {
        base.UIOnDelete();
        if (sender != null && sender._callback != null)
        {
            sender._callback();
        }
    }

    protected override void GNaviSetting()
    {

    }

    private class Sender : SAUIContentBase.SenderBase
    {
        public string _title { get; set; }
        public string _message { get; set; }
        public bool _allClose { get; set; }
        public System.Action _callback { get; set; }
        public string _resIDName { get; set; }
    }
}
