/*
 * Result holding two strings, exid and iv.
 */
using UnityEngine;
using LitJson;

//Lobi利用ユーザが購入を実施する際のシグネチャ生成
public class API_lobi_getExid : ApiParserBase
{
	public class result
	{
		public string exid;
		public string iv;
	}
}
