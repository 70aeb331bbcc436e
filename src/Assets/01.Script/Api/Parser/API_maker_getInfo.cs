/*
 * Result of the maker info request: an error code plus makerInfo, with creation availability and a
 * dialog message, and contestInfo, with a transition URL. Both objects start null.
 */
using UnityEngine;
using LitJson;

//メーカー情報を取得API
public class API_maker_getInfo : ApiParserBase
{
	public class result
	{
		public int errorCode;
		public makerInfo makerInfo;	// メーカーメニュー情報
		public contestInfo contestInfo;	// コンテスト情報
	}
	
	//メーカーメニュー情報
	public class makerInfo
	{
		public int CREATE_ENABLE_STATUS;	// 制作可能かどうか(1:可 0:不可）
		public string CREATE_DIALOG_MESSAGE;// 制作可能でなかった場合に表示するダイアログメッセージ
	}
	
	//コンテスト情報
	public class contestInfo
	{
		public string TRANSITION_URL;	// コンテスト画面をWebViewで開くURL
	}
}
