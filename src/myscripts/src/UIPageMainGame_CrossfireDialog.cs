/*
 * A dialog with no content of its own; its only handled button, btCancel, asks the main game page
 * to cancel the crossfire.
 */
using System.Collections;
using System.Collections.Generic;
using WeldaNex;
using UnityEngine;

public class UIPageMainGame_CrossfireDialog : UIAnimatorPageAppBase
{
	protected override IEnumerator UIInit()
	{
		yield return 0;
	}

	protected override void UIButtonClicked( UIButton btn )
	{
		switch (btn.name)
		{
			case "btCancel":
				MGManager.Page.CrossfireCancel();
				break;
		}
	}

	protected override void GNaviSetting()
	{
	}
}
