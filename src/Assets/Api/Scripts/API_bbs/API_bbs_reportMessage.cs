/*
 * Response carrying a success flag, a LimitDate string and error details.
 */
using UnityEngine;

/** API_bbs_reportMessage
* 掲示板メッセージ通報
 *
 * @version 2013.1.12
 */
public class API_bbs_reportMessage : ApiParserBase
{
	public class result
	{
		public int		SuccessFlg;
		public string	LimitDate;
		public API_common.errorInfo ErrorInfo;				// エラー情報
	}
}
