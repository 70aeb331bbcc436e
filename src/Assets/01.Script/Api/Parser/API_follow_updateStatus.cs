/*
 * Result of a follow status update: a success flag, an error code, and the target's
 * API_common.userInfo, which is null until set.
 */
using UnityEngine;
using LitJson;
public class API_follow_updateStatus : ApiParserBase {
	public class result
	{
		public int successFlg;
		public int errorCode;
		public API_common.userInfo targetUserInfo;
	}
}
