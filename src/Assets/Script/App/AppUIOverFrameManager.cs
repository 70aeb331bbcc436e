/**
	@file   AppUIOverFrameManager.cs
 * @date    2016.05.20
 * @version 201610.11
*/


using UnityEngine;
using WeldaNex;

public class AppUIOverFrameManager : SAUIOverFrameManager
{
	/**
	 * @brief   PageOpenの始めのタイミング.
	 * @param   resID  : リソース名.
	 * @param   Sender : 引数.
	 * @return  none.
	 */
	protected override void OnPageOpenStart(string resID, SAUIContentBase.SenderBase Sender, string subTarget)
	{
		// Over-frame pages follow the same preload rule as AppUIContentManager.
		AppUIContentManager.OnScreenChangePreloadRequest(resID);
	}
}
