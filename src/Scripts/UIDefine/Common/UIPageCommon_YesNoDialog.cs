// The game's own page, missing from the first commit, written from its callers: the common yes/no dialog.
using System;
using System.Collections;
using UnityEngine;
using WeldaNex;

/// <summary>
/// はい／いいえダイアログ。選んだ答えをコールバックに渡して閉じる
/// </summary>
public class UIPageCommon_YesNoDialog : UIAnimatorPageAppBase
{
	private const string RES_ID_DIALOG = "RES_ID_UIPAGECOMMON_YESNODIALOG";

	[SerializeField]
	protected UILabel _titleLabel;
	[SerializeField]
	protected UILabel _messageLabel;
	[SerializeField]
	protected UILabel _yesLabel;
	[SerializeField]
	protected UILabel _noLabel;

	/// <summary>
	/// Filled in UIInit and never null afterwards; it holds the texts, callbacks and the optional
	/// page to open on "yes".
	/// </summary>
	protected Sender _sender;
	/// <summary>選んだ答え（ページ削除時にコールバックへ渡す）</summary>
	private bool? _answer;

	/// <summary>
	/// パラメータ
	/// </summary>
	protected class Sender : SAUIContentBase.SenderBase
	{
		public string _title { get; set; }
		public string _message { get; set; }
		/// <summary>「はい」で開くページのリソースID（空なら閉じるだけ）</summary>
		public string _processingID { get; set; }
		public Action<bool> _callback { get; set; }
		public string _yesText { get; set; }
		public string _noText { get; set; }
		/// <summary>ページ削除時に呼ぶ</summary>
		public Action _deleteCallBack { get; set; }
	}

	protected override IEnumerator UIInit()
	{
		// Without a sender every text is empty and no callback is set.
		_sender = GetSenderObject<Sender>() ?? new Sender();

		// SetText writes null title or message as empty text.
		SetText(_titleLabel, _sender._title);
		SetText(_messageLabel, _sender._message);
		// ボタンの文言は指定がある時だけ差し替える
		if (!string.IsNullOrEmpty(_sender._yesText)) { SetText(_yesLabel, _sender._yesText); }
		if (!string.IsNullOrEmpty(_sender._noText)) { SetText(_noLabel, _sender._noText); }

		yield return 0;
	}

	/// <summary>
	/// Skips labels not assigned in the prefab and writes null text as empty.
	/// </summary>
	protected static void SetText(UILabel label, string text)
	{
		if (label != null) { label.text = text ?? string.Empty; }
	}

	protected override void UIButtonClicked(UIButton btn)
	{
		switch (btn.name)
		{
		case "btYes":
			// When a processing page ID is given, "yes" opens that page instead of going back.
			if (!string.IsNullOrEmpty(_sender._processingID)) {
				ContentRoot.PageOpen(_sender._processingID);
			} else {
				ContentRoot.BackPage();
			}
			// The answer is only recorded here; the callback is deferred to UIOnDelete, so it
			// fires when this page is deleted, not on the click.
			_answer = true;
			break;
		case "btNo":
			// "No" always goes back, whatever the processing page ID is.
			ContentRoot.BackPage();
			_answer = false;
			break;
		}
	}

	/// <summary>
	/// ダイアログを開く
	/// </summary>
	public static bool openDialog(SAUIContentManager mng, string title, string message, string processingID = "", Action<bool> callback = null, string yesText = "", string noText = "", Action deleteCallBack = null)
	{
		var sender = new Sender()
		{
			_title = title,
			_message = message,
			_processingID = processingID,
			_callback = callback,
			_yesText = yesText,
			_noText = noText,
			_deleteCallBack = deleteCallBack
		};
		// Title and message are passed again only for the error log.
		return OpenPage(mng, RES_ID_DIALOG, sender, title, message);
	}

	/// <summary>
	/// オーバーフレームならその上に、そうでなければスタックして開く
	/// </summary>
	protected static bool OpenPage(SAUIContentManager mng, string resID, SAUIContentBase.SenderBase sender, string title, string message)
	{
		var overFrameMng = mng as SAUIOverFrameManager;
		// Over-frame managers show the dialog over the current frame; other managers push it onto
		// the page stack.
		bool ret = overFrameMng != null ? overFrameMng.PageOpenOverFrame(resID, sender) : mng.PageOpen(resID, sender, true);
		if (!ret) { AppDebug.LogError("UIPageCommon_YesNoDialog.openDialog: ダイアログのオープンに失敗 title=" + title + ", msg=" + message); }
		return ret;
	}

	protected override void UIOnDelete()
	{
		base.UIOnDelete();
		// Closing without Yes or No leaves _answer null, so _callback is skipped; the answer
		// callback runs before the delete callback.
		if (_sender != null && _sender._callback != null && _answer.HasValue) { _sender._callback(_answer.Value); }
		// The delete callback runs on every deletion, answered or not.
		if (_sender != null && _sender._deleteCallBack != null)
		{
			_sender._deleteCallBack();
		}
	}

	protected override void GNaviSetting()
	{
	}
}
