/*
 * Response with three lists that all use the same addressInfo shape (type, target name, target
 * code). Each list starts empty, not null.
 */
using UnityEngine;
using System.Collections.Generic;

/** API_bbs_getAddressList
* 掲示板アドレスリスト
 *
 * @version 2013.1.7
 */
public class API_bbs_getAddressList : ApiParserBase
{
	public class result
	{
		public List<addressInfo>	RecommendAddressList  	= new List<addressInfo>();  	// お知らせ掲示板リスト
		public List<addressInfo>	FollowAddressList    	= new List<addressInfo>();    	// フォロー掲示板リスト
		public List<addressInfo>	RecentlyAddressList  	= new List<addressInfo>();  	// 最近チェックした掲示板リスト
	}
	
	public class addressInfo
	{
		public int BBS_TYPE;
		public string TARGET_NAME;
		public int TARGET_CODE;
	}
}
