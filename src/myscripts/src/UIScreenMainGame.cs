/*
 * A battle screen that switches to the battle frame rate and turns off automatic global-navigation
 * updates on init. On delete, after the base teardown, it restores both.
 */
using System.Collections;
using System.Collections.Generic;
using WeldaNex;

/// <summary>
/// 戦闘画面
/// </summary>
public class UIScreenMainGame : SAUIScreenBase
{
	protected override IEnumerator UIInit()
	{
		// フレームレート設定
		AppManager.SetFrameLate( AccountManager.BattleFPS );

		// GNavi不要更新切る
		AppGNaviStaticParam.Instance._isAutoUpdateEnable = false;

		yield return base.UIInit();
	}

	protected override void UIOnDelete()
	{
		base.UIOnDelete();

		// GNavi不要更新切る
		AppGNaviStaticParam.Instance._isAutoUpdateEnable = true;

		// フレームレート戻す
		AppManager.SetFrameLate( AccountManager.OtherFPS );
	}
}
