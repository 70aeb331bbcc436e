/*
 * Bundles tutorial progress into one object: battle state, main-page data such as menu, presents
 * and maps, quest map, stage and area lists, gacha data and talk entries. Every field type is a
 * primitive or a type declared in another API class, and no nested type is declared here.
 * stageList uses API_quest_getStageList.stageInfo, so fields added there appear here too. Single
 * nested objects start null, while every list starts empty.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;


public class API_tutorial_manageProgress : ApiParserBase
{
	public class result
	{
		public API_battle_getBattleInfo.areaInfo areaInfo;
		public int lastTurn;
		public API_battle_getBattleInfo.fieldInfo fieldInfo;
		public API_battle_getBattleInfo.playerInfo myInfo;
		public API_battle_getBattleInfo.playerInfo enemyPlayerInfo;
		public int maxExtensionCreateCnt;
		public int missionClearCnt;
		public int infoCount;
		public string PREMIUM_DATE;
		public API_user_mainPage.menuInfo MenuInfo;
		/// <summary>
		/// stageInfo here is API_quest_getAreaList.stageInfo, a different type from the elements of
		/// stageList below.
		/// </summary>
		public API_quest_getAreaList.stageInfo stageInfo;
		public int errorCode;
		public int quest_status;
		public int CurrentVm;
		public int CurrentGem;
		public int totalCount;
		public API_common.getUnitResult LevelUpInfo;
		public int autoDiv;
		public int enableCaptureFlg;
		public int quest_div;
		public List<API_battle_getBattleInfo.deckInfo> battleDeckInfo = new List<API_battle_getBattleInfo.deckInfo>();
		public List<API_battle_getBattleInfo.deckInfo> enemyDeckInfo = new List<API_battle_getBattleInfo.deckInfo>();
		/// <summary>
		/// captureItemInfo and captureItemList hold different element types,
		/// API_battle_getBattleInfo.captureItemInfo and API_common.captureItemInfo, so code written
		/// for one can't read the other unchanged.
		/// </summary>
		public List<API_battle_getBattleInfo.captureItemInfo> captureItemInfo = new List<API_battle_getBattleInfo.captureItemInfo>();
		public List<API_battle_getBattleInfo.position> lastDeckInfo = new List<API_battle_getBattleInfo.position>();
		public List<API_user_mainPage.createInfo> createList = new List<API_user_mainPage.createInfo>();
		public List<API_common.captureItemInfo> captureItemList = new List<API_common.captureItemInfo>();
		public List<API_user_mainPage.presentInfo> presentList = new List<API_user_mainPage.presentInfo>();
		public List<API_user_mainPage.mapInfo> questMapList = new List<API_user_mainPage.mapInfo>();
		public List<API_user_mainPage.arenaInfo> arenaList = new List<API_user_mainPage.arenaInfo>();
		public List<API_user_mainPage.miniCharaInfo> miniCharaInfoList = new List<API_user_mainPage.miniCharaInfo>();
		public List<API_quest_getMapList.mapInfo> mapList = new List<API_quest_getMapList.mapInfo>();
		public List<API_quest_getStageList.stageInfo> stageList = new List<API_quest_getStageList.stageInfo>();
		public List<API_quest_getAreaList.areaInfo> areaList = new List<API_quest_getAreaList.areaInfo>();
		public List<API_quest_getAreaList.deckInfo> questDeckInfo = new List<API_quest_getAreaList.deckInfo>();
		/// <summary>
		/// captureList and gachaResult share API_common.getUnitResult, which is also the type of
		/// LevelUpInfo, so one routine can handle entries from all three.
		/// </summary>
		public List<API_common.getUnitResult> captureList = new List<API_common.getUnitResult>();
		public List<API_gacha_getList.gachaPage> gachaPageList = new List<API_gacha_getList.gachaPage>();
		public List<API_gacha_getList.ticketInfo> ticketItemList = new List<API_gacha_getList.ticketInfo>();
		public List<API_common.getUnitResult> gachaResult = new List<API_common.getUnitResult>();
		public List<API_battle_getBattleInfo.unitTypeInfo> unitTypeList = new List<API_battle_getBattleInfo.unitTypeInfo>();
		public List<API_common.talkInfo> talkList = new List<API_common.talkInfo>();
	}
}
