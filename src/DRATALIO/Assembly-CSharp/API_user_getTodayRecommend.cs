/*
 * Holds two lists, todayRecommendList and todayRecommendUnitList, which share the
 * todayRecommendInfo type. Each entry is a single TEXT string, and both lists start empty.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;


public class API_user_getTodayRecommend : ApiParserBase
{
	public class result
	{
		public List<todayRecommendInfo> todayRecommendList = new List<todayRecommendInfo>();
		public List<todayRecommendInfo> todayRecommendUnitList = new List<todayRecommendInfo>();
	}

	public class todayRecommendInfo
	{
		public string TEXT;
	}
}
