/*
 * Maps object names to tips keys loaded from a JSON resource, and registers each key with
 * AccountManager. Each tip's talk resource ID is handed out only until that tip is marked as
 * shown. PlayTips then opens the talk page for an ID returned by GetTipsTalkResourceID.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using WeldaNex;

public class AppTipsManager : WeldaNex.SAManagerBase<AppTipsManager>
{
	private const string TIPS_SHOWED_FORMAT = "TIPS_SHOWED_{0}";

	SAResourceLoadHelper	_loader = new SAResourceLoadHelper();

	Dictionary<string, string> _infoTable = new Dictionary<string, string>();

	/// <summary>
	/// Waits for user data to be ready first, because each tips key is registered in AccountManager
	/// while the table loads.
	/// </summary>
	IEnumerator Start()
	{
		// ユーザ情報データがロード終了するのを待つ
		while( SAUtil_DataRecorder.IsInit == false )
		{
			yield return 0;
		}

		// リソースのロード
		{
			_loader.Request<TextAsset>( "RES_ID_TALK_TIPS_FIRST_INFO" );
			while( _loader.IsLoadEnd == false )
			{
				yield return 0;
			}
		}

		// Any exception ends loading silently, and entries added before the failure stay in the
		// table.
		try
		{
			// Json Reading
			var talkDataDic = Json.Deserialize( _loader.Get<TextAsset>( "RES_ID_TALK_TIPS_FIRST_INFO" ).text ) as Dictionary<string, object>;
			foreach( var key in talkDataDic.Keys )
			{
				// Each JSON value must be a string; it is used both as the table value and as the
				// AccountManager key.
				this._infoTable.Add( key, (string) talkDataDic[ key ] );
				// ユーザテーブルにキー登録する
				AccountManager.Instance.SetupTipsShowedProperty((string) talkDataDic[key]);
			}
		}
		catch
		{
		}
	}

	/// <summary>
	/// どのTIPSを再生するかの取得
	/// </summary>
	public string GetTipsTalkResourceID( string objName )
	{
		if( this._infoTable.ContainsKey( objName ) == false )
		{
			return string.Empty;
		}
		// Example: the value "TIPS_A" gives "RES_ID_TIPS_A_json".
		var resID = "RES_ID_" + this._infoTable[ objName ] + "_json";

		// 一度でも表示されたことがあるかチェック
		var isShowedStr = AccountManager.Instance.getTipsShowed(this._infoTable[objName]);
		// The stored status is parsed as an int and compared with TipsStatus.SHOWED.
		var isShowed = int.Parse(isShowedStr);
		if( isShowed == (int)AccountManager.TipsStatus.SHOWED )
		{
			return string.Empty;
		}
		if( SAResourceManager.HasResourceID( resID ) == false )
		{
			return string.Empty;
		}

		// 一度表示済みの状態に書き換える
		AccountManager.Instance.setTipsShowed( this._infoTable[ objName ], ((int)AccountManager.TipsStatus.SHOWED).ToString() );

		return resID;
	}

	/// <summary>
	/// Tipsを表示する
	/// </summary>
	public void PlayTips( string resID, SAUIContentManager cManager )
	{
		//Tipsのトークを開く
		var senderTalk = new UIPageTalk_AppTalk.Sender( resID, "BACK_PAGE" );
		// Opens the talk as a normal page, or over the frame when the manager is an over-frame
		// manager.
		if( cManager as SAUIOverFrameManager == null )
		{
			cManager.PageOpen( "RES_ID_UIPAGETALK_TIPSTALK", senderTalk, true );
		}
		else
		{
			(cManager as SAUIOverFrameManager).PageOpenOverFrame( "RES_ID_UIPAGETALK_TIPSTALK", senderTalk );
		}
	}
}
