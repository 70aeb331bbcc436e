/*
 * Holds title screen values, namely a background path, a pattern int and a BGM path, plus a list
 * of downloadTipsInfo entries that each pair a TEXT with a SIGNATURE string. The list starts
 * empty.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;


public class API_system_initialize : ApiParserBase
{
	public class result
	{
		public string titleBackgraoundFilePath;
		public int titlePatternDiv;
		public string titleBgmFilePath;
		public List<downloadTipsInfo> downloadTipsList = new List<downloadTipsInfo>();
	}

	public class downloadTipsInfo
	{
		public string TEXT;
		public string SIGNATURE;
	}
}
