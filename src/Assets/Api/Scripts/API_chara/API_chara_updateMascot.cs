/*
 * Response with an isSuccess integer and an errorCd code.
 */
using UnityEngine;

/** マスコット更新用API格納クラス
 *
 * @version 1.00 / 2012.11.06
 */
public class API_chara_updateMascot : ApiParserBase
{	
	public class result
	{
		public int isSuccess;
		public int errorCd;
	}
}
