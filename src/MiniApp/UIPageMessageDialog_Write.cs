/*
 * Runs the dialog for writing a message to a board target, with an optional post to Twitter.
 * OpenDialog opens it and passes a Sender. UIInit reads that Sender, then waits for the page
 * loader before it sets the target and the Twitter controls. The controls depend on whether a
 * Twitter access token is enabled and whether a screenshot was supplied. On the post button, the
 * text first passes a word check. Then a load sequence sends the board API call, adding a tweet
 * when asked. A result dialog follows, and on success the page closes and the Sender's callback
 * runs.
 */
using UnityEngine;
using UniRx;
using WeldaNex;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ボードに書き込むページのダイアログスクリプト
/// </summary>
public class UIPageMessageDialog_Write : UIAnimatorPageAppBase {
	/// <summary>
	/// ダイアログリソースID
	/// </summary>
	const string RES_ID_DIALOG = "RES_ID_UIPAGEMESSAGEDIALOG_WRITE";

	/// <summary>
	/// This 640x1136 base size sets the reference aspect for the screenshot preview in UIInit.
	/// </summary>
	const int APPLI_BASE_WIDTH = 640;
	const int APPLI_BASE_HEIGHT = 1136;
	/// <summary>
	/// The message input.
	/// </summary>
	[SerializeField]
	UIInput _messageInput;
	/// <summary>
	/// The sending target display label.
	/// </summary>
	[SerializeField]
	UILabel _targetLabel;
	/// <summary>
	/// The twitter widget.
	/// </summary>
	[SerializeField]
	UIWidget _twitterSettingViewWidget;
	/// <summary>
	/// The twitter toggle.
	/// </summary>
	[SerializeField]
	UIToggle _twitterToggle;
	/// <summary>
	/// The twitter toggle label.
	/// </summary>
	[SerializeField]
	UILabel _twitterToggleLabel;
	/// <summary>
	/// The twitter toggle button.
	/// </summary>
	[SerializeField]
	UIButton _twitterToggleButton;
	/// <summary>
	/// The twitter post toggle widget.
	/// </summary>
	[SerializeField]
	UIWidget _twitterPostTextureToggleWidget;
	/// <summary>
	/// The twitter post texture toggle.
	/// </summary>
	[SerializeField]
	UIToggle _twitterPostTextureToggle;
	/// <summary>
	/// The twitter post texture toggle button.
	/// </summary>
	[SerializeField]
	UIButton _twitterPostTextureToggleButton;
	/// <summary>
	/// The open select dialog button.
	/// </summary>
	[SerializeField]
	UIButton _openSelectDialogButton;
	/// <summary>
	/// ツイッターに投稿する際のテクスチャ
	/// </summary>
	[Disable]
	[SerializeField]
	Texture2D _tweetTexture;
	/// <summary>
	/// The preview texture.
	/// </summary>
	[SerializeField]
	UITexture _previewTexture;
	/// <summary>
	/// The write button.
	/// </summary>
	[SerializeField]
	UIButton _writeButton;
	/// <summary>
	/// This is shown only when the Sender's battle ID is greater than zero.
	/// </summary>
	[SerializeField]
	UIButton _setting;

	/// <summary>
	/// Gets the message target information property.
	/// </summary>
	/// <returns>The message target information property.</returns>
	ReactiveProperty<MessageTargetInfo> _messageTargetInfoProperty = new ReactiveProperty<MessageTargetInfo>();
	/// <summary>
	/// dialog openParameter
	/// </summary>
	Sender _sender;

	/// <summary>
	/// Carries the dialog's open parameters. Every constructor funnels into Init. When a texture is
	/// left out it becomes null, a left-out permission flag becomes true, a left-out callback
	/// becomes SAStubs.Nop, and battleID defaults to 0.
	/// </summary>
	public class Sender : SAUIContentBase.SenderBase {
		/// <summary>
		/// Gets the default message.
		/// </summary>
		/// <value>The default message.</value>
		public string DefaultMessage { get; private set; }
		/// <summary>
		/// Gets the twitter post texture.
		/// </summary>
		/// <value>The twitter post texture.</value>
		public Texture2D TwitterPostTexture { get; private set; }
		/// <summary>
		/// Gets the message target information.
		/// </summary>
		/// <value>The message target information.</value>
		public MessageTargetInfo MessageTargetInfo { get; private set; }
		/// <summary>
		/// Gets a value indicating whether this <see cref="UIPageMessageDialog_Write+Sender"/> is permission target change.
		/// </summary>
		/// <value><c>true</c> if is permission target change; otherwise, <c>false</c>.</value>
		public bool IsPermissionTargetChange { get; private set; }

