/*
 * Describes a stage-list response: result holds an int error code, a list of stageInfo and a list
 * of talk entries, and each stageInfo nests an enemyAttributeInfo, a bonusInfo and a list of
 * achievementInfo. Every list field starts as an empty list, while single nested objects such as
 * CAPTURE_CHARA_INFO start null until assigned.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;


public class API_quest_getStageList : ApiParserBase
{
	public class result
	{
		public int errorCd;
		public List<stageInfo> stageList = new List<stageInfo>();
		public List<API_common.talkInfo> talkList = new List<API_common.talkInfo>();
	}

	public class stageInfo
	{
		public int QUEST_STAGE_CODE;
		public string STAGE_NAME;
		public int DIFFICULTY;
		public string LIMIT_TIME;
		public int END_DATE;
		public string CAPTURE_NAME;
		public string CAPTURE_DETAIL;
		public string CAPTURE_FILE_PATH;
		public int CAPTURE_FLG;
		public API_common.charaInfo CAPTURE_CHARA_INFO;
		public string REQUIRE_ITEM_NAME;
		public int REQUIRE_ITEM_COUNT;
		public int REQUIRE_FILE_PATH;
		public int REQUIRE_ITEM_OWNER_COUNT;
		/// <summary>
		/// Flag and count fields like this one are ints rather than bools, so checks compare
		/// against a number.
		/// </summary>
		public int CLEAR_FLG;
		public int BATTLE_COUNT;
		public int BEST_CLEAR_RANK;
		public int OPEN_FLG;
		public string OP_SCENARIO_ID;
		public int IS_REQUIRE_ITEM_SHOP_ENABLE;
		public string BOARD_FILE_PATH;
		public enemyAttributeInfo enemyAttributeInfo;
		public int enableCaptureFlg;
		public int CONTINUE_DISABLED_FLG;
		public bonusInfo BONUS_INFO;
		/// <summary>
		/// Because it is initialized here, a stageInfo created without any achievements exposes an
		/// empty list rather than null.
		/// </summary>
		public List<achievementInfo> ACHIEVEMENT_INFO = new List<achievementInfo>();
	}

	public class awardInfo
	{
		public int AWARD_DIV;
		public string ITEM_CODE;
		public string ITEM_NAME;
		public string FILE_PATH;
		/// <summary>
		/// AMOUNT is a string here, while achievementInfo.AMOUNT is an int, so code that mixes the
		/// two needs a conversion.
		/// </summary>
		public string AMOUNT;
	}

	public class achievementInfo
	{
		public int ACHIEVEMENT_ID;
		public string TITLE;
		public string DETAIL;
		public int ACHIEVEMENT_DIV;
		public int ACHIEVEMENT_VALUE;
		public int ITEM_CODE;
		public string ITEM_NAME;
		public int AMOUNT;
		public string FILE_PATH;
		public int ITEM_DIV_GROUP;
		public int IS_CLEAR;
	}

	public class enemyAttributeInfo
	{
		public int ATTRIBUTE_COUNT_1;
		public int ATTRIBUTE_COUNT_2;
		public int ATTRIBUTE_COUNT_3;
		public string MESSAGE;
		public int TOTAL_RATING;
	}

	public class bonusInfo
	{
		public int getExpFlg;
		public string FREE_TEXT;
		public int BASE_EXP;
		public string MESSAGE;
	}
}
