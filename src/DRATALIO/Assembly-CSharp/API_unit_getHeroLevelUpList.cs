/*
 * Holds a heroLevel int and a list of API_common.heroLevelUpInfo entries, which starts empty.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;


public class API_unit_getHeroLevelUpList : ApiParserBase
{
	public class result
	{
		public int heroLevel;
		public List<API_common.heroLevelUpInfo> heroLevelUpList = new List<API_common.heroLevelUpInfo>();
	}
}