		/// <summary>
		/// Gets the on post message.
		/// </summary>
		/// <value>The on post message.</value>
		public System.Action OnPostMessage { get; private set; }

		/// <summary>
		/// Gets the bettle I.
		/// </summary>
		public int  BettleID { get; private set;}

		public Sender(string defaultMessage, Texture2D twitterPostTexture, MessageTargetInfo messageTargetInfo, bool isPermissionTargetChange, System.Action onPostMessage, int battleID = 0)
		{
			Init(defaultMessage, twitterPostTexture, messageTargetInfo, isPermissionTargetChange, onPostMessage, battleID);
		}

		public Sender(string defaultMessage, Texture2D twitterPostTexture, MessageTargetInfo messageTargetInfo, bool isPermissionTargetChange, int battleID = 0)
		{
			Init(defaultMessage, twitterPostTexture, messageTargetInfo, isPermissionTargetChange, SAStubs.Nop, battleID);
		}

		public Sender(string defaultMessage, Texture2D twitterPostTexture, MessageTargetInfo messageTargetInfo, System.Action onPostMessage, int battleID = 0)
		{
			Init(defaultMessage, twitterPostTexture, messageTargetInfo, true, onPostMessage, battleID);
		}

		public Sender(string defaultMessage, Texture2D twitterPostTexture, MessageTargetInfo messageTargetInfo, int battleID = 0)
		{
			Init(defaultMessage, twitterPostTexture, messageTargetInfo, true, SAStubs.Nop, battleID);
		}

		public Sender(string defaultMessage, MessageTargetInfo messageTargetInfo, bool isPermissionTargetChange, System.Action onPostMessage, int battleID = 0)
		{
			Init(defaultMessage, null, messageTargetInfo, isPermissionTargetChange, onPostMessage, battleID);
		}

		public Sender(string defaultMessage, MessageTargetInfo messageTargetInfo, bool isPermissionTargetChange, int battleID = 0)
		{
			Init(defaultMessage, null, messageTargetInfo, isPermissionTargetChange, SAStubs.Nop, battleID);
		}

		public Sender(string defaultMessage, MessageTargetInfo messageTargetInfo, System.Action onPostMessage, int battleID = 0)
		{
			Init(defaultMessage, null, messageTargetInfo, true, onPostMessage, battleID);
		}

		public Sender(string defaultMessage, MessageTargetInfo messageTargetInfo, int battleID = 0)
		{
			Init(defaultMessage, null, messageTargetInfo, true, SAStubs.Nop, battleID);
		}

		public Sender(MessageTargetInfo messageTargetInfo, System.Action onPostMessage, int battleID = 0)
		{
			Init(null, null, messageTargetInfo, true, onPostMessage, battleID);
		}

		public Sender(MessageTargetInfo messageTargetInfo, int battleID = 0)
		{
			Init(null, null, messageTargetInfo, true, SAStubs.Nop, battleID);
		}

		void Init(string defaultMessage, Texture2D twitterPostTexture, MessageTargetInfo messageTargetInfo, bool isPermissionTargetChange, System.Action onPostMessage, int battleID = 0)
		{
			DefaultMessage = defaultMessage;
			TwitterPostTexture = twitterPostTexture;
			MessageTargetInfo = messageTargetInfo;
			IsPermissionTargetChange = isPermissionTargetChange;
			OnPostMessage = onPostMessage;
			BettleID = battleID;
		}
	}

	public static bool OpenDialog(SAUIContentManager contentRoot, Sender sender)
	{
		// Over-frame managers open the page with PageOpenOverFrame and other roots use PageOpen. A
		// false result is logged and returned to the caller.
		var overFrameManager = contentRoot as SAUIOverFrameManager;

		bool retval = false;

		if (overFrameManager != null) {
			retval = overFrameManager.PageOpenOverFrame(RES_ID_DIALOG, sender);
		} else {
			retval = contentRoot.PageOpen(RES_ID_DIALOG, sender);
		}

		if (retval == false)
		{
			AppDebug.LogError("UIPageMessageDialog_Write.OpenDialog: ダイアログのオープンに失敗");
		}

		return retval;
	}

