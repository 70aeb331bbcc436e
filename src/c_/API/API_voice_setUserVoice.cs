/*
 * Holds the voice setting response, which carries only an integer success flag.
 */
using UnityEngine;

/// <summary>
/// [ユーザーボイス設定]のレスポン情報定義
/// </summary>
public class API_voice_setUserVoice : ApiParserBase
{
	public class result
	{
		public int successFlg;
	}
}
