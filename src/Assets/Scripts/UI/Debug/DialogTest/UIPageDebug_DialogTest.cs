/*
 * A debug page that tests opening more OK dialogs from the idle check after an earlier dialog.
 * Pressing btTest shows one dialog and sets _isPopUp. The next idle check sees the flag, opens two
 * more dialogs in a row, clears the flag and returns true. btClose goes back a page.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using WeldaNex;

/// <summary>
/// Pageのポップのテスト
/// </summary>
public class UIPageDebug_DialogTest : SAUIPageBase
{
	bool _isPopUp;

	protected override IEnumerator UIInit()
	{
		yield return 0;
	}

	protected override void UIInitEnd()
	{
		base.UIInitEnd();
	}

	protected override void UIUpdate()
	{
		base.UIUpdate();
	}

	protected override void UIButtonClicked(UIButton btn)
	{
		switch (btn.name)
		{
			case "btTest":
				{
					UIPageCommon_OkDialog.openDialog(this.ContentRoot, "テスト", "閉じた時にページをポップするテストを行います");
					_isPopUp = true;
					break;
				}
			case "btClose":
				{
					this.ContentRoot.BackPage();
					break;
				}
		}
	}

	protected override bool OnStateIdle_OtherPageOpenCheck()
	{
		if( _isPopUp )
		{
			UIPageCommon_OkDialog.openDialog(this.ContentRoot, "テスト2", "閉じた時にページをポップしました");
			_isPopUp = false;
			UIPageCommon_OkDialog.openDialog(this.ContentRoot, "テスト3", "多重呼び出しを行いました\nこれが開いてはダメなんですが");
			// Returning true skips the base check for this pass; once the flag is cleared, later
			// passes fall through to it.
			return true;
		}
		return base.OnStateIdle_OtherPageOpenCheck();
	}
}
