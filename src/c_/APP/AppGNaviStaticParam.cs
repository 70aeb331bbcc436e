/*
 * Holds app-wide navigation and header state: a global info response refreshed over the network,
 * cached VM, gem and emblem values, the draw mode, the back button target, and a pending confirm
 * dialog. StartGetGlobalInfoSequence waits for system init and fetches once if a user ID exists.
 * It then checks every frame and refetches when auto update is on, a user ID exists, and more than
 * ten minutes have passed since the last request started. ResetGlobalInfo stores the response,
 * copies three values into the counters, and rebuilds the banner list. Screens watch
 * DrawModeProperty and BackModeProperty, and every back button setter goes through
 * SetBackButtonParam.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using WeldaNex;

/// <summary>
/// アプリケーションナビゲーション情報管理
/// </summary>
public class AppGNaviStaticParam : SAManagerBase<AppGNaviStaticParam> {
	/// <summary>
	/// 開始
	/// </summary>
	/// <returns></returns>
	public IObservable<Unit> StartGetGlobalInfoSequence()
	{
		// Observable.FromCoroutine does not start the coroutine until the returned observable is
		// subscribed, so a caller that never subscribes gets no fetching at all.
		return Observable.FromCoroutine(() => StartGetGlobalInfoSequenceCore());
	}
	/// <summary>
	/// 開始ルーチン (10分間隔アクセス対応)
	/// </summary>
	/// <returns></returns>
	private IEnumerator StartGetGlobalInfoSequenceCore ()
	{
		//システム初期化を待つ
		while (!SASystemManager.IsInit) {
			// Yields one frame per pass until SASystemManager reports init.
			yield return 0;
		}
		// Waits one more frame after init before doing anything else.
		yield return 0;


		//最初は、ログイン完了してから情報取得
		if (!string.IsNullOrEmpty( AccountManager.UserID ))
		{
			// Suspends this coroutine until the first fetch completes. Because of the retry in
			// ResetGlobalInfo, that wait lasts until a request succeeds.
			yield return  ResetGlobalInfo().ToAwaitableEnumerator();
		}


		//10分一回呼び出し実施
		Observable.EveryUpdate()
			.Where( _ => {return !string.IsNullOrEmpty( AccountManager.UserID ) && _isAutoUpdateEnable && (System.DateTime.Now - _beforeUpdateTime) > TimeSpan.FromMinutes(10); })
			.SelectMany( _ => {return ResetGlobalInfo();})
			.Subscribe()
			.AddTo( this );
	}

	/// <summary>
	/// 共通で引っ張ってるグローバル情報取得
	/// </summary>
	/// <returns></returns>
	public IObservable<Unit> ResetGlobalInfo()
	{
		// No extra parameters are sent. DoOnSubscribe sits before OnErrorRetry, so each retry made
		// every 5 seconds also resets _beforeUpdateTime, and the ten-minute check cannot fire
		// during retries. The timer counts from the start of a request, not its end: a request
		// started at minute 0 makes the next check pass after minute 10.
		return AppWWWManager.Instance.callWebAPIAsObservable<API_common_getGlobalInfo.result>(AppWWWManager.API.COMMON_GETGLOBALINFO, new Dictionary<string, string>() )
			.DoOnSubscribe ( () => {_beforeUpdateTime = System.DateTime.Now; SADebug.Log( "最終更新時間の更新 : " + _beforeUpdateTime );})
			.OnErrorRetry((Exception ex) => { }, System.TimeSpan.FromSeconds(5))
			.ForEachAsync( ( API_common_getGlobalInfo.result result) =>
			{
				//結果代入
				_globalInfo.Value = result.globalInfo;
				// If the response has no globalInfo, the three counters keep their old values, but
				// the banner list is still rebuilt below.
				if( _globalInfo.Value != null )
				{
					// These copies overwrite anything set through VimCount, GemCount or the emblem
					// field since the last refresh.
					_vimCount = GlobalInfo.VM;
					_gemCount = GlobalInfo.GEM;
					_emblemID = GlobalInfo.ICON_FILE_PATH;
				}

				//バナー情報の更新
				BannerInfo.StackBannerInfoList = result.bannerList != null ? result.bannerList.Select( ( API_common_getGlobalInfo.bannerInfo info) => {return BannerInfoMapper.ToBannerInfo( info );} ).ToList().AsReadOnly() : new List<BannerInfo>().AsReadOnly();
			});
	}
	
	/// <summary>
	/// 現在の描画モード
	/// </summary>
	public DRAW_MODE NowDrawMode { get { return _drawModeProperty.Value; } }
	/// <summary>
	/// 描画モードを設定する
	/// </summary>
	/// <param name="newMode"></param>
	public void SetDrawMode(DRAW_MODE newMode)
	{
		// ReactiveProperty does not notify when the new value equals the current one, so setting
		// the same mode again fires nothing.
		_drawModeProperty.Value = newMode;
	}
	/// <summary>
	/// 描画モードのプロパティ監視インスタンス
	/// </summary>
	public ReactiveProperty<DRAW_MODE> DrawModeProperty { get { return _drawModeProperty; } }
	/// <summary>
	/// 戻るボタンの挙動のプロパティ監視インスタンス
	/// </summary>
	public ReactiveProperty<BACK_MODE> BackModeProperty { get { return _backModeProperty; } }

	/// <summary>
	/// オートアップデート設定
	/// </summary>
	public bool _isAutoUpdateEnable = true;

	/// <summary>
	/// エンブレムID
	/// 取得開始後に参照設定される
	/// </summary>
	[SerializeField, Disable] public string _emblemID = string.Empty;
	
	/// <summary>
	/// 啓示書の開封、強化、進化を行った時に呼ばれる。
	/// （ライブラリの開放数が変わるタイミング）
	/// </summary>
	[SerializeField,Disable] public int _libraryCount = 0;
	
	/// <summary>
	/// 蔵士の雲冠石の加護、解放を行った時に呼ばれる。
	/// (解放数が変わるタイミング)
	/// </summary>
	[SerializeField,Disable] public int _vimCount = 0;
	
	/// <summary>
	/// 啓示書の覚醒を行った時に呼ばれる。
	/// (所持数が変わるタイミング)
	/// </summary>
	[SerializeField,Disable] public int _gemCount = 0;
	
	/// <summary>
	/// 課金をしたタイミングで呼ばれる。
	/// (多分付与されてるジェム？)
	/// </summary>
	int _compensationGem;
	
	/// <summary>
	/// These backing fields change only through their properties below. The global info refresh
	/// does not touch them.
	/// </summary>
	bool _enablePurchase;
	
	int _purchaseLimit;
	
	string _premiumDate = string.Empty;
	
	bool _reloadMiniChara = false;
	
	int _lockCount;
	
	int _lockLimitCount;
	
	/// <summary>
	/// レスポンスJSON保持
	/// </summary>
	private UniRx.ReactiveProperty<API_common_getGlobalInfo.globalInfo> _globalInfo = new UniRx.ReactiveProperty<API_common_getGlobalInfo.globalInfo>();
	
	/// <summary>
	/// 描画モード
	/// </summary>
	private ReactiveProperty<DRAW_MODE> _drawModeProperty = new ReactiveProperty<DRAW_MODE>();
	/// <summary>
	/// 戻るボタンの挙動
	/// </summary>
	private ReactiveProperty<BACK_MODE> _backModeProperty = new ReactiveProperty<BACK_MODE>();
	/// <summary>
	/// 戻るボタンの飛び先情報(リソースID)
	/// </summary>
	private string _backTargetResourceID = string.Empty;
	/// <summary>
	/// 情報受け渡し用 APIのBase情報
	/// </summary>
	private UniRx.ReactiveProperty<Dictionary<string, string>> _baseParam = new UniRx.ReactiveProperty<Dictionary<string, string>>();
	/// <summary>
	/// 汎用ダイアログで表示されするタイトル
	/// </summary>
	private string _confirmDlgTitle = string.Empty;
	/// <summary>
	/// 汎用ダイアログに表示される文言
	/// </summary>
	private string _confirmDlgMsg = string.Empty;
	/// <summary>
	/// 最終GlobalInfo更新時間
	/// </summary>
	private System.DateTime _beforeUpdateTime = System.DateTime.MinValue;
	/// <summary>
	/// プレミアム会員である場合プレミアム期間
	/// </summary>
	public string PremiumDate
	{
		get { return _premiumDate;}
		set { _premiumDate = value; }
	}
	
	public int LockCount
	{
		get { return _lockCount;}
		set { _lockCount = value; }
	}
	
	public int LockLimitCount
	{
		get { return _lockLimitCount;}
		set { _lockLimitCount = value; }
	}
	
	public int LibraryCount
	{
		get { return _libraryCount;}
		set { _libraryCount = value; }
	}
	
	public int VimCount
	{
		get { return _vimCount;}
		set { _vimCount = value; }
	}

	public int GemCount
	{
		get { return _gemCount;}
		set { _gemCount = value; }
	}

	public int CompensationGem
	{
		get { return _compensationGem;}
		set { _compensationGem = value; }
	}

	public bool EnablePurchase
	{
		get { return _enablePurchase;}
		set { _enablePurchase = value; }
	}

	public int PurchaseLimit
	{
		get { return _purchaseLimit;}
		set { _purchaseLimit = value; }
	}
	
	public string Mascot_Motion_File_Path
	{
		set
		{
			// Writes straight into the current response object. It throws if no response has
			// arrived yet, and the value is lost when the next refresh swaps the object.
			// OnChangeGlobalInfo does not fire, because the property still holds the same
			// reference.
			GlobalInfo.MASCOT_MOTION_FILE_PATH = value;
		}
		get
		{
			return GlobalInfo.MASCOT_MOTION_FILE_PATH;
		}
	}

	public string Mascot_File_Path
	{
		set
		{
			GlobalInfo.MASCOT_FILE_PATH = value;
		}
		get
		{
			return GlobalInfo.MASCOT_FILE_PATH;
		}
	}

	
	/// <summary>
	/// レスポンスJSON
	/// </summary>
	public API_common_getGlobalInfo.globalInfo GlobalInfo
	{
		// Null until the first response with globalInfo arrives.
		get { return _globalInfo.Value; }
	}
	/// <summary>
	/// レスポンスJSONが変更された時の通知
	/// </summary>
	public IObservable<API_common_getGlobalInfo.globalInfo> OnChangeGlobalInfo
	{
		// Exposes the property as a read-only stream, so subscribers cannot assign a new response.
		get { return _globalInfo; }
	}
	
	/// <summary>
	/// ミニキャラ更新
	/// </summary>
	public bool ReloadMiniChara
	{
		get { return _reloadMiniChara;}
		set { _reloadMiniChara = value;}
	}

	/// <summary>
	/// 戻るボタンの挙動
	/// </summary>
	public enum BACK_MODE : int
	{
		/// <summary>
		/// SetBackButton_Disable sets NONE. TO_SCREEN, TO_PAGE and BACKPAGE each have a setter
		/// below, and TO_MYPAGE has none in this class.
		/// </summary>
		NONE,
		TO_MYPAGE,
		TO_SCREEN,
		TO_PAGE,
		BACKPAGE,
	}

	/// <summary>
	/// 描画モード
	/// </summary>
	public enum DRAW_MODE : int
	{
		NONE,
		MYPAGE,
		HERO,
		GENERAL,
		HEADER,
		MENU,
		HIDE,
		LOWER_ONLY,
	}
	/// <summary>
	/// 戻るボタン飛び先情報
	/// シーン遷移にPageIDが必要なので設定用
	/// </summary>
	public string BackTargetResourceID
	{
		get { return _backTargetResourceID;}
	}
	/// <summary>
	/// 遷移元のオブジェクト
	/// Panel_NextPage.cs内からの遷移時にBackボタンが押された時に
	/// 遷移元を保証するため設定する
	/// </summary>
	private SAUIContentBase.SenderBase _senderObject;
	public SAUIContentBase.SenderBase SenderObject
	{
		// Non-null only after SetBackButton_PageMoveTarget is given a sender. Every other back
		// button setter resets it to null.
		get{return _senderObject;}
	}

	/// <summary>
	/// 戻るボタンの挙動を設定する
	/// </summary>
	/// <param name="screenName"></param>
	public void SetBackButton_ScreenMoveTarget(string screenName)
	{
		// The screen name is kept as the back target resource ID.
		SetBackButtonParam(BACK_MODE.TO_SCREEN, screenName, null);
	}
	
	public void SetBackButton_PageMoveTarget(string pageName, SAUIContentBase.SenderBase sender = null)
	{
		SetBackButtonParam(BACK_MODE.TO_PAGE, pageName, sender);
	}
	
	public void SetBackButton_BackPage()
	{
		// Clears the target, since going back to the previous page needs no ID.
		SetBackButtonParam(BACK_MODE.BACKPAGE, string.Empty, null);
	}
	
	/// <summary>
	/// 戻るボタンを無効にする
	/// </summary>
	public void SetBackButton_Disable()
	{
		SetBackButtonParam(BACK_MODE.NONE, string.Empty, null);
	}
	
	/// <summary>
	/// Setter
	/// </summary>
	private void SetBackButtonParam(BACK_MODE mode, string targetResID, SAUIContentBase.SenderBase sender)
	{
		// The target ID is written before the mode, so a subscriber notified by the mode change
		// reads the new ID. The sender is written after, so that subscriber still sees the old
		// sender. If the mode is unchanged, no notification fires even though the target changes.
		_backTargetResourceID = targetResID;
		_backModeProperty.Value = mode;
		_senderObject = sender;
	}

	/// <summary>
	/// 汎用ダイアログ表示ON
	/// </summary>
	public void SetConfirmDlgShow( string title, string message)
	{
		// Calling this again while the dialog is showing simply replaces the title and message.
		_isConfirmDialog = true;
		_confirmDlgTitle = title;
		_confirmDlgMsg = message;
	}
	/// <summary>
	/// 汎用ダイアログ表示OFF
	/// </summary>
	public void SetConfirmDlgHide()
	{
		// Clears only the flag. The last title and message stay readable.
		_isConfirmDialog = false;
	}
	/// <summary>
	/// 汎用ダイアログ表示かどうか
	/// </summary>
	private bool _isConfirmDialog = false;
	
	public bool IsConfirmDialog
	{
		get {return _isConfirmDialog;}
	}
	
	public string ConfirmDlgTitle
	{
		get { return _confirmDlgTitle;}
	}
	
	public string ConfirmDlgMsg
	{
		get { return _confirmDlgMsg;}
	}
	
	/// <summary>
	/// 情報受け渡し用 API情報
	/// </summary>
	public UniRx.ReactiveProperty<Dictionary<string, string>> BaseParam
	{
		get
		{
			return _baseParam;
		}
		set
		{
			// Replaces the whole ReactiveProperty, so anything subscribed to the old instance
			// stops seeing updates.
			_baseParam = value;
		}
	}
}
