/*
 * Bundles the intro quest state, including stage, area, field, both players, gauges, currency,
 * decks and capture data, into one object. Every nested field type comes from
 * API_quest_getAreaList, API_battle_getBattleInfo, API_common or API_quest_getReward, except
 * panelStatusInfo and itemPositionInfo, which are declared here, so changing those other classes
 * changes this shape too. Single nested objects start null and every list starts empty.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;


public class API_tutorial_manageIntroQuest : ApiParserBase
{
	public class result
	{
		public API_quest_getAreaList.stageInfo stageInfo;
		public API_battle_getBattleInfo.areaInfo areaInfo;
		public int lastTurn;
		public API_battle_getBattleInfo.fieldInfo fieldInfo;
		/// <summary>
		/// myInfo and enemyPlayerInfo share one playerInfo type, so the same code can read either
		/// side.
		/// </summary>
		public API_battle_getBattleInfo.playerInfo myInfo;
		public API_battle_getBattleInfo.playerInfo enemyPlayerInfo;
		public string hintTitle;
		public string hintMessage;
		public int crossFireGauge;
		public int enemyCrossFireGauge;
		public int quest_status;
		public int CurrentVm;
		public int CurrentGem;
		public int openQuestMapCode;
		public string ED_SCENARIO_ID;
		public int autoDiv;
		public int enableCaptureFlg;
		public int openQuestMapDivGroup;
		public List<API_quest_getAreaList.areaInfo> areaList = new List<API_quest_getAreaList.areaInfo>();
		/// <summary>
		/// questDeckInfo and battleDeckInfo use two different deckInfo types, from
		/// API_quest_getAreaList and API_battle_getBattleInfo, so their elements can't be swapped
		/// without conversion.
		/// </summary>
		public List<API_quest_getAreaList.deckInfo> questDeckInfo = new List<API_quest_getAreaList.deckInfo>();
		public List<API_battle_getBattleInfo.deckInfo> battleDeckInfo = new List<API_battle_getBattleInfo.deckInfo>();
		public List<API_battle_getBattleInfo.deckInfo> enemyDeckInfo = new List<API_battle_getBattleInfo.deckInfo>();
		public List<API_battle_getBattleInfo.captureItemInfo> captureItemInfo = new List<API_battle_getBattleInfo.captureItemInfo>();
		public List<API_battle_getBattleInfo.position> lastDeckInfo = new List<API_battle_getBattleInfo.position>();
		/// <summary>
		/// Own-side and enemy-side panel lists share panelStatusInfo, with each entry keyed by
		/// POSITION_CODE; itemPositionList and enemyItemPositionList pair up the same way.
		/// </summary>
		public List<panelStatusInfo> panelStatusList = new List<panelStatusInfo>();
		public List<panelStatusInfo> enemyPanelStatusList = new List<panelStatusInfo>();
		public List<itemPositionInfo> itemPositionList = new List<itemPositionInfo>();
		public List<itemPositionInfo> enemyItemPositionList = new List<itemPositionInfo>();
		public List<API_common.getUnitResult> captureList = new List<API_common.getUnitResult>();
		public List<API_quest_getReward.achievementInfo> achievementInfo = new List<API_quest_getReward.achievementInfo>();
		public List<API_battle_getBattleInfo.unitTypeInfo> unitTypeList = new List<API_battle_getBattleInfo.unitTypeInfo>();
	}

	public class panelStatusInfo
	{
		public int POSITION_CODE;
		public int STATUS;
	}

	public class itemPositionInfo
	{
		public int POSITION_CODE;
		public int ITEM_CODE;
	}
}