	protected override IEnumerator UIInit()
	{
		_sender = GetSenderObject<Sender>();

		_messageInput.onChange.Add(new EventDelegate(() =>
		{
			// Writing is allowed only while the input holds text.
			_writeButton.isEnabled = !_messageInput.value.IsNullOrEmpty();
		}));

		// This sets the initial enabled state from the default message, so a null or empty default
		// starts the dialog with the button disabled.
		_writeButton.isEnabled = !_sender.DefaultMessage.IsNullOrEmpty();

		// The target label follows every change of the target, including a pick made in the select
		// dialog.
		_messageTargetInfoProperty.WhereNotNull().Subscribe(messageInfo =>
		{
			_targetLabel.text = messageInfo.BBSName;
		});

		_messageInput.value = _sender.DefaultMessage;

		// Target and Twitter setup waits until the page's loader reports that loading has ended.
		yield return new WaitWhile(() =>
		{
			return Loader.IsLoadEnd == false;
		});

		// A missing target is replaced with an empty MessageTargetInfo, so the label subscription
		// still fires.
		if (_sender == null || _sender.MessageTargetInfo == null) {
			_messageTargetInfoProperty.Value = new MessageTargetInfo();
		} else {
			_messageTargetInfoProperty.Value = _sender.MessageTargetInfo;
		}

		// The toggle starts on only when a token is enabled and the stored setting is on. The
		// change handler is added after this assignment, and from then on it writes the user's
		// choice back to AccountManager.
		_twitterToggle.value = TwitterConnector.Twitter.TokenHolder.AccessToken.IsEnable && AccountManager.IsTwitterPostSetting;

		_twitterToggle.onChange.Add(new EventDelegate(() =>
		{
			AccountManager.IsTwitterPostSetting = _twitterToggle.value;
		}));

		_twitterToggleButton.isEnabled = TwitterConnector.Twitter.TokenHolder.AccessToken.IsEnable;
		_twitterPostTextureToggle.value = TwitterConnector.Twitter.TokenHolder.AccessToken.IsEnable && _sender.TwitterPostTexture != null;
		// Attaching the screenshot is possible only with an enabled token and a supplied texture.
		_twitterPostTextureToggleButton.isEnabled = TwitterConnector.Twitter.TokenHolder.AccessToken.IsEnable && _sender.TwitterPostTexture != null;

		// Unavailable options are drawn at half alpha but stay visible.
		_twitterSettingViewWidget.alpha = TwitterConnector.Twitter.TokenHolder.AccessToken.IsEnable ? 1f : 0.5f;
		_twitterPostTextureToggleWidget.alpha = TwitterConnector.Twitter.TokenHolder.AccessToken.IsEnable && _sender.TwitterPostTexture != null ? 1f : 0.5f;
		_twitterToggleLabel.text = TwitterConnector.Twitter.TokenHolder.AccessToken.IsEnable ? "Twitterにも投稿" : "Twitterにも投稿\n(アカウント連携で使用可能)";

		_tweetTexture = _sender.TwitterPostTexture;
		_setting.gameObject.SetActive(_sender.BettleID > 0);
		_openSelectDialogButton.isEnabled = _sender.IsPermissionTargetChange;

		//Twitter画像撮影方法の変更
		if (_sender.TwitterPostTexture != null)
		{
			_previewTexture.mainTexture = _sender.TwitterPostTexture;

			// The app ratio is 640/1136, about 0.5634. A 1242x2208 screenshot has a ratio of
			// 0.5625, which is smaller, so the else branch sets height to 2208*640/1242. Integer
			// division truncates that to 1137. A 1136x640 screenshot is wider, so the width
			// becomes 1136*1136/640, truncated to 2016.
			float perAppli = (float)APPLI_BASE_WIDTH / (float)APPLI_BASE_HEIGHT;//アプリの比率 横 / 縦
			float perScreen = (float)_sender.TwitterPostTexture.width / (float)_sender.TwitterPostTexture.height;//スクリーンショットの比率 横 / 縦

			//UIContentのfullRect.heightが実際のiPhone5scのスクリーンショットを同じ比率になっていない
			//unityの編集画面の挙動とiPhone5sプレーン両対応
			if (perAppli < perScreen)
			{
				// This scales the width so the texture's height corresponds to the 1136 base
				// height. Only one dimension is changed.
				_previewTexture.width = _sender.TwitterPostTexture.width * APPLI_BASE_HEIGHT / _sender.TwitterPostTexture.height;
			}
			else
			{
				_previewTexture.height = _sender.TwitterPostTexture.height * APPLI_BASE_WIDTH / _sender.TwitterPostTexture.width;
			}
		}
	}

	//==============================================================
	// [class method]
	//==============================================================
	protected override void UIInitEnd()
	{
		base.UIInitEnd();
	}

	protected override void UIUpdate()
	{
		base.UIUpdate();
	}

