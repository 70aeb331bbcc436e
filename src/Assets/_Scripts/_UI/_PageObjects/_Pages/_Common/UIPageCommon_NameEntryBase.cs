/*
 * Shared base for pages where the player enters a user name. Input changes copy the field text
 * into _inputNameText and call IsStartReady. The confirm button runs the name check, asks for
 * confirmation and then hands off to OnConfirmNameEntry. Subclasses can call SetRegistAPI to
 * create a new account or SetNameChangeAPI to rename one; both end in OnComplete after storing
 * results in AccountManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using WeldaNex;
using UnityEngine.SceneManagement;

public abstract class UIPageCommon_NameEntryBase : UIAnimatorPageAppBase
{

	#region Serialize to Inspector

	[SerializeField]
	private UIInput _inputLabel = null;

	[SerializeField]
	private UILabel _userNameLabel = null;

	#endregion


	#region Field

	protected string _inputNameText = string.Empty;

	#endregion

	#region Abstract Method
	protected abstract void OnComplete();

	protected abstract void IsStartReady();

	protected abstract void OnConfirmNameEntry();
	#endregion


	#region Override / UIAnimatorPageAppBase


	// ページの初期化処理
	protected override IEnumerator UIInit()
	{
		// ユーザー名をなんとなく表示しておく
		if(string.IsNullOrEmpty(AccountManager.UserID) == false)
		{
			// Prefills the field only when an account already exists, judged by a non-empty
			// UserID.
			_inputLabel.value = AccountManager.UserName;
		}

		this.IsStartReady();

		yield return 0;
	}

	/// <summary>
	/// ボタンが押された
	/// </summary>
	/// <param name="btn"></param>
	protected override void UIButtonClicked(UIButton btn)
	{
		switch(btn.name)
		{
		case "btConfirm":
			// 入力された文字列をチェック
			StringManager.checkNameString(this._inputNameText, (result, name) =>
		    {
				// Check results not listed here open no dialog and do nothing.
				switch(result)
				{
				case StringManager.CHECK_RESULT.NONE:
					UIPageCommon_YesNoDialog.openDialog(this.ContentRoot, "確認",
					                               "ユーザー名 : " + _inputNameText + "\n\nこの名前でいいですか？", string.Empty, (bool selectYes) =>
									{
										if(selectYes)
										{
											// Defers the subclass's action until the page reports
											// it is not busy.
											SAUtility.waitConditionsComplete(() => this.IsBusy == false, () =>
											{
												this.OnConfirmNameEntry();
											});
										}
									});
					break;
				case StringManager.CHECK_RESULT.CONTAIN_NGWORD_ERROR:
					UIPageCommon_OkDialog.openDialog(this.ContentRoot, "名前エラー", "入力されたユーザー名は使用できません", false);
					break;
				case StringManager.CHECK_RESULT.NO_INPUT_ERROR:
					UIPageCommon_OkDialog.openDialog(this.ContentRoot, "名前エラー", "名前を入力して下さい", false);
					break;
				case StringManager.CHECK_RESULT.WHITE_SPACE_ERROR:
					UIPageCommon_OkDialog.openDialog(this.ContentRoot, "入力エラー", "名前はスペース以外の文字を入力して下さい", false);
					break;
				}
		    });
			break;
		}
	}

	protected override void GNaviSetting()
	{
	}

	#endregion

	public void OnSubmit()
	{
		// Both UI events read UIInput.current, the input that raised the event.
		this._inputNameText = UIInput.current.value;
		IsStartReady();
	}

	public void OnChange()
	{
		this._inputNameText = UIInput.current.value;
		IsStartReady();
	}

	/// <summary>
	/// ユーザー登録のAPI
	/// </summary>
	protected void SetRegistAPI()
	{
		// Platform code sent as os_div: iPhone 1, Android 2, Windows editor 3, and 0 for any other
		// platform.
		string OSId = "0";
		var osDict = new Dictionary<RuntimePlatform, string>
		{
			{ RuntimePlatform.IPhonePlayer, "1" },
			{ RuntimePlatform.Android, "2" },
			{ RuntimePlatform.WindowsEditor, "3" },
		};

		if (osDict.ContainsKey(Application.platform))
		{
			OSId = osDict[Application.platform];
		}

		var registerKeyParam = new Dictionary<string, string>();
		var registerUserParam = new Dictionary<string, string>();

		LoadSequenceHandler loadSequenceHandler = null;
		var retryCount = 0;

		loadSequenceHandler = new LoadSequenceHandler(
			this.ContentRoot, new WebAPICallHandler<API_user_getRegisterKey.result>(registerKeyParam, (result) =>
	        {
				// Fills the dictionary that was already handed to the registerUser call, so the
				// name, device, platform and encrypted key reach that request only through this
				// callback.
				var encryptedRegisterKey = SAUtility.EncryptRJ256(result.REGISTER_KEY);
				registerUserParam["user_name"] = this._inputNameText;
				registerUserParam["device_id"] = SAUtility.DeviceModelName;
				registerUserParam["os_div"] = OSId;
                registerUserParam["register_code"] = encryptedRegisterKey;
	        }, this.ContentRoot), new WebAPICallHandler<API_user_registerUser.result>(registerUserParam, (result) =>
	        {
				// An empty password counts as failure and restarts the same sequence. With
				// retryCount starting at 0, failures at counts 0 to 5 retry, so the error dialog
				// appears on the seventh failed run.
				if (string.IsNullOrEmpty(result.PASSWORD) == false)
				{
					AccountManager.Password = result.PASSWORD;
					AccountManager.UserID = result.USER_ID.ToString();
					AccountManager.UserName = this._inputNameText;
					OnComplete();
				}
				else
				{
					if (retryCount > 5)
					{
						// The error dialog waits until the content manager is idle and this page
						// is the current one.
						SAUtility.waitConditionsComplete(
							() => {return this.ContentRoot.IsStateIdle && this.ContentRoot.IsCurrent(this);},
							() => { UIPageCommon_OkDialog.openDialog(this.ContentRoot, "エラー", "ユーザー登録に失敗しました。\n再度実行してください。", false); });
					}
					else
					{
						loadSequenceHandler.StartSequence();
					}

					retryCount++;
				}
	        }, this.ContentRoot));
		loadSequenceHandler.StartSequence();
	}

	protected void SetNameChangeAPI()
	{
		LoadSequenceHandler loadSequenceHandler = new LoadSequenceHandler(
			this.ContentRoot, new WebAPICallHandler<API_user_changeUserInfo.result>(new Dictionary<string, string>()
			{
				{ "user_name", this._inputNameText },
			}, (result) =>
			{
				// Stores the name the server returns rather than the typed text.
				AccountManager.UserName = result.NewUserName;
				OnComplete();
			}, this.ContentRoot)
		);
		loadSequenceHandler.StartSequence();
	}
}
