/*
 * Holds the voice character response, a single flag spelled success_flg rather than successFlg.
 */
using UnityEngine;

/// <summary>
/// [ボイスキャラ設定]のレスポン情報定義
/// </summary>
public class API_voice_setVoiceChara : ApiParserBase
{
	public class result
	{
		public int success_flg;
	}
}
