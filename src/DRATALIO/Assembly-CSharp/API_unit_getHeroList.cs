/*
 * Describes the hero list: main and sub deck group codes, an owned item info, an int
 * actionDisabledFlg, and lists of characters, decks and hero level-up entries. Each deckInfo holds
 * its own list of positionInfo entries, each pairing a POSITION_CODE with a CHARA_ID, a leader
 * flag and an attribute code. Every list starts empty, while ownerHeroLevelUpItemInfo stays null
 * until assigned.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;


public class API_unit_getHeroList : ApiParserBase
{
	public class result
	{
		public int CURRENT_DECK_GROUP_CODE;
		public int SUB_CURRENT_DECK_GROUP_CODE;
		public API_common.itemInfo ownerHeroLevelUpItemInfo;
		public int actionDisabledFlg;
		public List<API_common.charaInfo> aryCharaInfo = new List<API_common.charaInfo>();
		public List<deckInfo> aryDeckInfo = new List<deckInfo>();
		public List<API_common.heroLevelUpInfo> heroLevelUpList = new List<API_common.heroLevelUpInfo>();
	}

	public class deckInfo
	{
		public int DECK_CODE;
		public int DECK_GROUP_CODE;
		public string DECK_NAME;
		public List<positionInfo> CHARA_INFO_LIST = new List<positionInfo>();
	}

	public class positionInfo
	{
		public int POSITION_CODE;
		public int CHARA_ID;
		public int LEADER_FLG;
		public int ATTRIBUTE_CODE;
	}
}
