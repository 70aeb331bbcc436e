/**
	@file   AppUIContentManager.cs
 * @date    2016.05.20
 * @version 201611.11
*/

using System;
using System.Collections.Generic;
using WeldaNex;

using UnityEngine;
using SALocalRender;

using Common.Battle;

[DisallowMultipleComponent]
public class AppUIContentManager : SAUIContentManager
{
	private static Dictionary<string, int> bid;

	/**
	 * @brief   PageOpenの始めのタイミング.
	 * @param   resID  : リソース名.
	 * @param   Sender : 引数.
	 * @return  none.
	 */
	protected override void OnPageOpenStart(string resID, SAUIContentBase.SenderBase Sender, string subTarget)
	{
		// Every page open first goes through the shared preload routine, so data requests can
		// start before the page loads.
		OnScreenChangePreloadRequest(resID);
	}

	/**
	 * @brief   スクリーン遷移時のリソースロード.
	 * @param   screenName : スクリーン名.
	 * @return  none.
	 */
	public static void OnScreenChangePreloadRequest(string screenName)
	{
		// No pre-API calls are made while tutorial mode is on.
		if (SAManagerBase<AppTutorialManager>.Instance.IsTutorialMode) { return; }

		// Matching ignores case, and a screen and its main page share one request. For example,
		// "RES_ID_UIScreenShop" becomes "RES_ID_UISCREENSHOP" and calls
		// UIPageShop_Main.CallPreAPI. Names with no case start no request.
		switch (screenName.ToUpper()) {
			case "RES_ID_UISCREENMYPAGE":
			case "RES_ID_UIPAGEMYPAGE_MAIN":
				// マイページへの遷移
				UIPageMypage_Main.CallPreAPI();
				break;
			case "RES_ID_UISCREENSHOP":
			case "RES_ID_UIPAGESHOP_MAIN":
				// ショップへの遷移
				UIPageShop_Main.CallPreAPI();
				break;
			case "RES_ID_UISCREENQUESTSELECT":
			case "RES_ID_UIPAGEQUESTSELECT":
				// クエスト選択
				UIPageQuestSelect.CallPreAPI();
				break;
			case "RES_ID_UISCREENHEROESQUESTSELECT":
			case "RES_ID_UIPAGEHEROESQUESTSELECT":
				// クエスト選択
				UIPageHeroesQuestSelect.CallPreAPI2();
				break;
			case "RES_ID_UISCREENFORMATION":
			case "RES_ID_UIPAGEFORMATION_MAIN":
				// 編成
				UIPageFormation_Main.CallPreAPI();
				break;
		}
	}
}
