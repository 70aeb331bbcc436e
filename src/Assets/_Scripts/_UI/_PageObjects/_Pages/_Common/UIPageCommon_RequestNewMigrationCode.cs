/*
 * Asks the server for a new account-migration code. On btOk it sends the encrypted export of the
 * account data, stores the returned code on the shared stack and swaps to the confirm page; btNo
 * goes back.
 */
using System.Collections;
using System.Collections.Generic;
using WeldaNex;
using UnityEngine;
using UniRx;
using System;

/// <summary>
/// UIPageCommon_RequestNewMigrationCode.cs
/// </summary>
public class UIPageCommon_RequestNewMigrationCode : UIAnimatorPageAppBase
{
	/// <summary>
	/// Screen Move Param
	/// </summary>
	public class ScreenMoveParam
	{
		public API_takeover_getCode.result takeoverGetCodeResult = new API_takeover_getCode.result();
	}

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
		case "btOk":
			Dictionary<string, string> param = new Dictionary<string, string>()
			{
				{"ctx", AccountManager.exportEncryptMigrationData()}
			};
			// Uses the observable web call directly; a failure is only logged and the page stays
			// open.
			SAManagerBase<AppWWWManager>.Instance.callWebAPIAsObservable<API_takeover_getCode.result>(AppWWWManager.API.TAKEOVER_GETCODE, param).Subscribe(result =>
			{
				// The swap below passes no sender data, so the code is handed over through
				// SAStackManager instead.
				var takeoverGetCodeParam = new ScreenMoveParam();
				takeoverGetCodeParam.takeoverGetCodeResult.takeOverCode = result.takeOverCode;

				//stackに移動後のページの json を保存
				SAStackManager.set(takeoverGetCodeParam);

				//確認画面へ移動
				ContentRoot.SwapPage("RES_ID_UIPAGECOMMON_CONFIRMMIGRATIONCODE", string.Empty, null, 0);

			}, ex =>
				{
					SADebug.LogError("POST Failed...");
				});

			break;
		case "btNo":
			ContentRoot.BackPage();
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
