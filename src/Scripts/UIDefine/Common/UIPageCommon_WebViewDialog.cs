// The game's own page, missing from the first commit, written from its callers: the dialog that shows a web page (help, notices, terms) over the game.
using System;
using System.Collections;
using UnityEngine;
using WeldaNex;

/// <summary>
/// Webページを表示するダイアログ。閉じるとコールバックを呼ぶ
/// </summary>
public class UIPageCommon_WebViewDialog : UIAnimatorPageAppBase
{
	private const string RES_ID_DIALOG = "RES_ID_UIPAGECOMMON_WEBVIEWDIALOG";

	/// <summary>表示中のページのURL</summary>
	[SerializeField]
	private UILabel _urlLabel;

	/// <summary>
	/// Set in UIInit; until then Url returns an empty string.
	/// </summary>
	private Sender _sender;

	private class Sender : SAUIContentBase.SenderBase
	{
		public string _url { get; set; }
		public Action _closeCallback { get; set; }
	}

	/// <summary>
	/// 表示しているURL
	/// </summary>
	public string Url { get { return _sender != null ? _sender._url : string.Empty; } }

	protected override IEnumerator UIInit()
	{
		// Without a sender the page shows an empty URL and has no close callback.
		_sender = GetSenderObject<Sender>() ?? new Sender();
		// The label is optional; a null URL is shown as empty text.
		if (_urlLabel != null) { _urlLabel.text = _sender._url ?? string.Empty; }
		yield return 0;
	}

	protected override void UIButtonClicked(UIButton btn)
	{
		switch (btn.name)
		{
		case "btClose":
		case "btBack":
			ContentRoot.BackPage();
			break;
		}
	}

	/// <summary>
	/// URLのページを開く（ユーザー情報をクエリに付ける）
	/// </summary>
	public static bool openDialog(SAUIContentManager mng, string url, Action closeCallback = null)
	{
		// A null or empty url stays empty and gets no query. Otherwise user_id is appended with
		// "?" or "&" depending on whether the url already has a "?": "page" becomes
		// "page?user_id=…", "page?a=1" becomes "page?a=1&user_id=…".
		var sender = new Sender()
		{
			_url = string.IsNullOrEmpty(url) ? string.Empty : url + getUserInfoParam(!url.Contains("?")),
			_closeCallback = closeCallback
		};
		var overFrameMng = mng as SAUIOverFrameManager;
		// Same opening rule as the other common dialogs: over the frame when possible, otherwise
		// stacked.
		bool ret = overFrameMng != null ? overFrameMng.PageOpenOverFrame(RES_ID_DIALOG, sender) : mng.PageOpen(RES_ID_DIALOG, sender, true);
		if (!ret) { AppDebug.LogError("UIPageCommon_WebViewDialog.openDialog: ダイアログのオープンに失敗 url=" + url); }
		return ret;
	}

	/// <summary>
	/// URLに付けるユーザー情報のクエリ
	/// </summary>
	/// <param name="isFirstParam">URLにまだクエリがない時true（?で始める）</param>
	public static string getUserInfoParam(bool isFirstParam)
	{
		// The id is percent-escaped; a null UserID gives an empty "user_id=" value.
		return (isFirstParam ? "?" : "&") + "user_id=" + Uri.EscapeDataString(AccountManager.UserID ?? string.Empty);
	}

	protected override void UIOnDelete()
	{
		base.UIOnDelete();
		// The close callback runs on every deletion, whichever button closed the page.
		if (_sender != null && _sender._closeCallback != null)
		{
			_sender._closeCallback();
		}
	}

	protected override void GNaviSetting()
	{
	}
}
