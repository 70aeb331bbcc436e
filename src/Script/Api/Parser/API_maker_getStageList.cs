/*
 * Typed response for a stage list: result carries counts and a list of stageInfo. Each stageInfo
 * nests enemy decks, where each deckInfo wraps one charaInfo, and a list of tags. Every list
 * starts empty rather than null.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class API_maker_getStageList : ApiParserBase
{
    public API_maker_getStageList()
	{
    }

    public class result
	{
		public int					errorCode;
		public int					stageCount;
		public int					stageLimitCount;

		public List<stageInfo>		stageList = new List<stageInfo>();
	}

	public class stageInfo
	{
		public int					STAGE_CODE;
		public string				TITLE;
		public string				USER_NAME;
		public int					CHALLENGER_COUNT;
		public int					WINNER_COUNT;
		public int					GOOD_COUNT;
		public int					FAVORITE_FLG;
		public int					STATUS;
		public int					CHALLENGER_FLG;
		public int					WINNER_FLG;
		public int					GOOD_FLG;

		public List<deckInfo>		enemyDeckList = new List<deckInfo>();
		public List<tagInfo>		tagList = new List<tagInfo>();
	}
	
	public class tagInfo
	{
		public int					TAG_CODE;
	}

	public class deckInfo
	{
		/// <summary>
		/// The field shares its name with its type, and with no initializer it stays null until
		/// something assigns it.
		/// </summary>
		public charaInfo			charaInfo;
		public int					DECK_ORDER;
		public int					POSITION_CODE;
	}

	public class charaInfo
	{
		public int					ITEM_CODE;
		public int					RARE_RANK;
		public string				FILE_PATH;
	}
}
