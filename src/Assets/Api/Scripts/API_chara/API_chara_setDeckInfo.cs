/*
 * Response holding a deck name string and an error code.
 */
using UnityEngine;

/** デッキ情報の設定API
 * @version		12.11.18 初版作成
 */
public class API_chara_setDeckInfo : ApiParserBase{	
	public class result {
		public string deck_name;
		public int errorCode;
	}
}
