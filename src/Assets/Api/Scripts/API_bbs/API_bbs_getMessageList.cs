/*
 * Response naming one target by name and code, plus its list of API_common.BbsInfo entries.
 */
using UnityEngine;
using System.Collections.Generic;

/** API_bbs_getMessageList
* 掲示板メッセージリスト
 *
 * @version 2013.1.7
 */
public class API_bbs_getMessageList : ApiParserBase
{
	public class result
	{
		public string TARGET_NAME;
		public int TARGET_CODE;
		public List<API_common.BbsInfo>	BbsList  	= new List<API_common.BbsInfo>();  	// 掲示板お知らせリスト
	}
}
