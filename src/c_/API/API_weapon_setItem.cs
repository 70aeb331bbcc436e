using UnityEngine;

/// <summary>
/// [武器装備]定義
/// </summary>
public class API_weapon_setItem : ApiParserBase
{
	/// <summary>
	/// isSuccess is an int flag, not a bool.
	/// </summary>
	public class result
	{
		public int isSuccess;
	}
}
