/*
 * Hides the global navigation before the base viewer starts showing its content.
 */
using WeldaNex;
using UnityEngine;

public class UIPageCommon_LWFViewer : SAUIPageCommon_LWFViewer
{
	protected override void OnShowStart()
	{
		SAManagerBase<AppGNaviStaticParam>.Instance.SetDrawMode(AppGNaviStaticParam.DRAW_MODE.HIDE);
		base.OnShowStart();
	}
}
