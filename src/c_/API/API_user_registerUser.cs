/*
 * Holds the registration response: the new numeric user ID and a password string.
 */
using UnityEngine;

/// <summary>
/// [ユーザ登録]のレスポン情報定義
/// </summary>
public class API_user_registerUser : ApiParserBase
{
	public class result
	{
		public int USER_ID;
		public string PASSWORD;
	}
}
