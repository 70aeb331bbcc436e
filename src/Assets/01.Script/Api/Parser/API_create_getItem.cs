/*
 * Result shape for getting an item: a success flag and an error code.
 */
using UnityEngine;
using LitJson;
public class API_create_getItem : ApiParserBase {
	public class result
	{
		public int successFlg;
		public int errorCode;
	}
}
