/** 眠っているスキン取得API
 */
public class API_chara_getSkinListSetting : ApiParserBase
{	
	/// <summary>
	/// Carries two integer counts, total and getNum, and nothing else.
	/// </summary>
	public class result {
		public int total;
		public int getNum;
	}
}
