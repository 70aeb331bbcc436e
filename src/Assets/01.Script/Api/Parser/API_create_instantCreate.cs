/*
 * Result of instant creation: a success flag, an error code, and the CurrentVm and CurrentGem
 * values.
 */
using UnityEngine;
using LitJson;

//商品即完成 root.create.instantCreate
public class API_create_instantCreate : ApiParserBase {
	public class result
	{
		public int successFlg;
		public int errorCode;
		public int CurrentVm;
		public int CurrentGem;
	}
}
