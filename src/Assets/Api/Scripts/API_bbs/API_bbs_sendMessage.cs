/*
 * Response carrying a success flag, the MESSAGE_ID, a LimitDate string and error details.
 */
using UnityEngine;

/** API_bbs_sendMessage
* 掲示板メッセージ送信
 *
 * @version 2013.1.9
 */
public class API_bbs_sendMessage : ApiParserBase
{
	public class result
	{
		public int		SuccessFlg;
		public int		MESSAGE_ID;
		public string	LimitDate;
		public API_common.errorInfo ErrorInfo;				// エラー情報
	}
}
