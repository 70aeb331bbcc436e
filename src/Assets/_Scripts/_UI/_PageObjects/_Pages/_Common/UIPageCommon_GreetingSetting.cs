/*
 * Lets the player edit a short greeting text. The page shows the stored greeting, or a default
 * when none is stored, and on confirm runs the text through the name check before saving it to the
 * account.
 */
using UnityEngine;
using System.Collections;
using WeldaNex;

public class UIPageCommon_GreetingSetting : UIAnimatorPageAppBase
{
	#region Serialize to Inspector

	[SerializeField]
	private UIInput _inputLabel = null;

	[SerializeField]
	private UILabel _labelInputField = null;

	#endregion


	#region Field

	private string _message = string.Empty;

	#endregion


	#region Override / UIAnimatorPageAppBase


	// ページの初期化処理
	protected override IEnumerator UIInit()
	{
		// Fallback shown when the account has no greeting yet, for example when GreetingText is
		// null or empty.
		this._message = "Good Game!";
		if(!string.IsNullOrEmpty(AccountManager.GreetingText))
		{
			this._message = AccountManager.GreetingText;
		}
		_inputLabel.value = this._message;
		_labelInputField.text = this._message;

		yield return 0;
	}

	// ページ終了処理
	protected override void GNaviSetting()
	{
		// Nothing to do.
	}

	// ボタンが押された
	protected override void UIButtonClicked(UIButton btn)
	{
		switch(btn.name)
		{
		case "btBack":
			// 前のページへ戻る
			this.ContentRoot.BackPage();
			break;
		case "btConfirm":
			// 入力された文字列をチェック
			StringManager.checkNameString(_inputLabel.value, (StringManager.CHECK_RESULT resultCode, string name) =>
			              {
							switch(resultCode)
							{
							case StringManager.CHECK_RESULT.NONE:
								// Only a clean result stores the typed text; every other result
								// leaves the stored greeting unchanged and opens the error dialog.
								AccountManager.GreetingText = _inputLabel.value;
								break;
							default:
								UIPageCommon_OkDialog.openDialog(this.ContentRoot, "設定失敗", "不適切な言葉が使用されています", false);
								break;
							}
			});
			// 前のページへ戻る
			this.ContentRoot.BackPage();
			break;
		}
	}

	#endregion
}
