/*
 * Opens and runs simple modal message dialogs. A caller fills a sender object with a title,
 * message, close mode and callbacks, then passes it to openDialog. openDialog opens the page named
 * by the sender's getDialogResName. It shows the page above everything else when the content
 * manager is an SAUIOverFrameManager, and as an ordinary page otherwise. When the page initializes
 * it reads the same sender back, and baseUIInit copies the title and message into the labels. A
 * button press calls CloseDialog, and UIOnDelete reports the outcome through the sender's
 * callbacks.
 */
using System.Collections;
using WeldaNex;
using UnityEngine;

/// <summary>
/// マスクダイアログのベースクラス
/// </summary>
public abstract class UIMaskDialog_Base : UIAnimatorPageAppBase
{
	/// <summary>
	/// Sender received by this page, filled by baseUIInit. baseUIInit must therefore run before
	/// CloseDialog, which reads its CloseMode.
	/// </summary>
	private MaskDialogSenderBase _senderbase;

	// 説明文のラベルです
	[SerializeField] private UILabel _titleLabel;

	// メッセージのラベルです
	[SerializeField] private UILabel _messageLabel;

	/// <summary>
	/// Sender 基底クラスです
	/// </summary>
	public abstract class MaskDialogSenderBase : SAUIContentBase.SenderBase
	{
		// クローズモード
		public CLOSE_MODE _closeMode = CLOSE_MODE.NONE;

		/// <summary>
		/// Resource name of the dialog page; openDialog uses it to choose which page to open for
		/// this sender.
		/// </summary>
		public abstract string getDialogResName();
		public string _title = string.Empty;
		public string _message = string.Empty;

		public string TitleText { get { return this._title; } set { this._title = value; } }

		public string MessageText { get { return this._message; } set { this._message = value; } }

		public CLOSE_MODE CloseMode { get { return this._closeMode; } set { this._closeMode = value; } }

	}

	/// <summary>
	/// クローズボタン 押下時の動作
	/// </summary>
	public enum CLOSE_MODE
	{
		/// <summary>
		/// 動作なし
		/// </summary>
		NONE,
	}

	/// <summary>
	/// ダイアログを開く
	/// </summary>
	public static bool openDialog(SAUIContentManager mng, MaskDialogSenderBase sender)
	{
		// Null when the manager is not an overlay host, which selects the ordinary PageOpen
		// branch.
		SAUIOverFrameManager host = mng as SAUIOverFrameManager;

		bool ret = false;
		if (host != null) {
			//最前面に表示
			ret = host.PageOpenOverFrame(sender.getDialogResName(), sender);
		}
		else {
			ret = mng.PageOpen(sender.getDialogResName(), sender, true);
		}

		// A failed open is only logged with the title and message; the false result is still
		// returned to the caller.
		if (!ret) {
			AppDebug.LogError("UIMaskDialog_OKDialog.openDialog: ダイアログのオープンに失敗 title=" + sender.TitleText + ", msg=" + sender.MessageText);
		}

		return ret;
	}

	protected void baseUIInit()
	{
		this._senderbase = this.GetSenderObject<MaskDialogSenderBase>();

		this._titleLabel.text = this._senderbase._title;
		this._messageLabel.text = this._senderbase._message;
	}

	protected void CloseDialog()
	{
		CLOSE_MODE _clossMode = this._senderbase.CloseMode;
		// NONE, the only mode defined, closes the page; a value outside the enum would leave the
		// dialog open.
		switch (_clossMode) {
			case CLOSE_MODE.NONE:
				ContentRoot.ClosePage();
				break;
		}
	}
}

public class UIMaskDialog_OKDialog : UIMaskDialog_Base
{
	private Sender _sender;

	/// <summary>
	/// Sender クラスです、アプリ側の各コンテンツでダイアログを使用する際は、
	/// このクラスの DialogRes_ID を指定してダイアログをオープンしてください
	/// </summary>
	public class Sender : UIMaskDialog_Base.MaskDialogSenderBase
	{
		// コールバック
		public System.Action _callback;

		public System.Action Callback { get { return this._callback; } set { this._callback = value; } }

		public override string getDialogResName() { return "RES_ID_UIMaskDialog_OKDialog"; }
	}

	private const string RES_ID_DIALOG = "RES_ID_UIMASKDIALOG_OKDIALOG";

	protected override IEnumerator UIInit()
	{
		this._sender = this.GetSenderObject<Sender>();

		this.baseUIInit();

		yield return 0;
	}

	protected override void UIButtonClicked( UIButton btn )
	{
		switch (btn.name) {
			case "btOk":

				this.CloseDialog();

				break;
		}
	}

	protected override void UIOnDelete()
	{
		base.UIOnDelete();
		// ここでコールバックを呼ぶことでページが閉じたことを通知する
		if (this._sender != null && this._sender._callback != null) {
			this._sender._callback();
		}
	}

	protected override void GNaviSetting()
	{
	}
}

public class UIMaskDialog_YesNoDialog : UIMaskDialog_Base
{
	protected Sender sender;

	// Yesの説明文のラベルです
	[SerializeField] protected UILabel _yesLabel;

	// Noの説明文のラベルです
	[SerializeField] protected UILabel _noLabel;

	/// <summary>
	/// Stays false unless btOk was pressed, so closing with btNo reports false to Callback.
	/// </summary>
	private bool _result;		// Yesを押下したか

	/// <summary>
	/// Sender クラスです、アプリ側の各コンテンツでダイアログを使用する際は、
	/// このクラスの DialogRes_ID を指定してダイアログをオープンしてください
	/// </summary>
	public class Sender : UIMaskDialog_Base.MaskDialogSenderBase
	{
		// コールバック
		public System.Action<bool> _callback;

		// ページを閉じた後のコールバック
		public System.Action _deleteCallBack;

		// Yesボタンの文言
		public string _yesText = "ＯＫ";

		// Noボタンの文言
		public string _noText = "キャンセル";

		public System.Action<bool> Callback { get { return this._callback; } set { this._callback = value; } }

		public System.Action DeleteCallback { get { return this._deleteCallBack; } set { this._deleteCallBack = value; } }

		public string YesButtonText { get { return this._yesText; } set { this._yesText = value; } }

		public string NoButtonText { get { return this._noText; } set { this._noText = value; } }

		public override string getDialogResName()
		{
			return "RES_ID_UIMaskDialog_YesNoDialog";
		}
	}

	protected override IEnumerator UIInit()
	{
		this.sender = this.GetSenderObject<Sender>();

		this.baseUIInit();

		// The button captions fall back to the sender's preset texts when the caller sets none.
		this._yesLabel.text = this.sender._yesText;
		this._noLabel.text = this.sender._noText;

		yield return 0;
	}

	protected override void UIButtonClicked( UIButton btn )
	{
		switch (btn.name) {
			case "btOk":

				this.CloseDialog();

				this._result = true;
				break;

			case "btNo":

				this.CloseDialog();

				break;
		}
	}

	protected override void UIOnDelete()
	{
		base.UIOnDelete();
		// ここでコールバックを呼ぶことでページが閉じたことを通知する
		if (this.sender != null) {
			// Callback receives the Yes/No result first, then _deleteCallBack runs; each is
			// skipped when null.
			if (this.sender.Callback != null) {		// コールバック呼び出し
				this.sender.Callback(this._result);
			}

			if (this.sender._deleteCallBack != null) {
				this.sender._deleteCallBack();
			}
		}
	}

	protected override void GNaviSetting()
	{
	}
}
