// The game's own class, missing from the first commit, written from its callers: checks the error code of an API
// answer for "cost over" (3111, as UIPageCharacterSelect tests it: the user lacks the points the action costs) and
// then tells the user in a dialog, running onClose when it is closed.
using System;
using WeldaNex;

public static class DCVS_API_ErrorCodeCheck
{
	public const int ERROR_CODE_COST_OVER = 3111;

	public static bool DoOnCostOverOpenDialog(SAUIContentManager contentRoot, int errorCode, Action onClose = null)
	{
		if (errorCode != ERROR_CODE_COST_OVER)
		{
			return false;
		}
		SAUtility.waitConditionsComplete(() => contentRoot.IsStateIdle, () =>
		{
			UIPageCommon_OkDialog.openDialog(contentRoot, "コストオーバー", "コストが足りません。", false, onClose);
		});
		return true;
	}
}
