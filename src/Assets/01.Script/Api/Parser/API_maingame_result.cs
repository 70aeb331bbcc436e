/*
 * Result holding a single errorCd value.
 */
using UnityEngine;
using LitJson;

//メインゲームをサーバで実行してクライアントに結果を返却 root.maingame.result
public class API_maingame_result : ApiParserBase {
	public class result
	{
		public int errorCd;
	}
}
