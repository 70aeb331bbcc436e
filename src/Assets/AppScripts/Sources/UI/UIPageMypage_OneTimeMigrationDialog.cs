/*
 * Requests a takeover code from the server by sending the encrypted migration data that
 * AccountManager exports, then shows that code together with the user id. UIInit builds a load
 * sequence: the API callback stores the result, and InitBehaviour writes it into the labels. The
 * coroutine waits on the sequence through UniRx. OpenDialog is the entry point, and the OK button
 * invokes the sender's OnComplete before going back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using WeldaNex;
using UniRx;
using UnityEngine;

/// <summary>
///     ユーザーＩＤ引き継ぎで"ワンタイム"を選択した際に表示する、ワンタイムデータ移行ダイアログクラス
/// </summary>
public class UIPageMypage_OneTimeMigrationDialog : UIAnimatorPageAppBase
{

	private const string RES_ID_DIALOG = "RES_ID_UIPAGEMYPAGE_ONETIMEMIGRATIONDIALOG";

	public class Sender : SAUIContentBase.SenderBase
	{
		public Action OnComplete;
	}

	Sender _sender;
	private API_takeover_getCode.result _apiResult;
	[SerializeField]
	private UILabel _takeOverLabel;
	[SerializeField]
	private UILabel _userIDLabel;

	protected override IEnumerator UIInit()
	{
		_sender = GetSenderObject<Sender>();

		// InitBehaviour reads _apiResult, which is assigned by the API callback passed in the same
		// sequence.
		var loadSequence = new LoadSequenceHandler(ContentRoot, InitBehaviour,
		                                           new WebAPICallHandler<API_takeover_getCode.result>(
					                                           new Dictionary<string, string>
						                                           {
							                                           {
								                                           "ctx",
								                                           AccountManager.exportEncryptMigrationData()
							                                           }
						                                           }, result =>
							                                           {
								                                           _apiResult = result;
							                                           }, ContentRoot));
		// Turns the sequence into an observable and waits on it, so UIInit ends only when the
		// sequence completes.
		yield return loadSequence.AsObservable().ToAwaitableEnumerator();
	}

	private void InitBehaviour()
	{
		_takeOverLabel.text = _apiResult.takeOverCode;
		_userIDLabel.text = AccountManager.UserID;
	}

	protected override void UIButtonClicked(UIButton btn)
	{
		switch (btn.name)
		{
			case "btOK":
				// OnComplete comes from the Sender built in OpenDialog.
				_sender.OnComplete.Invoke();
				ContentRoot.BackPage();
				break;
		}
	}

	protected override void GNaviSetting()
	{
	}

	/// <summary>
	/// Uses PageOpenOverFrame when mng is an SAUIOverFrameManager and a plain PageOpen otherwise; a
	/// failed open is logged and returned as false.
	/// </summary>
	public static bool OpenDialog(SAUIContentManager mng, Action onComplete)
	{
		var overFrameMng = mng as SAUIOverFrameManager;
		var result = false;
		var sender = new Sender {OnComplete = onComplete};
		if (overFrameMng != null)
		{
			result = overFrameMng.PageOpenOverFrame(RES_ID_DIALOG, sender);
		}
		else
		{
			result = mng.PageOpen(RES_ID_DIALOG, sender);
		}
		if (!result)
		{
			AppDebug.LogError("UIPageMypage_OneTimeMigrationDialog.OpenDialog: ダイアログのオープンに失敗");
		}
		return result;
	}

}
