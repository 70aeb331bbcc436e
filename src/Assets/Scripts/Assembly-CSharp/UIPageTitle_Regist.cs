/*
 * Name-entry page for registration. The confirm button is enabled only when the agreement toggle
 * is on and the typed name is non-empty. Confirming registers a new user when no user ID exists,
 * or renames the existing one otherwise. On completion it enables notification options if the push
 * component exists, schedules local notifications, then offers Twitter linking and returns to the
 * previous page.
 */
using WeldaNex;
using System;
using UnityEngine;

public class UIPageTitle_Regist : UIPageCommon_NameEntryBase
{
	private bool _isAgreement;

	protected override void UIButtonClicked(UIButton btn)
	{
		switch (btn.name)
		{
		case "btTitle":
			SAUISystemManager.setScreenChange("RES_ID_UISCREENTITLE");
			break;
		case "btAgreement":
			UIPageCommon_WebViewDialog.openDialog(base.ContentRoot, URL_LIST.GetURL(URL_DEF.AGREEMENT));
			break;
		default:
			base.UIButtonClicked(btn);
			break;
		}
	}

	public void OnToggleUpdate()
	{
		// Reads the sender through UIToggle.current. The select sound plays only once
		// IsInitComplete is true, so setting the toggle during setup is silent.
		_isAgreement = UIToggle.current.value;
		IsStartReady();
		if (base.IsInitComplete)
		{
			AppSound.PlaySE(AppSound.SEID.SELECT);
		}
	}

	protected override void IsStartReady()
	{
		setButtonActive("btConfirm", _isAgreement && _inputNameText.Length > 0);
	}

	protected override void OnConfirmNameEntry()
	{
		if (string.IsNullOrEmpty(AccountManager.UserID))
		{
			SetRegistAPI();
		}
		else
		{
			SetNameChangeAPI();
		}
	}

	protected override void OnComplete()
	{
		SAManagerBase<LobiRecManager>.Instance.LobiSignedUp(base.ContentRoot);
		FelloPush felloPush = UnityEngine.Object.FindObjectOfType<FelloPush>();
		if (felloPush != null)
		{
			bool isEnable = true;
			AccountManager.IsEnableNotification = isEnable;
			foreach (LocalPush.NOTIFICATION_OPTION_TYPE notificationOption in LocalPush.NOTIFICATION_OPTION_TYPES.Keys)
			{
				AccountManager.Instance.setNotificationOptionValue(notificationOption, isEnable);
			}
		}
		LocalPush localPush = UnityEngine.Object.FindObjectOfType<LocalPush>();
		if (localPush != null)
		{
			localPush.appointomentNotification();
		}
		// Waits until the page is no longer busy before asking about Twitter linking. Both
		// callbacks of the OAuth dialog go to GoToNext, so the page is left whether linking
		// succeeds or not.
		SAUtility.waitConditionsComplete(() => !IsBusy, delegate
		{
			UIPageCommon_YesNoDialog.openDialog(ContentRoot, "Twitter連携", "Twitterアカウントと連携しますか？\r\n\t\t\t\t\t連携することで次のことが可能になります。\r\n\t\t\t\t\t[ffb400]・別端末へのデータ引き継ぎ[-]\r\n\t\t\t\t\t[ffb400]・アプリ内からのTwitter投稿[-]", string.Empty, delegate(bool isYes)
			{
			    if (isYes)
			    {
			        SAUtility.waitConditionsComplete(() => ContentRoot.IsStateIdle, delegate
			        {
			            UIPageCommon_TwitterOAuthDialog.openDialog(ContentRoot, GoToNext, GoToNext);
			        });
			    }
			    else
			    {
			        GoToNext();
			    }
			}, "連携する", "連携しない");
		});
	}

	private void GoToNext()
	{
		SAUtility.waitConditionsComplete(() => ContentRoot.IsStateIdle, delegate
		{
			ContentRoot.BackPage();
		});
	}

	protected override void GNaviSetting()
	{
	}
}