	//==============================================================
	// [class event]  Original-Button
	//==============================================================
	/// <summary>
	/// Buttons the clicked.
	/// </summary>
	/// <param name="btn">Button.</param>
	protected override void UIButtonClicked(UIButton btn)
	{
		// Buttons are matched by their GameObject name, so these strings must equal the names in
		// the prefab.
		switch(btn.name)
		{
		case "OpenSelectDialogButton":
			// The select dialog receives the target passed in the Sender. Its callback writes the
			// chosen target into _messageTargetInfoProperty.
			ContentRoot.PageOpen("RES_ID_UIPageMessageDialog_SelectTarget", new UIPageMessageDialog_SelectTarget.Sender(_sender.MessageTargetInfo, false,
				(select) => {
					_messageTargetInfoProperty.Value = select;
				}), true);
			break;

		case "PostButton":
			// The board API result handler fills these two locals. The completion callback of the
			// load sequence reads them after all handlers have run.
			bool isSuccess = false;
			API_common.errorInfo errorInfo = null;

			//名前の不適切な文字チェック
			StringManager.checkNameString(_messageInput.value, (resultStatus, resultString) =>
			{
				if(resultStatus == StringManager.CHECK_RESULT.OK)
				{
					// bbs_type is the integer value of TargetCodeDiv and body is the raw input
					// text. The chained lambda adds battle_id only when the battle ID is not zero.
					List<ILoadSequenceHandler> postActionList = new List<ILoadSequenceHandler>{
						new WebAPICallHandler<API_bbs_sendMessage.result>(new Dictionary<string, string>
						{
							{"bbs_type", ((int)_messageTargetInfoProperty.Value.TargetCodeDiv).ToString()},
							{"target_cd", _messageTargetInfoProperty.Value.TargetCode.ToString()},
							{"body", _messageInput.value},
						}.chain(dic => {
							if(_sender.BettleID != 0)
							{
								dic.Add("battle_id", _sender.BettleID.ToString());
							}
						}),
						result => {
							// The post counts as successful only when SuccessFlg is exactly 1.
							isSuccess = result.SuccessFlg == 1;
							errorInfo = result.ErrorInfo;
						}, ContentRoot)
					};

					//Twitterに投稿
					if(TwitterConnector.Twitter.TokenHolder.AccessToken.IsEnable && _twitterToggle.value)
					{
						// Without a texture, data stays null and the tweet carries text only.
						byte[] data = null;

						if(_tweetTexture != null)
						{
							data = _tweetTexture.EncodeToPNG();
						}

						// The tweet runs as a second handler in the same sequence, after the board
						// call. Its failure text offers a retry.
						postActionList.Add(new ObservableHandler<Unit>(
							TwitterConnector.Twitter.APIWapper.PostTweet.PostTweetAsObservable(
								_messageInput.value +
								"\n\n#ライバルアリーナ #" +
								_sender.MessageTargetInfo.BBSName
								, data),
							"Twitterへの投稿に失敗しました。リトライしますか？", ContentRoot));
					}

					// After the handlers finish, an OK dialog shows the outcome. On failure it
					// shows errorInfo's title and message when present, and otherwise "投稿失敗" with
					// an empty message.
					var postAction = new LoadSequenceHandler(ContentRoot, ()=> {
						System.Action okAcion = () => {
							if (!isSuccess) return;
							// This waits until the root is idle and this page is current, so
							// BackPage closes this dialog rather than the OK dialog. The Sender's
							// callback then runs.
							SAUtility.waitConditionsComplete(()=>ContentRoot.IsStateIdle && ContentRoot.IsCurrent(this), () => {
								ContentRoot.BackPage();
								_sender.OnPostMessage.Invoke();
							});
						};

						UIPageCommon_OkDialog.openDialog(ContentRoot, isSuccess ? "投稿完了" : (errorInfo != null ? errorInfo.errorTitle : "投稿失敗"),  isSuccess ? "コメント投稿完了しました" : (errorInfo != null ? errorInfo.errorMessage : ""), false, okAcion);
					}, postActionList.ToArray());
					postAction.StartSequence();
				}
				else
				{
					// The failure dialog is opened only once the root is idle.
					SAUtility.waitConditionsComplete(()=>ContentRoot.IsStateIdle, () => {
						UIPageCommon_OkDialog.openDialog(ContentRoot, "投稿失敗", "不適切な言葉が使用されています", false);
					});
				}
			});
			break;

		case "CloseButton":
			ContentRoot.BackPage();
			break;

		case "SettingButton":
			// Opens the settings page, which is reachable only through the button shown for a
			// positive battle ID.
			ContentRoot.PageOpen("RES_ID_UIPAGECOMMON_GREETINGSETTING",true);
			break;
		}
	}

	//==============================================================
	// [class method]  Original-GlobalNaviBar
	//==============================================================
	/****************************/
	/** @brief     GNavi 設定   */
	/** @return    none          */
	/****************************/
	protected override void GNaviSetting()
	{
	}

}
