/*
 * Holds the voice set list response. Each entry gives a set's division, number, deck name, end
 * date and in-use flag.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// [ボイスセット一覧取得]のレスポン情報定義
/// </summary>
public class API_voice_getUserVoiceList : ApiParserBase
{
	public class result
	{
		public List<voiceInfo> voiceList = new List<voiceInfo>();
	}

	public class voiceInfo
	{
		public int VOICE_SET_DIV;
		public int SET_NUMBER;
		public string DECK_NAME;
		public string END_DATE;
		/// <summary>
		/// An integer in-use flag, read per set.
		/// </summary>
		public int USE_FLG;
	}
}
