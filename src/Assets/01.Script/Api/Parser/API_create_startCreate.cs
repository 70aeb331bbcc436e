/*
 * Result of starting creation: a success flag, an error code, CurrentVm, CurrentGem and a
 * completion date string.
 */
using UnityEngine;
using LitJson;

//商品生成開始 root.create.startCreate
public class API_create_startCreate : ApiParserBase {
	public class result
	{
		public int successFlg;
		public int errorCode;
		public int CurrentVm;
		public int CurrentGem;
		public string END_DATE; //作成完了日時
	}
}
