/*
 * Preloads the quest map list API result with fixed map_div and map_div_group request parameters.
 */
using System.Collections.Generic;
using UnityEngine;
using FormulaString;
using WeldaNex;
using Gsys;

public class UIPageHeroesQuestSelect : UIPageQuestSelect {
	public static void CallPreAPI2(){
		SAManagerBase<AppWWWManager>.Instance.CallPreloadAPI<API_quest_getMapList.result>(
			new Dictionary<string, string>{
				{"map_div", "1"},
				{"map_div_group", "2"},
			}
		);
	}
}
