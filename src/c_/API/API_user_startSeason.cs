/*
 * Holds the season start response, which carries only an integer success flag.
 */
using UnityEngine;

/// <summary>
/// [シーズン開始]定義
/// </summary>
public class API_user_startSeason : ApiParserBase
{
	public class result
	{
		public int successFlg;
	}
}
