/*
 * Runs the name change page on top of the name entry base. Without a user ID it shows an error
 * dialog that returns to the title screen. Otherwise the confirm button is enabled only when text
 * has been entered, confirming calls SetNameChangeAPI, and completion waits until IsBusy clears
 * before going back a page.
 */
using UnityEngine;
using WeldaNex;

public class UIPageOther_NameChange : UIPageCommon_NameEntryBase
{
	protected override bool OnStateIdle_OtherPageOpenCheck ()
	{
		if( string.IsNullOrEmpty( AccountManager.UserID))
		{
			UIPageCommon_OkDialog.openDialog(
				ContentRoot, 
				"システムエラー", 
				"ユーザー登録が完了していないため\n名前変更できません" ,
				false,
				()=>SAUISystemManager.setScreenChange("RES_ID_UISCREENTITLE"),
				string.Empty
				);

			// Returning true stops the base check from running; the dialog's OK callback leaves
			// for the title screen.
			return true;
		}

		return base.OnStateIdle_OtherPageOpenCheck ();
	}

	protected override void IsStartReady ()
	{
		setButtonActive("btConfirm",( _inputNameText.Length > 0));
	}
	
	protected override void OnConfirmNameEntry ()
	{
		SetNameChangeAPI();	
	}
	
	protected override void OnComplete ()
	{
		SAUtility.waitConditionsComplete( () => !IsBusy, () =>{
			ContentRoot.BackPage();
		});
	}
	
	protected override void UIButtonClicked (UIButton btn)
	{
		switch (btn.name) {
		case "btBack" :
			ContentRoot.BackPage();			
			break;
		default :
			base.UIButtonClicked (btn);			
			break;
		}
	}
}
