/*
 * Describes the login response: a login bonus with its item list, banner and CM lists, and the
 * count of presents still waiting.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// [ユーザログイン]定義
/// </summary>
public class API_user_login : ApiParserBase
{
	public class result
	{
		/// <summary>
		/// Has no initializer, so it stays null until set; the banner and CM lists start empty
		/// instead.
		/// </summary>
		public loginBonus loginBonus;									// ログインボーナス関連情報
		public List<bannerInfo> bannerList = new List<bannerInfo>();	// バナー情報リスト
		public List<cmInfo> cmList = new List<cmInfo>();				// CM情報リスト
		// 残りプレゼント数
		public int CUR_PRESENT_COUNT;
	}
	
	public class loginBonus
	{
		public string termText;
		public string upperText;
		/// <summary>
		/// The field shares its name with its element type bonusItem.
		/// </summary>
		public List<bonusItem> bonusItem = new List<bonusItem>();
		public int getRewardPos;
	}
	
	public class bonusItem
	{
		public int ITEM_CODE;
		public string FILE_PATH;
		public string ITEM_NAME;
		public int RARE_RANK;
		public int RANK;
		public int AMOUNT;
	}
	
	public class bannerInfo
	{
		/// <summary>
		/// bannerInfo and cmInfo both carry a transition URL and LINK_DIV / LINK_DETAIL pairs.
		/// </summary>
		public string TRANSITION_URL;
		public string TITLE;
		public string FILE_PATH;
		public int BANNER_DIV;
		public int LINK_DIV;
		public int LINK_DETAIL;
	}
	
	public class cmInfo
	{
		public int CM_CODE;
		public string TITLE;
		public string FILE_PATH;
		public string LOWER_TEXT;
		public string TRANSITION_URL;
		public int LINK_DIV;
		public int LINK_DETAIL;
	}
}
