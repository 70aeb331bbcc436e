/*
 * Response holding one list of recommendBbsInfo entries, each a BBS_TYPE with a target name and
 * code. The list starts empty.
 */
using UnityEngine;
using System.Collections.Generic;

/** API_bbs_getRecommendList
* お知らせ掲示板アドレスリスト
 *
 * @version 2013.1.7
 */
public class API_bbs_getRecommendList : ApiParserBase
{
	public class result
	{
		public List<recommendBbsInfo>	RecommendList  	= new List<recommendBbsInfo>();  	// お知らせ掲示板リスト
	}
	
	public class recommendBbsInfo
	{
		public int BBS_TYPE;
		public string TARGET_NAME;
		public int TARGET_CODE;
	}
}
