/*
 * Result of registering an emblem: a success flag and an error code.
 */
using UnityEngine;
using LitJson;

//エンブレム情報登録API
public class API_emblem_setEmblem : ApiParserBase {
	public class result{
		public int successFlg;
		public int errorCode;
	}
}
