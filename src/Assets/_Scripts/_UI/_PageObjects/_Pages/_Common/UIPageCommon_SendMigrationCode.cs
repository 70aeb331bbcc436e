/*
 * Takes over an account on this device from a user ID and a migration code. The fields are checked
 * first, then the code is registered with the server. A complete reply replaces the stored account
 * data and credentials, and refreshes tutorial, Lobi and local notification state.
 */
using System.Collections;
using System.Collections.Generic;
using WeldaNex;
using UnityEngine;
using UniRx;
using System;

/// <summary>
/// UIPageCommon_SendMigrationCode.cs
/// </summary>
public class UIPageCommon_SendMigrationCode : UIAnimatorPageAppBase
{
	[SerializeField]
	private UIInput _userIdInput = null;

	[SerializeField]
	private UIInput _migrationCodeInput = null;

	/// <summary>
	/// ページの初期化処理
	/// </summary>
	protected override IEnumerator UIInit()
	{
		yield return 0;
	}

	/// <summary>
	/// ボタンが押された
	/// </summary>
	/// <param name="btn"></param>
	protected override void UIButtonClicked(UIButton btn)
	{
		switch (btn.name)
		{
		case "bt_next":
			// An empty user ID is reported before the code is checked, so only one error shows at
			// a time.
			if (_userIdInput.value.Equals(string.Empty))
			{
				UIPageCommon_OkDialog.openDialog(this.ContentRoot, "エラー", "UserIDが入力されていません", false);
			}
			else if (_migrationCodeInput.value.Equals(string.Empty))
			{
				UIPageCommon_OkDialog.openDialog(this.ContentRoot, "エラー", "引継ぎコードが入力されていません", false);
			}
			else
			{
				var registerCodeParam = new Dictionary<string, string>();
				registerCodeParam.Add("takeOverCode", _migrationCodeInput.value);
				registerCodeParam.Add("user_id", _userIdInput.value);

				LoadSequenceHandler loadSequenceHandler = new LoadSequenceHandler(
					this.ContentRoot, new WebAPICallHandler<API_takeover_registerCode.result>(registerCodeParam, (result) =>
					{
						bool registerResult = false;
						// Success needs every part of the reply: a user ID other than -1 and a
						// non-empty name, password and CTX. Anything less shows the failure dialog
						// and changes nothing.
						if (result.USER_ID != -1 && string.IsNullOrEmpty(result.USER_NAME) == false && string.IsNullOrEmpty(result.PASSWORD) == false && string.IsNullOrEmpty(result.CTX) == false)
						{
							AccountManager.importMigrationData(result.CTX);
							AccountManager.UserID = result.USER_ID.ToString();
							AccountManager.Password = result.PASSWORD;

							// Accounts still at migration version Zero get their tutorial step
							// cleared and are marked as Update before the tutorial step is
							// refreshed.
							if (AccountManager.MigrationVesionCode == AccountManager.MigrationVersion.Zero)
							{
								AccountManager.TutorialStep = string.Empty;
								AccountManager.MigrationVesionCode = AccountManager.MigrationVersion.Update;
							}

							SAManagerBase<AppTutorialManager>.Instance.UpdateTutorialStep();

							AccountManager.IsLobiExternalAction = true;
							SAManagerBase<LobiRecManager>.Instance.LobiSignedUp(ContentRoot);

							LocalPush localPush = GameObject.FindObjectOfType<LocalPush>();
							if (localPush != null)
								localPush.appointomentNotification();

							registerResult = true;
						}
						// One dialog reports both outcomes, chosen by registerResult.
						UIPageCommon_OkDialog.openDialog(this.ContentRoot, registerResult ? "成功" : "エラー", registerResult ? "引き継ぎが完了しました。" : "引き継ぎが失敗しました。", true);
					}, this.ContentRoot)
				);
				loadSequenceHandler.StartSequence();
			}

			break;
		case "bt_back":
		// Back and cancel both just leave the page.
		case "bt_cancel":
			this.ContentRoot.BackPage();
			break;
		}
	}

	/// <summary>
	/// ページ終了処理
	/// </summary>
	protected override void GNaviSetting()
	{
		// Nothing to do.
	}
}
