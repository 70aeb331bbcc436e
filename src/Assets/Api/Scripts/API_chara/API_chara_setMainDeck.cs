/*
 * Response with an isSuccess integer and an error code.
 */
using UnityEngine;

/** メインデッキ設定API
 * @version 12.08.15 初版
 */
public class API_chara_setMainDeck : ApiParserBase
{
	public class result
	{
		public int isSuccess;
		public int errorCode;
	}
}
