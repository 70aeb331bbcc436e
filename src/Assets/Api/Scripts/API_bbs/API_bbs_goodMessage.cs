/*
 * Response with a success flag and a USER_GOOD_FLG value.
 */
using UnityEngine;

/** API_bbs_goodMessage
* 掲示板メッセージイイネ
 *
 * @version 2013.1.8
 */
public class API_bbs_goodMessage : ApiParserBase
{
	public class result
	{
		public int SuccessFlg;
		public int USER_GOOD_FLG;
	}
}
