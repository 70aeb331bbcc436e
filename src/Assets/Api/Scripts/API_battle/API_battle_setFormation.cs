/*
 * Response holding only a success flag and an error code.
 */
using UnityEngine;

/**
 * バトル中に参加・撤退・移動した時の情報をサーバーに通知するAPIレスポンス格納クラス
 */
public class API_battle_setFormation : ApiParserBase
{
	public class result
	{
		public int successFlg;
		public int errorCd;
	}
}
