/*
 * Response wrapping one addressInfo: a BBS_TYPE, a target name and a target code.
 */
using UnityEngine;

/** API_bbs_getAddressInfo
* 掲示板アドレス情報
 *
 * @version 2013.1.7
 */
public class API_bbs_getAddressInfo : ApiParserBase
{
	public class result
	{
		public addressInfo addressInfo;
	}
	
	public class addressInfo
	{
		public int BBS_TYPE;
		public string TARGET_NAME;
		public int TARGET_CODE;
	}
}
