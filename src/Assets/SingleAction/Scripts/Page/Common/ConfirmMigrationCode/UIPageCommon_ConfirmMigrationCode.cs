/*
 * Shows the account's data migration code next to its user ID. UIInit reads the code from a
 * RequestNewMigrationCode screen parameter held by SAStackManager and reads the ID from
 * AccountManager, then writes both to labels. The OK button returns to the previous page.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using WeldaNex;

/// <summary>
/// データコード確認
/// </summary>
public class UIPageCommon_ConfirmMigrationCode : UIAnimatorPageAppBase
{

    //UI変数
	[SerializeField] private UILabel _takeOverLabel;
	[SerializeField] private UILabel _userIDLabel;


    //表示する引き継ぎIDとアカウントIDを保持
    string _takeOverID = string.Empty;
    string _userID = string.Empty;


    /// <summary> 初期化 </summary>
    protected override System.Collections.IEnumerator UIInit()
    {
        //パラメータを取得
        UIPageCommon_RequestNewMigrationCode.ScreenMoveParam sp = SAStackManager.get<UIPageCommon_RequestNewMigrationCode.ScreenMoveParam>();
        // Expects that parameter and its takeoverGetCodeResult to already be on the stack when
        // this page initializes.
        _takeOverID = sp.takeoverGetCodeResult.takeOverCode;
        _userID = AccountManager.UserID;

        _takeOverLabel.text = _takeOverID;
        _userIDLabel.text = _userID;

        yield return 0;
    }

    /// <summary> ボタン押下時のコールバック </summary>
    protected override void UIButtonClicked(UIButton btn)
    {
        switch (btn.name)
        {
            case "btOK":
                ContentRoot.BackPage();
                break;
        }
    }

    protected override void GNaviSetting()
    {

    }



}
