/*
 * Result of the user search: counters for the caller's follow limit and new requests, an invite
 * message, and a userList of shared API_common.userInfo records that starts empty.
 */
using System.Collections.Generic;

using UnityEngine;
using LitJson;

//対人ユーザ検索 root.follow.search
public class API_follow_search : ApiParserBase {
	public class result
	{
		public int maxCount;								// 対人上限数
		public int errorCd;
		public int remainFollowCount;						// ユーザ自身の残りフォロー可能数（対人上限数 - ユーザ自身の対人申請数）
		public string inviteMessage; 						// 招待メッセージ
		public int newRivalCount; 							// 新規対人申請件数
		public int newFollowerCount; 						// 新規対人承認件数
		public List<API_common.userInfo> userList = new List<API_common.userInfo>();	// ユーザ読み込み情報
	}
}
