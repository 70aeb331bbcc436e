/*
 * Shows a dialog with a title, a message, an optional sprite and either an OK button or Yes/No
 * buttons. Each static openDialog overload builds a private Sender. The first sets up the OK style
 * and carries the stage id and name for the share button; the second sets up the Yes/No style with
 * a Boolean callback. Both open the dialog over the current frame when the manager is an
 * SAUIOverFrameManager, otherwise as a normal page, and they log and return false on failure.
 * UIInit applies the Sender to the labels and buttons, and UIOnDelete runs the close callbacks.
 */
using System;
using UnityEngine;
using System.Collections;
using WeldaNex;

public class UIPageStageMaker_ImageDialog : UIAnimatorPageAppBase
{
	private const String RES_ID_DIALOG = "RES_ID_UIPAGESTAGEMAKER_IMAGEDIALOG";

	[SerializeField]
	private UILabel _titleLabel;
	[SerializeField]
	private UILabel _messageLabel;
	[SerializeField]
	protected UILabel _yesLabel;
	[SerializeField]
	protected UILabel _noLabel;
	[SerializeField]
	private UISprite _sprite;
	[SerializeField]
	private GameObject _okButtonRoot;
	[SerializeField]
	private GameObject _yesNoButtonRoot;

	// パラメータ
	private class Sender : SAUIContentBase.SenderBase
	{
		public String _title{ set; get; }
		public String _message{ set; get; }
		public Boolean _allClose{ set; get; }
		public Action _callback{ set; get; }
		public String _resIDName{ set; get; }
		public String _spriteName{ set; get; }
        public int _stageID { set; get; }
        public string _stageName { set; get; }

        public String _yesText{ set; get; }
        public String _noText{ set; get; }
        public Action _deleteCallBack{ set; get; }
        public Action<Boolean> _bCallback{ set; get; }
        //true = okボタンのダイアログ, false = はいいいえのダイアログ
		public Boolean _isOkDialog{ set; get; }
	}
	/// <summary>
	/// Set in UIInit; the button handlers and UIOnDelete read it.
	/// </summary>
	private Sender sender;//パラメータ

	/// <summary>
	/// メニュー初期化
	/// </summary>
	protected override IEnumerator UIInit ()
	{
		sender = GetSenderObject<Sender>();

		_titleLabel.text = sender._title;
		_messageLabel.text = sender._message;
		
		// Image
		if (!String.IsNullOrEmpty (sender._spriteName)) {
			_sprite.spriteName = sender._spriteName;
		}
		
		_yesLabel.text = sender._yesText;
		_noLabel.text = sender._noText;
		// Only one of the two button groups is visible, chosen by the overload used.
		_okButtonRoot.SetActive(sender._isOkDialog);
		_yesNoButtonRoot.SetActive(!sender._isOkDialog);
		yield return 0;
	}

	/// <summary>
	/// ボタンイベント
	/// </summary>
	protected override void UIButtonClicked (UIButton btn)
	{
		switch (btn.name) {
		case "btOk":
			// OK takes the first that applies: open the named page, close all pages, or close just
			// this one; the default ResIDName of "" falls through to closing.
			if (sender._resIDName != String.Empty) {
				// ここはスタック情報がいるので、delete->openじゃだめー
				// PageOpenだからパラメータ情報がおくれないよー
				ContentRoot.PageOpen (sender._resIDName);
			} else if (sender._allClose) {
				ContentRoot.BackPageAll ();
			} else {
				ContentRoot.BackPage ();
			}
			break; 
		case "btYes":
			// The page is closed first, then the callback gets true for Yes or false for No.
			ContentRoot.BackPage ();
			if (sender._bCallback != null) {
				sender._bCallback (true);
			}
			break;
		case "btNo":
			ContentRoot.BackPage ();
			if (sender._bCallback != null) {
				sender._bCallback (false);
			}
			break;
        case "btShare":
                // Only the OK overload sets the stage id and name; they default to 0 and "".
                UIPageStageMaker_SendChallengeDialog.openDialog(ContentRoot, sender._stageID, sender._stageName, true);
			break;
		}
	}
	
	public static bool openDialog(SAUIContentManager mng, String title, String message,String spriteImage, Int32 stageID = 0, String stageName = "", bool allClose = false, Action callback = null, String ResIDName = "")
	{
		var page = mng as SAUIOverFrameManager;
		bool ret = false;
		var sender = new Sender () { _title = title, _message = message, 
			_allClose = allClose, _callback = callback, _resIDName = ResIDName, _isOkDialog = true,
			_spriteName = spriteImage , _stageID = stageID , _stageName = stageName};
		if (page != null) {
			ret = page.PageOpenOverFrame (RES_ID_DIALOG, sender);
		}else{
			ret = mng.PageOpen (RES_ID_DIALOG, sender);
		}
		if(!ret){
			AppDebug.LogError ("UIPageCommon_OkDialog.openDialog: ダイアログのオープンに失敗 title=" + title + ", msg=" + message);
		}
		return ret;
	}
	
	public static bool openDialog(SAUIContentManager mng, String title, String message,String spriteImage, Action<Boolean> callback = null, String yesText = "", String noText = "",Action deleteCallBack = null)
	{
		var page = mng as SAUIOverFrameManager;
		bool ret = false;
		var sender = new Sender () {
			_title = title,
			_message = message,
			_bCallback = callback,
			_yesText = yesText,
			_noText = noText,
			_deleteCallBack = deleteCallBack,
			_isOkDialog = false,
			_spriteName = spriteImage
		};
		if (page != null) {
			ret = page.PageOpenOverFrame (RES_ID_DIALOG, sender);
		}else{
			ret = mng.PageOpen (RES_ID_DIALOG, sender);
		}
		if(!ret){
			AppDebug.LogError ("UIPageCommon_YesNoDialog.openDialog: ダイアログのオープンに失敗 title=" + title + ", msg=" + message);
		}
		return ret;
	}

	/// <summary>
	/// After base cleanup, the OK overload's callback and then the Yes/No overload's delete
	/// callback run whenever the dialog closes.
	/// </summary>
	protected override void UIOnDelete ()
	{
		base.UIOnDelete ();
		if (sender != null && sender._callback != null) {
			sender._callback ();
		}
		if (sender != null && sender._deleteCallBack != null) {
			sender._deleteCallBack ();
		}
	}
	
	/// <summary>
	/// Empty override, so this dialog sets up no global navigation.
	/// </summary>
	protected override void GNaviSetting ()
	{
		//none GNavi
	}
}
