// The game's own page, missing from the first commit, written from its callers: the dialog that signs in with Twitter and takes over the account linked to it.
using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using WeldaNex;

/// <summary>
/// Twitterログインダイアログ。認証済みのトークンで連携済みアカウントを引き継ぐ
/// </summary>
public class UIPageCommon_TwitterLoginOAuthDialog : UIPageCommon_TwitterOAuthDialog
{
	private const string RES_ID_DIALOG = "RES_ID_UIPAGECOMMON_TWITTERLOGINOAUTHDIALOG";

	protected override void RequestWithToken(TwitterConnector.AccessToken token)
	{
		SAManagerBase<AppWWWManager>.Instance.callWebAPIAsObservable<API_takeover_TwitterLogin.result>(AppWWWManager.API.TAKEOVER_TWITTERLOGIN, new Dictionary<string, string>
		{
			{ "access_token", token.Token },
			{ "access_token_secret", token.TokenSecret }
		}).Subscribe(result =>
		{
			bool isSuccess = result.errorCode == 0 && result.USER_ID > 0 && !string.IsNullOrEmpty(result.PASSWORD) && !string.IsNullOrEmpty(result.CTX);
			if (isSuccess)
			{
				// 引き継ぎコードでの引き継ぎと同じくアカウントを入れ替える
				AccountManager.importMigrationData(result.CTX);
				AccountManager.UserID = result.USER_ID.ToString();
				AccountManager.Password = result.PASSWORD;
				if (!string.IsNullOrEmpty(result.USER_NAME)) { AccountManager.UserName = result.USER_NAME; }
			}
			Finish(isSuccess);
		}, _ => Finish(false)).AddTo(this);
	}

	/// <summary>
	/// ダイアログを開く
	/// </summary>
	public new static bool openDialog(SAUIContentManager mng, Action onSuccess, Action onFailure)
	{
		return OpenPage(mng, RES_ID_DIALOG, new Sender() { _onSuccess = onSuccess, _onFailure = onFailure });
	}
}
