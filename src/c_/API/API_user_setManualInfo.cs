/*
 * Holds the manual access response: a manual code and an integer success flag.
 */
using UnityEngine;

/// <summary>
/// [マニュアル情報にアクセスしました設定]定義
/// </summary>
public class API_user_setManualInfo : ApiParserBase
{
	public class result
	{
		public int MANUAL_CODE;
		public int isSuccess;
	}
}
