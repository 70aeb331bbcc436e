/*
 * Holds a deck name string and a list of API_common.charaInfo entries, which starts empty.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;


public class API_unit_getMainDeckInfo : ApiParserBase
{
	public class result
	{
		public string deckName;
		public List<API_common.charaInfo> deckInfo = new List<API_common.charaInfo>();
	}
}
