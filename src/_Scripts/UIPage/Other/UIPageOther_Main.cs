// The game's own page, missing from the first commit: the other screen's default page (the GNavi's btMenuOption opens
// the screen with no page), the menu of the option pages, the new migration code and the black list, which nothing
// else opens.
using System.Collections;
using WeldaNex;

/// <summary>
/// 設定メニュー
/// </summary>
public class UIPageOther_Main : UIPageAppBase
{
	protected override IEnumerator UIInit()
	{
		yield return 0;
	}

	protected override void GNaviSetting()
	{
		SAManagerBase<AppGNaviStaticParam>.Instance.SetDrawMode(AppGNaviStaticParam.DRAW_MODE.GENERAL);
		SAManagerBase<AppGNaviStaticParam>.Instance.SetBackButton_ScreenMoveTarget("RES_ID_UISCREENMYPAGE");
	}

	protected override void UIButtonClicked(UIButton btn)
	{
		switch (btn.name)
		{
		case "btFPSSetting":
			ContentRoot.PageOpen("RES_ID_UIPAGEOTHER_FPSSETTING", true);
			break;
		case "btNameChange":
			ContentRoot.PageOpen("RES_ID_UIPAGEOTHER_NAMECHANGE", true);
			break;
		case "btNotificationSettings":
			ContentRoot.PageOpen("RES_ID_UIPAGEOTHER_NOTIFICATIONSETTINGS", true);
			break;
		case "btGreetingSetting":
			ContentRoot.PageOpen("RES_ID_UIPAGECOMMON_GREETINGSETTING", true);
			break;
		case "btLobiRecSetting":
			UIPageCommon_LobiRecSettingDialog.openDialog(ContentRoot, SAManagerBase<LobiRecManager>.Instance.IsMovieRec, SAManagerBase<LobiRecManager>.Instance.IsEnableMic, SAManagerBase<LobiRecManager>.Instance.IsEnableWipe, (isMovieRec, isEnableMic, isEnableWipe) => {
				SAManagerBase<LobiRecManager>.Instance.IsMovieRec = isMovieRec;
				SAManagerBase<LobiRecManager>.Instance.IsEnableMic = isEnableMic;
				SAManagerBase<LobiRecManager>.Instance.IsEnableWipe = isEnableWipe;
			});
			break;
		case "btFAQ":
			UIPageCommon_WebViewDialog.openDialog(ContentRoot, URL_LIST.GetURL(URL_DEF.HELP));
			break;
		case "btInquiry":
			UIPageCommon_WebViewDialog.openDialog(ContentRoot, URL_LIST.GetURL(URL_DEF.INQUIRY));
			break;
		case "btMigration":
			ContentRoot.PageOpen("RES_ID_UIPAGECOMMON_REQUESTNEWMIGRATIONCODE", true);
			break;
		case "btBlackList":
			SAUISystemManager.setScreenChange("RES_ID_UISCREENBLACKLIST");
			break;
		}
	}
}
