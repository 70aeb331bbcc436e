/*
 * Holds total, getNum and dustPoint ints plus a requireDustPoint list whose entries each pair a
 * RARE_RANK with a REQUIRE_COUNT.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;


public class API_unit_getListSetting : ApiParserBase
{
	public class result
	{
		public int total;
		public int getNum;
		public int dustPoint;
		public List<requireDustPoint> requireDustPoint = new List<requireDustPoint>();
	}

	public class requireDustPoint
	{
		public int RARE_RANK;
		public int REQUIRE_COUNT;
	}
}
