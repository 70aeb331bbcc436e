using System.Collections.Generic;

using UnityEngine;
using LitJson;

//お知らせ一覧と未受け取りプレゼントを返すAPI root.info.getInfo
public class API_info_getInfo : ApiParserBase {
	public class result
	{
		public int totalPresentCount;		// 未受け取りのプレゼント総数
		public int offset;					// オフセット
		public int limit;					// リミット
		public List<messageInfo> messageInfoList = new List<messageInfo>();		//メッセージ情報リスト
	}
	
	//APIのメッセージ情報クラス
	public class messageInfo
	{
		public int REG_ID;					// 情報登録ID
		public string DISP_DATE;				// 更新日時
		public string TITLE;					// お知らせタイトル
		public string DETAIL;				// お知らせ詳細
		public string UPPER_IMAGE_URL;		// お知らせ用画像（上）
		public string LOWER_IMAGE_URL;		// お知らせ用画像（下）
		public int HAS_PRESENT;				// プレゼント框あり(1:あり, 0:なし)
		/// <summary>
		/// When HAS_PRESENT is 0, the name, path and unit fields are null, so check HAS_PRESENT
		/// before displaying them.
		/// </summary>
		public int PRESENT_ITEM_CODE;		// アイテムコード(HAS_PRESENT=0の場合、0が帰ってくる)
		public string PRESENT_ITEM_NAME;		// アイテム名(HAS_PRESENT=0の場合、nullが帰ってくる)
		public string PRESENT_FILE_PATH;		// プレゼント画像(HAS_PRESENT=0の場合、nullが帰ってくる)
		public int PRESENT_AMOUNT;			// アイテム数(HAS_PRESENT=0の場合、0が帰ってくる)
		public string PRESENT_UNIT_NAME;		// アイテム単位(HAS_PRESENT=0の場合、nullが帰ってくる)
		public int INFORMATION_DIV;			// お知らせ区分 (情報なし:0, 通常お知らせ:1～3, 重要お知らせ:4, メンテナンス:5)
		/// <summary>
		/// The default 0 reads as unread on an unfilled message.
		/// </summary>
		public int IS_READ;					// 1:既読 0:未読
		public string TRANSITION_URL;		// ブラウザ表示する際のURL
		public int LINK_DIV;				// お知らせ画像リンク先区分
		/// <summary>
		/// Its meaning depends on LINK_DIV, so read the two together.
		/// </summary>
		public int LINK_DETAIL;				// お知らせ画像リンク先付加情報(区分ごとに必要な情報をはめ込む)
	}
}
