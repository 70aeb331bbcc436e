/*
 * Holds one user voice: its type, a string of voice data, the sample count, channel count and
 * frequency, and a resource ID.
 */
using UnityEngine;

/// <summary>
/// [ユーザーボイス取得]のレスポン情報定義
/// </summary>
public class API_voice_getUserVoice : ApiParserBase
{
	public class result
	{
		public int voice_type;
		public string voice_data;
		public int samples;
		public int channels;
		public int frequency;
		public string res_id;
	}
}
