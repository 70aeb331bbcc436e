// The game's own page, missing from the first commit, written from its callers: the dialog that links a Twitter account to the player's account.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using WeldaNex;

/// <summary>
/// Twitter連携ダイアログ。Twitterの認証が済んでいれば、そのトークンをサーバーに登録して閉じる。
/// 閉じた後、登録できたら成功、キャンセルや失敗なら失敗のコールバックを呼ぶ
/// </summary>
public class UIPageCommon_TwitterOAuthDialog : UIAnimatorPageAppBase
{
	private const string RES_ID_DIALOG = "RES_ID_UIPAGECOMMON_TWITTEROAUTHDIALOG";

	/// <summary>
	/// Filled in UIInit and never null after that; it carries the success and failure callbacks run
	/// when the page is deleted.
	/// </summary>
	protected Sender _sender;
	/// <summary>
	/// Stays false unless Finish(true) runs; UIOnDelete reads it to choose the callback.
	/// </summary>
	protected bool _isSuccess;
	/// <summary>
	/// Makes OnStateIdle start the auth or request only once, even if the page becomes idle again
	/// later.
	/// </summary>
	bool _isRequesting;

	protected class Sender : SAUIContentBase.SenderBase
	{
		public Action _onSuccess { get; set; }
		public Action _onFailure { get; set; }
	}

	protected override IEnumerator UIInit()
	{
		// Without a sender an empty one is used, whose callbacks are null, so closing then calls
		// nothing.
		_sender = GetSenderObject<Sender>() ?? new Sender();
		yield return 0;
	}

	protected override void OnStateIdle()
	{
		base.OnStateIdle();
		if (_isRequesting) { return; }
		_isRequesting = true;
		// 認証済みのトークンがあれば、それで連携を進める。なければTwitterの認証を受け、断られたらその旨を伝えて閉じる
		if (TwitterConnector.Twitter.TokenHolder.AccessToken.IsEnable)
		{
			// A stored, usable token skips Twitter authorization; the virtual RequestWithToken
			// decides what the token is used for, so a subclass can override it.
			RequestWithToken(TwitterConnector.Twitter.TokenHolder.AccessToken);
			return;
		}
		// When authorization fails, the OK dialog is shown first and the page finishes as a
		// failure only after that dialog closes.
		TwitterConnector.Twitter.OAuth.AuthorizeAsObservable().Subscribe(RequestWithToken, _ =>
			UIPageCommon_OkDialog.openDialog(ContentRoot, "エラー", "Twitterの認証に失敗しました。", false, () => Finish(false))).AddTo(this);
	}

	/// <summary>
	/// トークンをサーバーに登録する
	/// </summary>
	protected virtual void RequestWithToken(TwitterConnector.AccessToken token)
	{
		// Sends the exported migration data together with the token. Success requires errorCode 0
		// and is_twitter_auth 1, and a stream error counts as failure.
		SAManagerBase<AppWWWManager>.Instance.callWebAPIAsObservable<API_takeover_setTwitterToken.result>(AppWWWManager.API.TAKEOVER_SETTWITTERTOKEN, new Dictionary<string, string>
		{
			{ "ctx", AccountManager.exportEncryptMigrationData() },
			{ "access_token", token.Token },
			{ "access_token_secret", token.TokenSecret }
		}).Subscribe(result => Finish(result.errorCode == 0 && result.is_twitter_auth == 1), _ => Finish(false)).AddTo(this);
	}

	/// <summary>
	/// 結果を覚えてダイアログを閉じる
	/// </summary>
	protected void Finish(bool isSuccess)
	{
		_isSuccess = isSuccess;
		// BackPage is deferred until ContentRoot reports idle, so the dialog is closed only
		// between page transitions.
		SAUtility.waitConditionsComplete(() => ContentRoot.IsStateIdle, () => ContentRoot.BackPage());
	}

	protected override void UIButtonClicked(UIButton btn)
	{
		switch (btn.name)
		{
		case "btClose":
		case "btCancel":
			// Closing without Finish leaves _isSuccess false, so the failure callback runs when
			// the page is deleted.
			ContentRoot.BackPage();
			break;
		}
	}

	/// <summary>
	/// ダイアログを開く
	/// </summary>
	public static bool openDialog(SAUIContentManager mng, Action onSuccess, Action onFailure)
	{
		return OpenPage(mng, RES_ID_DIALOG, new Sender() { _onSuccess = onSuccess, _onFailure = onFailure });
	}

	/// <summary>
	/// Shared with subclasses so each opens its own resource ID with the same Sender type.
	/// </summary>
	protected static bool OpenPage(SAUIContentManager mng, string resID, Sender sender)
	{
		var overFrameMng = mng as SAUIOverFrameManager;
		// Over-frame managers show the dialog over the current frame; other managers push it onto
		// the page stack.
		bool ret = overFrameMng != null ? overFrameMng.PageOpenOverFrame(resID, sender) : mng.PageOpen(resID, sender, true);
		if (!ret) { AppDebug.LogError("openDialog: ダイアログのオープンに失敗 " + resID); }
		return ret;
	}

	protected override void UIOnDelete()
	{
		base.UIOnDelete();
		if (_sender == null) { return; }
		// On each deletion exactly one of the two callbacks is chosen, and a null callback is
		// skipped.
		var callback = _isSuccess ? _sender._onSuccess : _sender._onFailure;
		if (callback != null) { callback(); }
	}

	protected override void GNaviSetting()
	{
	}
}
