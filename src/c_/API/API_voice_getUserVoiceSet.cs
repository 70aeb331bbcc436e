/*
 * Holds a user voice set as a list whose entries have the same fields as the single-voice response
 * in getUserVoice.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// [ユーザーボイスセット取得]のレスポン情報定義
/// </summary>
public class API_voice_getUserVoiceSet : ApiParserBase
{
	public class result
	{
		/// <summary>
		/// The field shares its name with its element type and starts empty.
		/// </summary>
		public List<voiceInfo> voiceInfo = new List<voiceInfo>();
	}

	public class voiceInfo
	{
		public int voice_type;
		public string voice_data;
		public int samples;
		public int channels;
		public int frequency;
		public string res_id;
	}
}
