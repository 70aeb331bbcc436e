/*
 * Stage-selection response: a BATTLE_DIV_GROUP number plus a list of heroInfo entries, each an
 * ITEM_CODE with a SELECT_DIV.
 */
using UnityEngine;
using System.Collections.Generic;

/** ステージ選択のサーバー情報を返すAPI
 * @version 2012.11.22	createn
 */
public class API_battle_getStageInfo : ApiParserBase
{
	public class result
	{
		public int BATTLE_DIV_GROUP;
		public List<heroInfo> SELECT_HERO_LIST = new List<heroInfo>();
	}
	public class heroInfo
	{
		public int ITEM_CODE;
		public int SELECT_DIV;
	}
}
